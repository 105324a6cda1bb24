/*
 * Parses binary font table structures from a stream into in-memory objects. Each class has a
 * static EnableFunction that records where it starts, optionally checks that a declared length
 * fits in the stream, and reads fixed fields through the inherited read helpers, passing its own
 * isValid field by reference. It then seeks to child structures addressed by offsets and hands the
 * stream to their own EnableFunction. Offsets are added either to the table's own start position
 * or to a base offset supplied by the caller, so callers must place the stream at the table's
 * start first. Some readers restore the stream position after following an offset; others leave it
 * wherever the last child read ended.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds a five-word header: two version words and three offsets. It also holds the script,
    /// feature and lookup lists those offsets point to, and each offset is relative to the position
    /// where EnableFunction began reading.
    /// </summary>
    internal class TreeNodeConverter : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        private ushort scriptListOffset;
        private ushort featureListOffset;
        private ushort lookupListOffset;
        private DomainQueue scriptList;
        private SolutionDesigner featureList;
        private ActionInvoker lookupList;

        internal TreeNodeConverter()
        {
            // Sets the inherited tag field to a fixed integer identifying this table kind; the
            // other table classes set their own values in the same way.
            tag = 1196643650;
        }

        internal ushort DeleteDirectory { get { return majorVersion; } set { majorVersion = value; } }

        internal ushort DetachActivity { get { return minorVersion; } set { minorVersion = value; } }

        internal ushort ClearTextFile { get { return scriptListOffset; } set { scriptListOffset = value; } }

        internal ushort FormatTemplate { get { return featureListOffset; } set { featureListOffset = value; } }

        internal ushort EditStub { get { return lookupListOffset; } set { lookupListOffset = value; } }

        internal DomainQueue ExitDirectory { get { return scriptList; } set { scriptList = value; } }

        internal SolutionDesigner SaveGroup { get { return featureList; } set { featureList = value; } }

        internal ActionInvoker ToggleDialog { get { return lookupList; } set { lookupList = value; } }

        /// <summary>
        /// Reads the header words in declaration order, then seeks to start plus each offset in
        /// turn and parses the child there. For example, if start is 100 and scriptListOffset is
        /// 10, the script list is read from 110. Only the feature list receives features; the
        /// lookup list receives null and this table. The stream is left wherever the lookup list
        /// parse stops.
        /// </summary>
        internal static TreeNodeConverter EnableFunction(Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long start = stream.Position;
            TreeNodeConverter table = new TreeNodeConverter();
            // A length of 0 skips the bounds check. Otherwise, start 100 with length 50 against a
            // 140-byte stream gives 150 > 140, so the table is marked invalid, yet parsing still
            // goes on below.
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.majorVersion = ExtractLine(stream, ref table.isValid);
            table.minorVersion = ExtractLine(stream, ref table.isValid);
            table.scriptListOffset = ExtractLine(stream, ref table.isValid);
            table.featureListOffset = ExtractLine(stream, ref table.isValid);
            table.lookupListOffset = ExtractLine(stream, ref table.isValid);
            // The offsets are ushort, so each child lies at most 65535 bytes past start. The seeks
            // run even when the header read has already cleared isValid.
            stream.Seek(start + table.scriptListOffset, SeekOrigin.Begin);
            table.scriptList = DomainQueue.EnableFunction(stream, 0);
            stream.Seek(start + table.featureListOffset, SeekOrigin.Begin);
            table.featureList = SolutionDesigner.EnableFunction(stream, 0, features);
            stream.Seek(start + table.lookupListOffset, SeekOrigin.Begin);
            table.lookupList = ActionInvoker.EnableFunction(stream, 0, null, table);
            return table;
        }
    }

    /// <summary>
    /// Holds two double values read back to back. Unlike most tables here, its constructor sets no
    /// tag.
    /// </summary>
    internal class ToolboxHelper : OtfTable
    {
        private double firstValue;
        private double secondValue;

        internal ToolboxHelper()
        {
        }

        internal double DisposeAspect { get { return firstValue; } set { firstValue = value; } }

        internal double UpdatePage { get { return secondValue; } set { secondValue = value; } }

        /// <summary>
        /// The length parameter is an int here; 0 or a negative value skips the bounds check.
        /// </summary>
        internal static ToolboxHelper EnableFunction(Stream stream, int length)
        {
            ToolboxHelper table = new ToolboxHelper();
            if (length > 0)
                table.IsValid = stream.Position + length <= stream.Length;
            table.firstValue = CleanGroup(stream, ref table.isValid);
            table.secondValue = CleanGroup(stream, ref table.isValid);
            return table;
        }
    }

    /// <summary>
    /// Reads a fixed run of twelve single bytes: ten metric fields followed by two bytes that are
    /// read and then dropped.
    /// </summary>
    internal class StreamQueue : OtfTable
    {
        private sbyte ascender;
        private sbyte descender;
        private byte widthMax;
        private sbyte caretSlopeNumerator;
        private sbyte caretSlopeDenominator;
        private sbyte caretOffset;
        private sbyte minOriginSideBearing;
        private sbyte minAdvanceSideBearing;
        private sbyte maxBeforeBaseline;
        private sbyte minAfterBaseline;

        internal StreamQueue()
        {
            tag = 1128418371;
        }

        internal static StreamQueue EnableFunction(Stream stream, uint length)
        {
            long start = stream.Position;
            StreamQueue table = new StreamQueue();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            // Casting the byte to sbyte reinterprets values above 127 as negative, so 0xFF becomes
            // -1 and 0x80 becomes -128.
            table.ascender = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.descender = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.widthMax = RegisterOptions(stream, ref table.isValid);
            table.caretSlopeNumerator = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.caretSlopeDenominator = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.caretOffset = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.minOriginSideBearing = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.minAdvanceSideBearing = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.maxBeforeBaseline = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.minAfterBaseline = (sbyte)RegisterOptions(stream, ref table.isValid);
            // These two reads are not stored; they only advance the stream past the end of the
            // record.
            byte padding1 = RegisterOptions(stream, ref table.isValid);
            byte padding2 = RegisterOptions(stream, ref table.isValid);
            return table;
        }
    }

    /// <summary>
    /// Describes a glyph index range and the index subtable covering it. The subtable's offset is
    /// taken from baseOffset, not from the record's own start.
    /// </summary>
    internal class AssemblyStream : OtfTable
    {
        private ushort firstGlyphIndex;
        private ushort lastGlyphIndex;
        private PaneTree indexSubTable;

        internal AssemblyStream()
        {
        }

        internal ushort InsertStub { get { return firstGlyphIndex; } }

        internal ushort SelectPage { get { return lastGlyphIndex; } }

        internal PaneTree CloneFile { get { return indexSubTable; } }

        internal static AssemblyStream EnableFunction(Stream stream, uint length, uint baseOffset)
        {
            long start = stream.Position;
            AssemblyStream table = new AssemblyStream();
            if (length > 0) table.IsValid = start + length <= stream.Length;
            table.firstGlyphIndex = ExtractLine(stream, ref table.isValid);
            table.lastGlyphIndex = ExtractLine(stream, ref table.isValid);
            // The subtable offset is a 32-bit value added to baseOffset below.
            uint subTableOffset = AttachTemplate(stream, ref table.isValid);
            stream.Seek(baseOffset + subTableOffset, SeekOrigin.Begin);
            // The glyph count is computed in unsigned arithmetic as last − first + 1, so first 5
            // and last 9 give 5 glyphs.
            table.indexSubTable = PaneTree.EnableFunction(stream, (uint)table.lastGlyphIndex - (uint)table.firstGlyphIndex + 1u);
            return table;
        }
    }

    /// <summary>
    /// A PaneTree subtable in which every glyph image has the same byte size, so the range of
    /// glyphs is contiguous.
    /// </summary>
    internal class OutlineAttribute : PaneTree
    {
        private uint imageSize;
        private MenuItemOptions bigMetrics;

        internal OutlineAttribute() { }

        internal static OutlineAttribute EnableFunction(Stream stream)
        {
            OutlineAttribute table = new OutlineAttribute();
            table.imageSize = AttachTemplate(stream, ref table.isValid);
            // The metrics block is parsed right after imageSize, with length 0 and therefore no
            // bounds check.
            table.bigMetrics = MenuItemOptions.EnableFunction(stream, 0);
            return table;
        }

        /// <summary>
        /// Computes a glyph's byte offset as its distance from the first glyph times the fixed
        /// image size. For example, glyph 12 with first glyph 10 and imageSize 40 gives 80.
        /// </summary>
        internal override uint AddMenu(ushort glyphIndex, ushort firstGlyphIndex)
        {
            return (uint)((glyphIndex - firstGlyphIndex) * imageSize);
        }
    }

    /// <summary>
    /// A fixed-size-image PaneTree subtable that lists only the glyph ids present, instead of a
    /// contiguous range.
    /// </summary>
    internal class TextFileOptions : PaneTree
    {
        private uint imageSize;
        private MenuItemOptions bigMetrics;
        private ushort[] glyphIds;

        internal TextFileOptions() { }

        internal static TextFileOptions EnableFunction(Stream stream)
        {
            TextFileOptions table = new TextFileOptions();
            table.imageSize = AttachTemplate(stream, ref table.isValid);
            table.bigMetrics = MenuItemOptions.EnableFunction(stream, 0);
            uint glyphCount = AttachTemplate(stream, ref table.isValid);
            // Each glyph id takes two bytes. The product is computed as a long so a large count
            // cannot overflow. For example, count 1000 with 1500 bytes left needs 2000 bytes, so
            // the table is marked invalid and an empty array is used.
            if ((long)glyphCount * 2 > stream.Length - stream.Position)
            {
                table.isValid = false;
                glyphCount = 0;
            }
            table.glyphIds = new ushort[glyphCount];
            GenerateComponent(stream, table.glyphIds, ref table.isValid);
            return table;
        }

        /// <summary>
        /// Finds the glyph's position in glyphIds and scales it by imageSize; firstGlyphIndex plays
        /// no part. With glyphIds {3, 7, 9}, glyph 7 sits at index 1, giving imageSize. A glyph not
        /// in the list also yields 0, the same result as the first listed glyph.
        /// </summary>
        internal override uint AddMenu(ushort glyphIndex, ushort firstGlyphIndex)
        {
            int index = System.Array.IndexOf(glyphIds, glyphIndex);
            return (uint)(index == -1 ? 0 : index * imageSize);
        }
    }

    /// <summary>
    /// A five-byte glyph metrics record: height, width, two signed bearings and an advance. Its
    /// constructor sets the same tag value as StreamQueue.
    /// </summary>
    internal class PageOptions : OtfTable
    {
        private byte height;
        private byte width;
        private sbyte bearingX;
        private sbyte bearingY;
        private byte advance;

        internal PageOptions()
        {
            tag = 1128418371;
        }

        internal byte SearchClient { get { return height; } }

        internal byte ReplaceServer { get { return width; } }

        internal sbyte EnablePlugin { get { return bearingX; } }

        internal sbyte NavigateFile { get { return bearingY; } }

        internal byte SelectToolbox { get { return advance; } }

        internal static PageOptions EnableFunction(Stream stream, uint length)
        {
            long start = stream.Position;
            PageOptions table = new PageOptions();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.height = RegisterOptions(stream, ref table.isValid);
            table.width = RegisterOptions(stream, ref table.isValid);
            // As in StreamQueue, the bearings are single bytes reinterpreted as signed values.
            table.bearingX = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.bearingY = (sbyte)RegisterOptions(stream, ref table.isValid);
            table.advance = RegisterOptions(stream, ref table.isValid);
            return table;
        }
    }

    /// <summary>
    /// A header holding a version, a record count and flags, followed by that many records read one
    /// after another.
    /// </summary>
    internal class LineDesigner : OtfTable
    {
        private uint version;
        private ushort signatureCount;
        private ushort flags;
        private ImageInvoker[] signatureRecords;

        internal LineDesigner()
        {
            tag = 1146308935;
        }

        internal uint CheckPlugin { get { return version; } set { version = value; } }

        internal ushort ClearPackage { get { return signatureCount; } set { signatureCount = value; } }

        internal ushort TestBookmark { get { return flags; } set { flags = value; } }

        internal ImageInvoker[] AllocateMenu { get { return signatureRecords; } set { signatureRecords = value; } }

        internal static LineDesigner EnableFunction(Stream stream, uint length)
        {
            LineDesigner table = new LineDesigner();
            // The bounds check uses the position before start is captured; both hold the same
            // value, because nothing has been read yet.
            if (length > 0)
                table.IsValid = stream.Position + length <= stream.Length;
            long start = stream.Position;
            table.version = AttachTemplate(stream, ref table.isValid);
            table.signatureCount = ExtractLine(stream, ref table.isValid);
            table.flags = ExtractLine(stream, ref table.isValid);
            table.signatureRecords = new ImageInvoker[table.signatureCount];
            for (int i = 0; i < table.signatureCount; i++)
            {
                // Each record is read in sequence and receives the table start as its base, so any
                // offsets inside it are resolved against this table's beginning.
                table.signatureRecords[i] = ImageInvoker.EnableFunction(stream, 0, start);
            }
            return table;
        }
    }

    /// <summary>
    /// A header with a version and a subtable count, followed by subtables laid out back to back.
    /// Each StreamTree leaves the stream at its own declared end, so the next one starts in the
    /// right place.
    /// </summary>
    internal class TemplateStream : OtfTable
    {
        private ushort version;
        private StreamTree[] subTables;

        internal TemplateStream()
        {
            tag = 1801810542;
        }

        internal StreamTree[] ChangeCondition { get { return subTables; } }

        /// <summary>
        /// True as soon as any subtable has coverage bit 4 set. An empty subtable array gives
        /// false.
        /// </summary>
        internal bool ConnectLine
        {
            get
            {
                for (int i = 0; i < subTables.Length; i++)
                {
                    if (subTables[i].EnableCondition)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Always false, whatever was parsed.
        /// </summary>
        internal bool AttachAspect { get { return false; } }

        internal static TemplateStream EnableFunction(Stream stream, uint length, ushort unitsPerEm)
        {
            long start = stream.Position;
            TemplateStream table = new TemplateStream();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.version = ExtractLine(stream, ref table.isValid);
            ushort subTableCount = ExtractLine(stream, ref table.isValid);
            table.subTables = new StreamTree[subTableCount];
            for (int i = 0; i < subTableCount; i++)
            {
                table.subTables[i] = StreamTree.EnableFunction(stream, 0, unitsPerEm);
            }
            return table;
        }
    }

    /// <summary>
    /// One kerning subtable. Its coverage word carries flag bits in the low byte and a format
    /// number in the high byte, and its pair values are stored by a combined 32-bit key.
    /// </summary>
    internal class StreamTree : OtfTable
    {
        private ushort version;
        private ushort subTableLength;
        private ushort coverage;
        private System.Collections.Generic.Dictionary<int, short> kerningPairs;

        internal StreamTree()
        {
            kerningPairs = new System.Collections.Generic.Dictionary<int, short>();
        }

        internal ushort UncheckAssistant { get { return coverage; } }

        /// <summary>
        /// Each flag property tests a single coverage bit: 1, 2, 4 and 8 respectively.
        /// </summary>
        internal bool TestTreeNode { get { return (coverage & 1) == 1; } }

        internal bool ExtractForm { get { return (coverage & 2) == 2; } }

        internal bool EnableCondition { get { return (coverage & 4) == 4; } }

        internal bool GenerateMemory { get { return (coverage & 8) == 8; } }

        internal bool SelectConfig { get { return false; } }

        internal bool DeployImage { get { return false; } }

        /// <summary>
        /// The high byte of coverage: 0x0001 gives 0, while 0x0201 gives 2.
        /// </summary>
        internal byte ViewProject { get { return (byte)(coverage >> 8); } }

        internal System.Collections.Generic.Dictionary<int, short> RegisterMemory
        {
            get { return kerningPairs; }
            set { kerningPairs = value; }
        }

        /// <summary>
        /// Builds the same key that EnableFunction stores. For example, left 3 and right 5 give
        /// 0x00030005. Because right is at most 0xFFFF, the OR here and the plus sign used when
        /// storing give equal keys. A pair that is absent returns 0.
        /// </summary>
        internal short IncreaseAction(int left, int right)
        {
            int key = (left << 16) | (right & 0xFFFF);
            if (kerningPairs.ContainsKey(key))
                return kerningPairs[key];
            return 0;
        }

        internal static StreamTree EnableFunction(Stream stream, uint length, ushort unitsPerEm)
        {
            long start = stream.Position;
            StreamTree table = new StreamTree();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.version = ExtractLine(stream, ref table.isValid);
            table.subTableLength = ExtractLine(stream, ref table.isValid);
            table.coverage = ExtractLine(stream, ref table.isValid);
            // Pairs are read only when the high byte of coverage is 0. Other formats are skipped
            // by the final seek.
            if (table.ViewProject == 0)
            {
                // The subtable's length leaves room for 6 header bytes, 8 bytes of pair count plus
                // search fields, and 6 bytes per pair. For example, subTableLength 26 gives (26 −
                // 14) / 6 = 2, so any larger stored pair count is clamped to that.
                ushort maxPairCount = (ushort)((table.subTableLength - 6 - 8) / 6);
                ushort pairCount = ExtractLine(stream, ref table.isValid);
                if (pairCount > maxPairCount)
                    pairCount = maxPairCount;
                // Skips the three 16-bit search fields that follow the pair count; they are not
                // used.
                stream.Seek(6, SeekOrigin.Current);
                for (int i = 0; i < pairCount; i++)
                {
                    ushort left = ExtractLine(stream, ref table.isValid);
                    ushort right = ExtractLine(stream, ref table.isValid);
                    short value = GenerateReference(stream, ref table.isValid);
                    // Rescales the value from font units to a 1000-unit grid, adds 0.5, then
                    // truncates toward zero. For example, 100 at 2048 units per em gives 48.83 +
                    // 0.5, which becomes 49; −50 gives −24.41 + 0.5 = −23.91, which becomes −23.
                    value = (short)(value * 1000.0 / unitsPerEm + 0.5);
                    // Assignment by indexer means a repeated pair overwrites the earlier value, so
                    // the last one read wins.
                    table.RegisterMemory[(left << 16) + right] = value;
                }
            }
            // Jumps to the declared end of the subtable whatever was actually read, keeping the
            // next sibling aligned.
            stream.Seek(start + table.subTableLength, SeekOrigin.Begin);
            return table;
        }
    }

    /// <summary>
    /// A glyph id range plus a byte block stored elsewhere in the stream, at baseOffset plus the
    /// record's document offset.
    /// </summary>
    internal class NetworkEventArgs : OtfTable
    {
        private ushort startGlyphId;
        private ushort endGlyphId;
        private byte[] document;

        internal NetworkEventArgs()
        {
            tag = 1398163232;
        }

        internal ushort RebuildReference { get { return startGlyphId; } }

        internal ushort InsertMethod { get { return endGlyphId; } }

        internal byte[] CopyQueue { get { return document; } set { document = value; } }

        internal static NetworkEventArgs EnableFunction(Stream stream, uint length, uint baseOffset)
        {
            long start = stream.Position;
            NetworkEventArgs table = new NetworkEventArgs();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.startGlyphId = ExtractLine(stream, ref table.isValid);
            table.endGlyphId = ExtractLine(stream, ref table.isValid);
            uint documentOffset = AttachTemplate(stream, ref table.isValid);
            uint documentLength = AttachTemplate(stream, ref table.isValid);
            // Adding the two 32-bit values as a long avoids overflow.
            long documentStart = (long)baseOffset + documentOffset;
            // For example, base 1000, offset 200 and length 500 against a 1600-byte stream reach
            // 1700, so the block is treated as empty and the record is marked invalid.
            if (documentStart + documentLength > stream.Length)
            {
                table.isValid = false;
                documentLength = 0;
            }
            table.document = new byte[documentLength];
            // The current position is saved and restored around the block read, so the caller
            // continues right after this 12-byte record.
            long position = stream.Position;
            stream.Seek(documentStart, SeekOrigin.Begin);
            stream.Read(table.document, 0, (int)documentLength);
            stream.Position = position;
            return table;
        }
    }


    /// <summary>
    /// A record pairing a 4-byte tag, cast to ViewSerializer, with a 16-bit offset to a script
    /// table resolved from baseOffset.
    /// </summary>
    internal class StoreType : OtfTable
    {
        private ViewSerializer scriptTag;
        private ushort scriptOffset;
        private DatabaseHelper script;

        internal StoreType()
        {
        }

        internal ViewSerializer EditOptions { get { return scriptTag; } set { scriptTag = value; } }

        internal ushort ReduceToolbox { get { return scriptOffset; } set { scriptOffset = value; } }

        internal DatabaseHelper UncheckLine { get { return script; } set { script = value; } }

        internal static StoreType EnableFunction(Stream stream, int length, long baseOffset)
        {
            StoreType record = new StoreType();
            if (length > 0)
                record.IsValid = stream.Position + length <= stream.Length;
            record.scriptTag = (ViewSerializer)(int)AttachTemplate(stream, ref record.isValid);
            record.scriptOffset = ExtractLine(stream, ref record.isValid);
            // Saving and restoring the position lets the caller read the next record in sequence
            // after following the offset.
            long position = stream.Position;
            stream.Seek(baseOffset + record.scriptOffset, SeekOrigin.Begin);
            record.script = DatabaseHelper.EnableFunction(stream, 0);
            stream.Position = position;
            return record;
        }
    }

    /// <summary>
    /// A record pairing a 4-byte tag, cast to ContextResolver, with an offset to a PaneEditor
    /// resolved from baseOffset. The stream position is restored afterwards, as in StoreType.
    /// </summary>
    internal class AddinService : OtfTable
    {
        private ContextResolver languageTag;
        private ushort languageOffset;
        private PaneEditor languageSystem;

        internal AddinService()
        {
        }

        internal ContextResolver ConnectAspect { get { return languageTag; } set { languageTag = value; } }

        internal ushort EnableContext { get { return languageOffset; } set { languageOffset = value; } }

        internal PaneEditor DisposeResource { get { return languageSystem; } set { languageSystem = value; } }

        internal static AddinService EnableFunction(Stream stream, int length, long baseOffset)
        {
            AddinService record = new AddinService();
            if (length > 0)
                record.IsValid = stream.Position + length <= stream.Length;
            record.languageTag = (ContextResolver)(int)AttachTemplate(stream, ref record.isValid);
            record.languageOffset = ExtractLine(stream, ref record.isValid);
            long position = stream.Position;
            stream.Seek(baseOffset + record.languageOffset, SeekOrigin.Begin);
            record.languageSystem = PaneEditor.EnableFunction(stream, 0);
            stream.Position = position;
            return record;
        }

        /// <summary>
        /// Shows the enum name of the tag, or its number when the value has no named member.
        /// </summary>
        public override string ToString()
        {
            return languageTag.ToString();
        }
    }

    internal class SolutionDesigner : OtfTable
    {
        private EmulatorDesigner[] featureRecords;

        internal SolutionDesigner() { }

        internal EmulatorDesigner[] NavigateIcon { get { return featureRecords; } set { featureRecords = value; } }

        /// <summary>
        /// Works in two passes. The first reads every 6-byte tag-and-offset record in order; the
        /// second seeks to start plus each offset. All records must be read before any seek,
        /// because seeking moves the stream off the record list.
        /// </summary>
        internal static SolutionDesigner EnableFunction(Stream stream, int length, PdfTrueTypeFontFeatures features)
        {
            long start = stream.Position;
            SolutionDesigner table = new SolutionDesigner();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            int featureCount = ExtractLine(stream, ref table.isValid);
            int[] featureTags = new int[featureCount];
            int[] featureOffsets = new int[featureCount];
            for (int i = 0; i < featureCount; i++)
            {
                featureTags[i] = (int)AttachTemplate(stream, ref table.isValid);
                featureOffsets[i] = ExtractLine(stream, ref table.isValid);
            }
            table.featureRecords = new EmulatorDesigner[featureCount];
            for (int i = 0; i < featureCount; i++)
            {
                stream.Seek(start + featureOffsets[i], SeekOrigin.Begin);
                table.featureRecords[i] = new EmulatorDesigner();
                // The stored integer tag is cast to the BuilderEventArgs enum, and the matching
                // PageSite is parsed at the record's offset.
                table.featureRecords[i].AllocateConnection = (BuilderEventArgs)featureTags[i];
                table.featureRecords[i].ConnectDirectory = PageSite.EnableFunction(stream, 0);
            }
            return table;
        }
    }

    /// <summary>
    /// Pairs a feature tag with the PageSite parsed for it.
    /// </summary>
    internal class EmulatorDesigner : OtfTable
    {
        private BuilderEventArgs featureTag;
        private PageSite feature;

        internal EmulatorDesigner()
        {
        }

        internal BuilderEventArgs AllocateConnection
        {
            get { return featureTag; }
            set { featureTag = value; }
        }

        internal PageSite ConnectDirectory
        {
            get { return feature; }
            set { feature = value; }
        }

        public override string ToString()
        {
            return featureTag.ToString();
        }
    }

    /// <summary>
    /// A parameters word and a count, followed by that many 16-bit lookup indexes, which fill the
    /// array in order.
    /// </summary>
    internal class PageSite : OtfTable
    {
        private ushort featureParams;
        private ushort lookupIndexCount;
        private ushort[] lookupIndices;

        internal PageSite()
        {
        }

        internal ushort UpdatePlugin { get { return featureParams; } set { featureParams = value; } }

        internal ushort DetachForm { get { return lookupIndexCount; } set { lookupIndexCount = value; } }

        internal ushort[] HideDisk { get { return lookupIndices; } set { lookupIndices = value; } }

        internal static PageSite EnableFunction(Stream stream, int length)
        {
            long start = stream.Position;
            PageSite table = new PageSite();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;
            table.featureParams = ExtractLine(stream, ref table.isValid);
            table.lookupIndexCount = ExtractLine(stream, ref table.isValid);
            table.lookupIndices = new ushort[table.lookupIndexCount];
            GenerateComponent(stream, table.lookupIndices, ref table.isValid);
            return table;
        }
    }

    /// <summary>
    /// A count followed by that many 16-bit values.
    /// </summary>
    internal class ContextTable : OtfTable
    {
        private ushort[] values;

        internal ContextTable()
        {

        }

        internal ushort[] ToggleTextFile { get { return values; } set { values = value; } }

        internal static ContextTable EnableFunction(Stream stream)
        {
            ContextTable table = new ContextTable();
            ushort count = ExtractLine(stream, ref table.isValid);
            // With a count of 0, values stays null rather than an empty array, so readers of
            // ToggleTextFile must allow for null.
            if (count > 0)
            {
                table.values = new ushort[count];
                GenerateComponent(stream, table.values, ref table.isValid);
            }
            return table;
        }
    }

    internal class FileList : OtfTable
    {
        private PathList[] items;

        internal FileList()
        {

        }

        internal PathList[] BatchBuildDevice { get { return items; } set { items = value; } }

        /// <summary>
        /// Returns null unless the first word read equals 1. In that case it reads a count and that
        /// many 32-bit offsets, then parses each item at start plus its offset.
        /// </summary>
        internal static FileList EnableFunction(Stream stream)
        {
            long start = stream.Position;
            FileList table = null;
            bool valid = true;
            // This first read updates a local flag, not the table's, so its validity is not kept.
            if (ExtractLine(stream, ref valid) == 1)
            {
                table = new FileList();
                ushort count = ExtractLine(stream, ref table.isValid);
                uint[] offsets = new uint[count];
                AttachXmlFile(stream, offsets, ref table.isValid);
                table.items = new PathList[count];
                for (int i = 0; i < count; i++)
                {
                    // Offsets are measured from the position before the leading word. The stream
                    // is left wherever the last item's parse ends.
                    stream.Seek(start + offsets[i], SeekOrigin.Begin);
                    table.items[i] = PathList.EnableFunction(stream);
                }
            }
            return table;
        }
    }
}
