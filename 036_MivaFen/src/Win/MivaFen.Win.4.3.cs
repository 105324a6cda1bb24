/*
 * Reads OpenType-style glyph layout tables from a seekable stream and applies glyph substitutions.
 * The readers cover a value record whose fields are chosen by a bit mask, a dispatcher from a
 * lookup record to its subtable, coverage tables that map glyph IDs to coverage indices, multiple
 * substitution, and contextual and chained contextual substitution. Each reader saves the stream
 * position on entry, reads counts and offsets, then seeks to that saved position plus each offset,
 * so child offsets are always relative to the table that holds them. Read failures are recorded in
 * an isValid flag passed by ref, not thrown. At apply time the CloseReference overrides build a
 * new glyph array, using ContextSet.OrderMethod for coverage indices and, in contextual rules,
 * sending single glyphs through nested lookups reached via the MemoryDictionary passed to the
 * dispatcher.
 */
namespace MivaFen.Win
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// A value record. Only the fields whose bit is set in the format mask are present in the
    /// stream, and any field that is absent stays zero.
    /// </summary>
    internal class DeviceSerializer : OtfTable
    {
        /// <summary>
        /// The format mask exactly as passed to SelectDisk, kept so callers can tell a stored zero
        /// from a field that was never read.
        /// </summary>
        private short m_Flags = 0;
        /// <summary>
        /// Single-bit flags, tested in ascending order, and each set bit adds one 16-bit field to
        /// the record. Example: a mask of 5 (1|4) reads the X placement and then the X advance,
        /// four bytes in total.
        /// </summary>
        internal const short X_PLACEMENT = 1;
        internal const short Y_PLACEMENT = 2;
        internal const short X_ADVANCE = 4;
        internal const short Y_ADVANCE = 8;
        internal const short X_PLA_DEVICE = 16;
        internal const short Y_PLA_DEVICE = 32;
        internal const short X_ADV_DEVICE = 64;
        internal const short Y_ADV_DEVICE = 128;
        private short m_XPlacement;
        private short m_YPlacement;
        private short m_XAdvance;
        private short m_YAdvance;
        /// <summary>
        /// Device fields are read as unsigned values, and no accessor here exposes them.
        /// </summary>
        private ushort m_XPlaDevice;
        private ushort m_YPlaDevice;
        private ushort m_XAdvDevice;
        private ushort m_YAdvDevice;
        internal short RegisterDrive
        {
            get
            {
                return m_Flags;
            }
        }

        internal short SortSolution
        {
            get
            {
                return m_XPlacement;
            }
        }

        internal short CheckSymbol
        {
            get
            {
                return m_YPlacement;
            }
        }

        internal short GenerateNetwork
        {
            get
            {
                return m_XAdvance;
            }
        }

        internal short EditDialog
        {
            get
            {
                return m_YAdvance;
            }
        }

        /// <summary>
        /// Reads exactly the flagged fields in bit order, starting at the current stream position,
        /// and leaves the stream just past the last field read. A mask of 0 reads nothing and
        /// returns an all-zero record. Read failures land in the record's own isValid.
        /// </summary>
        internal static DeviceSerializer SelectDisk(Stream stream, short valueFormat)
        {
            DeviceSerializer valueRecord = new DeviceSerializer();
            valueRecord.m_Flags = valueFormat;

            // The tests must stay in this order because the fields are packed in ascending bit
            // order. Reordering them would assign bytes to the wrong fields.
            if ((valueFormat & X_PLACEMENT) == X_PLACEMENT)
            {
                valueRecord.m_XPlacement = DeviceSerializer.GenerateDisk(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & Y_PLACEMENT) == Y_PLACEMENT)
            {
                valueRecord.m_YPlacement = DeviceSerializer.GenerateDisk(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & X_ADVANCE) == X_ADVANCE)
            {
                valueRecord.m_XAdvance = DeviceSerializer.GenerateDisk(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & Y_ADVANCE) == Y_ADVANCE)
            {
                valueRecord.m_YAdvance = DeviceSerializer.GenerateDisk(stream, ref valueRecord.isValid);
            }

            // The four device fields use the unsigned reader, while the four value fields above
            // use the signed GenerateDisk.
            if ((valueFormat & X_PLA_DEVICE) == X_PLA_DEVICE)
            {
                valueRecord.m_XPlaDevice = DeviceSerializer.SearchNetwork(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & Y_PLA_DEVICE) == Y_PLA_DEVICE)
            {
                valueRecord.m_YPlaDevice = DeviceSerializer.SearchNetwork(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & X_ADV_DEVICE) == X_ADV_DEVICE)
            {
                valueRecord.m_XAdvDevice = DeviceSerializer.SearchNetwork(stream, ref valueRecord.isValid);
            }

            if ((valueFormat & Y_ADV_DEVICE) == Y_ADV_DEVICE)
            {
                valueRecord.m_YAdvDevice = DeviceSerializer.SearchNetwork(stream, ref valueRecord.isValid);
            }

            return valueRecord;
        }
    }

    /// <summary>
    /// Turns a lookup record into its typed substitution subtable.
    /// </summary>
    internal class RegistryContext : FunctionQueue
    {
        /// <summary>
        /// Starting at the record, reads a discarded ushort, the lookup type (returned through type
        /// even when the result is null) and a 32-bit offset. It then seeks to the entry position
        /// plus that offset, so with an entry at 1000 and an offset of 8 the subtable is read from
        /// 1008. The type-specific reader then continues from there.
        /// </summary>
        internal static FunctionQueue PrintComponent(Stream stream, MemoryDictionary GSUBLookupTypes, out ushort type)
        {
            // save the current position
            long location = stream.Position;

            bool isValid = true;

            // This value is read only to move past it; it is not kept.
            OtfTable.SearchNetwork(stream, ref isValid);

            // actual type of the lookup
            type = OtfTable.SearchNetwork(stream, ref isValid);

            // read offset to this subtable, this offset is start at the subtable origin, not the stream origin.
            uint offset = OtfTable.CheckServer(stream, ref isValid);

            // seek to the subtable origin
            long value = stream.Seek(location + offset, SeekOrigin.Begin);

            // Types 1 to 6 each go to their own reader, and only types 5 and 6 receive
            // GSUBLookupTypes, which their rules use to call nested lookups. Type 7 and unknown
            // types give null. Type 8 throws NotSupportedException, so callers must handle it.
            switch (type)
            {
                case 1:
                    return TextFile.PrintComponent(stream);

                case 2:
                    return GroupManager.PrintComponent(stream);

                case 3:
                    return NetworkCollection.PrintComponent(stream);

                case 4:
                    return ResourceProvider.PrintComponent(stream);

                case 5:
                    return BuilderLoader.PrintComponent(stream, GSUBLookupTypes);

                case 6:
                    return ConnectionAttribute.PrintComponent(stream, GSUBLookupTypes);

                case 7:
                    return null;

                case 8:
                    throw new NotSupportedException();

                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164206);
        }
    }

    /// <summary>
    /// Holds a list of coverage tables reached through a table of 32-bit offsets.
    /// </summary>
    internal class AddinList : OtfTable
    {
        private ContextSet[] generatorMap;
        internal AddinList()
        {
        }

        internal ContextSet[] UncheckMemory
        {
            get
            {
                return generatorMap;
            }

            set
            {
                generatorMap = value;
            }
        }

        /// <summary>
        /// Only format 1 yields an object; any other format returns null. Offsets are relative to
        /// the entry position. The stream is left after the last coverage table read, not after the
        /// offset list.
        /// </summary>
        internal static AddinList PrintComponent(Stream stream)
        {
            // save the current position
            long location = stream.Position;

            AddinList subtable = null;

            bool isValid = true;

            // The format is read into a local flag because no object exists yet to hold the
            // result.
            ushort coverageFormat = SearchNetwork(stream, ref isValid);

            if (coverageFormat == 1)
            {
                subtable = new AddinList();

                ushort count = SearchNetwork(stream, ref subtable.isValid);

                // create offsets table.
                uint[] values = new uint[count];

                LoadBookmark(stream, values, ref subtable.isValid);

                // create the coverage tables.
                subtable.generatorMap = new ContextSet[count];

                // Each coverage table is read in order from its own offset. A count of 0 gives an
                // empty array.
                for (int i = 0; i < count; i++)
                {
                    long value = stream.Seek(location + values[i], SeekOrigin.Begin);

                    subtable.generatorMap[i] = ContextSet.PrintComponent(stream);
                }
            }

            return subtable;
        }
    }

    /// <summary>
    /// Base for a glyph-to-value mapping stored in one of two formats. PrintComponent reads the
    /// format word and hands the rest of the stream to the reader for that format.
    /// </summary>
    internal class MethodFactory : OtfTable
    {
        /// <summary>
        /// Format number of the table; ProcessDesigner sets it to 2 in its constructor.
        /// </summary>
        protected ushort categoryEnabled;
        public MethodFactory()
        {
        }

        internal ushort RegisterDrive
        {
            get
            {
                return categoryEnabled;
            }

            set
            {
                categoryEnabled = value;
            }
        }

        /// <summary>
        /// The format word is consumed here, so each format reader starts at the word that follows
        /// it. An unknown format returns null.
        /// </summary>
        internal static MethodFactory PrintComponent(Stream stream)
        {
            bool isValid = true;

            MethodFactory substTable = null;

            switch (SearchNetwork(stream, ref isValid))
            {
                case 1:
                    substTable = LineHelper.DeleteControl(stream);
                    break;

                case 2:
                    substTable = ProcessDesigner.DisposeTeltanex(stream);
                    break;

                default:
                    isValid = false;
                    break;
            }

            return substTable;
        }

        /// <summary>
        /// Base behaviour: -1 means the glyph has no value. Subclasses override this with a search
        /// of their data.
        /// </summary>
        internal virtual int BuildMenuItem(int glyphIndex)
        {
            return -1;
        }
    }

    /// <summary>
    /// Format 2: a flat array of range triples (first glyph, last glyph, value).
    /// </summary>
    internal class ProcessDesigner : MethodFactory
    {
        private ushort[] rootUserData;
        internal ProcessDesigner()
        {
            this.categoryEnabled = 2;
        }

        /// <summary>
        /// Reads a ushort count and then count*3 ushorts. If reading the count fails, the array is
        /// never allocated.
        /// </summary>
        internal static ProcessDesigner DisposeTeltanex(Stream stream)
        {
            ProcessDesigner substTable = new ProcessDesigner();

            ushort count = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            if(substTable.isValid == true)
            {
                // count is a ushort promoted to int, so count*3 is at most 196605 and cannot
                // overflow.
                substTable.rootUserData = new ushort[count * 3];

                OtfTable.NavigateProject(stream, substTable.rootUserData, ref substTable.isValid);
            }

            return substTable;
        }

        /// <summary>
        /// Linear scan over the triples, where both ends of a range are inclusive and the first
        /// range that contains the glyph wins. Example: with a triple (10, 20, 3), glyph 15 gives 3
        /// and glyph 21 gives -1.
        /// </summary>
        internal override int BuildMenuItem(int glyphIndex)
        {
            for (int i = 0; i < rootUserData.Length; i += 3)
            {
                if (rootUserData[i] <= glyphIndex && glyphIndex <= rootUserData[i + 1])
                {
                    return rootUserData[i + 2];
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Coverage table kept as a dictionary from glyph ID to coverage index, so lookups take
    /// constant time whichever format it was read from.
    /// </summary>
    internal class ContextSet : OtfTable
    {
        /// <summary>
        /// Glyph ID to coverage index. If a glyph appears twice, the later assignment overwrites
        /// the earlier one.
        /// </summary>
        private readonly Dictionary<int, int> firstTimer;
        internal ContextSet()
        {
            firstTimer = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds coverage from the first count entries, and each glyph gets its position as its
        /// index. Example: [7, 3] gives 7→0 and 3→1.
        /// </summary>
        internal ContextSet(int[] glyphIndexs, int count) : this()
        {
            for (int i = 0; i < count; i++)
            {
                this.firstTimer[glyphIndexs[i]] = i;
            }
        }

        /// <summary>
        /// Reads the format and a count. Format 1 holds count glyph IDs, and each one's index is
        /// its position. Format 2 holds count range records (start, end, first index), and
        /// consecutive glyphs in a range get consecutive indices. Any other format reads nothing
        /// more and returns an empty coverage that matches no glyph.
        /// </summary>
        internal static ContextSet PrintComponent(Stream stream)
        {
            bool isValid = true;

            ContextSet coverage = new ContextSet();

            ushort coverageFormat = SearchNetwork(stream, ref isValid);

            ushort glyphCount = SearchNetwork(stream, ref isValid);

            int glyphIndexCount = 0;

            if (coverageFormat == 1)
            {
                glyphIndexCount = glyphCount;
            }
            else
            {
                if (coverageFormat == 2)
                {
                    // Each range record is three ushorts, so the array holds three times the
                    // record count.
                    glyphIndexCount = glyphCount * 3;
                }
                else
                {
                    isValid = false;
                }
            }

            // A count of zero skips the read entirely, leaving the coverage empty.
            if (glyphIndexCount != 0)
            {
                ushort[] glyphIndexs = new ushort[glyphIndexCount];
                NavigateProject(stream, glyphIndexs, ref isValid);

                switch (coverageFormat)
                {
                    case 1:
                        for (int i = 0; i < glyphIndexs.Length; i++)
                        {
                            coverage.firstTimer[glyphIndexs[i]] = i;
                        }

                        break;

                    case 2:
                        for (int i = 0; i < glyphIndexs.Length; i += 3)
                        {
                            ushort startGlyphID = glyphIndexs[i + 0];
                            // The end is widened to int so the inner loop variable cannot wrap
                            // when the end is 65535. A range whose end is below its start adds
                            // nothing.
                            int endGlyphID = glyphIndexs[i + 1];
                            int startCoverageIndex = glyphIndexs[i + 2];

                            // Example: the record (50, 52, 7) maps 50→7, 51→8 and 52→9.
                            for (int glyphIndex = startGlyphID; glyphIndex <= endGlyphID; glyphIndex++)
                            {
                                coverage.firstTimer[glyphIndex] = startCoverageIndex++;
                            }
                        }

                        break;
                }
            }

            return coverage;
        }

        /// <summary>
        /// Returns the coverage index, or -1 when the glyph is not covered. Callers treat -1 as
        /// "does not apply".
        /// </summary>
        internal int OrderMethod(int glyphIndex)
        {
            if (firstTimer.ContainsKey(glyphIndex))
            {
                return firstTimer[glyphIndex];
            }

            return -1;
        }

        /// <summary>
        /// Membership test only; it ignores the index.
        /// </summary>
        internal bool ConnectPlugin(int glyphIndex)
        {
            return firstTimer.ContainsKey(glyphIndex);
        }

        /// <summary>
        /// Drops a glyph so later queries treat it as uncovered. Removing a glyph that is not
        /// present has no effect.
        /// </summary>
        internal void ConnectConnection(int glyphIndex)
        {
            bool value = firstTimer.Remove(glyphIndex);
        }
    }

    /// <summary>
    /// Multiple substitution: each covered glyph is replaced by the glyph sequence stored at its
    /// coverage index.
    /// </summary>
    internal class NetworkCollection : FunctionQueue
    {
        /// <summary>
        /// Holds the format word, the coverage offset, the coverage itself, and one substitute
        /// sequence per coverage index.
        /// </summary>
        private ushort m_SubstFormat;
        private ushort initBehavior;
        private ContextSet core;
        private ushort[][] builderID;
        public NetworkCollection()
        {
        }

        internal ushort RegisterDrive
        {
            get
            {
                return m_SubstFormat;
            }

            set
            {
                m_SubstFormat = value;
            }
        }

        internal ushort AllocatePath
        {
            get
            {
                return initBehavior;
            }

            set
            {
                initBehavior = value;
            }
        }

        internal ContextSet CloneTemplate
        {
            get
            {
                return core;
            }

            set
            {
                core = value;
            }
        }

        internal ushort[][] ProcessDeployment
        {
            get
            {
                return builderID;
            }

            set
            {
                builderID = value;
            }
        }

        /// <summary>
        /// Relies on core having been read, which happens only when the coverage offset was
        /// non-zero.
        /// </summary>
        internal override bool ConnectPlugin(int glyphIndex)
        {
            return !(core.OrderMethod(glyphIndex) == -1);
        }

        /// <summary>
        /// Layout: format, coverage offset, sequence count, then one offset per sequence, all
        /// relative to the entry position. Each sequence is a glyph count followed by that many
        /// glyph IDs. A zero coverage offset leaves core null.
        /// </summary>
        internal static NetworkCollection PrintComponent(Stream stream)
        {
            // save the current position
            long location = stream.Position;

            NetworkCollection substTable = new NetworkCollection();

            substTable.m_SubstFormat = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            substTable.initBehavior = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort glyphCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort[] offsets = new ushort[glyphCount];

            OtfTable.NavigateProject(stream, offsets, ref substTable.isValid);

            if (substTable.initBehavior > 0)
            {
                // move to the coverage offset
                long value = stream.Seek(location + substTable.initBehavior, SeekOrigin.Begin);

                substTable.core = ContextSet.PrintComponent(stream);
            }

            // Sequences are read after the coverage table, each by seeking to its own offset, so
            // the order of tables in the stream does not matter.
            substTable.builderID = new ushort[glyphCount][];

            for (int i = 0; i < glyphCount; i++)
            {
                // move to the substitute offset
                long value = stream.Seek(location + offsets[i], SeekOrigin.Begin);

                ushort glyphs = OtfTable.SearchNetwork(stream, ref substTable.isValid);

                substTable.builderID[i] = new ushort[glyphs];

                OtfTable.NavigateProject(stream, substTable.builderID[i], ref substTable.isValid);
            }

            return substTable;
        }

        /// <summary>
        /// Each covered glyph whose index lies within the sequence table is replaced by its
        /// sequence, and every other glyph is copied through. Example: for input [5, 9], where 5
        /// has index 0 and sequence [20, 21], the result is [20, 21, 9]. An empty sequence deletes
        /// the glyph. When core is null the input array itself is returned.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] glyphIndexes)
        {
            List<ushort> substGlyphIndexes = new List<ushort>(glyphIndexes.Length);

            if (core != null)
            {
                for (int i = 0; i < glyphIndexes.Length; i++)
                {
                    int index = core.OrderMethod(glyphIndexes[i]);

                    if (index >= 0 && index < builderID.Length)
                    {
                        substGlyphIndexes.AddRange(builderID[index]);
                    }
                    else
                    {
                        substGlyphIndexes.Add(glyphIndexes[i]);
                    }
                }

                glyphIndexes = substGlyphIndexes.ToArray();
            }

            return glyphIndexes;
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164265);
        }
    }

    /// <summary>
    /// Chained contextual substitution base. PrintComponent picks the reader by format and then
    /// attaches the lookup dictionary that the rules use for nested substitutions.
    /// </summary>
    internal class ConnectionAttribute : FunctionQueue
    {
        protected ushort categoryEnabled;
        /// <summary>
        /// Lookup dictionary used by the subclasses' CloseReference; it is assigned only in
        /// PrintComponent.
        /// </summary>
        private MemoryDictionary virtualEntry;
        public ConnectionAttribute()
        {
        }

        internal ushort RegisterDrive
        {
            get
            {
                return categoryEnabled;
            }

            set
            {
                categoryEnabled = value;
            }
        }

        protected MemoryDictionary DisposeMenuItem
        {
            get
            {
                return virtualEntry;
            }

            set
            {
                virtualEntry = value;
            }
        }

        /// <summary>
        /// Reads the format and steps back two bytes, so each format reader starts at the
        /// subtable's first byte. Their saved entry position then equals the subtable origin, which
        /// all their offsets are measured from. A failed read or a format other than 1 to 3 returns
        /// null.
        /// </summary>
        internal static ConnectionAttribute PrintComponent(Stream stream, MemoryDictionary GSUBLookupTypes)
        {
            long location = stream.Position;

            ConnectionAttribute substTable = null;

            bool isValid = true;

            ushort substFormat = OtfTable.SearchNetwork(stream, ref isValid);

            if (isValid)
            {
                // move back to the subtable begining.
                long value = stream.Seek(-2, SeekOrigin.Current);

                switch (substFormat)
                {
                    case 1:
                        substTable = BitmapConverter.DeleteControl(stream);
                        break;

                    case 2:
                        substTable = LineManager.DisposeTeltanex(stream);
                        break;

                    case 3:
                        substTable = BitmapQueue.TestStub(stream);
                        break;
                }
            }

            if (substTable != null)
            {
                // The dictionary must be attached before CloseReference runs, because nested
                // substitutions index into it.
                substTable.virtualEntry = GSUBLookupTypes;

                // Overwrites the value the readers stored from the same word, so both hold the
                // same format.
                substTable.categoryEnabled = substFormat;
            }

            return substTable;
        }

        /// <summary>
        /// The base substitutes nothing and returns null; only the subclasses produce glyphs.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] glyphIndexes)
        {
            return null;
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164298);
        }
    }

    /// <summary>
    /// Format 1: for each coverage index, a set of rules, each naming explicit backtrack, input and
    /// lookahead glyphs.
    /// </summary>
    internal class BitmapConverter : ConnectionAttribute
    {
        private ContextSet core;
        /// <summary>
        /// Rule sets indexed by coverage index. An entry stays null when its offset is zero.
        /// </summary>
        private ViewInfo[][] linePosition;
        internal BitmapConverter()
        {
        }

        internal ContextSet CloneTemplate
        {
            get
            {
                return core;
            }
        }

        internal ViewInfo[][] JoinDirectory
        {
            get
            {
                return linePosition;
            }
        }

        /// <summary>
        /// Reads the format, coverage offset, set count and set offsets from the subtable start.
        /// Each set is a rule count plus rule offsets measured from the set itself, so a rule sits
        /// at entry + set offset + rule offset. Example: a set at 40 with a rule offset of 6 is
        /// read at entry + 46.
        /// </summary>
        internal static BitmapConverter DeleteControl(Stream stream)
        {
            // save the current position
            long location = stream.Position;

            BitmapConverter substTable = new BitmapConverter();

            substTable.categoryEnabled = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort offsetCoverage = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort sequenceCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort[] offsetsSequences = new ushort[sequenceCount];

            OtfTable.NavigateProject(stream, offsetsSequences, ref substTable.isValid);

            if (offsetCoverage > 0)
            {
                // mov to the coverage offset.
                long value = stream.Seek(location + offsetCoverage, SeekOrigin.Begin);

                substTable.core = ContextSet.PrintComponent(stream);
            }

            substTable.linePosition = new ViewInfo[sequenceCount][];

            // read Sequences
            for (int i = 0; i < sequenceCount; i++)
            {
                // A zero offset means the coverage index has no rules, and its entry stays null.
                if (offsetsSequences[i] != 0)
                {
                    // move to the coverage offset.
                    long value = stream.Seek(location + offsetsSequences[i], SeekOrigin.Begin);

                    // read count
                    ushort glyphCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

                    // read offsests
                    ushort[] offsetsSubRule = new ushort[glyphCount];
                    OtfTable.NavigateProject(stream, offsetsSubRule, ref substTable.isValid);

                    substTable.linePosition[i] = new ViewInfo[glyphCount];

                    // read subrules.
                    for (int j = 0; j < glyphCount; j++)
                    {
                        value = stream.Seek(location + offsetsSequences[i] + offsetsSubRule[j], SeekOrigin.Begin);

                        substTable.linePosition[i][j] = ViewInfo.PrintComponent(stream);
                    }
                }
            }

            return substTable;
        }

        /// <summary>
        /// Walks the input glyph by glyph. For a covered glyph it tries that index's rules in
        /// order, and the first rule whose remaining input, backtrack and lookahead all match
        /// rewrites the input span and skips past it. Glyphs with no match are copied unchanged.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] glyphIndexes)
        {
            List<ushort> substGlyphIndexes = new List<ushort>(glyphIndexes.Length);

            for (int i = 0; i < glyphIndexes.Length; i++)
            {
                bool isProcessed = false;

                int index = core.OrderMethod(glyphIndexes[i]);

                if (index != -1 && index < linePosition.Length)
                {
                    // retrive the glyphs subrule.
                    foreach (ViewInfo subRule in linePosition[index])
                    {
                        int count = 0;

                        // check rule match
                        for (int j = i + 1; j < glyphIndexes.Length; j++)
                        {
                            if (count >= subRule.FreeBookmark.Length)
                            {
                                break;
                            }
                            else
                            {
                                if (glyphIndexes[j] != subRule.FreeBookmark[count])
                                {
                                    break;
                                }
                                else
                                {
                                    count++;
                                }
                            }
                        }

                        // there is some subrule
                        if (count == subRule.FreeBookmark.Length)
                        {
                            count = 0;

                            // check backtrack, bcz each glyphs are checked as in ligature subst but in reverse direction.
                            for (int j = i - 1; j >= 0; j--)
                            {
                                if (count >= subRule.NavigateDomain.Length)
                                {
                                    break;
                                }
                                else
                                {
                                    if (glyphIndexes[j] != subRule.NavigateDomain[count])
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        count++;
                                    }
                                }
                            }

                            // perform substitution for the sequences.
                            if (count == subRule.NavigateDomain.Length)
                            {
                                count = 0;

                                // check lookahead
                                for (int j = i + subRule.FreeBookmark.Length + 1; j < glyphIndexes.Length; j++)
                                {
                                    if (count >= subRule.CopyMenuItem.Length)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (glyphIndexes[j] != subRule.CopyMenuItem[count])
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            count++;
                                        }
                                    }
                                }

                                // perform substitution in the input sequences.
                                if (count == subRule.CopyMenuItem.Length)
                                {
                                    // The rule's substitution data is flattened into pairs of
                                    // (position within the input span, lookup index).
                                    int[] glyphIndexesToProceed = subRule.ViewComponent;
                                    ushort[] inputGlyphs = new ushort[subRule.FreeBookmark.Length + 1];
                                    Array.Copy(glyphIndexes, i, inputGlyphs, 0, inputGlyphs.Length);

                                    for (count = 0; count < glyphIndexesToProceed.Length; count += 2)
                                    {
                                        int sequenceIndex = glyphIndexesToProceed[count];
                                        int lookupIndex = glyphIndexesToProceed[count + 1];

                                        // Positions outside the span are skipped; position 0 is
                                        // the covered glyph itself.
                                        if (sequenceIndex < 0 || sequenceIndex > subRule.FreeBookmark.Length)
                                        {
                                            continue;
                                        }

                                        // For positions after 0 the rule's stored glyph is used;
                                        // the match has already proven it equals the input. Each
                                        // record starts from the original glyph, so when two
                                        // records target the same position the last one wins.
                                        int glyphIndex = sequenceIndex == 0 ? glyphIndexes[i] : subRule.FreeBookmark[sequenceIndex - 1];
                                        // The lookup index selects a nested lookup from the
                                        // attached dictionary, which maps this single glyph. The
                                        // result is truncated to 16 bits.
                                        glyphIndex = (ushort)((DisposeMenuItem.EditStore.RemoveOptions[lookupIndex] as ToolboxDictionary).DisableClient(glyphIndex));

                                        inputGlyphs[sequenceIndex] = (ushort)glyphIndex;
                                    }

                                    substGlyphIndexes.AddRange(inputGlyphs);

                                    isProcessed = true;

                                    // move next on glyphs. bcz already parsed
                                    i = i + subRule.FreeBookmark.Length;

                                    // Stops trying further rules once one has applied.
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!isProcessed)
                {
                    substGlyphIndexes.Add(glyphIndexes[i]);
                }
            }

            return substGlyphIndexes.ToArray();
        }

        /// <summary>
        /// Applicability is decided by the first glyph's coverage alone.
        /// </summary>
        internal override bool ConnectPlugin(int glyphIndex)
        {
            return core.ConnectPlugin(glyphIndex);
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164345);
        }
    }

    /// <summary>
    /// Format 3: one coverage table per position for backtrack, input and lookahead, instead of
    /// explicit glyph lists.
    /// </summary>
    internal class BitmapQueue : ConnectionAttribute
    {
        /// <summary>
        /// Backtrack coverages, ordered from the glyph nearest the input outward.
        /// </summary>
        private ContextSet[] rootNode;
        private ContextSet[] sessionEnabled;
        private ContextSet[] captionSet;
        /// <summary>
        /// Substitution records flattened as (input position, lookup index) pairs.
        /// </summary>
        private int[] managerInstance;
        internal BitmapQueue()
        {
        }

        internal ContextSet[] TestToolbar
        {
            get
            {
                return rootNode;
            }
        }

        internal ContextSet[] ProcessPartition
        {
            get
            {
                return sessionEnabled;
            }
        }

        internal ContextSet[] ListClient
        {
            get
            {
                return captionSet;
            }
        }

        internal int[] ViewComponent
        {
            get
            {
                return managerInstance;
            }
        }

        /// <summary>
        /// All counts, offset lists and substitution records are read first, while the stream is
        /// still sequential. The coverage tables are then read by seeking to entry + offset. A zero
        /// offset leaves that coverage entry null.
        /// </summary>
        internal static BitmapQueue TestStub(Stream stream)
        {
            long location = stream.Position;

            BitmapQueue substTable = new BitmapQueue();

            substTable.categoryEnabled = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            // read backtrack count
            ushort backtrackCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            // read offsets
            ushort[] backtrackCoverageTables = new ushort[backtrackCount];

            OtfTable.NavigateProject(stream, backtrackCoverageTables, ref substTable.isValid);

            substTable.rootNode = new ContextSet[backtrackCount];

            // read input count
            ushort inputCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            // read offset
            ushort[] inputCoverageTables = new ushort[inputCount];

            OtfTable.NavigateProject(stream, inputCoverageTables, ref substTable.isValid);

            substTable.sessionEnabled = new ContextSet[inputCount];

            // read lookahead count
            ushort lookaheadCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            // read offset
            ushort[] lookaheadCoverageTables = new ushort[lookaheadCount];

            OtfTable.NavigateProject(stream, lookaheadCoverageTables, ref substTable.isValid);

            substTable.captionSet = new ContextSet[lookaheadCount];

            ushort substLookupRecordCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            substTable.managerInstance = new int[substLookupRecordCount * 2];

            // Fills substLookupRecordCount*2 ints, one pair per record.
            OtfTable.ReducePath(stream, substTable.managerInstance, ref substTable.isValid);

            // read coverages

            for (int i = 0; i < backtrackCount; i++)
            {
                // move to the coverage offset. i.e. beginning of coverage
                if (backtrackCoverageTables[i] > 0)
                {
                    long value = stream.Seek(location + backtrackCoverageTables[i], SeekOrigin.Begin);

                    substTable.rootNode[i] = ContextSet.PrintComponent(stream);
                }
            }

            // glyphs

            for (int i = 0; i < inputCount; i++)
            {
                // move to the coverage offset. i.e. beginning of coverage
                if (inputCoverageTables[i] > 0)
                {
                    // move to the coverage offset. i.e. beginning of coverage
                    long value = stream.Seek(location + inputCoverageTables[i], SeekOrigin.Begin);

                    substTable.sessionEnabled[i] = ContextSet.PrintComponent(stream);
                }
            }

            for (int i = 0; i < lookaheadCount; i++)
            {
                // move to the coverage offset. i.e. beginning of coverage
                if (lookaheadCoverageTables[i] > 0)
                {
                    // move to the coverage offset. i.e. beginning of coverage
                    long value = stream.Seek(location + lookaheadCoverageTables[i], SeekOrigin.Begin);

                    substTable.captionSet[i] = ContextSet.PrintComponent(stream);
                }
            }

            return substTable;
        }

        /// <summary>
        /// At each position it requires every input coverage to match forward from currIndex, then
        /// every backtrack coverage backward from currIndex-1, then every lookahead coverage from
        /// the end of the input span. Running out of glyphs before a list is exhausted counts as
        /// failure. On success the span is copied and rewritten through nested lookups; otherwise
        /// the glyph is copied unchanged.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] glyphIndexes)
        {
            List<ushort> substGlyphIndexes = new List<ushort>(glyphIndexes.Length);

            for (int currIndex = 0; currIndex < glyphIndexes.Length; currIndex++)
            {
                bool isProcessed = false;

                // check input sequence

                int i = 0;
                int j = currIndex;

                for (; j < glyphIndexes.Length && i < sessionEnabled.Length; j++, i++)
                {
                    // Each coverage decides only one position, so glyph j is tested against input
                    // coverage i.
                    if (sessionEnabled[i].OrderMethod(glyphIndexes[j]) == -1) // not in coverage
                    {
                        break;
                    }
                }

                // glyphs are in input sequence
                if (i == sessionEnabled.Length)
                {
                    i = 0;
                    j = currIndex - 1;

                    for (; j >= 0 && i < rootNode.Length; j--, i++)
                    {
                        if (rootNode[i].OrderMethod(glyphIndexes[j]) == -1) // not in coverage
                        {
                            break;
                        }
                    }

                    // glyphs are in backtrack sequence
                    if (i == rootNode.Length)
                    {
                        i = 0;
                        // Lookahead begins immediately after the input span.
                        j = currIndex + sessionEnabled.Length;
                        for (; j < glyphIndexes.Length && i < captionSet.Length; j++, i++)
                        {
                            if (captionSet[i].OrderMethod(glyphIndexes[j]) == -1) // not in coverage
                            {
                                break;
                            }
                        }

                        // glyphs are in lookahead sequence
                        if (i == captionSet.Length)
                        {
                            // perform substitution in the input sequence
                            ushort[] inputGlyphs = new ushort[sessionEnabled.Length];
                            // The matched span is copied first, so positions with no substitution
                            // record keep their original glyph.
                            Array.Copy(glyphIndexes, currIndex, inputGlyphs, 0, inputGlyphs.Length);
                            for (i = 0; i < managerInstance.Length; i += 2)
                            {
                                // Only the low 16 bits of each value are kept, so both values are
                                // used as unsigned numbers.
                                int sequenceIndex = managerInstance[i] & 0xFFFF;
                                int lookupIndex = managerInstance[i + 1] & 0xFFFF;

                                // Records pointing past the input span are ignored.
                                if (sequenceIndex >= inputGlyphs.Length)
                                {
                                    continue;
                                }

                                // Unlike format 1, the glyph is taken from the input itself,
                                // because this format stores no glyph IDs for the input.
                                int glyphIndex = glyphIndexes[currIndex + sequenceIndex];
                                // Same nested mapping as in format 1: the dictionary entry at
                                // lookupIndex rewrites this glyph, truncated to 16 bits.
                                glyphIndex = (ushort)((DisposeMenuItem.EditStore.RemoveOptions[lookupIndex] as ToolboxDictionary).DisableClient(glyphIndex));

                                inputGlyphs[sequenceIndex] = (ushort)glyphIndex;
                            }

                            substGlyphIndexes.AddRange(inputGlyphs);

                            isProcessed = true;

                            // move next on glyphs. bcz already parsed
                            currIndex = currIndex + sessionEnabled.Length - 1;
                        }
                    }
                }

                if (!isProcessed)
                {
                    substGlyphIndexes.Add(glyphIndexes[currIndex]);
                }
            }

            return substGlyphIndexes.ToArray();
        }

        /// <summary>
        /// Applicability depends only on the first input coverage.
        /// </summary>
        internal override bool ConnectPlugin(int glyphIndex)
        {
            return sessionEnabled[0].ConnectPlugin(glyphIndex);
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164483);
        }
    }

    /// <summary>
    /// One chained rule: backtrack glyph IDs, the input length including the covered first glyph,
    /// the input glyphs after the first, lookahead glyph IDs, and flattened substitution records.
    /// </summary>
    internal class ViewInfo : OtfTable
    {
        private int[] firstSession;
        private ushort fontLength;
        private int[] propStoreList;
        private int[] dataHandle;
        private int[] managerInstance;
        public ViewInfo()
        {
        }

        internal int[] NavigateDomain
        {
            get
            {
                return firstSession;
            }
        }

        internal int[] FreeBookmark
        {
            get
            {
                return propStoreList;
            }
        }

        internal int[] CopyMenuItem
        {
            get
            {
                return dataHandle;
            }
        }

        internal int[] ViewComponent
        {
            get
            {
                return managerInstance;
            }
        }

        /// <summary>
        /// Fields are read strictly in stream order, and each array's size comes from the count
        /// just before it. Example: an input count of 3 reads 2 glyph IDs, because the first glyph
        /// is implied by the coverage.
        /// </summary>
        internal static ViewInfo PrintComponent(Stream stream)
        {
            ViewInfo seqRule = new ViewInfo();

            // read count
            ushort count = OtfTable.SearchNetwork(stream, ref seqRule.isValid);

            // read backtrack sequences
            seqRule.firstSession = new int[count];

            OtfTable.NavigateProject(stream, seqRule.firstSession, ref seqRule.isValid);

            seqRule.fontLength = OtfTable.SearchNetwork(stream, ref seqRule.isValid);

            // An input count of zero cannot include the covered glyph, so the rule is marked
            // invalid and the input tail is left empty.
            if (seqRule.fontLength == 0)
            {
                seqRule.isValid = false;
            }

            seqRule.propStoreList = new int[seqRule.fontLength > 0 ? seqRule.fontLength - 1 : 0];

            OtfTable.NavigateProject(stream, seqRule.propStoreList, ref seqRule.isValid);

            count = OtfTable.SearchNetwork(stream, ref seqRule.isValid);

            seqRule.dataHandle = new int[count];

            OtfTable.NavigateProject(stream, seqRule.dataHandle, ref seqRule.isValid);

            // read substitution table.
            ushort substLookupRecordCount = OtfTable.SearchNetwork(stream, ref seqRule.isValid);

            // Each substitution record is two values (input position, lookup index), so twice the
            // count is read.
            seqRule.managerInstance = new int[substLookupRecordCount * 2];

            OtfTable.NavigateProject(stream, seqRule.managerInstance, ref seqRule.isValid);

            return seqRule;
        }
    }

    /// <summary>
    /// Contextual rule sets of DeviceService rules, read like BitmapConverter but matched only on
    /// the glyphs that follow the covered one, with no backtrack or lookahead.
    /// </summary>
    internal class RegistryConverter : BuilderLoader
    {
        private ContextSet core;
        /// <summary>
        /// Rule sets by coverage index. An entry stays null when its offset is zero.
        /// </summary>
        private DeviceService[][] lineID;
        internal RegistryConverter()
        {
        }

        internal ContextSet CloneTemplate
        {
            get
            {
                return core;
            }
        }

        internal DeviceService[][] DeleteClient
        {
            get
            {
                return lineID;
            }
        }

        /// <summary>
        /// Same layout and offset rules as BitmapConverter.DeleteControl: rule offsets are measured
        /// from their set, and sets from the subtable start.
        /// </summary>
        internal static RegistryConverter DeleteControl(Stream stream)
        {
            // save the current position
            long location = stream.Position;

            RegistryConverter substTable = new RegistryConverter();

            substTable.categoryEnabled = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort offsetCoverage = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort sequenceCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

            ushort[] offsetsSequences = new ushort[sequenceCount];

            OtfTable.NavigateProject(stream, offsetsSequences, ref substTable.isValid);

            if (offsetCoverage > 0)
            {
                // mov to the coverage offset.
                long value = stream.Seek(location + offsetCoverage, SeekOrigin.Begin);

                substTable.core = ContextSet.PrintComponent(stream);
            }

            substTable.lineID = new DeviceService[sequenceCount][];

            // read Sequences
            for (int i = 0; i < sequenceCount; i++)
            {
                if (offsetsSequences[i] != 0)
                {
                    // move to the coverage offset.
                    long value = stream.Seek(location + offsetsSequences[i], SeekOrigin.Begin);

                    // read count
                    ushort glyphCount = OtfTable.SearchNetwork(stream, ref substTable.isValid);

                    // read offsests
                    ushort[] offsetsSubRule = new ushort[glyphCount];
                    OtfTable.NavigateProject(stream, offsetsSubRule, ref substTable.isValid);

                    substTable.lineID[i] = new DeviceService[glyphCount];

                    // read subrules.
                    for (int j = 0; j < glyphCount; j++)
                    {
                        value = stream.Seek(location + offsetsSequences[i] + offsetsSubRule[j], SeekOrigin.Begin);

                        substTable.lineID[i][j] = DeviceService.PrintComponent(stream);
                    }
                }
            }

            return substTable;
        }

        internal override bool ConnectPlugin(int glyphIndex)
        {
            return core.ConnectPlugin(glyphIndex);
        }

        /// <summary>
        /// For each covered glyph, the first rule whose following glyphs match rewrites the span
        /// through nested lookups, and the index then skips past the span. Unmatched glyphs are
        /// copied. The rules are the same as format 1 chained matching without the context checks.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] glyphIndexes)
        {
            List<ushort> substGlyphIndexes = new List<ushort>(glyphIndexes.Length);

            for (int i = 0; i < glyphIndexes.Length; i++)
            {
                bool isProcessed = false;

                int index = core.OrderMethod(glyphIndexes[i]);

                if (index != -1 && index < lineID.Length)
                {
                    // retrive the glyphs subrule.
                    foreach (DeviceService subRule in lineID[index])
                    {
                        int count = 0;

                        // check rule match
                        for (int j = i + 1; j < glyphIndexes.Length; j++)
                        {
                            if (count >= subRule.FreeBookmark.Length)
                            {
                                break;
                            }
                            else
                            {
                                if (glyphIndexes[j] != subRule.FreeBookmark[count])
                                {
                                    break;
                                }
                                else
                                {
                                    count++;
                                }
                            }
                        }

                        // there is some subrule
                        if (count == subRule.FreeBookmark.Length)
                        {
                            // perform substitution in the input sequence
                            int[] glyphIndexesToProceed = subRule.ViewComponent;
                            ushort[] inputGlyphs = new ushort[subRule.FreeBookmark.Length + 1];
                            Array.Copy(glyphIndexes, i, inputGlyphs, 0, inputGlyphs.Length);

                            for (count = 0; count < glyphIndexesToProceed.Length; count += 2)
                            {
                                int sequenceIndex = glyphIndexesToProceed[count];
                                int lookupIndex = glyphIndexesToProceed[count + 1];

                                // Positions outside the matched span are skipped; position 0 is
                                // the covered glyph.
                                if (sequenceIndex < 0 || sequenceIndex > subRule.FreeBookmark.Length)
                                {
                                    continue;
                                }

                                // The rule's stored glyph equals the input glyph once matched.
                                // Each record starts from that original glyph, so the last record
                                // for a position wins.
                                int glyphIndex = sequenceIndex == 0 ? glyphIndexes[i] : subRule.FreeBookmark[sequenceIndex - 1];
                                glyphIndex = (ushort)((DisposeMenuItem.EditStore.RemoveOptions[lookupIndex] as ToolboxDictionary).DisableClient(glyphIndex));

                                inputGlyphs[sequenceIndex] = (ushort)glyphIndex;
                            }

                            substGlyphIndexes.AddRange(inputGlyphs);

                            isProcessed = true;

                            // move next on glyphs. bcz already parsed
                            i = i + subRule.FreeBookmark.Length;

                            break;
                        }
                    }
                }

                if (!isProcessed)
                {
                    substGlyphIndexes.Add(glyphIndexes[i]);
                }
            }

            return substGlyphIndexes.ToArray();
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(164581);
        }
    }
}
