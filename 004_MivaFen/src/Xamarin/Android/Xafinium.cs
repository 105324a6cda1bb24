/*
 * Parses OpenType-style lookup subtables from a seekable stream into objects that can rewrite
 * arrays of glyph ids. Each ResolveCommand records the stream position on entry and takes header
 * fields and offset arrays through the inherited Navigate and CheckClient helpers. It then seeks
 * to that start position plus each offset to parse nested tables such as AssistantSettings,
 * MemoryDesigner or MenuItemStack. Read problems go into the shared isValid flag rather than being
 * thrown. ToolbarSettings reads a wrapper header and hands the stream to the matching subtable
 * parser, and SplitDisk and SelectIcon later consult the coverage or class table to replace glyph
 * ids.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds two integer arrays sized from two header counts; it has no glyph lookup or
    /// substitution of its own.
    /// </summary>
    class StubList : OtfTable
    {
        /// <summary>
        /// Header count; the coverage-offset array always holds one fewer entry than this value.
        /// </summary>
        private ushort numRecords;

        private int[] glyphCoverageOffsets;

        private int[] stubAssignments;

        public StubList()
        {

        }

        internal int[] GlyphInputCoverageTableOffsets
        {
            get
            {
                return glyphCoverageOffsets;
            }
        }

        internal int[] StubAssignments
        {
            get
            {
                return stubAssignments;
            }
        }

        /// <summary>
        /// Expects the stream at the start of the table. Example: numRecords 3 and num 4 yield 2
        /// coverage offsets and 8 assignments, read back to back right after the two counts.
        /// </summary>
        internal static StubList ResolveCommand(Stream bufferStream)
        {
            StubList stubList = new StubList();

            stubList.numRecords = Navigate(bufferStream, ref stubList.isValid);
            ushort num = Navigate(bufferStream, ref stubList.isValid);

            // With a zero count, numRecords - 1 would be -1 after promotion to int, and new
            // int[-1] throws. This branch marks the table invalid and uses an empty array instead.
            if (stubList.numRecords == 0)
            {
                //non-valid
                stubList.isValid = false;
                stubList.glyphCoverageOffsets = new int[0];
            }
            else
            {
                stubList.glyphCoverageOffsets = new int[(stubList.numRecords - 1)];
            }

            CheckClient(bufferStream, stubList.glyphCoverageOffsets, ref stubList.isValid);

            // Two entries per counted item, so num 0 leaves this array empty.
            stubList.stubAssignments = new int[(num * 2)];
            CheckClient(bufferStream, stubList.stubAssignments, ref stubList.isValid);

            return stubList;

        }
    }

    /// <summary>
    /// Ligature-style substitution: a coverage table picks a rule set for the first glyph, and each
    /// rule lists the following glyphs that must match for one replacement glyph to be emitted.
    /// </summary>
    class TreeNodeSettings : OutlineHelper
    {
        private AssistantSettings coverageTable;

        /// <summary>
        /// Indexed first by coverage index, then by rule order within the set; SelectIcon tries
        /// rules in this order and keeps the first match.
        /// </summary>
        private MemoryDesigner[][] ruleSetOffsets;


        public TreeNodeSettings()
        {

        }


        internal AssistantSettings Coverage
        {
            get
            {
                return coverageTable;
            }
            set
            {
                coverageTable = value;
            }
        }

        internal MemoryDesigner[][] RuleSetOffsets
        {
            get
            {
                return ruleSetOffsets;
            }
            set
            {
                ruleSetOffsets = value;
            }
        }

        /// <summary>
        /// All offsets are relative to the position on entry, so the caller must place the stream
        /// at the start of the subtable. The header order is format, coverage offset, set count,
        /// then one 16-bit offset per set. After return the stream sits wherever the last nested
        /// parse stopped.
        /// </summary>
        internal static TreeNodeSettings ResolveCommand(Stream bufferStream)
        {
            long startPos = bufferStream.Position;

            TreeNodeSettings ligatureSubstitution = new TreeNodeSettings();

            int substFormat = Navigate(bufferStream, ref ligatureSubstitution.isValid);
            int coverageTableOffset = Navigate(bufferStream, ref ligatureSubstitution.isValid);
            int ligSetCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

            ushort[] ligatureSetTableOffsets = new ushort[ligSetCount];
            CheckClient(bufferStream, ligatureSetTableOffsets, ref ligatureSubstitution.isValid);


            //read the coverage table
            if (coverageTableOffset > 0)
            {
                // A zero offset leaves coverageTable null, which makes SelectIcon return its input
                // unchanged.
                bufferStream.Seek(startPos + coverageTableOffset, SeekOrigin.Begin);

                ligatureSubstitution.coverageTable = AssistantSettings.ResolveCommand(bufferStream);
            }

            // One inner array per set; a set whose ligature count is zero gets an empty array and
            // never matches.
            ligatureSubstitution.ruleSetOffsets = new MemoryDesigner[ligSetCount][];

            for (int i = 0; i < ligSetCount; i++)
            {
                bufferStream.Seek(startPos + ligatureSetTableOffsets[i], SeekOrigin.Begin);

                ushort ligatureCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

                ushort[] ligatureTableOffsets = new ushort[ligatureCount];
                CheckClient(bufferStream, ligatureTableOffsets, ref ligatureSubstitution.isValid);

                ligatureSubstitution.ruleSetOffsets[i] = new MemoryDesigner[ligatureCount];
                for (int k = 0; k < ligatureCount; k++)
                {
                    // Rule offsets are relative to their own set table, so both offsets are added
                    // to startPos. Example: startPos 100, set offset 20 and rule offset 6 seek to
                    // 126.
                    long currPos = bufferStream.Seek(startPos + ligatureSetTableOffsets[i] + (ligatureTableOffsets[k]), SeekOrigin.Begin);

                    ligatureSubstitution.ruleSetOffsets[i][k] = MemoryDesigner.ResolveCommand(bufferStream);
                }
            }

            return ligatureSubstitution;
        }

        internal override bool SplitDisk(int glyphId)
        {
            return coverageTable.SplitDisk(glyphId);
        }

        /// <summary>
        /// Walks the input left to right and builds a new list, so the output is shorter than the
        /// input whenever glyphs merge into a ligature.
        /// </summary>
        internal override ushort[] SelectIcon(params ushort[] glyphIds)
        {

            List<ushort> substitutedGlyphIds = new List<ushort>();

            if (coverageTable != null)
            {
                bool success;
                for (int i = 0; i < glyphIds.Length; i++)
                {
                    // A negative or too-large index means the glyph starts no ligature, and it is
                    // copied as is.
                    int index = coverageTable.AllocateSolution(glyphIds[i]);

                    if (index >= 0 && index < ruleSetOffsets.Length)
                    {
                        MemoryDesigner[] ligatureTable = ruleSetOffsets[index];

                        success = false;

                        //find the first match
                        for (int k = 0; k < ligatureTable.Length; k++)
                        {
                            int testGlyphCount = 0;

                            // Compares the glyphs after position i with the rule's component list,
                            // stopping at the first mismatch or at the end of the input. Running
                            // out of input also leaves testGlyphCount short, so a rule never
                            // matches partially.
                            for (int j = i + 1; j < glyphIds.Length && testGlyphCount < ligatureTable[k].SelectStream.Length; j++, testGlyphCount++)
                            {
                                if (glyphIds[j] != ligatureTable[k].SelectStream[testGlyphCount])
                                {
                                    break;
                                }
                            }

                            //all the additional glyphs match, so we are good
                            if (testGlyphCount == ligatureTable[k].SelectStream.Length)
                            {
                                // return the ligature glyph index for the first match
                                success = true;

                                // Example: input f, f, i and a rule for f whose SelectStream is f,
                                // i count 2 matches; DeleteDisk is emitted once and i advances by
                                // 2, so the loop's own increment moves past all three glyphs. A
                                // rule with an empty SelectStream matches at once and replaces
                                // just the one glyph.
                                substitutedGlyphIds.Add((ushort)ligatureTable[k].DeleteDisk);

                                //increment our current pos counter
                                i += testGlyphCount;

                                break; //break out of the loop
                            }
                        }

                        // there were no matches in the ligature table, so we add the original id
                        if (!success)
                        {
                            // No rule in the set matched, so the glyph passes through.
                            substitutedGlyphIds.Add(glyphIds[i]);
                        }
                    }
                    else
                    {
                        substitutedGlyphIds.Add(glyphIds[i]);
                    }
                }

                // Only replaced when a coverage table exists; otherwise the same array instance is
                // returned.
                glyphIds = substitutedGlyphIds.ToArray();
            }

            return glyphIds;
        }

        /// <summary>
        /// Each class passes its own fixed id to TextFileStack.ShowDomain for its text.
        /// </summary>
        public override string ToString()
        {
            return TextFileStack.ShowDomain(131107);
        }
    }

    /// <summary>
    /// Groups eight ushort constants with the consecutive values 1 to 8.
    /// </summary>
    class BitmapFactory
    {
        internal const ushort format = 1;
        internal const ushort numOffset = 2;
        internal const ushort axisCount = 3;
        internal const ushort defaultFontSize = 4;
        internal const ushort sizeWidthMargin = 5;
        internal const ushort boldWeightMargin = 6;
        internal const ushort italicCursiveProduct = 7;
        internal const ushort minPitch = 8;
    }

    /// <summary>
    /// A class table maps each glyph to an index, and each index selects a list of glyph ids that
    /// replaces the glyph, giving one-to-many or one-to-none substitution.
    /// </summary>
    class TeltanexLayout : OutlineHelper
    {
        private ushort inputFormat;

        private ushort inputOffset;

        private AssistantSettings classDef;
        /// <summary>
        /// One list per class index; the whole list is emitted in place of any glyph of that class.
        /// </summary>
        private int[][] classSequenceRuleSets;

        public TeltanexLayout()
        {

        }

        internal ushort CoverageFormat
        {
            get
            {
                return inputFormat;
            }
            set
            {
                inputFormat = value;
            }
        }

        internal ushort ClassDefOffset
        {
            get
            {
                return inputOffset;
            }
            set
            {
                inputOffset = value;
            }
        }

        internal AssistantSettings ClassDef
        {
            get
            {
                return classDef;
            }
            set
            {
                classDef = value;
            }
        }

        internal int[][] ClassSequenceRuleSets
        {
            get
            {
                return classSequenceRuleSets;
            }
            set
            {
                classSequenceRuleSets = value;
            }
        }

        /// <summary>
        /// Header order is format, class-def offset, set count and 16-bit set offsets, all relative
        /// to the entry position.
        /// </summary>
        internal static TeltanexLayout ResolveCommand(Stream bufferStream)
        {
            long startPos = bufferStream.Position;

            TeltanexLayout ligatureSubstitution = new TeltanexLayout();

            ligatureSubstitution.inputFormat = Navigate(bufferStream, ref ligatureSubstitution.isValid);
            ligatureSubstitution.inputOffset = Navigate(bufferStream, ref ligatureSubstitution.isValid);

            ushort classSeqSetCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

            ushort[] classSeqRuleSetOffsets = new ushort[classSeqSetCount];
            CheckClient(bufferStream, classSeqRuleSetOffsets, ref ligatureSubstitution.isValid);

            if (ligatureSubstitution.inputOffset > 0)
            {
                //read the class def table

                long currPos = bufferStream.Seek(startPos + ligatureSubstitution.inputOffset, SeekOrigin.Begin);

                ligatureSubstitution.classDef = AssistantSettings.ResolveCommand(bufferStream);
            }


            ligatureSubstitution.classSequenceRuleSets = new int[classSeqSetCount][];

            for (int i = 0; i < classSeqSetCount; i++)
            {
                // Each set starts with its own count, followed directly by that many values, which
                // are read into the int array.
                long currPos = bufferStream.Seek(startPos + classSeqRuleSetOffsets[i], SeekOrigin.Begin);

                ushort classSequenceRuleCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

                ligatureSubstitution.classSequenceRuleSets[i] = new int[classSequenceRuleCount];
                CheckClient(bufferStream, ligatureSubstitution.classSequenceRuleSets[i], ref ligatureSubstitution.isValid);

            }

            return ligatureSubstitution;
        }

        internal override bool SplitDisk(int glyphId)
        {
            return classDef.SplitDisk(glyphId);
        }

        /// <summary>
        /// Example: if a glyph's class is 2 and set 2 holds 10 and 11, that glyph becomes two
        /// glyphs, 10 then 11; an empty set drops the glyph from the output. Glyphs whose class is
        /// out of range are copied unchanged.
        /// </summary>
        internal override ushort[] SelectIcon(params ushort[] glyphIds)
        {
            if (classDef != null)
            {
                List<ushort> substitutedGlyphIds = new List<ushort>();

                for (int i = 0; i < glyphIds.Length; i++)
                {
                    int classIndex = classDef.AllocateSolution(glyphIds[i]);

                    if (classIndex >= 0 && classIndex < classSequenceRuleSets.Length)
                    {
                        for (int j = 0; j < classSequenceRuleSets[classIndex].Length; j++)
                        {
                            substitutedGlyphIds.Add((ushort)classSequenceRuleSets[classIndex][j]);
                        }
                    }
                    else
                    {
                        substitutedGlyphIds.Add(glyphIds[i]);
                    }
                }

                // Without a class table the input array is returned as is.
                glyphIds = substitutedGlyphIds.ToArray();
            }

            return glyphIds;

        }

        public override string ToString()
        {
            return TextFileStack.ShowDomain(131448);
        }
    }

    /// <summary>
    /// Single-glyph substitution in two formats: format 1 adds a signed delta to each glyph id,
    /// format 2 replaces a glyph with the value stored at its coverage index.
    /// </summary>
    class PluginContext : OutlineHelper
    {
        private ushort inputFormat;

        private ushort inputOffset;

        private AssistantSettings classDef;

        /// <summary>
        /// Signed, so the delta may move glyph ids down as well as up; only read for format 1.
        /// </summary>
        private short rule2SetDeltaGlyph;


        private ushort rule1SetCount;

        /// <summary>
        /// Replacement values for format 2, indexed by coverage index; stays null for format 1.
        /// </summary>
        private int[] rule1SetOffset;

        public PluginContext()
        {

        }

        internal ushort CoverageFormat
        {
            get
            {
                return inputFormat;
            }
            set
            {
                inputFormat = value;
            }
        }

        internal ushort CoverageOffset
        {
            get
            {
                return inputOffset;
            }
            set
            {
                inputOffset = value;
            }
        }

        internal AssistantSettings ClassDef
        {
            get
            {
                return classDef;
            }
            set
            {
                classDef = value;
            }
        }

        internal short SubstGlyphDelta
        {
            get
            {
                return rule2SetDeltaGlyph;
            }
            set
            {
                rule2SetDeltaGlyph = value;
            }
        }


        internal ushort SubstClassSetCount
        {
            get
            {
                return rule1SetCount;
            }
            set
            {
                rule1SetCount = value;
            }
        }

        internal int[] SubstClassSetOffsets
        {
            get
            {
                return rule1SetOffset;
            }
            set
            {
                rule1SetOffset = value;
            }
        }

        /// <summary>
        /// Reads format and coverage offset, then the format-specific fields that follow them
        /// directly. An unknown format marks the table invalid, yet the coverage table is still
        /// read when its offset is non-zero.
        /// </summary>
        internal static PluginContext ResolveCommand(Stream bufferStream)
        {
            long startPos = bufferStream.Position;

            PluginContext ligatureSubstitution = new PluginContext();

            ligatureSubstitution.inputFormat = Navigate(bufferStream, ref ligatureSubstitution.isValid);
            ligatureSubstitution.inputOffset = Navigate(bufferStream, ref ligatureSubstitution.isValid);


            switch (ligatureSubstitution.inputFormat)
            {
                case 0x01:
                    {
                        ligatureSubstitution.rule2SetDeltaGlyph = FormatResource(bufferStream, ref ligatureSubstitution.isValid);
                        break;
                    }
                case 0x02:
                    {
                        ligatureSubstitution.rule1SetCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

                        ligatureSubstitution.rule1SetOffset = new int[ligatureSubstitution.rule1SetCount];
                        CheckClient(bufferStream, ligatureSubstitution.rule1SetOffset, ref ligatureSubstitution.isValid);
                        break;
                    }
                default:
                    {
                        //non-valid
                        ligatureSubstitution.isValid = false;
                        break;
                    }
            }

            //read the coverage table
            if (ligatureSubstitution.inputOffset > 0)
            {
                bufferStream.Seek(startPos + ligatureSubstitution.inputOffset, SeekOrigin.Begin);

                ligatureSubstitution.classDef = AssistantSettings.ResolveCommand(bufferStream);
            }

            return ligatureSubstitution;
        }

        internal override bool SplitDisk(int glyphId)
        {
            return classDef.SplitDisk(glyphId);
        }

        /// <summary>
        /// Maps one glyph id. Example: format 1 with delta -3 turns 50 into 47; format 2 with
        /// coverage index 1 and values 200, 201 returns 201. With no class table, an out-of-range
        /// index or any other format, the input comes back unchanged.
        /// </summary>
        internal override int UncheckDatabase(int position)
        {
            int curPos = position;

            switch (inputFormat)
            {
                //Format-1 
                case 0x01:
                    {
                        // Format 1 adds the delta without consulting classDef, so every id passed
                        // in is shifted.
                        curPos = position + rule2SetDeltaGlyph;
                        break;
                    }

                case 0x02:
                    {
                        if (classDef != null)
                        {
                            //get the index of our class
                            int index = classDef.AllocateSolution(position);

                            if (index >= 0 && index < rule1SetOffset.Length)
                            {
                                curPos = rule1SetOffset[index];
                            }
                        }

                        break;
                    }
            }

            return curPos;
        }

        /// <summary>
        /// Rewrites the caller's array in place and returns that same array, so the output length
        /// always equals the input length.
        /// </summary>
        internal override ushort[] SelectIcon(params ushort[] glyphIds)
        {
            for (int i = 0; i < glyphIds.Length; i++)
            {
                glyphIds[i] = (ushort)UncheckDatabase(glyphIds[i]);
            }

            return glyphIds;
        }

        public override string ToString()
        {
            return TextFileStack.ShowDomain(131479);
        }
    }

    /// <summary>
    /// Keeps a class table and an array of MenuItemStack rule sets, exposed through read-only
    /// properties apart from the format.
    /// </summary>
    class ToolbarSet : OutlineHelper
    {
        protected ushort inputFormat;
        protected AssistantSettings classDef;
        /// <summary>
        /// Entry i stays null whenever the i-th stored offset was zero.
        /// </summary>
        protected MenuItemStack[] ligatureSetOffset;


        public ToolbarSet()
        {

        }

        internal ushort CoverageFormat
        {
            get
            {
                return inputFormat;
            }
            set
            {
                inputFormat = value;
            }
        }

        internal AssistantSettings ClassDef
        {
            get
            {
                return classDef;
            }
        }

        internal MenuItemStack[] ToolbarSequenceRuleSetTables
        {
            get
            {
                return ligatureSetOffset;
            }
        }

        internal static ToolbarSet ResolveCommand(Stream bufferStream)
        {
            long startPos = bufferStream.Position;

            ToolbarSet ligatureSubstitution = new ToolbarSet();

            ligatureSubstitution.inputFormat = Navigate(bufferStream, ref ligatureSubstitution.isValid);
            int classDefOffset = Navigate(bufferStream, ref ligatureSubstitution.isValid);

            ushort classSeqCount = Navigate(bufferStream, ref ligatureSubstitution.isValid);

            //here we carry twice as many sets as specified.
            ligatureSubstitution.ligatureSetOffset = new MenuItemStack[classSeqCount * 2];

            // Twice classSeqCount offsets are read; for example, a count of 3 reads 6 offsets and
            // allocates 6 slots.
            ushort[] seqSetOffsets = new ushort[(classSeqCount * 2)];
            CheckClient(bufferStream, seqSetOffsets, ref ligatureSubstitution.isValid);

            if (classDefOffset > 0)
            {
                //read the class def table

                long currPos = bufferStream.Seek(startPos + classDefOffset, SeekOrigin.Begin);

                ligatureSubstitution.classDef = AssistantSettings.ResolveCommand(bufferStream);
            }

            for (int i = 0; i < seqSetOffsets.Length; i++)
            {
                // A zero offset means no set for that slot; the entry stays null, so readers of
                // ToolbarSequenceRuleSetTables must check for it.
                if (seqSetOffsets[i] != 0)
                {
                    long currPos = bufferStream.Seek(startPos + seqSetOffsets[i], SeekOrigin.Begin);

                    ligatureSubstitution.ligatureSetOffset[i] = MenuItemStack.ResolveCommand(bufferStream);
                }
            }
            return ligatureSubstitution;
        }

        internal override bool SplitDisk(int glyphId)
        {
            return classDef.SplitDisk(glyphId);
        }

        public override string ToString()
        {
            return TextFileStack.ShowDomain(131506);
        }
    }

    /// <summary>
    /// Entry point that reads a wrapper header and dispatches to the parser for the wrapped
    /// subtable type.
    /// </summary>
    class ToolbarSettings : OutlineHelper
    {
        public ToolbarSettings()
        {

        }

        /// <summary>
        /// Reads a 16-bit format, the 16-bit subtable type and a 32-bit offset, then seeks to
        /// startPos plus that offset before dispatching. Example: startPos 500 and offset 8 hand
        /// over the stream at 508. subTableFormat is set even when the result is null, and types
        /// outside 1 to 8 return null.
        /// </summary>
        internal static OutlineHelper ResolveCommand(Stream bufferStream, PaneEditor paneEditor, out ushort subTableFormat)
        {
            long startPos = bufferStream.Position;

            bool isValid = true;

            ushort format = Navigate(bufferStream, ref isValid);
            subTableFormat = Navigate(bufferStream, ref isValid);
            uint subTableOffset = AddDockingPane(bufferStream, ref isValid);

            bufferStream.Seek(startPos + subTableOffset, SeekOrigin.Begin);

            switch (subTableFormat)
            {
                case 0x01:
                    {
                        return Component.ResolveCommand(bufferStream);
                    }

                case 0x02:
                    {
                        return OutlineLayout.ResolveCommand(bufferStream);
                    }

                case 0x03:
                    {
                        return ToolbarSet.ResolveCommand(bufferStream);
                    }

                case 0x04:
                    {
                        return ImageAttribute.ResolveCommand(bufferStream);
                    }

                case 0x05:
                    {
                        return PartitionScope.ResolveCommand(bufferStream);
                    }

                case 0x06:
                    {
                        return ToolboxSerializer.ResolveCommand(bufferStream);
                    }

                // Types 7 and 8 pass null as the second argument to their parsers.
                case 0x07:
                    {
                        return PackageFactory.ResolveCommand(bufferStream, null);
                    }

                case 0x08:
                    {
                        return ViewToken.ResolveCommand(bufferStream, null);
                    }

                default:
                    {
                        return null;
                    }
            }
        }

        public override string ToString()
        {
            return TextFileStack.ShowDomain(131579);
        }
    }
}
