/*
 * Lays out text runs and writes them to a PDF content stream. NetworkStack.DeleteFile chooses
 * between an ActivityLoader-backed QueueSet and a ResourceService for a string and font.
 * OptionsResolver holds a line of PackageSettings pieces, measures it, and draws it. When a
 * positive width is passed in, the leftover space goes to the flagged pieces. MenuItemTree and
 * ImageTable are the two piece kinds: one writes a ClientQueue run as hex-string bytes with
 * positioning numbers, the other writes an encoded plain string and can split itself into words.
 * ConnectionEditor packs per-character attributes into bitfields, and AddinToken turns code points
 * back into space- and newline-separated words.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Base for a run of text in one font. It stores the string, the font and a direction; the
    /// virtual members are filled in by subclasses.
    /// </summary>
    internal class NetworkStack {
        protected Graphics.Text.PdfTextDirection firstGenerator;
        protected string childData;
        protected Graphics.PdfFont addressDisposed;

        /// <summary>
        /// Protected, so instances come from subclasses. The direction starts as LeftToRight and
        /// can be changed later through DeleteOptions.
        /// </summary>
        protected NetworkStack(string text, Graphics.PdfFont font)
        {
            childData = text;
            addressDisposed = font;
            firstGenerator = Graphics.Text.PdfTextDirection.LeftToRight;
        }

        internal Graphics.Text.PdfTextDirection DeleteOptions
        {
            get { return firstGenerator; }
            set { firstGenerator = value; }
        }

        internal string LoadDevice
        {
            get { return childData; }
        }

        internal Graphics.PdfFont OrderView
        {
            get { return addressDisposed; }
        }

        /// <summary>
        /// These virtual members do nothing or return 0, null or false at this level, so a subclass
        /// that does not override one gets that neutral result.
        /// </summary>
        internal virtual void RebuildRegistry(char[] charsToTrim)
        {
        }

        internal virtual void RemoveEditor(char[] charsToTrim)
        {
        }

        internal virtual void ReplaceDockingPane(PackageSettings word)
        {
        }

        /// <summary>
        /// Shorthand for the virtual overload, passing no minimum-advance array and horizontal
        /// text.
        /// </summary>
        internal double OrderBuilder() {
            return OrderBuilder(null, true);
        }

        internal virtual double OrderBuilder(double[] minimumAdvanceWidths, bool horizontalText) {
            return 0;
        }

        internal virtual Graphics.Text.PdfTextLineCollection DeleteProcess(Graphics.PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual Graphics.Text.PdfTextLine ToggleNode()
        {
            return null;
        }

        internal virtual bool QuoteBookmark(Stream stream, byte[] dashPattern, byte[] fillPattern, double fontSize)
        {
            return false;
        }

        internal virtual void EditDomain(Stream stream, byte[] dashPattern, byte[] fillPattern, string text, Graphics.Text.PdfTextRenderingMode textRenderingMode, double characterHorizontalOffset, double[] characterOffsets, double wordsHorizontalOffset, double wordsVerticalOffset)
        {
        }

        /// <summary>
        /// Factory for runs. A null font throws before anything else is looked at; a null text is
        /// passed on as is to PackageSettings.DisableMethod.
        /// </summary>
        internal static NetworkStack DeleteFile(string text, Graphics.PdfFont font, Graphics.Text.PdfTextDirection pdfTextDirection)
        {
            if (font == null) {
                throw new ArgumentNullException(BookmarkSet.RegisterOutline(82284));
            }
            // When PackageSettings.DisableMethod accepts the text and font, an ActivityLoader is
            // built only to get its OrderBuilder result. That result goes into a QueueSet with the
            // requested direction. Otherwise a ResourceService is returned, and the
            // pdfTextDirection argument is not used.
            if (PackageSettings.DisableMethod(text, font)) {
                ActivityLoader simpleWordSplitter = new ActivityLoader(text, font, pdfTextDirection);
                return new QueueSet(simpleWordSplitter.OrderBuilder(), pdfTextDirection);
            }
            return new ResourceService(text, font);
        }
    }

    /// <summary>
    /// A text line made of PackageSettings pieces, added in order through EditDomain. Pieces whose
    /// DeleteFile flag is set act as split points between words; DeleteOptions and LoadDevice bound
    /// the range that gets drawn.
    /// </summary>
    internal class OptionsResolver : Graphics.Text.PdfTextLine
    {
        protected List<PackageSettings> childData;
        protected PackageSettings addressDisposed;
        protected int sessionList;


        /// <summary>
        /// Starts with an empty piece list and sessionList at -1; the base line gets a null
        /// rectangle.
        /// </summary>
        internal OptionsResolver() : base(null)
        {
            childData = new List<PackageSettings>();
            addressDisposed = null;
            sessionList = -1;
        }

        /// <summary>
        /// Sums QuoteBookmark(false) over every piece, trailing flagged pieces included.
        /// OrderBuilder below leaves those trailing pieces out.
        /// </summary>
        internal override double RemoveEditor
        {
            get
            {
                double width = 0;
                for (var i = 0; i < childData.Count; ++i) {
                    width += childData[i].QuoteBookmark(false);
                }
                return width;
            }
        }

        /// <summary>
        /// True only when a flagged piece lies inside the drawn range. LoadDevice already stops
        /// before trailing flagged pieces, so a match here means a split point between two
        /// unflagged pieces.
        /// </summary>
        internal override bool ReplaceDockingPane
        {
            get
            {
                var lastIndex = LoadDevice;
                for (var i = DeleteOptions; i <= lastIndex; ++i) {
                    if (childData[i].DeleteFile)
                        return true;
                }
                return false;
            }
        }

        internal virtual int DeleteOptions
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Index of the last piece whose DeleteFile flag is clear, found by walking back from the
        /// end. For an empty list, or one where every piece is flagged, this is -1, and loops
        /// bounded by it do not run.
        /// </summary>
        internal virtual int LoadDevice
        {
            get
            {
                var maxWidthSimpleWordSplitOffset = childData.Count - 1;
                while (maxWidthSimpleWordSplitOffset >= 0 && childData[maxWidthSimpleWordSplitOffset].DeleteFile) {
                    maxWidthSimpleWordSplitOffset -= 1;
                }
                return maxWidthSimpleWordSplitOffset;
            }
        }

        /// <summary>
        /// Width of the line without its trailing split pieces. It always sums from index 0 up to
        /// the trimmed end, using QuoteBookmark(false) for each piece.
        /// </summary>
        internal override double OrderBuilder
        {
            get
            {
                // trim trailing word splitters
                var maxWidthSimpleWordSplitOffset = LoadDevice;
                while (maxWidthSimpleWordSplitOffset >= 0 && childData[maxWidthSimpleWordSplitOffset].DeleteFile) {
                    maxWidthSimpleWordSplitOffset -= 1;
                }
                double maxWidth = 0;
                for (var i = 0; i <= maxWidthSimpleWordSplitOffset; ++i) {
                    maxWidth += childData[i].QuoteBookmark(false);
                }
                return maxWidth;
            }
        }

        internal virtual OptionsResolver QuoteBookmark()
        {
            return null;
        }

        /// <summary>
        /// Appends the piece to the end; the order of calls is the order in which pieces are
        /// measured and drawn.
        /// </summary>
        internal virtual void EditDomain(PackageSettings word)
        {
            childData.Add(word);
        }

        /// <summary>
        /// Draws each piece in the range from DeleteOptions to LoadDevice. A positive fontSize is
        /// treated as a target width, and the gap between it and the measured width is shared out
        /// over the flagged pieces.
        /// </summary>
        internal override void ToggleNode(Stream stream, byte[] dashPattern, byte[] fillPattern, double fontSize)
        {
            double extraWidthPerWordsSimpleWordSplit = 0;
            var maxWidthSimpleWordSplitOffset = DeleteOptions;
            var minWidthSimpleWordSplitOffset = LoadDevice;
            // align
            if (fontSize > 0) {
                var wordSplitCount = 0;
                double width = 0;
                for (var i = maxWidthSimpleWordSplitOffset; i <= minWidthSimpleWordSplitOffset; ++i) {
                    // Pieces tagged ActivitySite.childData are left out of both measuring and
                    // drawing. The newline pieces made by ImageTable.OrderBuilder carry this tag.
                    if (childData[i].OrderView != ActivitySite.childData) {
                        if (childData[i].DeleteFile)
                            wordSplitCount += 1;
                        width += childData[i].QuoteBookmark(true);
                    }
                }
                if (wordSplitCount > 0) {
                    // Example: a target of 100, a measured width of 80 and 4 flagged pieces give 5
                    // extra units after each flagged piece. If the pieces are already wider than
                    // the target, the value is negative and no extra offset is written.
                    extraWidthPerWordsSimpleWordSplit = ((fontSize - width) / wordSplitCount);
                    // Once the space is spread here, fontSize is zeroed so the pieces do not also
                    // apply the target themselves.
                    fontSize = 0;
                }
            }
            double totalWidthChange = 0;
            for (var i = maxWidthSimpleWordSplitOffset; i <= minWidthSimpleWordSplitOffset; ++i) {
                if (childData[i].OrderView != ActivitySite.childData) {
                    childData[i].DeleteOptions(stream, dashPattern, fillPattern, fontSize);
                    totalWidthChange += childData[i].QuoteBookmark(true);
                    // The extra offset is written right after a flagged piece is drawn, and it is
                    // counted in the running total along with that piece's own width.
                    if (childData[i].DeleteFile && extraWidthPerWordsSimpleWordSplit > 0) {
                        ConditionTable.ListPartition(stream, extraWidthPerWordsSimpleWordSplit, 0);
                        totalWidthChange += extraWidthPerWordsSimpleWordSplit;
                    }
                }
            }
            // Passes the negated sum of every piece width and extra offset written above, as the
            // closing offset for the line.
            ConditionTable.ListPartition(stream, -totalWidthChange, 0);
        }


    }

    /// <summary>
    /// A piece backed by a ClientQueue run. Its width and its drawing come from the run's parallel
    /// arrays rather than from measuring currentNames. It needs a PdfUnicodeTrueTypeFont; another
    /// font type makes the casts in both overrides throw InvalidCastException.
    /// </summary>
    internal class MenuItemTree : PackageSettings {
        ClientQueue shapedLine;

        internal MenuItemTree(string text, ClientQueue line, Graphics.PdfFont font) : base(text, font) {
            shapedLine = line;
            // The piece's direction follows the run: LeftToRight when the run's ReplaceDockingPane
            // equals ToolbarFactory.childData, RightToLeft otherwise.
            nextOptions = shapedLine.ReplaceDockingPane == ToolbarFactory.childData ? Graphics.Text.PdfTextDirection.LeftToRight : Graphics.Text.PdfTextDirection.RightToLeft;
            sessionList = ActivitySite.nextOptions;
        }

        internal ClientQueue LoadDevice
        {
            get { return shapedLine; }
        }

        /// <summary>
        /// Adds DeleteProcess over every entry of the run. Entries with a nonzero DeleteProcess
        /// also add their QuoteBookmark into a separate total, which is subtracted only when
        /// withoutWordSplits is false.
        /// </summary>
        internal override double QuoteBookmark(bool withoutWordSplits) {
            var totalWidth = 0.0;
            var wordSplitsWidth = 0.0;
            var fdfFont = (Graphics.PdfUnicodeTrueTypeFont)childManager;
            // The result scales by 1000 / EditIcon and then by Size / 1000, which comes to total ×
            // Size / EditIcon.
            var coef = 1000d / fdfFont.EditIcon;

            for (var i = 0; i < shapedLine.ToggleNode.Length; i++)
            {
                totalWidth += shapedLine.QuoteBookmark[i].DeleteProcess;
                if (shapedLine.QuoteBookmark[i].DeleteProcess != 0)
                {
                    wordSplitsWidth += shapedLine.QuoteBookmark[i].QuoteBookmark;
                }
            }

            if (!withoutWordSplits)
            {
                totalWidth -= wordSplitsWidth;
            }

            // Example: a total of 2048 with EditIcon 2048 and Size 12 gives 2048 × (1000/2048) ×
            // 12 / 1000 = 12.
            return ((totalWidth)*coef*childManager.Size/1000d);
        }

        /// <summary>
        /// Writes the run as byte sequences built in dashPattern, with positioning numbers between
        /// them. dashPattern must be long enough for every byte added before a flush, or the writes
        /// throw IndexOutOfRangeException.
        /// </summary>
        internal override bool DeleteOptions(Stream stream, byte[] dashPattern, byte[] fillPattern, double fontSize) {
            var fdfFont = (Graphics.PdfUnicodeTrueTypeFont)childManager;

            var dataIndex = 0;
            var wordsWidth = 0.0;
            var wordsMinHeight = 0.0;

            // Font-size scale for the positioning offsets passed to ConditionTable.ListPartition.
            var coef = ((childManager.Size / fdfFont.EditIcon));

            // When the run's LoadDevice flag is set, the piece's text is attached as an ActualText
            // entry through ConditionTable.FreeStore. It is matched by ConditionTable.ReduceStream
            // on every exit path below.
            if (shapedLine.LoadDevice)
            {
                var wordsDictionary = new Core.Cos.PdfCosDictionary();
                wordsDictionary[Core.PdfNames.ActualText] = new Core.Cos.PdfCosString(currentNames);

                ConditionTable.FreeStore(stream, BookmarkSet.RegisterOutline(82339), wordsDictionary);
            }

            for (var i = 0; i < shapedLine.ToggleNode.Length; i++)
            {
                int charCode16 = shapedLine.DeleteProcess[i];

                // Skip zero width joiners and directional formatting characters.
                if (charCode16 == 0x200C ||
                    charCode16 == 0x200D ||
                    charCode16 == 0x200E || charCode16 == 0x200F ||
                    charCode16 == 0x202A || charCode16 == 0x202B || charCode16 == 0x202C ||
                    charCode16 == 0x202D || charCode16 == 0x202E ||
                    charCode16 == 0x2066 || charCode16 == 0x2067 ||
                    charCode16 == 0x2068 || charCode16 == 0x2069)
                {
                    continue;
                }

                // Each entry that is not skipped is handed to the font's AddIcon, together with
                // its code, before any bytes for it are written.
                fdfFont.AddIcon(shapedLine.ToggleNode[i], new[] { charCode16 });

                // An entry with a nonzero EditDomain is written on its own, between an offset by
                // (QuoteBookmark, EditDomain) and the reverse offset. Any bytes still pending must
                // be flushed first so they keep their position.
                if (shapedLine.QuoteBookmark[i].EditDomain != 0)
                {
                    // Flush: close the pending sequence with '>', write it, then pass the width
                    // gathered so far. wordsMinHeight is never changed from 0, so the vertical
                    // part is always 0.
                    if (dataIndex > 0)
                    {
                        dashPattern[dataIndex++] = 0x3E;
                        ConditionTable.ExtractStub(stream, dashPattern, dataIndex);
                        ConditionTable.ListPartition(stream, wordsWidth * coef, wordsMinHeight * coef);
                        dataIndex = 0;
                        wordsWidth = 0;
                    }

                    ConditionTable.ListPartition(stream, shapedLine.QuoteBookmark[i].QuoteBookmark * coef, shapedLine.QuoteBookmark[i].EditDomain * coef);
                    // Builds a six-byte sequence: '<' at index 0 and '>' at index 5, with the four
                    // bytes from DialogInfo.RegisterOutline filling indices 1 to 4.
                    dashPattern[0] = 0x3C; dashPattern[5] = 0x3E;
                    DialogInfo.RegisterOutline(shapedLine.ToggleNode[i], dashPattern, 1);
                    ConditionTable.ExtractStub(stream, dashPattern, 6);
                    // Undoes the offset above. The entry's own advance, DeleteProcess with
                    // ToggleNode as the vertical part, is applied only when DeleteProcess is
                    // positive.
                    ConditionTable.ListPartition(stream, -shapedLine.QuoteBookmark[i].QuoteBookmark * coef, -shapedLine.QuoteBookmark[i].EditDomain * coef);
                    if (shapedLine.QuoteBookmark[i].DeleteProcess > 0) {
                        ConditionTable.ListPartition(stream, shapedLine.QuoteBookmark[i].DeleteProcess * coef, shapedLine.QuoteBookmark[i].ToggleNode * coef);
                    }
                }
                else
                {
                    // Rounds the entry's QuoteBookmark into 1000 / EditIcon units by adding 0.5
                    // before the Int32 cast truncates. Example: 100 × 1000 / 2048 = 48.83, plus
                    // 0.5 is 49.33, which becomes 49.
                    var wordWidthAdjustment = (Int32)(((shapedLine.QuoteBookmark[i].QuoteBookmark * 1000d) / fdfFont.EditIcon) + 0.5d);

                    // A new sequence starts with '<' only when nothing is pending, so consecutive
                    // entries share one sequence.
                    if (dataIndex == 0)
                        dashPattern[dataIndex++] = 0x3C;

                    // A nonzero QuoteBookmark closes the sequence, inserts the negated adjustment
                    // as a number through DialogInfo.OrderBuilder, and reopens with '<'.
                    // DialogInfo.OrderBuilder returns the next free index.
                    if (shapedLine.QuoteBookmark[i].QuoteBookmark != 0)
                    {
                        dashPattern[dataIndex++] = 0x3E;

                        dataIndex = DialogInfo.OrderBuilder(-wordWidthAdjustment, dashPattern, dataIndex, fillPattern);
                        dashPattern[dataIndex++] = 0x3C;
                    }

                    DialogInfo.RegisterOutline(shapedLine.ToggleNode[i], dashPattern, dataIndex);

                    // DialogInfo.RegisterOutline fills four bytes at the current index, so the
                    // index moves past them here.
                    dataIndex += 4;

                    // When the advance DeleteProcess differs from OrderBuilder, or a width
                    // adjustment was made, a correction of widthAdjustment − rounded(DeleteProcess
                    // − OrderBuilder) is inserted the same way.
                    if (wordWidthAdjustment != 0 || shapedLine.QuoteBookmark[i].DeleteProcess != shapedLine.QuoteBookmark[i].OrderBuilder)
                    {
                        var wordHeightAdjustment = (Int32)((((shapedLine.QuoteBookmark[i].DeleteProcess - shapedLine.QuoteBookmark[i].OrderBuilder) * 1000d) / fdfFont.EditIcon) + 0.5d);
                        dashPattern[dataIndex++] = 0x3E;
                        dataIndex = DialogInfo.OrderBuilder(-wordHeightAdjustment + wordWidthAdjustment, dashPattern, dataIndex, fillPattern);
                        dashPattern[dataIndex++] = 0x3C;
                    }
                    // Only entries written into the shared sequence add to wordsWidth. The
                    // separately written entries have already applied their own advance.
                    wordsWidth += shapedLine.QuoteBookmark[i].DeleteProcess;
                }
            }

            // Closes and writes whatever is still pending. ReduceStream, when needed, comes before
            // the final width offset.
            if (dataIndex > 0)
            {
                dashPattern[dataIndex++] = 0x3e;
                ConditionTable.ExtractStub(stream, dashPattern, dataIndex);

                if (shapedLine.LoadDevice)
                {
                    ConditionTable.ReduceStream(stream);
                }

                ConditionTable.ListPartition(stream, wordsWidth * coef, wordsMinHeight * coef);
            }
            else if (shapedLine.LoadDevice)
            {
                ConditionTable.ReduceStream(stream);
            }

            // Always reports true, unlike ImageTable.DeleteOptions, which returns false.
            return true;
        }
    }

    /// <summary>
    /// A piece made of a plain string in the font. It is measured with the font's ReduceMemory,
    /// written with the font's own encoding, and can be wrapped into lines or split into words.
    /// </summary>
    internal class ImageTable : PackageSettings {
        internal ImageTable(string text, Graphics.PdfFont font) : base(text, font) {
            sessionList = ActivitySite.addressDisposed;
        }

        internal override void DeleteProcess(char[] charsTrim)
        {
            currentNames = currentNames.TrimStart(charsTrim);
        }

        internal override void ToggleNode(char[] charsTrim)
        {
            currentNames = currentNames.TrimEnd(charsTrim);
        }

        /// <summary>
        /// Ignores withoutWordSplits: the width is always that of the full currentNames, including
        /// any spaces it contains.
        /// </summary>
        internal override double QuoteBookmark(bool withoutWordSplits) {
            return childManager.ReduceMemory(currentNames);
        }

        /// <summary>
        /// Wraps the text into lines with OptionsOptions.PrintBookmark. A null options object or a
        /// width of zero or less throws before any work is done.
        /// </summary>
        internal override Graphics.Text.PdfTextLineCollection EditDomain(Graphics.PdfStringLayoutOptions options) {
            if (options == null)
                throw new ArgumentNullException(BookmarkSet.RegisterOutline(82350));

            if (options.Width <= 0)
                throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(82409));

            var result = new List<Graphics.Text.PdfTextLine>();
            var lines = OptionsOptions.PrintBookmark(currentNames, childManager, options);
            for (var i = 0; i < lines.Count; i++) {
                // Each line becomes a ConnectionSerializer whose rectangle starts at the origin,
                // is as wide as the measured line and as tall as the font's ListTeltanex.
                var line = new ConnectionSerializer(lines[i], childManager, new Graphics.PdfVisualRectangle(0, 0, childManager.ReduceMemory(lines[i]), childManager.ListTeltanex));
                result.Add(line);
            }

            return new Graphics.Text.PdfTextLineCollection(result);
        }

        /// <summary>
        /// Trailing white space is dropped before encoding. A positive fontSize selects the
        /// TestCondition encoding, which takes fontSize; otherwise BatchBuildDatabase is used.
        /// </summary>
        internal override bool DeleteOptions(Stream stream, byte[] dashPattern, byte[] fillPattern, double fontSize) {
            var originalString = currentNames.TrimEnd();
            var encodedText = fontSize > 0
                ? childManager.TestCondition(originalString, fontSize, childManager.PrintMemory)
                : childManager.BatchBuildDatabase(originalString, childManager.PrintMemory);
            ConditionTable.ExtractStub(stream, encodedText);
            return false;
        }

        /// <summary>
        /// Splits the text at each space and each newline. Every run of other characters becomes a
        /// piece tagged ActivitySite.addressDisposed; each space becomes a single piece tagged
        /// firstGenerator and each newline one tagged childData. Example: "ab  c\n" gives "ab", "
        /// ", " ", "c", "\n". Empty text gives an empty list.
        /// </summary>
        internal override List<PackageSettings> OrderBuilder() {

            var words = new List<PackageSettings>();
            ImageTable word;

            var lastIndex = 0;
            var wordCharCount = 0;

            for (var i = 0; i < currentNames.Length; i++)
            {
                if (currentNames[i] == ' ' || currentNames[i] == '\n')
                {
                    if (wordCharCount > 0)
                    {
                        word = new ImageTable(currentNames.Substring(lastIndex, wordCharCount), childManager);
                        word.OrderView = ActivitySite.addressDisposed;
                        words.Add(word);
                        wordCharCount = 0;
                    }
                    word = new ImageTable(currentNames.Substring(i, 1), childManager);
                    word.OrderView = currentNames[i] == ' ' ? ActivitySite.firstGenerator : ActivitySite.childData;
                    words.Add(word);
                }
                else
                {
                    if (wordCharCount == 0)
                        lastIndex = i;

                    wordCharCount++;
                }
            }

            // A word still open when the text ends is added here, since only a space or newline
            // closes one inside the loop.
            if (wordCharCount > 0)
            {
                word = new ImageTable(currentNames.Substring(lastIndex, wordCharCount), childManager);
                word.OrderView = ActivitySite.addressDisposed;
                words.Add(word);
            }

            return words;
        }

    }

    /// <summary>
    /// One wrapped output line, holding its text in an ImageTable. Text, width and drawing all go
    /// through that piece.
    /// </summary>
    internal class ConnectionSerializer : Graphics.Text.PdfTextLine {

        ImageTable tTab;

        internal ConnectionSerializer(string text, Graphics.PdfFont font, Graphics.PdfVisualRectangle rect) : base(rect) {
            tTab = new ImageTable(text, font);
        }

        public override string Text
        {
            get { return tTab.ListTemplate; }
        }

        /// <summary>
        /// Width leaves out trailing white space, so a line that ends in a space measures no wider
        /// than its last word.
        /// </summary>
        internal override double OrderBuilder {
            get { return tTab.PublishVector.ReduceMemory(tTab.ListTemplate.TrimEnd()); }
        }

        internal override bool DeleteProcess
        {
            get
            {
                // True when the line text ends with either of two resource strings taken from
                // BookmarkSet.RegisterOutline.
                return Text.EndsWith(BookmarkSet.RegisterOutline(75000)) || Text.EndsWith(BookmarkSet.RegisterOutline(25235));
            }
        }

        internal override void ToggleNode(Stream stream, byte[] dashPattern, byte[] fillPattern, double fontSize)
        {
            // The bool returned by ImageTable.DeleteOptions is stored but not used.
            var success = tTab.DeleteOptions(stream, dashPattern, fillPattern, fontSize);
        }

    }

    /// <summary>
    /// Flag constants; 7 is the combination of the three single bits 1, 2 and 4.
    /// </summary>
    internal class SolutionManager
    {
        internal const int firstGenerator = 1;
        internal const int childData = 2;
        internal const int addressDisposed = 4;
        internal const int sessionList = 7;
    }

    /// <summary>
    /// Attributes of one character. Several small fields are packed as bitfields. properties holds
    /// a 5-bit category in bits 0 to 4, marker bits 5 to 7, and a level or other value from bit 8
    /// up. packedLevel holds a level in bits 5 to 7, a flag in bit 4 and a value in bits 0 to 3.
    /// </summary>
    internal class ConnectionEditor
    {
        byte kind;
        Int32 codePoint;                                               // UTF-32
        Int32 sortKey;
        Int32 groupFlags;
        Int32 groupId;
        short properties;
        short stateFlags;
        byte packedLevel;
        byte auxiliaryByte;
        byte sharedByte;
        byte secondaryByte;
        Int32 linkValue;

        /// <summary>
        /// Bit 4. It is used in stateFlags, in packedLevel and in the caller's windowSet.
        /// </summary>
        internal const int address = 1 << 4;                                           // 16

        internal ConnectionEditor() { }

        internal ConnectionEditor(ConnectionEditor attr)
        {
            EditIcon(attr);
        }

        internal byte OrderView
        {
            get { return kind; }
            set { kind = value; }
        }

        internal Int32 DeleteFile
        {
            get { return codePoint; }
            set { codePoint = value; }
        }

        internal Int32 SortToolbar
        {
            get { return sortKey; }
            set { sortKey = value; }
        }

        internal Int32 ListTemplate
        {
            get { return groupFlags; }
            set { groupFlags = value; }
        }

        internal Int32 PublishVector
        {
            get { return groupId; }
            set { groupId = value; }
        }

        internal short ListTeltanex
        {
            get { return stateFlags; }
            set { stateFlags = value; }
        }

        internal byte DisableMethod
        {
            get { return packedLevel; }
            set { packedLevel = value; }
        }

        internal byte BatchBuildDatabase
        {
            get { return auxiliaryByte; }
            set { auxiliaryByte = value; }
        }

        /// <summary>
        /// TestCondition, ReduceMemory, OpenDatabase, SplitToolbar and ListVector all read and
        /// write the same sharedByte field, so a write through any one is seen by the others.
        /// </summary>
        internal byte TestCondition
        {
            get { return sharedByte; }
            set { sharedByte = value; }
        }

        /// <summary>
        /// PrintMemory, ToggleTreeNode, AddDockingPane and AddPackage all share secondaryByte in
        /// the same way.
        /// </summary>
        internal byte PrintMemory
        {
            get { return secondaryByte; }
            set { secondaryByte = value; }
        }

        internal byte ReduceMemory
        {
            get { return sharedByte; }
            set { sharedByte = value; }
        }

        internal byte OpenDatabase
        {
            get { return sharedByte; }
            set { sharedByte = value; }
        }

        internal byte ToggleTreeNode
        {
            get { return secondaryByte; }
            set { secondaryByte = value; }
        }

        internal byte SplitToolbar
        {
            get { return sharedByte; }
            set { sharedByte = value; }
        }

        internal byte AddDockingPane
        {
            get { return secondaryByte; }
            set { secondaryByte = value; }
        }

        internal byte ListVector
        {
            get { return sharedByte; }
            set { sharedByte = value; }
        }

        internal byte AddPackage
        {
            get { return secondaryByte; }
            set { secondaryByte = value; }
        }

        internal Int32 SplitMemory
        {
            get { return linkValue; }
            set { linkValue = value; }
        }

        public override string ToString()
        {
            return codePoint.ToString();
        }

        /// <summary>
        /// Copies every field, including properties, which has no property of its own, so the copy
        /// matches attr exactly.
        /// </summary>
        internal void EditIcon(ConnectionEditor attr)
        {
            codePoint = attr.codePoint;
            kind = attr.OrderView;
            sortKey = attr.SortToolbar;
            groupFlags = attr.groupFlags;
            groupId = attr.groupId;
            properties = attr.properties;
            stateFlags = attr.stateFlags;
            packedLevel = attr.packedLevel;
            auxiliaryByte = attr.auxiliaryByte;
            sharedByte = attr.sharedByte;
            secondaryByte = attr.secondaryByte;
            linkValue = attr.linkValue;
        }

        /// <summary>
        /// Recomputes properties from the code point. It also sets bits in the caller's windowSet,
        /// which accumulate across calls on the same flags object. Code points below 128 keep only
        /// the category from StubToken.ToggleNode.
        /// </summary>
        internal void GenerateBuilder(AssistantInvoker flags)
        {
            Int32 category = StubToken.ToggleNode(codePoint);

            var clearUnicodeCategory = category;

            if (codePoint >= 128)
            {
                // Bit 0 of windowSet is set by any code point of 128 or above.
                flags.windowSet |= 1 << 0;

                if (StubToken.QuoteBookmark(codePoint))
                {
                    flags.windowSet |= 1 << 1;

                    // Bit 5 marks code points accepted by StubToken.QuoteBookmark. Inside that
                    // case, ZWNJ adds bit 9 and ZWJ adds bit 8. The listed ranges and code point
                    // 0x34F add bit 6, and 0x34F also sets bit 4 in windowSet.
                    clearUnicodeCategory |= 1 << 5;

                    // ZWNJ, 0x200C, Zero Width Non-Joiner
                    if (codePoint == 0x200c)
                    {
                        clearUnicodeCategory |= 1 << 9;
                    }

                    // ZWJ, 0x200D, Zero Width Joiner
                    else if (codePoint == 0x200d)
                    {
                        clearUnicodeCategory |= 1 << 8;
                    }

                    // Mongolian free variation selectors
                    else if (StoreSite.OpenDrive(codePoint, 0x180B, 0x180D, 0x180F, 0x180F))
                    {
                        clearUnicodeCategory |= 1 << 6;
                    }

                    // Tags
                    else if (StoreSite.OpenDrive(codePoint, 0xE0020, 0xE007F))
                    {
                        clearUnicodeCategory |= 1 << 6;
                    }

                    // Combining grapheme joiner
                    else if (codePoint == 0x34F)
                    {
                        flags.windowSet |= address;
                        clearUnicodeCategory |= 1 << 6;
                    }
                }

                // When ProjectTable.AddPackage accepts the category, bit 7 is set and
                // StubToken.DeleteOptions is stored from bit 8 up. This is the same area that
                // UnregisterDirectory reads.
                if (ProjectTable.AddPackage(category))
                {
                    clearUnicodeCategory |= 1 << 7;
                    clearUnicodeCategory |= StubToken.DeleteOptions(codePoint) << 8;
                }
            }

            // The cast to short keeps only the low 16 bits of the computed value.
            properties = (short)clearUnicodeCategory;
        }

        /// <summary>
        /// The 5-bit category, 0 to 31.
        /// </summary>
        internal Int32 TestProcess()
        {
            return properties & 0x1F;
        }

        /// <summary>
        /// Replaces the category and keeps bits 5 to 7, but clears everything from bit 8 up.
        /// Example: properties 0x1A5 with category1 = 3 becomes 0x83.
        /// </summary>
        internal void CheckOutline(Int32 category1)
        {
            properties = (short)(category1 | (properties & 0xE0));
        }

        internal Int32 UnregisterDirectory()
        {
            // Only characters whose category ProjectTable.AddPackage accepts carry a level in the
            // upper bits. For all others the level reads as 0 and AddActivity does nothing.
            if (!CloseQueue())
            {
                return 0;
            }

            return properties >> 8;
        }

        internal void AddActivity(Int32 value)
        {
            if (!CloseQueue())
            {
                return;
            }

            // The value goes to bit 8 and up, while the low byte with category and marker bits is
            // kept.
            properties = (short)(value << 8 | properties & 255);
        }

        internal bool CloseQueue()
        {
            return ProjectTable.AddPackage(properties & 0x1F);
        }

        internal bool RebuildXmlFile()
        {
            return (stateFlags & 1 << 3) != 0;
        }

        /// <summary>
        /// Category 29 marks characters whose upper bits hold a ProjectService value instead of a
        /// level.
        /// </summary>
        internal bool QuoteForm()
        {
            return TestProcess() == 29;
        }

        internal ProjectService ExtractIcon()
        {
            if (!QuoteForm())
            {
                return ProjectService.firstGenerator;
            }

            // For any other category, ExtractIcon returns ProjectService.firstGenerator, and
            // ClearOptions leaves properties unchanged.
            return (ProjectService)(properties >> 8);
        }

        internal void ClearOptions(ProjectService value)
        {
            if (!QuoteForm())
            {
                return;
            }

            properties = (short)((int)value << 8 | properties & 255);
        }

        /// <summary>
        /// Bit 7 of properties is set here, cleared by AddIcon and tested by LoadVector.
        /// GenerateBuilder also sets it for categories that ProjectTable.AddPackage accepts.
        /// </summary>
        internal void IncreaseDomain()
        {
            properties |= 128;
        }

        internal void AddIcon()
        {
            properties &= ~128;
        }

        internal bool LoadVector()
        {
            return (properties & 128) != 0;
        }

        internal bool FormatPlugin()
        {
            return TestProcess() == 1;
        }

        internal bool AddDomain()
        {
            // These three tests apply only to category 1. They check bit 8, bit 9, or either bit.
            return FormatPlugin() &&
                      (properties & 1 << 8) != 0;
        }

        internal bool LoadCondition()
        {
            return FormatPlugin() &&
                      (properties & 1 << 9) != 0;
        }

        internal bool DeployStub()
        {
            return FormatPlugin() &&
                      (properties & ((1 << 9) | (1 << 8))) != 0;
        }

        internal bool FormatVector()
        {
            return (stateFlags & 1 << 2) != 0;
        }

        internal bool ProcessResource()
        {
            return (stateFlags & 1 << 5) != 0;
        }

        internal bool OpenStub()
        {
            return (stateFlags & 1 << 6) != 0;
        }

        internal void SavePartition()
        {
            stateFlags &= ~((1 << 5) | (1 << 6));
        }

        /// <summary>
        /// True when stateFlags bit 5 is set and bit 6 is clear.
        /// </summary>
        internal bool EnableActivator()
        {
            if (ProcessResource())
            {
                return !OpenStub();
            }
            return false;
        }

        /// <summary>
        /// Bit 5 of properties counts only while stateFlags bit 4 is clear. CloseTreeNode clears
        /// that bit.
        /// </summary>
        internal bool RebuildPath()
        {
            return (properties & 1 << 5) != 0 && !ListDeployment();
        }

        internal bool ListDeployment()
        {
            return (stateFlags & address) != 0;
        }

        internal void CloseTreeNode()
        {
            stateFlags &= ~address;
        }

        internal bool EnableComponent()
        {
            return (stateFlags & 1 << 1) != 0;
        }

        internal bool ExtractStub()
        {
            // Requires bit 5 set and bit 6 clear in properties, plus stateFlags bit 4 clear.
            if ((properties & 0x60) == 1 << 5)
            {
                return !ListDeployment();
            }
            return false;
        }

        internal void LoadPlugin(Int32 group)
        {
            LoadPlugin(group, 0);
        }

        /// <summary>
        /// The low three bits of groupFlags are replaced only when the group id changes. Calling
        /// again with the same group keeps the old bits even if groupBits differ. Example: group 5
        /// to 6 with groupBits 9 stores 9 &amp; 7 = 1.
        /// </summary>
        internal void LoadPlugin(Int32 group, Int32 groupBits)
        {
            if (groupId != group)
            {
                groupFlags = (groupFlags & ~7) | (groupBits & 7);
            }

            groupId = group;
        }

        internal void ListPartition()
        {
            properties &= ~(1 << 6);
        }

        /// <summary>
        /// Level from the top three bits of packedLevel, 0 to 7.
        /// </summary>
        internal Int32 HideStub()
        {
            return packedLevel >> 5;
        }

        /// <summary>
        /// Returns the low four bits only when stateFlags bit 2 and packedLevel bit 4 are both set;
        /// otherwise it returns 1. EditFunction returns 0 when packedLevel bit 4 is set and the low
        /// four bits otherwise.
        /// </summary>
        internal Int32 FormatPage()
        {
            if ((stateFlags & 4) != 0)
            {
                if (ReduceStream())
                {
                    return packedLevel & 15;
                }
            }
            return 1;
        }

        internal Int32 EditFunction()
        {
            if (ReduceStream())
            {
                return 0;
            }
            return packedLevel & 15;
        }

        /// <summary>
        /// Example: level 2 and value 3 give 64 | 16 | 3 = 83. HideStub then reads 2 and
        /// EditFunction reads 0. Bits of level above 2 are lost in the byte cast.
        /// </summary>
        internal void CloneMemory(int level, Int32 value)
        {
            packedLevel = (byte)(level << 5 | address | value & 15);
        }

        internal void FreeStore(Int32 value)
        {
            ToggleActivity(0, value);
        }

        /// <summary>
        /// Same packing without bit 4. FreeStore uses it with level 0.
        /// </summary>
        internal void ToggleActivity(int level, Int32 value)
        {
            packedLevel = (byte)(level << 5 | value & 15);
        }

        private bool ReduceStream()
        {
            return (packedLevel & address) != 0;
        }

        /// <summary>
        /// Base predicate over a pair of characters; it rejects every pair unless a subclass
        /// overrides it.
        /// </summary>
        internal class BuilderProvider
        {
            public BuilderProvider() { }

            internal virtual bool ReplaceSelection(ConnectionEditor element, ConnectionEditor other)
            {
                return false;
            }
        }

        internal class EmulatorQueue : ConnectionEditor.BuilderProvider
        {
            public EmulatorQueue() : base() { }

            /// <summary>
            /// Accepts the pair when the second character has bit 7 of properties set; the first
            /// character is not examined.
            /// </summary>
            internal override bool ReplaceSelection(ConnectionEditor leader, ConnectionEditor follower)
            {
                return follower.LoadVector();
            }
        }

        internal class IconTable : ConnectionEditor.BuilderProvider
        {
            public IconTable() : base() { }

            internal override bool ReplaceSelection(ConnectionEditor leader, ConnectionEditor follower)
            {
                // Accepts the pair when both characters carry the same group id.
                return leader.PublishVector == follower.PublishVector;
            }
        }

        /// <summary>
        /// Orders characters by UnregisterDirectory. Characters without a stored level compare as
        /// 0.
        /// </summary>
        internal class AssistantContext : IComparer<ConnectionEditor>
        {
            public AssistantContext() : base() { }

            public Int32 Compare(ConnectionEditor x, ConnectionEditor y)
            {
                Int32 levelX = x.UnregisterDirectory();
                Int32 levelY = y.UnregisterDirectory();

                return (levelX < levelY) ? -1 : (levelX == levelY ? 0 : 1);
            }
        }

        internal class FormEditor
        {
            public FormEditor() { }

            internal virtual bool ReplaceSelection(ConnectionEditor element)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts a single character when RebuildPath holds for it.
        /// </summary>
        internal class PartitionCollection : ConnectionEditor.FormEditor
        {
            public PartitionCollection() : base() { }

            internal override bool ReplaceSelection(ConnectionEditor element)
            {
                return element.RebuildPath();
            }
        }
    }

    /// <summary>
    /// Pairs an array of UTF-32 code points with its CommandContext.
    /// </summary>
    internal class AddinToken
    {
        int[] codePoints;
        CommandContext context;

        internal AddinToken(int[] utf32Chars, CommandContext options)
        {
            codePoints = utf32Chars;
            context = options;
        }

        internal int[] OpenDrive
        {
            get { return codePoints; }
        }

        internal CommandContext PrintBookmark
        {
            get { return context; }
        }

        /// <summary>
        /// Rebuilds the string and splits it at spaces and newlines, dropping empty entries.
        /// Example: a, space, space, b gives "a" and "b". An empty array gives an empty result.
        /// </summary>
        internal string[] RebuildRegistry()
        {
            StringBuilder sb = new StringBuilder();
            for (Int32 i = 0; i < codePoints.Length; i++)
            {
                // char.ConvertFromUtf32 throws ArgumentOutOfRangeException for surrogate values or
                // values above 0x10FFFF, so every entry must be a valid scalar value.
                sb.Append(char.ConvertFromUtf32(codePoints[i]));
            }
            return sb.ToString().Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

    }
}
