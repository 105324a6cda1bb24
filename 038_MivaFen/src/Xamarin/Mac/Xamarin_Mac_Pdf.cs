/*
 * Parses OpenType-style font table records (the package namespace is Fonts.Otf) from a seekable
 * stream into in-memory objects, and applies some of them to glyph index sequences. Every parser
 * is a static UnregisterBuilder that reads fields through inherited helpers, passing the table's
 * isValid flag by reference so the helpers can record read problems. Parsers that hold child
 * tables record their own start position, read offsets, seek to start plus offset and call the
 * child parser, so callers must position the stream at the table start first. After parsing, the
 * lookup tables (QueueToken, StoreFactory) chain their sub-tables to test coverage and rewrite
 * glyph indices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>Represents a pair of values.</summary>
    internal class BuilderList : OtfTable
    {
        /// <summary>Class constructor.</summary>
        internal BuilderList() { }

        /// <summary>Gets or sets the first value.</summary>
        internal double BuildXmlFile { get => firstValue; set => firstValue = value; }
        /// <summary>Gets or sets the second value.</summary>
        internal double DisposeActivator { get => secondValue; set => secondValue = value; }

        /// <summary>Deserializes the pair data.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <returns>Returns pair instance.</returns>
        internal static BuilderList UnregisterBuilder(Stream stream, int length)
        {
            // Reads two consecutive values with ListFunction, starting at the current stream
            // position and leaving the stream just past the second one.
            var kerningPair = new BuilderList();
            // A positive length lets the record be checked against the stream end before reading,
            // for example position 40 plus length 8 fits only if the stream holds at least 48
            // bytes; a length of zero or less skips the check and leaves validity to the readers.
            if (length > 0)
                kerningPair.IsValid = (stream.Position + length) <= stream.Length;

            // The order matters: the first value read is BuildXmlFile and the second is
            // DisposeActivator, and both reads can lower the same validity flag.
            kerningPair.firstValue = ListFunction(stream, ref kerningPair.isValid);
            kerningPair.secondValue = ListFunction(stream, ref kerningPair.isValid);
            return kerningPair;
        }

        private double firstValue;
        private double secondValue;
    }

    /// <summary>Represents the bitmap line metrics.</summary>
    internal class ActivatorInfo : OtfTable
    {
        /// <summary>Class constructor.</summary>
        internal ActivatorInfo() => tag = ('C' << 24) | ('B' << 16) | ('L' << 8) | 'C'; // CBLC

        /// <summary>Deserializes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <returns>Returns line metrics instance.</returns>
        internal static ActivatorInfo UnregisterBuilder(Stream stream, uint length)
        {
            // The start position is captured before any read so the bounds check uses the record's
            // start rather than a position already advanced by the reads.
            long startPosition = stream.Position;

            var result = new ActivatorInfo();
            if (length > 0)
                result.IsValid = (startPosition + length) <= stream.Length;

            // Fields are read in their fixed record order, one byte each; the signed ones are cast
            // to sbyte, so a stored byte of 0xFE becomes -2 while 0x02 stays 2.
            result.ascender = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.descender = (sbyte)DisconnectPage(stream, ref result.isValid);
            // widthMax is kept unsigned, so its full range is 0 to 255.
            result.widthMax = DisconnectPage(stream, ref result.isValid);
            result.caretSlopeNumerator = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.caretSlopeDenominator = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.caretOffset = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.minOriginSideBearing = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.minAdvanceSideBearing = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.maxBeforeBaseLine = (sbyte)DisconnectPage(stream, ref result.isValid);
            result.minAfterBaseLine = (sbyte)DisconnectPage(stream, ref result.isValid);
            // The two trailing bytes are read only to move the stream past the whole 12-byte
            // record; their values are discarded.
            byte padding1 = DisconnectPage(stream, ref result.isValid);
            byte padding2 = DisconnectPage(stream, ref result.isValid);

            return result;
        }

        /// <summary>
        /// Each field holds one byte; all except widthMax are signed, giving a range of -128 to
        /// 127.
        /// </summary>
        private sbyte ascender;
        private sbyte descender;
        private byte widthMax;
        private sbyte caretSlopeNumerator;
        private sbyte caretSlopeDenominator;
        private sbyte caretOffset;
        private sbyte minOriginSideBearing;
        private sbyte minAdvanceSideBearing;
        private sbyte maxBeforeBaseLine;
        private sbyte minAfterBaseLine;
    }

    /// <summary>Represents a mapping of 16-bit values.</summary>
    internal class LineAttribute : ContextLoader
    {
        /// <summary>Class constructor.</summary>
        internal LineAttribute() { }

        /// <summary>Deserializes the records from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>Returns the mapping instance.</returns>
        internal static LineAttribute UnregisterBuilder(Stream stream)
        {
            // Builds a key-to-value dictionary from a count followed by pairs of 16-bit values,
            // clamping the count to what the stream can still hold.
            var result = new LineAttribute();

            // Index Count.
            long count = (long)ConnectEditor(stream, ref result.isValid) + 1;

            // The count read just above is stored plus one, after widening to long so a maximal
            // 32-bit value cannot wrap to zero. Each pair takes 4 bytes, so the remaining bytes
            // divided by 4 is the largest count the stream can supply; for example a stored 9
            // gives count 10, and with 24 bytes left only 6 pairs fit.
            long available = Math.Max(0L, (stream.Length - stream.Position) / 4);
            if (count > available)
            {
                // When the stream is too short, the table is marked invalid but still parses the
                // pairs that do fit rather than failing outright.
                result.isValid = false;
                count = available;
            }

            // Two ushort entries per pair, laid out key then value, so 6 pairs need 12 entries.
            ushort[] data = new ushort[count * 2];
            BuildMenu(stream, data, ref result.isValid);

            result.mappings = new Dictionary<ushort, ushort>();
            // Steps two entries at a time; data[i] is the key and data[i + 1] its value.
            for (int i = 0; i < data.Length; i += 2)
            {
                // Indexer assignment instead of Add means a duplicate key does not throw; the
                // later pair in the stream replaces the earlier one.
                result.mappings[data[i]] = data[i + 1];
            }

            return result;
        }

        /// <summary>Gets the mapped value.</summary>
        /// <param name="key">The key.</param>
        /// <param name="second">Not used.</param>
        /// <returns>Returns the mapped value, or 0 if the key is not present.</returns>
        internal override uint DisposeConnection(ushort key, ushort second)
        {
            // Absent keys give 0, so a caller cannot tell a missing key from a key explicitly
            // mapped to 0; the second argument is ignored.
            if (!mappings.ContainsKey(key))
                return 0;

            return mappings[key];
        }

        /// <summary>
        /// Filled only by UnregisterBuilder; a LineAttribute made with the constructor alone has no
        /// dictionary.
        /// </summary>
        private Dictionary<ushort, ushort> mappings;
    }

    /// <summary>Represents a set of four integer values.</summary>
    internal class Vector
    {
        /// <summary>Class constructor.</summary>
        internal Vector() { }
        /// <summary>Class constructor.</summary>
        /// <param name="source">The instance to copy.</param>
        internal Vector(Vector source)
        {
            // Copies the four integers from source; since they are value types the new instance
            // does not change when source later changes.
            QuoteDomain = source.QuoteDomain;
            SearchImage = source.SearchImage;
            ToggleDockingPane = source.ToggleDockingPane;
            CleanNode = source.CleanNode;
        }

        /// <summary>Gets or sets the first value.</summary>
        internal int QuoteDomain { get => first; set => first = value; }
        /// <summary>Gets or sets the second value.</summary>
        internal int SearchImage { get => second; set => second = value; }
        /// <summary>Gets or sets the third value.</summary>
        internal int ToggleDockingPane { get => third; set => third = value; }
        /// <summary>Gets or sets the fourth value.</summary>
        internal int CleanNode { get => fourth; set => fourth = value; }

        /// <summary>Sets this instance properties to equals provided instance properties values.</summary>
        /// <param name="source">The instance provider.</param>
        internal void ProcessTemplate(Vector source)
        {
            // Overwrites all four values of this instance in place, the same copy the copy
            // constructor does, so an existing instance can be reused instead of allocating a new
            // one.
            QuoteDomain = source.QuoteDomain;
            SearchImage = source.SearchImage;
            ToggleDockingPane = source.ToggleDockingPane;
            CleanNode = source.CleanNode;
        }

        /// <summary>
        /// The four values are independent; nothing in this class relates or validates them.
        /// </summary>
        private int first;
        private int second;
        private int third;
        private int fourth;
    }

    /// <summary>Represents a language system table.</summary>
    internal class ControlSet : OtfTable
    {
        /// <summary>Class constructor.</summary>
        internal ControlSet() => requiredFeatureIndex = 0xFFFF;

        /// <summary>Gets or sets the lookup order.</summary>
        internal ushort ReplaceMenuItem { get => lookupOrder; set => lookupOrder = value; }
        /// <summary>Gets or sets the required feature index.</summary>
        internal ushort BatchBuildBuilder { get => requiredFeatureIndex; set => requiredFeatureIndex = value; }
        /// <summary>Gets or sets the feature indices.</summary>
        internal ushort[] BatchBuildBitmap { get => featureIndices; set => featureIndices = value; }

        /// <summary>Deserializes the language system data.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <returns>Returns language system instance.</returns>
        internal static ControlSet UnregisterBuilder(Stream stream, int length)
        {
            long startPosition = stream.Position;

            var result = new ControlSet();
            if (length > 0)
                result.IsValid = (startPosition + length) <= stream.Length;

            // Parsing overwrites the 0xFFFF default set by the constructor, which OpenType uses to
            // mean no required feature; the default only survives on instances built without a
            // stream.
            result.lookupOrder = OrderWindow(stream, ref result.isValid);
            result.requiredFeatureIndex = OrderWindow(stream, ref result.isValid);

            // The feature count is read inline and immediately follows the two header fields; it
            // sizes the index array and is not kept.
            ushort count = OrderWindow(stream, ref result.isValid);

            // A count of zero gives an empty array, so BatchBuildBitmap is never null after
            // parsing.
            result.featureIndices = new ushort[count];
            BuildMenu(stream, result.featureIndices, ref result.isValid);

            return result;
        }

        private ushort lookupOrder;
        private ushort requiredFeatureIndex;
        private ushort[] featureIndices;
    }

    /// <summary>Represents a tagged record.</summary>
    internal class PathStream : OtfTable
    {
        /// <summary>Class constructor.</summary>
        internal PathStream() { }

        /// <summary>Gets or sets the record tag.</summary>
        internal SolutionHelper JoinDevice { get => recordTag; set => recordTag = value; }
        /// <summary>Gets or sets the offset of the record table.</summary>
        internal ushort HideSolution { get => recordOffset; set => recordOffset = value; }
        /// <summary>Gets or sets the record table.</summary>
        internal AssistantService ToggleClient { get => recordTable; set => recordTable = value; }

        /// <summary>Deserializes the record data.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <param name="offset">The base offset of the record table.</param>
        /// <returns>Returns record instance.</returns>
        internal static PathStream UnregisterBuilder(Stream stream, int length, long offset)
        {
            // Parses a tag and a 16-bit offset, then parses the table that the offset points to,
            // relative to the caller-supplied base offset rather than to this record.
            var result = new PathStream();
            if (length > 0)
                result.IsValid = (stream.Position + length) <= stream.Length;

            // The 32-bit value read is stored directly as a SolutionHelper value, which ToString
            // later prints.
            result.recordTag = (SolutionHelper)ConnectEditor(stream, ref result.isValid);
            result.recordOffset = OrderWindow(stream, ref result.isValid);

            // The position after the tag and offset is remembered so the stream can return here
            // once the referenced table has been read.
            long pos = stream.Position;
            // For example a base offset of 100 and a record offset of 26 place the referenced
            // table at absolute position 126.
            long destPos = stream.Seek(offset + result.recordOffset, SeekOrigin.Begin);
            // Length 0 disables the child's own bounds check, so the child relies on its readers
            // for validity.
            result.recordTable = AssistantService.UnregisterBuilder(stream, 0);
            // Restoring the position lets a caller read a list of such records back to back;
            // without it the next record would be read from inside the referenced table.
            stream.Position = pos;

            return result;
        }

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString() => recordTag.ToString();

        private SolutionHelper recordTag;
        private ushort recordOffset;
        private AssistantService recordTable;
    }

    /// <summary>Represents a table with a coverage and a list of sets.</summary>
    internal class ToolbarStack : OtfTable
    {
        /// <summary>Class constructor.</summary>
        internal ToolbarStack() { }

        /// <summary>Gets or sets the coverage.</summary>
        internal DeploymentInvoker ListXmlFile { get => coverage; set => coverage = value; }
        /// <summary>Gets or sets the sets.</summary>
        internal PluginStack[] ConnectRegistry { get => sets; set => sets = value; }

        /// <summary>Deserializes from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>Returns the table instance.</returns>
        internal static ToolbarStack UnregisterBuilder(Stream stream)
        {
            // All offsets in this table are relative to this start position, so it must be
            // captured before the header is read.
            long startPosition = stream.Position;

            var result = new ToolbarStack();
            // The header is an offset to the coverage, then a set count, then that many 16-bit set
            // offsets.
            ushort offset = OrderWindow(stream, ref result.isValid);
            ushort count = OrderWindow(stream, ref result.isValid);

            // All set offsets are read up front because the seeks below move the stream away from
            // the offset array.
            ushort[] offsetsData = new ushort[count];
            BuildMenu(stream, offsetsData, ref result.isValid);

            // A zero coverage offset leaves coverage null instead of reading a coverage table from
            // the table's own start.
            if (offset > 0)
            {
                long newPos = stream.Seek(startPosition + offset, SeekOrigin.Begin);
                result.coverage = DeploymentInvoker.UnregisterBuilder(stream);
            }

            // One entry per set offset; unlike the coverage offset, a set offset of zero is not
            // skipped and is parsed from the table start.
            result.sets = new PluginStack[count];

            for (int i = 0; i < count; i++)
            {
                // After the loop the stream sits at the end of the last parsed set, not at the end
                // of this table, so callers that continue reading must reposition.
                long newPos2 = stream.Seek(startPosition + offsetsData[i], SeekOrigin.Begin);
                result.sets[i] = PluginStack.UnregisterBuilder(stream);
            }

            return result;
        }

        private DeploymentInvoker coverage;
        private PluginStack[] sets;
    }

    /// <summary>Represents a table of values and value ranges.</summary>
    internal class ResourceConverter : OtfTable
    {
        /// <summary>Class constructor.</summary>
        public ResourceConverter() { }

        /// <summary>Gets the values.</summary>
        internal int[] PrintBitmap { get => values; }
        /// <summary>Gets the range values.</summary>
        internal int[] SaveDisk { get => ranges; }

        /// <summary>Deserializes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>Returns table instance.</returns>
        internal static ResourceConverter UnregisterBuilder(Stream stream)
        {
            // Reads a value count, a range count, then the value array followed by the range
            // array, all in that fixed order.
            var result = new ResourceConverter();

            // valueCount is stored, but the array it sizes holds one fewer element than the count.
            result.valueCount = OrderWindow(stream, ref result.isValid);
            ushort rangeCount = OrderWindow(stream, ref result.isValid);

            // For example a count of 5 reads 4 values; a count of 0 reads none instead of trying
            // to size an array of -1.
            result.values = new int[result.valueCount > 0 ? result.valueCount - 1 : 0];
            BuildMenu(stream, result.values, ref result.isValid);

            // Each range takes two entries, so 3 ranges fill 6 ints.
            result.ranges = new int[rangeCount * 2];
            BuildMenu(stream, result.ranges, ref result.isValid);

            return result;
        }

        private ushort valueCount;
        private int[] values;
        private int[] ranges;
    }

    /// <summary>Represents a ligature substitution table.</summary>
    internal class QueueSettings : PackageService
    {
        /// <summary>Class constructor.</summary>
        public QueueSettings() { }

        /// <summary>Gets or sets the coverage.</summary>
        internal DeploymentInvoker ListXmlFile { get => coverage; set => coverage = value; }
        /// <summary>Gets or sets the ligature sets.</summary>
        internal FormProvider[][] Unregister { get => ligatureSets; set => ligatureSets = value; }

        /// <summary>Deserilaizes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>Returns ligature substitution table instance.</returns>
        internal static QueueSettings UnregisterBuilder(Stream stream)
        {
            // Every offset below, including the nested ligature offsets, is measured from this
            // start position.
            long startPosition = stream.Position;

            var result = new QueueSettings();
            // The first three header fields are read in order; only the coverage offset and the
            // set count are used afterwards.
            ushort posubFlags = OrderWindow(stream, ref result.isValid);
            // Kept as int so the addition to startPosition below is done in wide arithmetic.
            int offsetToCoverage = OrderWindow(stream, ref result.isValid);
            ushort ligatureSetCount = OrderWindow(stream, ref result.isValid);

            // The set offsets must be read before seeking to the coverage, since the seek moves
            // the stream away from them.
            ushort[] offsetsData = new ushort[ligatureSetCount];
            BuildMenu(stream, offsetsData, ref result.isValid);

            // A zero coverage offset leaves coverage null, and InsertTextFile then returns its
            // input unchanged.
            if (offsetToCoverage > 0)
            {
                long newPos = stream.Seek(startPosition + offsetToCoverage, SeekOrigin.Begin);
                result.coverage = DeploymentInvoker.UnregisterBuilder(stream);
            }

            // A jagged array: one inner array of ligatures per set, in the same order as the set
            // offsets.
            result.ligatureSets = new FormProvider[ligatureSetCount][];

            for (int i = 0; i < ligatureSetCount; i++)
            {
                // Each set begins with its own ligature count followed by that many offsets.
                long newPos2 = stream.Seek(startPosition + offsetsData[i], SeekOrigin.Begin);

                // The inner count shares the name length but is a ligature count, read at the
                // set's position.
                ushort length = OrderWindow(stream, ref result.isValid);
                ushort[] offsets = new ushort[length];
                BuildMenu(stream, offsets, ref result.isValid);
                result.ligatureSets[i] = new FormProvider[length];
                for (int j = 0; j < length; j++)
                {
                    // Ligature offsets are relative to their set, so the absolute position is
                    // table start plus set offset plus ligature offset; for example 0 + 20 + 6
                    // reads the ligature at 26.
                    long newPos3 = stream.Seek(startPosition + offsetsData[i] + offsets[j], SeekOrigin.Begin);
                    result.ligatureSets[i][j] = FormProvider.UnregisterBuilder(stream);
                }
            }

            return result;
        }

        /// <summary>Determines whether the specified glyph, identified by its index, is a part of the substitution coverage.</summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>Returns true if the glyph is a part of the substitution coverage. Otherwise false.</returns>
        internal override bool AttachDeployment(int index) => coverage.AttachDeployment(index);

        /// <summary>Gets the new glyph indices, using data from the ligature sets.</summary>
        /// <param name="indices">The glyphs indices.</param>
        /// <returns>Returns new substituted or not substituted glyphs indices.</returns>
        internal override ushort[] InsertTextFile(params ushort[] indices)
        {
            // Output is built fresh because a ligature replaces several input glyphs with one, so
            // the result can be shorter than the input.
            var events = new List<ushort>();

            // Without a coverage table the input array itself is returned, not a copy.
            if (coverage != null)
            {
                for (int i = 0; i < indices.Length; i++)
                {
                    // The coverage index of the current glyph selects which ligature set to try; a
                    // glyph outside the coverage is expected to give a value the range check below
                    // rejects.
                    int prefixIdx = coverage.CopyNetwork(indices[i]);

                    // Indices outside the set array, including negative ones, fall through to
                    // copying the glyph unchanged.
                    if (prefixIdx >= 0 && prefixIdx < ligatureSets.Length)
                    {
                        FormProvider[] prefixGlyphs = ligatureSets[prefixIdx];

                        bool substituted = false;

                        // Ligatures are tried in stored order and the first full match wins, so an
                        // earlier shorter ligature takes precedence over a later longer one.
                        for (int j = 0; j < prefixGlyphs.Length; j++)
                        {
                            // blockLen counts how many of the ligature's remaining components
                            // (Exit) matched the glyphs that follow position i.
                            int blockLen = 0;
                            int suffixIdx = i + 1;
                            // The match stops at the input end, so a ligature longer than the
                            // remaining input never completes.
                            while (suffixIdx < indices.Length && blockLen < prefixGlyphs[j].Exit.Length)
                            {
                                if (indices[suffixIdx] != prefixGlyphs[j].Exit[blockLen])
                                {
                                    // Source string does not match.
                                    break;
                                }

                                suffixIdx++;
                                blockLen++;
                            }

                            // For example input [10, 10, 20] with a ligature whose Exit is [10,
                            // 20] matches at i = 0 with blockLen 2; an empty Exit matches at once
                            // and replaces the single glyph.
                            if (blockLen == prefixGlyphs[j].Exit.Length)
                            {
                                substituted = true;
                                events.Add((ushort)prefixGlyphs[j].SearchDialog);
                                // Skips the consumed components; with the loop's own increment, i
                                // moves from 0 to 3 in the example, past every matched glyph.
                                i += blockLen;
                                break;
                            }
                        }

                        // When no ligature in the set matched, the glyph is kept as it is.
                        if (!substituted)
                        {
                            events.Add(indices[i]);
                        }
                    }
                    else
                    {
                        events.Add(indices[i]);
                    }
                }

                // The parameter is reassigned, so the caller's array is never modified.
                indices = events.ToArray();
            }

            // Returns the unchanged input when there is no coverage, otherwise the rebuilt
            // sequence.
            return indices;
        }

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString() => FileSerializer.ExtractTreeNode(130791);

        private DeploymentInvoker coverage;
        private FormProvider[][] ligatureSets;
    }

    /// <summary>Represents a substitution lookup table.</summary>
    internal class QueueToken : DiskOptions
    {
        /// <summary>Class constructor.</summary>
        internal QueueToken() { }

        /// <summary>Gets or sets the lookup sub-tables.</summary>
        internal PackageService[] OpenDomain { get => subTables; set => subTables = value; }

        /// <summary>Deserializes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <param name="lookupList">The lookup list passed to the sub-tables.</param>
        /// <returns>Returns substitution lookup table instance.</returns>
        internal static QueueToken UnregisterBuilder(Stream stream, int length, TemplateProvider lookupList)
        {
            // Sub-table offsets are measured from this start position.
            long startPosition = stream.Position;

            var result = new QueueToken();
            if (length > 0)
                result.IsValid = (startPosition + length) <= stream.Length;

            // The shared lookup header is read by the base class; the loop below relies on it
            // having filled firstCancel (the lookup type) and currentUrl (the sub-table offsets).
            DiskOptions.DisposeAction(result, stream);

            // Set only by the type-7 branch through its out argument, and then recorded as the
            // sub-table's type.
            ushort mappingLength = 0;
            // One sub-table per offset from the header; every sub-table in a lookup is parsed by
            // the same type-specific parser.
            result.subTables = new PackageService[result.currentUrl.Length];

            for (int i = 0; i < result.currentUrl.Length; i++)
            {
                // Each sub-table is read at lookup start plus its offset, for example 1000 + 12
                // reads at 1012.
                long newPos = stream.Seek(startPosition + result.currentUrl[i], SeekOrigin.Begin);

                // Types 5 to 7 also receive the lookup list, since those parsers take it as an
                // argument.
                switch (result.firstCancel)
                {
                    case 1:
                        result.subTables[i] = SymbolOptions.UnregisterBuilder(stream);
                        break;
                    case 2:
                        result.subTables[i] = DialogCollection.UnregisterBuilder(stream);
                        break;
                    case 3:
                        result.subTables[i] = IconDictionary.UnregisterBuilder(stream);
                        break;
                    case 4:
                        result.subTables[i] = QueueSettings.UnregisterBuilder(stream);
                        break;
                    case 5:
                        result.subTables[i] = PageCollection.UnregisterBuilder(stream, lookupList);
                        break;
                    case 6:
                        result.subTables[i] = ConnectionFactory.UnregisterBuilder(stream, lookupList);
                        break;
                    case 7:
                        result.subTables[i] = TemplateLayout.UnregisterBuilder(stream, lookupList, out mappingLength);
                        break;
                    // Type 8 lookups cannot be parsed here and abort the whole parse with
                    // NotSupportedException.
                    case 8:
                        throw new NotSupportedException();
                }

                // For a type-7 lookup each sub-table records the type reported through
                // mappingLength instead of 7; other sub-tables record the lookup type itself.
                // FindStore depends on this.
                result.subTables[i].OpenReference = result.firstCancel == 7 ? mappingLength : result.firstCancel;
            }

            return result;
        }

        /// <summary>Determines whether this instance is an extension substitution table.</summary>
        /// <returns>Returns true if this instance is an extension substitution. Otherwise false.</returns>
        internal override bool FindStore()
        {
            // A type-7 lookup counts as a match only when its first sub-table reported type 8; an
            // empty sub-table list gives false.
            if (firstCancel == 7)
            {
                if (subTables.Length != 0)
                    return subTables[0].OpenReference == 8;
                else
                    return false;
            }

            // Any lookup type other than 7 is tested directly against 8.
            return firstCancel == 8;
        }

        /// <summary>Determines whether the specified glyph, identified by its index, is a part of the substitution coverage.</summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>Returns true if the glyph is a part of the substitution coverage. Otherwise false.</returns>
        internal override bool AttachDeployment(int index)
        {
            // Returns true as soon as one sub-table covers the glyph; with no sub-tables the
            // result stays false.
            bool isMember = false;

            for (int i = 0; i < subTables.Length; i++)
            {
                isMember = subTables[i].AttachDeployment(index);
                if (isMember)
                    break;
            }

            return isMember;
        }

        /// <summary>Gets the new glyph index, using data from the substitution table.</summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>Returns new substituted or not substituted glyph index.</returns>
        internal int LoadDrive(int index)
        {
            // The sub-tables are applied in order, each receiving the previous one's output, so a
            // glyph can be substituted several times in one call.
            int glyphIdx = index;

            for (int i = 0; i < subTables.Length; i++)
                glyphIdx = subTables[i].LoadDrive(glyphIdx);

            return glyphIdx;
        }

        /// <summary>Gets the new glyph index, using data from the substitution table.</summary>
        /// <param name="indices">The glyphs indices.</param>
        /// <returns>Returns new substituted or not substituted glyphs indices.</returns>
        internal ushort[] InsertTextFile(ushort[] indices)
        {
            // Same chaining as LoadDrive but for whole sequences, so the array length can change
            // between sub-tables.
            ushort[] allIndices = indices;

            for (int i = 0; i < subTables.Length; i++)
                allIndices = subTables[i].InsertTextFile(allIndices);

            return allIndices;
        }

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString()
        {
            // The default text is replaced by a type-specific one for lookup types 1 to 8; any
            // other type keeps the default.
            var format = FileSerializer.ExtractTreeNode(130881);

            switch (firstCancel)
            {
                case 1:
                    format = FileSerializer.ExtractTreeNode(130920);
                    break;
                case 2:
                    format = FileSerializer.ExtractTreeNode(130933);
                    break;
                case 3:
                    format = FileSerializer.ExtractTreeNode(130950);
                    break;
                case 4:
                    format = FileSerializer.ExtractTreeNode(130969);
                    break;
                case 5:
                    format = FileSerializer.ExtractTreeNode(130986);
                    break;
                case 6:
                    format = FileSerializer.ExtractTreeNode(131001);
                    break;
                case 7:
                    format = FileSerializer.ExtractTreeNode(131032);
                    break;
                case 8:
                    format = FileSerializer.ExtractTreeNode(131075);
                    break;
            }

            return format;
        }

        /// <summary>
        /// Parallel to the offsets read from the header: entry i was parsed from offset i.
        /// </summary>
        private PackageService[] subTables;
    }

    /// <summary>Represents an extension positioning table.</summary>
    internal class EmulatorStack : PackageService
    {
        /// <summary>Class constructor.</summary>
        public EmulatorStack() { }

        /// <summary>Deserializes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="lookupList">The lookup list.</param>
        /// <param name="lookupType">The extension lookup type.</param>
        /// <returns>Returns the extension sub-table instance.</returns>
        internal static PackageService UnregisterBuilder(Stream stream, ResourceManager lookupList, out ushort lookupType)
        {
            // The extension record's 32-bit offset is measured from this start position.
            long startPosition = stream.Position;
            // A local flag absorbs read problems here, so they are not recorded on any table
            // object.
            bool dummyIsValidVar = true;

            ushort reserved = OrderWindow(stream, ref dummyIsValidVar);
            // The out parameter is assigned before the switch, so the caller receives the wrapped
            // type even when the type is unknown and null is returned.
            lookupType = OrderWindow(stream, ref dummyIsValidVar);
            // The offset is 32-bit, unlike the 16-bit offsets of other sub-tables, so the wrapped
            // table can lie further away.
            uint singleRecordOffset = ConnectEditor(stream, ref dummyIsValidVar);

            // The wrapped sub-table is parsed at start plus this offset and the stream is left
            // wherever that parser stops.
            stream.Seek(startPosition + singleRecordOffset, SeekOrigin.Begin);

            // Types 1 to 8 map to the same parsers StoreFactory uses directly; the two context
            // types get a null lookup list, so lookupList is not forwarded.
            switch (lookupType)
            {
                case 1:
                    return ActivityScope.UnregisterBuilder(stream);
                case 2:
                    return OutlineStream.UnregisterBuilder(stream);
                case 3:
                    return ActionCollection.UnregisterBuilder(stream);
                case 4:
                    return DriveHelper.UnregisterBuilder(stream);
                case 5:
                    return ConfigCollection.UnregisterBuilder(stream);
                case 6:
                    return AssistantList.UnregisterBuilder(stream);
                case 7:
                    return PageCollection.UnregisterBuilder(stream, null);
                case 8:
                    return ConnectionFactory.UnregisterBuilder(stream, null);
                // An unknown wrapped type gives null instead of throwing.
                default:
                    return null;
            }
        }

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString() => FileSerializer.ExtractTreeNode(131263);
    }

    /// <summary>Represents a positioning lookup table.</summary>
    internal class StoreFactory : DiskOptions
    {
        /// <summary>Class constructor.</summary>
        internal StoreFactory() { }

        /// <summary>Gets the lookup sub-tables.</summary>
        internal PackageService[] OpenDomain { get => subTables; }

        /// <summary>Deserilaizes the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="length">The length of the record.</param>
        /// <param name="lookupList">The lookup list passed to the extension sub-tables.</param>
        /// <returns>Returns positioning lookup table instance.</returns>
        internal static StoreFactory UnregisterBuilder(Stream stream, int length, ResourceManager lookupList)
        {
            // Sub-table offsets from the shared header are measured from this start position.
            long startPosition = stream.Position;

            var result = new StoreFactory();
            if (length > 0)
                result.IsValid = (startPosition + length) <= stream.Length;

            // As in QueueToken, the base class fills firstCancel and currentUrl, which select the
            // parser and the sub-table positions below.
            DiskOptions.DisposeAction(result, stream);

            ushort mappingLength = 0;
            result.subTables = new PackageService[result.currentUrl.Length];

            for (int i = 0; i < result.currentUrl.Length; i++)
            {
                long newPos = stream.Seek(startPosition + result.currentUrl[i], SeekOrigin.Begin);

                // Types 1 to 8 are parsed directly; only type 9 receives the lookup list, and it
                // passes the wrapped type back through mappingLength.
                switch (result.firstCancel)
                {
                    case 1:
                        result.subTables[i] = ActivityScope.UnregisterBuilder(stream);
                        break;
                    case 2:
                        result.subTables[i] = OutlineStream.UnregisterBuilder(stream);
                        break;
                    case 3:
                        result.subTables[i] = ActionCollection.UnregisterBuilder(stream);
                        break;
                    case 4:
                        result.subTables[i] = DriveHelper.UnregisterBuilder(stream);
                        break;
                    case 5:
                        result.subTables[i] = ConfigCollection.UnregisterBuilder(stream);
                        break;
                    case 6:
                        result.subTables[i] = AssistantList.UnregisterBuilder(stream);
                        break;
                    case 7:
                        result.subTables[i] = PageCollection.UnregisterBuilder(stream, null);
                        break;
                    case 8:
                        result.subTables[i] = ConnectionFactory.UnregisterBuilder(stream, null);
                        break;
                    // Type 9 wraps another type, which the extension parser reports through
                    // mappingLength.
                    case 9:
                        result.subTables[i] = EmulatorStack.UnregisterBuilder(stream, lookupList, out mappingLength);
                        break;
                }

                // Extension sub-tables record the wrapped type, others the lookup type; an
                // extension whose wrapped type is unknown returns null, so this assignment would
                // not reach a table.
                result.subTables[i].OpenReference = result.firstCancel == 9 ? mappingLength : result.firstCancel;
            }

            return result;
        }

        /// <summary>Determines whether the specified table is an extension table.</summary>
        /// <returns>Returns true if the table is an extension table. Otherwise false.</returns>
        internal override bool FindStore() => false;

        /// <summary>Determines whether the specified glyph, identified by its index, is a part of the coverage.</summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>Returns true if the glyph is a part of the coverage. Otherwise false.</returns>
        internal override bool AttachDeployment(int index)
        {
            // Same first-match rule as QueueToken: stops at the first covering sub-table and gives
            // false when there are none.
            bool isMember = false;

            for (int i = 0; i < subTables.Length; i++)
            {
                isMember = subTables[i].AttachDeployment(index);
                if (isMember)
                    break;
            }

            return isMember;
        }

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString() => FileSerializer.ExtractTreeNode(130881);

        /// <summary>
        /// Filled in header offset order; each entry's OpenReference holds its own type.
        /// </summary>
        private PackageService[] subTables;
    }

    /// <summary>Represents a mark to mark attachment positioning table.</summary>
    internal class AssistantList : PackageService
    {
        /// <summary>Class constructor.</summary>
        public AssistantList() { }

        /// <summary>Gets or sets the table format.</summary>
        internal ushort AllocateAction { get => userDataEnabled; set => userDataEnabled = value; }
        /// <summary>Gets the first mark coverage.</summary>
        internal DeploymentInvoker SearchContext { get => mark1Coverage; }
        /// <summary>Gets the second mark coverage.</summary>
        internal DeploymentInvoker SplitStream { get => mark2Coverage; }
        /// <summary>Gets the first mark records.</summary>
        internal MemoryHelper[] RebuildProcess { get => mark1Records; }
        /// <summary>Gets the second mark anchors.</summary>
        internal TreeNodeDictionary[][] FreeReference { get => mark2Anchors; }

        /// <summary>Deserilize the table from a data stream.</summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>Returns mark to mark positioning table instance.</returns>
        internal static AssistantList UnregisterBuilder(Stream stream)
        {
            // All four offsets in the header are relative to this start position.
            long startPosition = stream.Position;

            var result = new AssistantList();
            // The header is six 16-bit fields in fixed order: format, first coverage offset,
            // second coverage offset, class count, first array offset, second array offset.
            result.userDataEnabled = OrderWindow(stream, ref result.isValid);
            ushort mark1CoverageOffset = OrderWindow(stream, ref result.isValid);
            ushort mark2CoverageOffset = OrderWindow(stream, ref result.isValid);
            ushort classCount = OrderWindow(stream, ref result.isValid);
            ushort mark1ArrayOffset = OrderWindow(stream, ref result.isValid);
            ushort mark2ArrayOffset = OrderWindow(stream, ref result.isValid);

            // Each part is read only when its offset is nonzero, so a zero offset leaves the
            // matching field null.
            if (mark1CoverageOffset > 0)
            {
                long mark1CoveragePos = stream.Seek(startPosition + mark1CoverageOffset, SeekOrigin.Begin);
                result.mark1Coverage = DeploymentInvoker.UnregisterBuilder(stream);
            }

            if (mark2CoverageOffset > 0)
            {
                long mark2CoveragePos = stream.Seek(startPosition + mark2CoverageOffset, SeekOrigin.Begin);
                result.mark2Coverage = DeploymentInvoker.UnregisterBuilder(stream);
            }

            // The first array is parsed by TreeNodeCollection and stored as MemoryHelper records.
            if (mark1ArrayOffset > 0)
            {
                long mark1ArrayPos = stream.Seek(startPosition + mark1ArrayOffset, SeekOrigin.Begin);
                result.mark1Records = TreeNodeCollection.UnregisterBuilder(stream);
            }

            // The second array holds, for each mark, one anchor offset per class.
            if (mark2ArrayOffset > 0)
            {
                stream.Seek(startPosition + mark2ArrayOffset, SeekOrigin.Begin);

                // The stream is positioned at the array start, so the count read here is the
                // array's first field.
                ushort mark2Count = OrderWindow(stream, ref result.isValid);

                // The product is computed in long because two ushort values multiply as int, and
                // 65535 × 65535 overflows it.
                long offsetCount = (long)mark2Count * classCount;
                // Each offset takes 2 bytes, so for example 3 marks × 4 classes need 24 bytes; if
                // fewer remain, the table is marked invalid and returned with an empty anchor
                // array and without its anchors.
                if (offsetCount * 2 > stream.Length - stream.Position)
                {
                    result.isValid = false;
                    result.mark2Anchors = new TreeNodeDictionary[0][];
                    return result;
                }

                // Offsets are stored row by row: mark i, class j is entry i × classCount + j, so
                // mark 1, class 2 with 4 classes is entry 6.
                ushort[] offsetsData = new ushort[offsetCount];
                BuildMenu(stream, offsetsData, ref result.isValid);

                // One row per mark, each row classCount long; rows are always created even when
                // all their offsets are zero.
                result.mark2Anchors = new TreeNodeDictionary[mark2Count][];

                for (int i = 0; i < mark2Count; i++)
                {
                    result.mark2Anchors[i] = new TreeNodeDictionary[classCount];
                    for (int j = 0; j < classCount; j++)
                    {
                        // A zero offset means the mark has no anchor for that class, and the entry
                        // stays null.
                        if (offsetsData[i * classCount + j] != 0)
                        {
                            // Anchor offsets are relative to the array start, not the table start:
                            // table start plus array offset plus anchor offset.
                            stream.Seek(startPosition + mark2ArrayOffset + offsetsData[i * classCount + j], SeekOrigin.Begin);
                            result.mark2Anchors[i][j] = TreeNodeDictionary.UnregisterBuilder(stream);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>Gets the anchor of the specified mark and class.</summary>
        /// <param name="markIndex">The mark index.</param>
        /// <param name="classIndex">The class index.</param>
        /// <returns>Returns the anchor, or null if not present.</returns>
        internal TreeNodeDictionary ProcessIcon(int markIndex, int classIndex)
        {
            // Returns null for an index past the end of either dimension as well as for an anchor
            // that was absent in the data.
            TreeNodeDictionary substitute = null;

            // An early-return parse leaves an empty anchor array, so every mark index fails this
            // check and null is returned.
            if (markIndex < mark2Anchors.Length)
            {
                // Rows are checked for null and for length separately, so a short or missing row
                // yields null instead of throwing.
                if (mark2Anchors[markIndex] != null && classIndex < mark2Anchors[markIndex].Length)
                {
                    substitute = mark2Anchors[markIndex][classIndex];
                }
            }

            return substitute;
        }

        /// <summary>Determines whether the specified glyph, identified by its index, is a part of the coverage.</summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>Returns true if the glyph is a part of the coverage. Otherwise false.</returns>
        internal override bool AttachDeployment(int index) => mark1Coverage.AttachDeployment(index);

        /// <summary>Deserializes this instance to string.</summary>
        /// <returns>Returns the string.</returns>
        public override string ToString() => FileSerializer.ExtractTreeNode(131494);

        /// <summary>
        /// Protected rather than private, so derived classes can read the parsed format value
        /// directly.
        /// </summary>
        protected ushort userDataEnabled;
        private DeploymentInvoker mark1Coverage;
        private DeploymentInvoker mark2Coverage;
        private MemoryHelper[] mark1Records;
        private TreeNodeDictionary[][] mark2Anchors;
    }
}
