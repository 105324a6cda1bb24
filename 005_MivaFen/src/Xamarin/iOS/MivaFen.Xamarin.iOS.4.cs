/*
 * Reads chained and plain contextual glyph-substitution subtables from an OpenType font stream and
 * applies them to glyph arrays. DeploymentSet.CopyTreeNode and PartitionResolver.CopyTreeNode read
 * the two-byte format word, rewind, and hand the stream to the reader for that format. The owning
 * DeviceResolver is then attached so lookups can be found by index when the table is applied. Each
 * reader remembers where its subtable starts and seeks to offsets relative to that point to load a
 * coverage table and arrays of rule sets. CleanContext walks the glyph array, chooses rule sets
 * through the coverage index, checks each rule's surrounding context, and emits the output of the
 * matched rule's lookup records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;
using System.Runtime.CompilerServices;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Base type and format dispatcher for the chained subtables; the base CleanContext yields
    /// null, so glyph output comes only from the format-specific subclasses.
    /// </summary>
    class DeploymentSet : StoreSite
    {
        /// <summary>
        /// Holds the subtable format word; each subclass reader stores it first, and CopyTreeNode
        /// writes it again after a successful read.
        /// </summary>
        protected ushort rootNames = 0;

        /// <summary>
        /// Owning DeviceResolver, assigned only by CopyTreeNode; CleanContext in the subclasses
        /// goes through it to reach lookups by index.
        /// </summary>
        private DeviceResolver firstOptions = null;

        public DeploymentSet()
        {
        }

        internal ushort ExitComponent
        {
            get { return this.rootNames; }
            set { this.rootNames = value; }
        }

        protected DeviceResolver LoadImage
        {
            get { return this.firstOptions; }
            set { this.firstOptions = value; }
        }

        /// <summary>
        /// Returns null when the format word could not be read or is not 1, 2 or 3; where the
        /// stream is left afterwards depends on which reader ran.
        /// </summary>
        internal static DeploymentSet CopyTreeNode(Stream stream, DeviceResolver owner)
        {
            DeploymentSet subTable = null;

            bool isRead = true;

            // isRead becomes false if the two-byte read fails, and then no reader is called.
            ushort format = OtfTable.ProcessEditor(stream, ref isRead);

            if (isRead)
            {

                // Rewinds over the format word so each reader starts at the subtable's first byte,
                // takes that position as the base for its offsets, and reads the format itself.
                stream.Seek(-2, SeekOrigin.Current);

                switch (format)
                {
                    case 0x0001:
                        subTable = Project.SortPath(stream);
                        break;
                    case 0x0002:
                        subTable = ProcessFactory.LoadAspect(stream);
                        break;
                    case 0x0003:
                        subTable = NetworkSerializer.FindOutline(stream);
                        break;
                }
            }

            // Owner and format are attached only to a subtable that was actually built; the format
            // read here overwrites the value the reader stored.
            if (subTable != null)
            {
                subTable.firstOptions = owner;
                subTable.rootNames = format;
            }

            return subTable;
        }

        /// <summary>
        /// Base behaviour for formats this type does not handle itself: no glyphs are produced.
        /// </summary>
        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            return null;
        }

        /// <summary>
        /// The text comes from SelectionResolver.NavigateProcess with a fixed key, not from the
        /// table's contents.
        /// </summary>
        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(130671);
        }
    }

    /// <summary>
    /// Format 1 chained rules that compare actual glyph ids. The coverage index of the current
    /// glyph selects a rule set. Each ProjectResolver rule supplies its input, backtrack and
    /// lookahead sequences and its lookup records.
    /// </summary>
    class Project : DeploymentSet
    {
        private ControlConverter nameCount = null;

        /// <summary>
        /// Rule sets indexed by coverage index; a slot stays null when its offset in the font is
        /// zero.
        /// </summary>
        private ProjectResolver[][] previousColor = null;

        internal Project() : base() { }

        internal ControlConverter ReplaceCondition
        {
            get { return nameCount; }
        }

        internal ProjectResolver[][] ResolveControl
        {
            get { return this.previousColor; }
        }

        /// <summary>
        /// Reads the header, the coverage table and every rule set. All offsets are added to start,
        /// the position of the format word. For example, with start 1000 and coverageOffset 0x20
        /// the coverage is read at 1032.
        /// </summary>
        internal static Project SortPath(Stream stream)
        {
            long start = stream.Position;

            Project table = new Project();

            // isValid comes from the base type and is passed by reference so any failed read along
            // the way is recorded on the table.
            table.rootNames = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort coverageOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort ruleSetCount = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort[] ruleSetOffsets = new ushort[ruleSetCount];

            // Fills ruleSetOffsets with ruleSetCount consecutive values read from the stream.
            OtfTable.OpenDeployment(stream, ruleSetOffsets, ref table.isValid);


            // A zero offset means no coverage table is loaded and nameCount stays null.
            if (coverageOffset > 0)
            {
                stream.Seek(start + coverageOffset, SeekOrigin.Begin);
                table.nameCount = ControlConverter.CopyTreeNode(stream);
            }

            // One slot per rule-set offset, so coverage index k maps to previousColor[k].
            table.previousColor = new ProjectResolver[ruleSetCount][];

            for (int i = 0; i < ruleSetCount; i++)
            {
                if (ruleSetOffsets[i] != 0)
                {

                    // Rule-set offsets are relative to the subtable start, not to the current
                    // position.
                    stream.Seek(start + ruleSetOffsets[i], SeekOrigin.Begin);

                    ushort ruleCount = OtfTable.ProcessEditor(stream, ref table.isValid);

                    ushort[] ruleOffsets = new ushort[ruleCount];

                    OtfTable.OpenDeployment(stream, ruleOffsets, ref table.isValid);

                    table.previousColor[i] = new ProjectResolver[ruleCount];

                    for (int j = 0; j < ruleCount; j++)
                    {

                        // Rule offsets are relative to their rule set. For example, start 1000,
                        // ruleSetOffsets[i] 0x40 and ruleOffsets[j] 0x10 give 1000 + 64 + 16 =
                        // 1080.
                        stream.Seek(start + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);

                        table.previousColor[i][j] = ProjectResolver.CopyTreeNode(stream);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Builds a new array rather than editing glyphs in place. Each position either copies its
        /// glyph or, when a rule matches there, emits the lookup outputs and jumps past the matched
        /// input. The list capacity is only a starting size, so output may be longer or shorter
        /// than the input.
        /// </summary>
        internal override ushort[] CleanContext(params ushort[] glyphs)
        {

            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; i++)
            {

                bool substituted = false;

                // The code treats -1 as "glyph not covered"; the index is also range-checked
                // against the rule sets, and null sets are skipped.
                int coverageIndex = nameCount.ResolvePath(glyphs[i]);

                if (coverageIndex != -1 && coverageIndex < previousColor.Length && previousColor[coverageIndex] != null)
                {

                    // Rules are tried in stored order, and the first one whose whole context
                    // matches ends the search (the break after substitution).
                    foreach (ProjectResolver rule in previousColor[coverageIndex])
                    {

                        int matched = 0; int position = i + 1;

                        // Compares the glyphs after i with the rest of the input sequence; the
                        // first glyph was already matched by coverage. Reaching the end of the
                        // array stops the loop early, leaving matched short, so the rule fails.
                        for (; position < glyphs.Length && matched < rule.SelectPlugin.Length; position++, matched++)
                        {

                            if (glyphs[position] != rule.SelectPlugin[matched])
                            {
                                break;
                            }

                        }

                        if (matched == rule.SelectPlugin.Length)
                        {

                            // Backtrack is compared walking backwards from i - 1, so ClosePane[0]
                            // is checked against the nearest preceding glyph.
                            matched = 0; position = i - 1;

                            for (; position >= 0 && matched < rule.ClosePane.Length; position--, matched++)
                            {

                                if (glyphs[position] != rule.ClosePane[matched])
                                {
                                    break;
                                }

                            }

                            if (matched == rule.ClosePane.Length)
                            {

                                // Lookahead starts just after the last input glyph. For example, i
                                // = 3 and a SelectPlugin length of 2 (a three-glyph input) put the
                                // first lookahead glyph at 6.
                                matched = 0; position = i + rule.SelectPlugin.Length + 1;

                                for (; position < glyphs.Length && matched < rule.ViewResource.Length; position++, matched++)
                                {

                                    if (glyphs[position] != rule.ViewResource[matched])
                                    {
                                        break;
                                    }
                                }

                                if (matched == rule.ViewResource.Length)
                                {

                                    // Lookup records are stored flat as pairs of sequence index
                                    // and lookup index, which is why the loop steps by 2.
                                    int[] lookupRecords = rule.AttachLine;
                                    matched = 0;


                                    for (; matched < lookupRecords.Length; matched += 2)
                                    {

                                        int sequenceIndex = lookupRecords[matched];

                                        int lookupIndex = lookupRecords[matched + 1];

                                        // A record whose sequence index falls outside 0 to the
                                        // input length produces no output.
                                        if (sequenceIndex < 0 || sequenceIndex > rule.SelectPlugin.Length)
                                        {
                                            continue;
                                        }

                                        int glyph = sequenceIndex == 0 ? glyphs[i] : rule.SelectPlugin[sequenceIndex - 1];

                                        // ElementAtOrDefault gives null for an index past the end,
                                        // and the as cast gives null for any other lookup type; in
                                        // both cases the glyph is emitted unchanged.
                                        FormSerializer lookup = LoadImage.AllocateDeployment.UnregisterStub.ElementAtOrDefault(lookupIndex) as FormSerializer;

                                        if (lookup != null)
                                        {
                                            glyph = (ushort)lookup.AddVector(glyph);
                                        }

                                        result.Add((ushort)glyph);

                                    }

                                    // For the matched span, only the glyphs produced by the lookup
                                    // records are added; the original input glyphs are not copied
                                    // again.
                                    substituted = true;

                                    // Skips the rest of the matched input. Together with the
                                    // loop's own i++, the next pass starts right after it; for
                                    // example, i = 3 with length 2 becomes 5, and then 6.
                                    i += rule.SelectPlugin.Length;

                                    break;

                                }

                            }

                        }

                    }

                }

                // Glyphs with no matching rule are copied through unchanged.
                if (!substituted)
                {
                    result.Add(glyphs[i]);
                }

            }

            return result.ToArray();
        }

        /// <summary>
        /// Coverage membership is decided entirely by the coverage table.
        /// </summary>
        internal override bool TestSolution(int glyph)
        {
            return nameCount.TestSolution(glyph);
        }

        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(130718);
        }
    }


    /// <summary>
    /// Format 2 chained rules that compare glyph classes instead of glyph ids. Separate class
    /// definitions are used for backtrack, input and lookahead, and rule sets are indexed by the
    /// input class of the first glyph.
    /// </summary>
    class ProcessFactory : DeploymentSet
    {
        /// <summary>
        /// Coverage table; here it only gates whether a glyph may start a match, it does not pick
        /// the rule set.
        /// </summary>
        private ControlConverter nameCount = null;

        /// <summary>
        /// Class definition used for backtrack glyphs.
        /// </summary>
        private VectorSettings rootManager = null;

        /// <summary>
        /// Class definition used for input glyphs, including the first one.
        /// </summary>
        private VectorSettings queryLength = null;

        /// <summary>
        /// Class definition used for lookahead glyphs.
        /// </summary>
        private VectorSettings propStoreHeader = null;

        /// <summary>
        /// Rule sets indexed by input class value, null where the font gives a zero offset.
        /// </summary>
        private NodeLoader[][] versionInitialized = null;

        internal ProcessFactory() : base() { }

        internal ControlConverter ReplaceCondition
        {
            get { return nameCount; }
        }

        internal VectorSettings CloneAspect
        {
            get { return rootManager; }
        }

        internal VectorSettings LoadProject
        {
            get { return queryLength; }
        }

        internal VectorSettings TestDrive
        {
            get { return propStoreHeader; }
        }

        internal NodeLoader[][] BuildCondition
        {
            get { return this.versionInitialized; }
        }

        /// <summary>
        /// Reads the format, the coverage offset, the three class-definition offsets and the
        /// class-set offsets in that fixed order, then loads each referenced structure. All offsets
        /// are relative to start.
        /// </summary>
        internal static ProcessFactory LoadAspect(Stream stream)
        {

            long start = stream.Position;

            ProcessFactory table = new ProcessFactory();

            table.rootNames = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort coverageOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort backtrackClassOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort inputClassOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort lookaheadClassOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort classSetCount = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort[] classSetOffsets = new ushort[classSetCount];

            OtfTable.OpenDeployment(stream, classSetOffsets, ref table.isValid);

            // Each of the four structures is optional: a zero offset leaves its field null.
            if (coverageOffset > 0)
            {
                stream.Seek(start + coverageOffset, SeekOrigin.Begin);

                table.nameCount = ControlConverter.CopyTreeNode(stream);
            }

            if (backtrackClassOffset > 0)
            {
                stream.Seek(start + backtrackClassOffset, SeekOrigin.Begin);

                table.rootManager = VectorSettings.CopyTreeNode(stream);
            }

            if (inputClassOffset > 0)
            {
                stream.Seek(start + inputClassOffset, SeekOrigin.Begin);

                table.queryLength = VectorSettings.CopyTreeNode(stream);
            }

            if (lookaheadClassOffset > 0)
            {

                stream.Seek(start + lookaheadClassOffset, SeekOrigin.Begin);
                table.propStoreHeader = VectorSettings.CopyTreeNode(stream);
            }

            // One slot per class-set offset, so input class c maps to versionInitialized[c].
            table.versionInitialized = new NodeLoader[classSetCount][];

            for (int i = 0; i < classSetCount; i++)
            {

                if (classSetOffsets[i] != 0)
                {
                    stream.Seek(start + classSetOffsets[i], SeekOrigin.Begin);

                    ushort ruleCount = OtfTable.ProcessEditor(stream, ref table.isValid);

                    ushort[] ruleOffsets = new ushort[ruleCount];

                    OtfTable.OpenDeployment(stream, ruleOffsets, ref table.isValid);

                    table.versionInitialized[i] = new NodeLoader[ruleCount];

                    for (int j = 0; j < ruleCount; j++)
                    {

                        stream.Seek(start + classSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                        // Rule offsets are relative to their class set, which is itself relative
                        // to the subtable start.
                        table.versionInitialized[i][j] = NodeLoader.CopyTreeNode(stream);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Same walk as the format 1 version, but every comparison maps the glyph through a class
        /// definition first, and the rule arrays hold class values rather than glyph ids.
        /// </summary>
        internal override ushort[] CleanContext(params ushort[] glyphs)
        {

            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; i++)
            {

                bool substituted = false;

                int coverageIndex = nameCount.ResolvePath(glyphs[i]);

                // Coverage decides only whether i can start a match; the rule set is then chosen
                // by the first glyph's input class.
                if (coverageIndex != -1)
                {

                    int glyphClass = queryLength.ReplaceActivity(glyphs[i]);

                    if (glyphClass != -1 && glyphClass < versionInitialized.Length && versionInitialized[glyphClass] != null)
                    {

                        foreach (NodeLoader rule in versionInitialized[glyphClass])
                        {

                            int matched = 0; int position = i + 1;

                            for (; position < glyphs.Length && matched < rule.SelectPlugin.Length; position++, matched++)
                            {

                                // glyphClass is reused for each input glyph's class, which is
                                // compared with the rule's expected class.
                                glyphClass = queryLength.ReplaceActivity(glyphs[position]);

                                if (glyphClass != rule.SelectPlugin[matched])
                                {
                                    break;
                                }

                            }

                            if (matched == rule.SelectPlugin.Length)
                            {

                                matched = 0; position = i - 1;

                                for (; position >= 0 && matched < rule.ClosePane.Length; position--, matched++)
                                {

                                    // Backtrack glyphs are classified with the backtrack class
                                    // definition, walking backwards from i - 1.
                                    glyphClass = rootManager.ReplaceActivity(glyphs[position]);

                                    if (glyphClass != rule.ClosePane[matched])
                                    {
                                        break;
                                    }

                                }

                                if (matched == rule.ClosePane.Length)
                                {

                                    matched = 0; position = i + rule.SelectPlugin.Length + 1;

                                    for (; position < glyphs.Length && matched < rule.ViewResource.Length; position++, matched++)
                                    {

                                        // Lookahead glyphs, starting right after the input, are
                                        // classified with the lookahead class definition.
                                        glyphClass = propStoreHeader.ReplaceActivity(glyphs[position]);

                                        if (glyphClass != rule.ViewResource[matched])
                                        {
                                            break;
                                        }
                                    }

                                    if (matched == rule.ViewResource.Length)
                                    {

                                        int[] lookupRecords = rule.AttachLine;

                                        matched = 0;

                                        for (; matched < lookupRecords.Length; matched += 2)
                                        {

                                            int sequenceIndex = lookupRecords[matched];

                                            int lookupIndex = lookupRecords[matched + 1];

                                            if (sequenceIndex < 0 || sequenceIndex > rule.SelectPlugin.Length)
                                            {
                                                continue;
                                            }

                                            // Sequence index 0 is the first glyph; index k takes
                                            // the glyph k places after i from the real glyph
                                            // array. For example, i = 4 and k = 2 use glyphs[6].
                                            int glyph = sequenceIndex == 0 ? glyphs[i] : glyphs[i + sequenceIndex];

                                            FormSerializer lookup = LoadImage.AllocateDeployment.UnregisterStub.ElementAtOrDefault(lookupIndex) as FormSerializer;

                                            if (lookup != null)
                                            {
                                                glyph = (ushort)lookup.AddVector(glyph);
                                            }

                                            result.Add((ushort)glyph);

                                        }

                                        substituted = true;

                                        // Skips the rest of the matched input, as in format 1.
                                        i += rule.SelectPlugin.Length;

                                        break;

                                    }

                                }

                            }

                        }

                    }

                }

                if (!substituted)
                {
                    result.Add(glyphs[i]);
                }

            }

            return result.ToArray();
        }

        internal override bool TestSolution(int glyph)
        {
            return nameCount.TestSolution(glyph);
        }

        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(130787);
        }
    }

    /// <summary>
    /// One chained rule read from the stream: backtrack values, input values after the first glyph,
    /// lookahead values, and lookup records. The values are glyph ids or classes depending on which
    /// subtable owns the rule.
    /// </summary>
    class NodeLoader : OtfTable
    {
        /// <summary>
        /// Backtrack sequence, read nearest glyph first.
        /// </summary>
        private int[] currentCaption = null;

        /// <summary>
        /// Raw input count as stored, which includes the first glyph.
        /// </summary>
        private ushort childContainer = 0x00;

        /// <summary>
        /// Input sequence without the first glyph, which was already matched through coverage.
        /// </summary>
        private int[] rootVersion = null;

        private int[] categoryCache = null;

        /// <summary>
        /// Lookup records flattened as sequence index, lookup index pairs.
        /// </summary>
        private int[] parentUri = null;

        public NodeLoader() : base() { }

        internal int[] ClosePane
        {
            get { return currentCaption; }
        }

        internal int[] SelectPlugin
        {
            get { return rootVersion; }
        }

        internal int[] ViewResource
        {
            get { return categoryCache; }
        }

        internal int[] AttachLine
        {
            get { return parentUri; }
        }

        /// <summary>
        /// Reads the four counted arrays strictly in stream order; each count precedes its values,
        /// so the order of these reads must not change.
        /// </summary>
        internal static NodeLoader CopyTreeNode(Stream stream)
        {

            NodeLoader rule = new NodeLoader();

            ushort backtrackCount = OtfTable.ProcessEditor(stream, ref rule.isValid);

            rule.currentCaption = new int[backtrackCount];

            OtfTable.OpenDeployment(stream, rule.currentCaption, ref rule.isValid);

            rule.childContainer = OtfTable.ProcessEditor(stream, ref rule.isValid);

            // The stored count includes the first glyph, so the array holds count - 1 values; a
            // count of 0 is guarded to avoid a negative size. For example, a count of 3 gives 2
            // entries.
            rule.rootVersion = new int[rule.childContainer > 0 ? rule.childContainer - 1 : 0];

            OtfTable.OpenDeployment(stream, rule.rootVersion, ref rule.isValid);

            ushort lookaheadCount = OtfTable.ProcessEditor(stream, ref rule.isValid);

            rule.categoryCache = new int[lookaheadCount];

            OtfTable.OpenDeployment(stream, rule.categoryCache, ref rule.isValid);

            ushort lookupCount = OtfTable.ProcessEditor(stream, ref rule.isValid);

            // Each lookup record is two values, so for example 3 records fill 6 ints: sequence
            // indexes at even positions and lookup indexes at odd ones.
            rule.parentUri = new int[lookupCount * 2];

            OtfTable.OpenDeployment(stream, rule.parentUri, ref rule.isValid);

            return rule;
        }
    }

    /// <summary>
    /// Dispatcher and base for plain contextual subtables; it works like DeploymentSet, with its
    /// own readers for formats 1 to 3.
    /// </summary>
    class PartitionResolver : StoreSite
    {
        /// <summary>
        /// Format word, stored by the reader; CopyTreeNode here does not write it again.
        /// </summary>
        protected ushort rootNames = 0;

        /// <summary>
        /// Owning DeviceResolver, used at apply time to find lookups by index.
        /// </summary>
        private DeviceResolver firstOptions = null;

        public PartitionResolver()
        {
        }

        internal ushort ExitComponent
        {
            get { return this.rootNames; }
            set { this.rootNames = value; }
        }

        internal DeviceResolver LoadImage
        {
            get { return this.firstOptions; }
            set { this.firstOptions = value; }
        }

        /// <summary>
        /// Returns null when the format word cannot be read or is not 1, 2 or 3.
        /// </summary>
        internal static PartitionResolver CopyTreeNode(Stream stream, DeviceResolver owner)
        {
            bool isRead = true;

            PartitionResolver subTable = null;

            ushort format = OtfTable.ProcessEditor(stream, ref isRead);

            if (isRead)
            {

                // Rewinds over the format word so the chosen reader starts at the subtable's first
                // byte.
                stream.Seek(-2, SeekOrigin.Current);

                switch (format)
                {

                    case 0x0001:
                        subTable = WindowLayout.SortPath(stream);
                        break;

                    case 0x0002:
                        subTable = PathEditor.LoadAspect(stream);
                        break;

                    case 0x0003:
                        subTable = QueueAttribute.FindOutline(stream);
                        break;
                }
            }

            // Only the owner is attached here; the format stays whatever the reader stored.
            if (subTable != null)
            {
                subTable.firstOptions = owner;
            }

            return subTable;
        }


        /// <summary>
        /// Base behaviour: no glyph output.
        /// </summary>
        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            return null;
        }

        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(130925);
        }
    }

    /// <summary>
    /// Format 1 contextual rules: the coverage index selects a rule set of PackageHelper rules, and
    /// only the input sequence is compared, with no backtrack or lookahead.
    /// </summary>
    class WindowLayout : PartitionResolver
    {
        private ControlConverter nameCount = null;

        /// <summary>
        /// Rule sets indexed by coverage index, null where the offset is zero.
        /// </summary>
        private PackageHelper[][] previousContainer = null;

        internal WindowLayout() : base() { }

        internal ControlConverter ReplaceCondition
        {
            get { return nameCount; }
        }

        internal PackageHelper[][] CleanDeployment
        {
            get { return this.previousContainer; }
        }

        /// <summary>
        /// Same layout as the chained format 1 reader: format, coverage offset, rule-set offsets,
        /// then rule sets whose rule offsets are relative to their set.
        /// </summary>
        internal static WindowLayout SortPath(Stream stream)
        {

            long start = stream.Position;

            WindowLayout table = new WindowLayout();

            table.rootNames = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort coverageOffset = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort ruleSetCount = OtfTable.ProcessEditor(stream, ref table.isValid);

            ushort[] ruleSetOffsets = new ushort[ruleSetCount];

            OtfTable.OpenDeployment(stream, ruleSetOffsets, ref table.isValid);

            // A zero coverage offset leaves nameCount null.
            if (coverageOffset > 0)
            {
                stream.Seek(start + coverageOffset, SeekOrigin.Begin);
                table.nameCount = ControlConverter.CopyTreeNode(stream);
            }

            table.previousContainer = new PackageHelper[ruleSetCount][];

            for (int i = 0; i < ruleSetCount; i++)
            {

                if (ruleSetOffsets[i] != 0)
                {

                    stream.Seek(start + ruleSetOffsets[i], SeekOrigin.Begin);

                    ushort ruleCount = OtfTable.ProcessEditor(stream, ref table.isValid);

                    ushort[] ruleOffsets = new ushort[ruleCount];

                    OtfTable.OpenDeployment(stream, ruleOffsets, ref table.isValid);

                    table.previousContainer[i] = new PackageHelper[ruleCount];

                    for (int j = 0; j < ruleCount; j++)
                    {

                        // Example: start 500, ruleSetOffsets[i] 0x20 and ruleOffsets[j] 0x08 give
                        // 500 + 32 + 8 = 540.
                        stream.Seek(start + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);

                        table.previousContainer[i][j] = PackageHelper.CopyTreeNode(stream);

                    }
                }
            }

            return table;
        }

        internal override bool TestSolution(int glyph)
        {
            return nameCount.TestSolution(glyph);
        }

        /// <summary>
        /// Same walk as Project.CleanContext, but a rule matches as soon as the input glyphs after
        /// i match.
        /// </summary>
        internal override ushort[] CleanContext(params ushort[] glyphs)
        {

            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; i++)
            {

                bool substituted = false;

                int coverageIndex = nameCount.ResolvePath(glyphs[i]);

                if (coverageIndex != -1 && coverageIndex < previousContainer.Length && previousContainer[coverageIndex] != null)
                {

                    foreach (PackageHelper rule in previousContainer[coverageIndex])
                    {

                        int matched = 0; int position = i + 1;

                        // The rest of the input is compared glyph by glyph; running off the end of
                        // the array fails the rule.
                        for (; position < glyphs.Length && matched < rule.SelectPlugin.Length; position++, matched++)
                        {

                            if (glyphs[position] != rule.SelectPlugin[matched])
                            {
                                break;
                            }
                        }

                        // With no surrounding context to check, an input match applies the lookup
                        // records immediately.
                        if (matched == rule.SelectPlugin.Length)
                        {

                            int[] lookupRecords = rule.AttachLine;

                            matched = 0;

                            // Records are read as pairs, stepping by 2.
                            for (; matched < lookupRecords.Length; matched += 2)
                            {

                                int sequenceIndex = lookupRecords[matched];

                                int lookupIndex = lookupRecords[matched + 1];

                                if (sequenceIndex < 0 || sequenceIndex > rule.SelectPlugin.Length)
                                {
                                    continue;
                                }

                                int glyph = sequenceIndex == 0 ? glyphs[i] : rule.SelectPlugin[sequenceIndex - 1];

                                // A missing or non-FormSerializer lookup leaves the glyph
                                // unchanged.
                                FormSerializer lookup = LoadImage.AllocateDeployment.UnregisterStub.ElementAtOrDefault(lookupIndex) as FormSerializer;

                                if (lookup != null)
                                {
                                    glyph = (ushort)lookup.AddVector(glyph);
                                }

                                result.Add((ushort)glyph);

                            }

                            substituted = true;

                            // Skips the matched input, so together with i++ the next pass starts
                            // right after it.
                            i += rule.SelectPlugin.Length;

                            break;
                        }
                    }
                }

                // Unmatched glyphs pass through unchanged.
                if (!substituted)
                {
                    result.Add(glyphs[i]);
                }

            }

            return result.ToArray();
        }

        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(130954);
        }
    }
}
