/*
 * Models a built-in composite font picked by a kind value and a size. It builds the font's
 * dictionary from the shared CjkFontTables and produces the PDF content that draws, measures and
 * justifies text in it. The first two constructors and the kind setter build the dictionary with
 * LoadReference and then run QuoteComponent. The third constructor takes a ready dictionary and
 * runs only QuoteComponent. Character advances come from ViewVector in thousandths of the font
 * size and are scaled by SaveEmulator in ExitToolbar's line breaking, EditBuilder's position
 * adjustments and FreeView's word spacing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WF = System.Windows.Forms;

namespace MivaFen.Inspector {
    // maintains a built-in composite font and the content it generates
    internal class ActivatorOptions : ResourceSite {
        /// <summary>
        /// Font kind: its integer value divided by 4 selects the metrics segment, while the value
        /// itself indexes FontNames directly, so kinds in one block share metrics but keep their
        /// own names.
        /// </summary>
        private PartitionDictionary lineAvailable;

        // initializes a new instance with a font kind and a font size
        internal ActivatorOptions(ConfigDesigner lineAvailable, double managerInitialized) {
            // ConfigDesigner values sit one above the kind values, so a value of 5 becomes kind 4,
            // which falls in segment 1.
            this.lineAvailable = (PartitionDictionary) ((int) lineAvailable - 1);
            SaveEmulator = managerInitialized;
            // LoadReference reads the kind field, so the kind must be assigned before this call,
            // and QuoteComponent runs only after the new dictionary is stored.
            logHeader = LoadReference();
            QuoteComponent();
        }

        // initializes a new instance with a font kind and a font size
        internal ActivatorOptions(PartitionDictionary lineAvailable, double managerInitialized) {
            this.lineAvailable = lineAvailable;
            SaveEmulator = managerInitialized;
            logHeader = LoadReference();
            QuoteComponent();
        }

        // initializes a new instance from an existing font dictionary
        internal ActivatorOptions(AddinHelper lineAvailable) {
            // The kind field is not assigned here, so ResolveNetwork and DisposeGroup see its
            // default value for instances built this way.
            logHeader = lineAvailable;
            QuoteComponent();
        }

        // gets or sets the font kind
        internal PartitionDictionary ResolveNetwork {
            get {
                return lineAvailable;
            }
            set {
                // Assigning the kind that is already set does nothing, so the existing dictionary
                // and metrics are kept.
                if (value != lineAvailable) {
                    lineAvailable = value;
                    // The dictionary and the metrics read back from it by QuoteComponent are
                    // rebuilt for the new kind.
                    logHeader = LoadReference();
                    QuoteComponent();
                }
            }
        }

        // returns the allotted space for the character
        public override double CopyMethod(char lineAvailable) {
            // Every width in this class goes through this override, which uses the fixed two-step
            // table in ViewVector.
            return ViewVector(lineAvailable);
        }

        // returns the allotted space for the character
        internal double ViewVector(char lineAvailable) {

            // characters below U+0100
            if (lineAvailable < 256) {
                // Widths are in thousandths of the font size, so at size 12 a Latin letter takes
                // 166.65 * 12 / 1000, about 2.0 units, and any character from U+0100 up takes
                // twice that.
                return 166.65f;

                // characters U+0100 and higher
            } else {
                return 333.3f;
            }
        }

        // builds the font dictionary for the current font kind
        private AspectStack LoadReference() {
            int lineAvailable = (int) this.lineAvailable;

            // Each block of 4 font kinds (regular, bold, italic, bold italic of one font) shares
            // one set of metrics, so kinds 0 to 3 use segment 0 and kinds 4 to 7 use segment 1.
            int segment = lineAvailable / 4;

            // font descriptor
            AddinHelper copied = new AddinHelper();
            // The descriptor's entry comes from column 3 of the segment's CidSystemInfo row, and
            // columns 0 to 2 fill the system information below.
            copied[SelectionLoader.firstVariable] = new BuilderResolver(MivaFen.NetCore.CjkFontTables.CidSystemInfo[segment][3]);

            AspectStack segmentTable = new AspectStack();
            segmentTable[SelectionLoader.categoryHandle] = SelectionLoader.log;
            // The name is looked up by full kind and the numeric entries by segment, and Metrics
            // columns 0 to 10 fill eleven successive descriptor keys in order.
            segmentTable[SelectionLoader.activeVersion] = new DriveLoader(MivaFen.NetCore.CjkFontTables.FontNames[lineAvailable]);
            segmentTable[SelectionLoader.nodeCollection] = new Component((double) MivaFen.NetCore.CjkFontTables.Flags[segment]);
            segmentTable[SelectionLoader.previousHandler] = new PartitionSet(MivaFen.NetCore.CjkFontTables.BoundingBoxes[segment]);
            segmentTable[SelectionLoader.nextCategory] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][0]);
            segmentTable[SelectionLoader.messageCount] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][1]);
            segmentTable[SelectionLoader.syncObjectHandle] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][2]);
            segmentTable[SelectionLoader.timerLength] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][3]);
            segmentTable[SelectionLoader.lastGenerator] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][4]);
            segmentTable[SelectionLoader.keywordsAvailable] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][5]);
            segmentTable[SelectionLoader.categoryList] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][6]);
            segmentTable[SelectionLoader.lockAvailable] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][7]);
            segmentTable[SelectionLoader.childSyncObject] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][8]);
            segmentTable[SelectionLoader.previousCancel] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][9]);
            segmentTable[SelectionLoader.lineSet] = new Component(MivaFen.NetCore.CjkFontTables.Metrics[segment][10]);
            segmentTable[SelectionLoader.session] = copied;

            // system information
            AddinHelper style = new AddinHelper();
            style[SelectionLoader.variableDisposed] = new BuilderResolver(MivaFen.NetCore.CjkFontTables.CidSystemInfo[segment][0]);
            style[SelectionLoader.uriAvailable] = new BuilderResolver(MivaFen.NetCore.CjkFontTables.CidSystemInfo[segment][1]);
            style[SelectionLoader.syncObjectInitialized] = new PartitionSet(MivaFen.NetCore.CjkFontTables.CidSystemInfo[segment][2]);

            // descendant font
            AspectStack segmentTable2 = new AspectStack();
            segmentTable2[SelectionLoader.categoryHandle] = SelectionLoader.optionsInitialized;
            segmentTable2[SelectionLoader.messageID] = SelectionLoader.keywordsList;
            segmentTable2[SelectionLoader.nextKeywords] = new DriveLoader(MivaFen.NetCore.CjkFontTables.FontNames[lineAvailable]);
            segmentTable2[SelectionLoader.versionToken] = style;
            segmentTable2[SelectionLoader.log] = segmentTable;
            segmentTable2[SelectionLoader.lastVariable] = new PartitionSet(MivaFen.NetCore.CjkFontTables.Widths[segment]);
            // The default advance is 333.333344, close to the 333.3 that ViewVector gives for wide
            // characters.
            segmentTable2[SelectionLoader.containerLength] = new Component(333.333344f);

            // composite font
            AspectStack segmentTable3 = new AspectStack();
            segmentTable3[SelectionLoader.categoryHandle] = SelectionLoader.optionsInitialized;
            segmentTable3[SelectionLoader.messageID] = SelectionLoader.propStoreDisposed;
            segmentTable3[SelectionLoader.windowID] = new DriveLoader(MivaFen.NetCore.CjkFontTables.EncodingNames[segment]);
            segmentTable3[SelectionLoader.nextKeywords] = new DriveLoader(MivaFen.NetCore.CjkFontTables.FontNames[lineAvailable]);
            SolutionList structureHandle = new SolutionList();
            // The descendant dictionary is wrapped in a one-element list; QuoteComponent reads it
            // back as element 0.
            structureHandle.ExtractOutline(segmentTable2);
            segmentTable3[SelectionLoader.previousOptions] = structureHandle;

            return segmentTable3;
        }

        // reads the font descriptor values and builds the font metrics
        private void QuoteComponent() {
            // Each `as` cast yields null if the dictionary lacks this shape, and the next indexer
            // then throws, so a dictionary passed to the third constructor must nest the same way
            // LoadReference builds it.
            SolutionList initialized = ViewPane[SelectionLoader.previousOptions] as SolutionList;
            AddinHelper sessionVariable = initialized[0] as AddinHelper;
            AddinHelper log = sessionVariable[SelectionLoader.log] as AddinHelper;
            // Substring(10) throws if the looked-up string has fewer than 10 characters.
            string graphLog = VectorAttribute.ToggleDatabase(log.CleanPackage(@"Graph", @"LineWidth").Substring(10));
            SolutionList graphSet = log[SelectionLoader.previousHandler] as SolutionList;

            if (graphSet == null) {
                PartitionSet putLineKeywords = log[SelectionLoader.previousHandler] as PartitionSet;

                if (putLineKeywords != null) {
                    // A bounding box stored as text is accepted only if it splits into exactly two
                    // numbers; a token that fails to parse becomes 0, because TryParse sets its
                    // output to 0.
                    string[] graphSetText = putLineKeywords.AddMethod.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (graphSetText.Length == 2) {
                        graphSet = new SolutionList();
                        double x;

                        for (int i = 0; i < graphSetText.Length; i++) {
                            double.TryParse(graphSetText[i], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out x);
                            graphSet.ExtractOutline(new Component(x));
                        }
                    }
                }
            }

            if (graphSet == null) {
                // Without a usable list or a two-number text, the pair 20, 20 is used.
                graphSet = new SolutionList(new double[] { 20.0, 20.0 });
            }

            // Each of these nine values falls back to 0 when the descriptor lacks it.
            double x1 = log.UnregisterWindow(@"HorizontalBar", 0);
            double y1 = log.UnregisterWindow(@"VerticalBar", 0);
            double x2 = log.UnregisterWindow(@"PartialLeft", 0);
            double y2 = log.UnregisterWindow(@"PartialTop", 0);
            double x3 = log.UnregisterWindow(@"PartialRight", 0);
            double y3 = log.UnregisterWindow(@"PartialBottom", 0);
            double x4 = log.UnregisterWindow(@"PolyRight", 0);
            double y4 = log.UnregisterWindow(@"PolyBottom", 0);
            double x5 = log.UnregisterWindow(@"NextLeft", 0);

            childAddress = new AddinProvider(graphLog, x1, y1, x2, y2, x3, y3, x4, y4, x5, graphSet.SavePage());
        }

        // returns the line height for the font size
        internal override double DisposeGroup {
            get {
                // The segment is chosen the same way as in LoadReference.
                int segment = ((int) lineAvailable) / 4;
                // The value is the font's cap height, scaled from thousandths of the font size;
                // at size 10 a value of 880 gives 8.8.
                return SaveEmulator * MivaFen.NetCore.CjkFontTables.Metrics[segment][4] / 1000;
            }
        }

        // returns the font size
        internal override double SaveAspect {
            get {
                return SaveEmulator;
            }
        }

        internal override bool OrderComponent {
            get {
                // Returns true for every instance, whatever the kind or size.
                return true;
            }
        }

        // returns the number of characters that fit in the given width
        protected internal override int ExitToolbar(string lineAvailable, double managerInitialized, OptionsLoader activeMessage) {
            // Scans from the start, adding scaled advances until the width limit is passed, a
            // hyphen or newline is met, or the text ends, and returns how many characters to take.
            // At size 10 with width 5, "ab cd" stops at 'c' (6.666 > 5) after a space at 2, so 3
            // is returned, the space included.
            int length = lineAvailable.Length;
            int i = 0;
            int lineN = 0;
            int letterN = 0;
            int lineD = 0;
            double width = 0;
            int skip = 0;
            char[] separators = new char[] { ' ', '-' };

            while (i < length) {
                // A space is the last word break seen so far.
                if (lineAvailable[i] == 32) { lineN = i; letterN = i; }
                // A hyphen or newline ends the piece at once, before its width is counted.
                if (lineAvailable[i] == 45 || lineAvailable[i] == 10) { lineD = i; break; }
                double charWidth = CopyMethod(lineAvailable[i]) * SaveEmulator / 1000;
                if (width + charWidth > managerInitialized) break;
                width = width + charWidth;
                i++;
            }

            // A hyphen or newline at i is included in the count. An empty string, or a first
            // character wider than the limit, also lands here with i and lineD both 0 and gives 1.
            if (lineD == i) skip = lineD + 0x01;
            else if (lineN == i || i == length) skip = i;
            else if (lineN == 0) {
                // No space after position 0 was seen, so the overflowing word is taken whole, up
                // to and including the next space or hyphen, or to the end of the text if neither
                // follows.
                if (letterN == 0) {
                    int index = lineAvailable.IndexOfAny(separators, letterN);

                    if (index == -1) skip = lineAvailable.Length;
                    else skip = index + 0x01;

                } else {
                    skip = letterN + 0x01;
                }
            } else skip = lineN + 0x01;

            return skip;
        }

        // generates the content that draws the text, optionally at the given character positions
        internal override byte[] EditBuilder(ServerContext lineAvailable, string managerInitialized, double[] activeMessage, bool lastPropStore) {

            // draws the characters with the default spacing
            if (activeMessage == null || activeMessage.Length == 0) {
                // Each character is written as a two-byte hex string with its own Tj, so 'A'
                // (0x41) becomes <0041>Tj, between q and Q, which save and restore the graphics
                // state.
                StringBuilder content = new StringBuilder(@"q ");

                for (int i = 0; i < managerInitialized.Length; i++) {
                    int ch = managerInitialized[i];
                    content.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, @"<{0:X2}{1:X2}>Tj ", ch >> 8 & 0xFF, ch & 0xFF);
                }

                content.Append(@"Q ");
                return lineAvailable.DetachStore(content.ToString());
            }

            // draws the characters at the given positions
            StringBuilder contents = new StringBuilder();
            contents.Append(@"q ");
            // The first position only seeds the running position; no spacing is emitted for the
            // first character.
            double textPosition = activeMessage[0];
            double charWidth2 = 0;

            for (int i = 0; i < managerInitialized.Length; i++) {

                // adjusts the spacing when the position differs from the natural one
                if (i > 0 && i < activeMessage.Length) {
                    charWidth2 = SaveEmulator * CopyMethod(managerInitialized[i - 1]) / 1000;
                    double posx = activeMessage[i];
                    if (double.IsNaN(posx)) posx = textPosition + charWidth2;
                    else {
                        // Tw is set between closing the current q block and opening a new one.
                        contents.Append(@"Q ");
                        // The gap between the requested and natural position is turned into a Tw
                        // value in thousandths of the size. At size 10, after an 'A' (1.6665) at
                        // 0, a request for 2.0 gives -33.35000.
                        double adj = -(posx - textPosition - charWidth2) * 1000 / SaveEmulator;
                        contents.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, @"{0:F5} Tw ", adj);
                        contents.Append(@"q ");
                    }

                    textPosition = posx;
                }

                // draws character
                int ch = managerInitialized[i];
                contents.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, @"<{0:X2}{1:X2}>Tj ", ch >> 8 & 0xFF, ch & 0xFF);
            }

            contents.Append(@"Q ");
            return lineAvailable.DetachStore(contents.ToString());
        }

        /// <summary>
        ///     generates the content that draws the text justified to the given width
        /// </summary>
        internal override byte[] FreeView(string lineAvailable, double managerInitialized, bool activeMessage) {
            byte[] result = null;

            // counts the spaces in the text
            int spaceCount = 0;

            for (int i = 0; i < lineAvailable.Length; i++) {
                if (lineAvailable[i] == 32) spaceCount++;
            }

            // spreads the remaining width over the spaces
            string inputRule46 = @"";
            if (spaceCount > 0) {
                // The width left after DetachVector's measure of the text is shared equally among
                // the spaces. Width 100, measured 90, 4 spaces and size 10 give 250.00000 Tw; a
                // wider text gives a negative value.
                double space = 1000 * (managerInitialized - DetachVector(lineAvailable)) / spaceCount / SaveEmulator;
                inputRule46 = string.Format(CultureInfo.InvariantCulture.NumberFormat, @"{0:F5} Tw ", space);
            }

            StringBuilder content = new StringBuilder(@"q ");

            for (int i = 0; i < lineAvailable.Length; i++) {
                if (lineAvailable[i] == 32) {
                    // With no spaces no Tw is written, since the string stays empty; otherwise it
                    // is emitted before every space's Tj.
                    content.Append(inputRule46);
                }

                int ch = lineAvailable[i];
                content.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, @"<{0:X2}{1:X2}>Tj ", ch >> 8 & 0xFF, ch & 0xFF);
            }

            content.Append(@"Q ");
            // Unlike EditBuilder, the bytes come from TreeNodeQueue.AddAssembly rather than from a
            // context argument, and activeMessage is not read.
            result = TreeNodeQueue.AddAssembly.DetachStore(content.ToString());
            return result;
        }
    }
}
