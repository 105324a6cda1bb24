/*
 * Reads OpenType substitution lookups and several of their subtables from a font stream, then
 * applies them to arrays of glyph ids. ProjectContext.Join reads a lookup header, seeks to each
 * subtable offset and builds one subtable object per offset according to the lookup type. Each
 * subtable parser records its own start position and seeks relative to it, so the stream must sit
 * at the subtable's first byte when it is called. At shaping time ProjectContext passes glyphs
 * through its subtables in order. The context subtables look up nested lookups by index in the
 * shared list BatchBuildOutline.AllocatePlugin.CloseLine and apply them to matched positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Context substitution, format 1. A coverage table admits the first glyph, and its coverage
    /// index picks a rule set. Each ViewScope rule lists the glyph ids that must follow
    /// (BatchBuildProject). It also holds flat pairs of sequence index and lookup list index
    /// (TestXmlFile) to apply on a match.
    /// </summary>
    class MenuItemStack : OptionsQueue
    {
        /// <summary>
        /// Coverage of the first glyph. The index UnregisterToolbar returns for it selects the rule
        /// set in previousName.
        /// </summary>
        private ToolbarContext versionCollection;
        /// <summary>
        /// Rule sets indexed by coverage index. A slot stays null when its offset in the subtable
        /// was zero.
        /// </summary>
        private ViewScope[][] previousName;

        internal MenuItemStack()
            : base()
        {
        }

        internal ToolbarContext RemovePage
        {
            get
            {
                return versionCollection;
            }
        }

        internal ViewScope[][] SearchTreeNode
        {
            get
            {
                return previousName;
            }
        }

        /// <summary>
        /// Parses a format 1 subtable starting at the current stream position. Rule set offsets are
        /// relative to that start, and rule offsets are relative to their rule set. For example, a
        /// subtable at 1000 with a rule set offset of 40 and a rule offset of 8 puts the rule at
        /// 1048.
        /// </summary>
        internal static MenuItemStack LoadAddin(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            MenuItemStack currentLookup = new MenuItemStack();

            // The first ushort is the subtable format. Every read receives the lookup's isValid
            // flag by reference, so the reads can update it.
            currentLookup.pathID = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

            // Coverage offset, set count and the set offsets are all read before any seek, because
            // they lie one after another and seeking would move the stream away from them.
            ushort coverageOffset = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort contextualFormatsCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort[] currentLookupOffsets = new ushort[contextualFormatsCount];

            OtfTable.RebuildImage(activeCategory, currentLookupOffsets, ref currentLookup.isValid);

            // coverage table.
            if (coverageOffset > 0)
            {
                long tempPosition = activeCategory.Seek(initialPosition + coverageOffset, SeekOrigin.Begin);
                currentLookup.versionCollection = ToolbarContext.Join(activeCategory);
            }

            currentLookup.previousName = new ViewScope[contextualFormatsCount][];

            ushort currentLookupRuleCount;
            for (int i = 0; i < contextualFormatsCount; i++)
            {
                // A zero offset means no rule set for this coverage index, so nothing is read.
                if (currentLookupOffsets[i] != 0)
                {
                    long tempPosition = activeCategory.Seek(initialPosition + currentLookupOffsets[i], SeekOrigin.Begin);

                    currentLookupRuleCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

                    ushort[] currentLookupRuleOffsets = new ushort[currentLookupRuleCount];
                    OtfTable.RebuildImage(activeCategory, currentLookupRuleOffsets, ref currentLookup.isValid);

                    currentLookup.previousName[i] = new ViewScope[currentLookupRuleCount];
                    for (int j = 0; j < currentLookupRuleCount; j++)
                    {
                        tempPosition = activeCategory.Seek(initialPosition + currentLookupOffsets[i] + currentLookupRuleOffsets[j], SeekOrigin.Begin);

                        currentLookup.previousName[i][j] = ViewScope.Join(activeCategory);
                    }
                }
            }

            return currentLookup;
        }

        /// <summary>
        /// Tests only whether the first glyph is in the coverage table.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        /// <summary>
        /// Scans left to right. For a covered glyph, rules in its set are tried in order, and the
        /// first whose glyphs equal the following input wins. A match appends one glyph per
        /// position record, taken from the matched run and passed through the referenced lookup,
        /// then skips the run. Unmatched glyphs are copied.
        /// </summary>
        internal override ushort[] OrderDirectory(params ushort[] activeCategory)
        {

            List<ushort> glyphIds = new List<ushort>(activeCategory.Length);
            bool found;

            for (int i = 0; i < activeCategory.Length; i++)
            {
                found = false;

                ushort glyphId = activeCategory[i];
                int currentLookupIndex = versionCollection.UnregisterToolbar(glyphId);
                // -1 means the glyph is not covered. The upper bound skips coverage indexes that
                // have no rule set.
                if (currentLookupIndex != -1 && currentLookupIndex < previousName.Length)
                {
                    ViewScope[] currentLookupRuleSet = previousName[currentLookupIndex];

                    int j, k;

                    foreach (ViewScope substitutionRule in currentLookupRuleSet)
                    {
                        k = 0;
                        // j walks the input after the first glyph while k walks the rule. The loop
                        // ends at a mismatch, at the end of the input or at the end of the rule,
                        // so k reaches the rule length only on a full match. A rule with no glyphs
                        // matches at once.
                        for (j = i + 1; j < activeCategory.Length && k < substitutionRule.BatchBuildProject.Length; j++, k++)
                        {
                            if (activeCategory[j] != substitutionRule.BatchBuildProject[k]) break;
                        }

                        if (k == substitutionRule.BatchBuildProject.Length)
                        {
                            int[] positionLookupRecords = substitutionRule.TestXmlFile;

                            int positionLookupIndex, sequenceIndex, lookupListIndex;

                            // Records are flat pairs: even slots hold the sequence index and odd
                            // slots the lookup list index. A trailing unpaired value is ignored by
                            // the k + 1 test.
                            for (k = 0; k + 1 < positionLookupRecords.Length; k += 2)
                            {

                                sequenceIndex = positionLookupRecords[k]; // Index to which lookup value will be applied.
                                lookupListIndex = positionLookupRecords[k + 1];

                                // Valid sequence indexes run from 0, the first glyph, to the rule
                                // length, its last glyph. Anything else is skipped.
                                if (sequenceIndex < 0 || sequenceIndex > substitutionRule.BatchBuildProject.Length) continue;

                                // Index 0 takes the input glyph. Higher indexes take the rule's
                                // glyph, which equals the matched input glyph. For example,
                                // sequence index 2 reads BatchBuildProject[1], the same value as
                                // activeCategory[i + 2].
                                positionLookupIndex = (sequenceIndex == 0) ? activeCategory[i] : substitutionRule.BatchBuildProject[sequenceIndex - 1];

                                // ElementAtOrDefault yields null for an index outside the list,
                                // and the as cast yields null for a non-ProjectContext entry. In
                                // both cases the glyph is emitted unchanged.
                                ProjectContext lookup = BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupListIndex) as ProjectContext;
                                if (lookup != null)
                                {
                                    positionLookupIndex = lookup.FormatTemplate(positionLookupIndex);
                                }

                                glyphIds.Add((ushort)positionLookupIndex);
                            }

                            found = true;
                            // Advances past the glyphs the rule consumed, and the loop's i++ steps
                            // beyond them. For example, a two-glyph rule matched at i = 3 sets i
                            // to 5, so the next position examined is 6.
                            i += substitutionRule.BatchBuildProject.Length;

                            // Only the first matching rule in the set applies.
                            break;
                        }
                    }
                }

                if (!found)
                {
                    glyphIds.Add(activeCategory[i]);
                }
            }

            // Only the local parameter is reassigned, so the caller's array keeps its contents.
            activeCategory = glyphIds.ToArray();
            return activeCategory;
        }

        public override string ToString()
        {
            return "Context lookup - format 1";
        }
    }

    /// <summary>
    /// Context substitution, format 2. Coverage only gates the first glyph. The glyph's class picks
    /// the rule set, and rule entries are classes compared against the classes of the following
    /// glyphs.
    /// </summary>
    class BitmapDictionary : OptionsQueue
    {
        private ToolbarContext versionCollection;
        /// <summary>
        /// Class definition table. Its CleanBuilder maps a glyph id to a class, or -1 as the code
        /// treats it.
        /// </summary>
        private ActivityFactory parentVariable;
        /// <summary>
        /// Rule sets indexed by the class of the first glyph. A slot stays null when its offset was
        /// zero.
        /// </summary>
        private ViewScope[][] previousName;

        internal BitmapDictionary()
            : base()
        {
        }

        internal ActivityFactory CheckStub
        {
            get
            {
                return parentVariable;
            }
        }

        internal ViewScope[][] SearchTreeNode
        {
            get
            {
                return previousName;
            }
        }

        /// <summary>
        /// Same layout as format 1, with a class definition offset after the coverage offset. All
        /// header fields and set offsets are read before the seeks to coverage and class tables.
        /// </summary>
        internal static BitmapDictionary QuoteLine(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            BitmapDictionary currentLookup = new BitmapDictionary();

            currentLookup.pathID = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

            ushort coverageOffset = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort classDefOffset = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

            ushort contextualFormatsCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort[] currentLookupOffsets = new ushort[contextualFormatsCount];

            OtfTable.RebuildImage(activeCategory, currentLookupOffsets, ref currentLookup.isValid);

            // coverage table.
            if (coverageOffset > 0)
            {
                long tempPosition = activeCategory.Seek(initialPosition + coverageOffset, SeekOrigin.Begin);
                currentLookup.versionCollection = ToolbarContext.Join(activeCategory);
            }

            // A zero class definition offset leaves parentVariable null.
            if (classDefOffset > 0)
            {
                long tempPosition = activeCategory.Seek(initialPosition + classDefOffset, SeekOrigin.Begin);
                currentLookup.parentVariable = ActivityFactory.Join(activeCategory);
            }

            currentLookup.previousName = new ViewScope[contextualFormatsCount][];

            ushort currentLookupRuleCount;
            for (int i = 0; i < contextualFormatsCount; i++)
            {
                if (currentLookupOffsets[i] != 0)
                {
                    long tempPosition = activeCategory.Seek(initialPosition + currentLookupOffsets[i], SeekOrigin.Begin);

                    currentLookupRuleCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

                    ushort[] currentLookupRuleOffsets = new ushort[currentLookupRuleCount];
                    OtfTable.RebuildImage(activeCategory, currentLookupRuleOffsets, ref currentLookup.isValid);

                    currentLookup.previousName[i] = new ViewScope[currentLookupRuleCount];
                    for (int j = 0; j < currentLookupRuleCount; j++)
                    {
                        tempPosition = activeCategory.Seek(initialPosition + currentLookupOffsets[i] + currentLookupRuleOffsets[j], SeekOrigin.Begin);

                        currentLookup.previousName[i][j] = ViewScope.Join(activeCategory);
                    }
                }
            }

            return currentLookup;
        }

        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        /// <summary>
        /// At each covered position, the first glyph's class selects the rule set. The first rule
        /// whose classes match the following glyphs' classes wins. On a match the whole run is
        /// copied, nested lookups rewrite positions in that copy, and the full run is appended, so
        /// positions without a record keep their glyph.
        /// </summary>
        internal override ushort[] OrderDirectory(params ushort[] activeCategory)
        {

            List<ushort> glyphIds = new List<ushort>(activeCategory.Length);
            bool found;

            for (int i = 0; i < activeCategory.Length; i++)
            {
                found = false;

                ushort glyphId = activeCategory[i];
                int currentLookupIndex = versionCollection.UnregisterToolbar(glyphId);
                // The coverage index is used only to test membership; the rule set comes from the
                // class below.
                if (currentLookupIndex != -1)
                {
                    int classIndex = parentVariable.CleanBuilder(glyphId);
                    // Classes with no matching rule set index, including -1, fall through to
                    // copying the glyph.
                    if (classIndex != -1 && classIndex < previousName.Length)
                    {
                        ViewScope[] currentLookupRuleSet = previousName[classIndex];

                        int j, k, glyphClassj;
                        ushort glyphIdj;

                        foreach (ViewScope substitutionRule in currentLookupRuleSet)
                        {
                            k = 0;
                            // The rule holds classes here, so each following glyph is mapped
                            // through the class table before comparing.
                            for (j = i + 1; j < activeCategory.Length && k < substitutionRule.BatchBuildProject.Length; j++, k++)
                            {
                                glyphIdj = activeCategory[j];
                                glyphClassj = parentVariable.CleanBuilder(glyphIdj);
                                if (glyphClassj != substitutionRule.BatchBuildProject[k]) break;
                            }

                            if (k == substitutionRule.BatchBuildProject.Length)
                            {
                                int[] positionLookupRecords = substitutionRule.TestXmlFile;

                                int positionLookupIndex, sequenceIndex, lookupListIndex;

                                // The run is the first glyph plus the rule length. A full match
                                // implies i + rule length is still inside the input, so the copy
                                // stays in bounds. For example, a two-class rule at i = 4 in seven
                                // glyphs copies positions 4, 5 and 6.
                                ushort[] matchedGlyphs = new ushort[substitutionRule.BatchBuildProject.Length + 1];
                                Array.Copy(activeCategory, i, matchedGlyphs, 0, matchedGlyphs.Length);

                                for (k = 0; k + 1 < positionLookupRecords.Length; k += 2)
                                {

                                    sequenceIndex = positionLookupRecords[k]; // Index to which lookup value will be applied.
                                    lookupListIndex = positionLookupRecords[k + 1];

                                    if (sequenceIndex < 0 || sequenceIndex > substitutionRule.BatchBuildProject.Length) continue;

                                    // For a nonzero sequence index the stored value is a class
                                    // number, not a glyph id, so the glyph is read from the text.
                                    positionLookupIndex = matchedGlyphs[sequenceIndex];

                                    ProjectContext lookup = BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupListIndex) as ProjectContext;
                                    if (lookup != null)
                                    {
                                        positionLookupIndex = lookup.FormatTemplate(positionLookupIndex);
                                    }

                                    // Writing back in place means a later record with the same
                                    // sequence index works on the already substituted glyph.
                                    matchedGlyphs[sequenceIndex] = (ushort)positionLookupIndex;
                                }
                                glyphIds.AddRange(matchedGlyphs);

                                found = true;
                                // Skips the matched following glyphs; the loop's i++ moves past
                                // the run.
                                i += substitutionRule.BatchBuildProject.Length;

                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    glyphIds.Add(activeCategory[i]);
                }
            }

            activeCategory = glyphIds.ToArray();
            return activeCategory;
        }

        public override string ToString()
        {
            return "Context lookup - format 2";
        }
    }

    /// <summary>
    /// Context substitution, format 3. There are no rule sets. There is one coverage table per
    /// input position, and one list of position records is shared by every match.
    /// </summary>
    class DeploymentInvoker : OptionsQueue
    {
        /// <summary>
        /// Coverage for each position: childLog[k] must cover the glyph k places after the start of
        /// a candidate run.
        /// </summary>
        private ToolbarContext[] childLog;
        /// <summary>
        /// Flat pairs of sequence index (even slot) and lookup list index (odd slot).
        /// </summary>
        private int[] nodeEnabled;

        internal DeploymentInvoker()
            : base()
        {
        }

        internal ToolbarContext[] ConnectDomain
        {
            get
            {
                return childLog;
            }
        }

        internal int[] TestXmlFile
        {
            get
            {
                return nodeEnabled;
            }
        }

        /// <summary>
        /// Reads the glyph count and record count, then the coverage offsets and the records, which
        /// lie in sequence. Only after that does it seek to each coverage table relative to the
        /// subtable start.
        /// </summary>
        internal static DeploymentInvoker CloneBookmark(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            DeploymentInvoker currentLookup = new DeploymentInvoker();

            currentLookup.pathID = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

            ushort glyphCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort positionLookupRecordCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);

            ushort[] coverageOffsets = new ushort[glyphCount];

            OtfTable.RebuildImage(activeCategory, coverageOffsets, ref currentLookup.isValid);

            currentLookup.childLog = new ToolbarContext[glyphCount];
            // Two ints per record. For example, 3 records allocate 6 slots.
            currentLookup.nodeEnabled = new int[positionLookupRecordCount * 2]; // including lookupListIndex, sequenceIndex

            // The records are read straight after the coverage offsets, before any seek moves the
            // stream.
            OtfTable.RebuildImage(activeCategory, currentLookup.nodeEnabled, ref currentLookup.isValid);

            for (int i = 0; i < coverageOffsets.Length; i++)
            {
                // A zero coverage offset leaves that slot null.
                if (coverageOffsets[i] > 0)
                {
                    long tempPosition = activeCategory.Seek(initialPosition + coverageOffsets[i], SeekOrigin.Begin);
                    currentLookup.childLog[i] = ToolbarContext.Join(activeCategory);
                }
            }

            return currentLookup;
        }

        /// <summary>
        /// Uses the first coverage table only, which tests the glyph that would start a run.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            return childLog[0].SelectFunction(activeCategory);
        }

        /// <summary>
        /// At each position, every coverage table is tried against consecutive glyphs. A full match
        /// appends one glyph per record, taken from the input at i + sequenceIndex and passed
        /// through the referenced lookup, then skips the run. Otherwise the glyph is copied.
        /// </summary>
        internal override ushort[] OrderDirectory(params ushort[] activeCategory)
        {
            List<ushort> glyphIds = new List<ushort>(activeCategory.Length);

            bool found;

            for (int i = 0; i < activeCategory.Length; i++)
            {
                found = false;

                int j = 0;
                // j counts matched positions. It stops short of childLog.Length on an uncovered
                // glyph or when the input ends first.
                for (int k = i; k < activeCategory.Length && j < childLog.Length; k++, j++)
                {
                    if (childLog[j].UnregisterToolbar(activeCategory[k]) == -1)
                    {
                        break;
                    }
                }

                if (j == childLog.Length)
                {
                    int[] positionLookupRecords = nodeEnabled;

                    int positionLookupIndex, sequenceIndex, lookupListIndex;

                    for (j = 0; j + 1 < positionLookupRecords.Length; j += 2)
                    {

                        sequenceIndex = positionLookupRecords[j]; // Index to which lookup value will be applied.
                        lookupListIndex = positionLookupRecords[j + 1];

                        // Unlike formats 1 and 2, the index is checked against the whole input
                        // rather than the matched run.
                        if (sequenceIndex < 0 || i + sequenceIndex >= activeCategory.Length) continue;

                        positionLookupIndex = (activeCategory[i + sequenceIndex]);

                        ProjectContext lookup = BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupListIndex) as ProjectContext;
                        if (lookup != null)
                        {
                            positionLookupIndex = lookup.FormatTemplate(positionLookupIndex);
                        }

                        glyphIds.Add((ushort)positionLookupIndex);
                    }

                    found = true;
                    // Minus one because the run includes the glyph at i, and the loop adds one.
                    // For example, 3 coverage tables matched at i = 2 set i to 4, and the next
                    // position examined is 5.
                    i = i + childLog.Length - 1;
                }

                if (!found)
                {
                    glyphIds.Add(activeCategory[i]);
                }
            }

            activeCategory = glyphIds.ToArray();
            return activeCategory;
        }

        public override string ToString()
        {
            return "Context lookup - format 3";
        }
    }

    /// <summary>
    /// Ligature substitution. The first glyph's coverage index selects a ligature set. Each
    /// AddinSite lists the component glyphs after the first (RegisterEditor) and the glyph that
    /// replaces the whole run (OpenPackage).
    /// </summary>
    class PluginDesigner : ToolbarScope
    {
        private ToolbarContext versionCollection;
        /// <summary>
        /// Ligature sets indexed by coverage index of the first glyph.
        /// </summary>
        private AddinSite[][] previousQuery;

        public PluginDesigner()
            : base()
        { }

        internal ToolbarContext RemovePage
        {
            get
            {
                return versionCollection;
            }
            set
            {
                versionCollection = value;
            }
        }

        internal AddinSite[][] SortSymbol
        {
            get
            {
                return previousQuery;
            }
            set
            {
                previousQuery = value;
            }
        }

        /// <summary>
        /// Set offsets are relative to the subtable start, and ligature offsets are relative to
        /// their set. Every set offset is followed, including zero.
        /// </summary>
        internal static PluginDesigner Join(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            PluginDesigner currentLookup = new PluginDesigner();

            ushort format = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            int coverageOffset = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort ruleSetCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort[] ruleSetOffsets = new ushort[ruleSetCount];

            long tempPosition;

            OtfTable.RebuildImage(activeCategory, ruleSetOffsets, ref currentLookup.isValid);

            if (coverageOffset > 0)
            {
                tempPosition = activeCategory.Seek(initialPosition + coverageOffset, SeekOrigin.Begin);
                currentLookup.versionCollection = ToolbarContext.Join(activeCategory);
            }

            currentLookup.previousQuery = new AddinSite[ruleSetCount][];

            ushort ruleCount;
            for (int i = 0; i < ruleSetCount; i++)
            {
                tempPosition = activeCategory.Seek(initialPosition + ruleSetOffsets[i], SeekOrigin.Begin);

                ruleCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
                ushort[] ruleOffsets = new ushort[ruleCount];
                OtfTable.RebuildImage(activeCategory, ruleOffsets, ref currentLookup.isValid);

                currentLookup.previousQuery[i] = new AddinSite[ruleCount];
                for (int j = 0; j < ruleCount; j++)
                {
                    tempPosition = activeCategory.Seek(initialPosition + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);

                    currentLookup.previousQuery[i][j] = AddinSite.Join(activeCategory);
                }
            }

            return currentLookup;
        }

        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        /// <summary>
        /// The first ligature in the set whose components match wins, so order within a set decides
        /// overlaps. For example, with input 10, 10, 20 and a set for 10 listing components [10,
        /// 20] → 30 first, the output is [30]. If [10] → 40 came first, the output would be [40,
        /// 20].
        /// </summary>
        internal override ushort[] OrderDirectory(params ushort[] activeCategory)
        {
            List<ushort> glyphIds = new List<ushort>();

            // Without a coverage table the input array is returned as is.
            if (versionCollection != null)
            {
                bool found;
                for (int i = 0; i < activeCategory.Length; i++)
                {
                    int coverageIndex = versionCollection.UnregisterToolbar(activeCategory[i]);

                    if (coverageIndex >= 0 && coverageIndex < previousQuery.Length)
                    {
                        AddinSite[] ligatures = previousQuery[coverageIndex];

                        found = false;
                        int k;
                        for (int j = 0; j < ligatures.Length; j++)
                        {
                            k = 0;
                            // Running out of input before all components are compared leaves k
                            // short, so no match.
                            for (int ligComponentIndex = i + 1; ligComponentIndex < activeCategory.Length && k < ligatures[j].RegisterEditor.Length; ligComponentIndex++, k++)
                            {
                                if (activeCategory[ligComponentIndex] != ligatures[j].RegisterEditor[k]) break;
                            }

                            if (k == ligatures[j].RegisterEditor.Length)
                            {
                                found = true;
                                glyphIds.Add((ushort)ligatures[j].OpenPackage);
                                i += k; // Skip component glyph indexes.
                                break;
                            }
                        }

                        if (!found)
                        {
                            glyphIds.Add(activeCategory[i]);
                        }
                    }
                    else
                    {
                        glyphIds.Add(activeCategory[i]);
                    }
                }

                activeCategory = glyphIds.ToArray();
            }

            return activeCategory;
        }

        public override string ToString()
        {
            return "Ligature lookup";
        }
    }

    /// <summary>
    /// One lookup: a header read by ReferenceEditor.FindStub and an array of subtables of a single
    /// type, applied in order.
    /// </summary>
    class ProjectContext : ReferenceEditor
    {
        /// <summary>
        /// Subtables in the order of their offsets in the header.
        /// </summary>
        private ToolbarScope[] lockInitialized;

        internal ProjectContext()
            : base()
        {
        }

        internal ToolbarScope[] IncreaseReference
        {
            get
            {
                return lockInitialized;
            }
            set
            {
                lockInitialized = value;
            }
        }

        /// <summary>
        /// Reads a lookup starting at the current position. After FindStub, propStorePosition holds
        /// subtable offsets relative to that start and colorCollection holds the type used to
        /// choose each parser.
        /// </summary>
        internal static ProjectContext Join(Stream activeCategory, int nextLine, ProjectSerializer manager)
        {
            long initialPosition = activeCategory.Position;

            ProjectContext currentLookup = new ProjectContext();
            // With a positive nextLine, IsValid becomes false when the lookup would run past the
            // stream end. For example, start 500 plus 200 against a length of 650. A value of zero
            // or less leaves IsValid as it is.
            if (nextLine > 0)
            {
                currentLookup.IsValid = initialPosition + nextLine <= activeCategory.Length;
            }

            ReferenceEditor.FindStub(currentLookup, activeCategory);

            // Set only by the type 7 branch; it stays 0 for other types.
            ushort tableExtensionLookupType = 0;
            currentLookup.lockInitialized = new ToolbarScope[currentLookup.propStorePosition.Length];
            for (int i = 0; i < currentLookup.propStorePosition.Length; i++)
            {
                long tempPosition = activeCategory.Seek(initialPosition + currentLookup.propStorePosition[i], SeekOrigin.Begin);

                switch (currentLookup.colorCollection)
                {
                    case 1:
                        currentLookup.lockInitialized[i] = StoreToken.Join(activeCategory);
                        break;
                    case 2:
                        currentLookup.lockInitialized[i] = MenuItemToken.Join(activeCategory);
                        break;
                    case 3:
                        currentLookup.lockInitialized[i] = StubAttribute.Join(activeCategory);
                        break;
                    case 4:
                        currentLookup.lockInitialized[i] = PluginDesigner.Join(activeCategory);
                        break;
                    case 5:
                        currentLookup.lockInitialized[i] = OptionsQueue.Join(activeCategory, manager);
                        break;
                    case 6:
                        currentLookup.lockInitialized[i] = AddinLoader.Join(activeCategory, manager);
                        break;
                    case 7:
                        // SolutionStack reports through out the lookup type of the subtable it
                        // wraps.
                        currentLookup.lockInitialized[i] = SolutionStack.Join(activeCategory, manager, out tableExtensionLookupType);
                        break;
                    // Type 8 stops the whole read with NotSupportedException.
                    case 8:
                        throw new NotSupportedException();
                }

                // Stores the effective type on each subtable. For type 7 this is the wrapped type,
                // so later checks such as SplitFile see through the extension.
                currentLookup.lockInitialized[i].OpenDeployment = (currentLookup.colorCollection == 7) ? tableExtensionLookupType : currentLookup.colorCollection;
            }

            return currentLookup;
        }

        /// <summary>
        /// True for type 8, or for type 7 when the first subtable wraps type 8. An extension lookup
        /// with no subtables gives false.
        /// </summary>
        internal override bool SplitFile()
        {
            if (colorCollection == 7)
            {
                return lockInitialized.Length != 0 && lockInitialized[0].OpenDeployment == 8;
            }
            return colorCollection == 8;
        }

        /// <summary>
        /// True as soon as any subtable's test succeeds. A lookup with no subtables gives false.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            bool match = false;
            for (int i = 0; i < lockInitialized.Length; i++)
            {
                match = lockInitialized[i].SelectFunction(activeCategory);
                if (match) break;
            }

            return match;
        }

        /// <summary>
        /// Feeds one glyph through every subtable in order, each receiving the previous result, so
        /// subtable order changes the outcome. With no subtables the input is returned. The context
        /// formats use this for nested lookups.
        /// </summary>
        internal int FormatTemplate(int activeCategory)
        {
            int subtituteGlyphId = activeCategory;
            for (int i = 0; i < lockInitialized.Length; i++)
            {
                subtituteGlyphId = lockInitialized[i].FormatTemplate(subtituteGlyphId);
            }

            return subtituteGlyphId;
        }

        /// <summary>
        /// Same chaining as FormatTemplate, over a whole glyph array.
        /// </summary>
        internal ushort[] OrderDirectory(ushort[] activeCategory)
        {
            ushort[] subtituteGlyphIds = activeCategory;
            for (int i = 0; i < lockInitialized.Length; i++)
            {
                subtituteGlyphIds = lockInitialized[i].OrderDirectory(subtituteGlyphIds);
            }

            return subtituteGlyphIds;
        }

        public override string ToString()
        {
            string lookupTypeString = "Unknown lookup type";

            // Maps types 1 to 8 to names; any other value keeps the default text.
            switch (colorCollection)
            {
                case 1:
                    lookupTypeString = "Single";
                    break;
                case 2:
                    lookupTypeString = "Multiple";
                    break;
                case 3:
                    lookupTypeString = "Alternate";
                    break;
                case 4:
                    lookupTypeString = "Ligature";
                    break;
                case 5:
                    lookupTypeString = "Context";
                    break;
                case 6:
                    lookupTypeString = "ChainingContext";
                    break;
                case 7:
                    lookupTypeString = "ExtensionSubstitution";
                    break;
                case 8:
                    lookupTypeString = "ReverseChainingContextSingle";
                    break;
            }

            return lookupTypeString;
        }
    }

    /// <summary>
    /// Multiple substitution: each covered glyph is replaced by a sequence of glyph ids.
    /// </summary>
    class MenuItemToken : ToolbarScope
    {
        private ushort pathID;
        /// <summary>
        /// Coverage offset kept from the header; zero means no coverage table is read.
        /// </summary>
        private ushort namesCache;
        private ToolbarContext versionCollection;
        /// <summary>
        /// One substitute sequence per coverage index.
        /// </summary>
        private int[][] managerID;

        public MenuItemToken()
            : base()
        {
        }

        internal ushort ExitNode
        {
            get
            {
                return pathID;
            }
            set
            {
                pathID = value;
            }
        }

        internal ushort SaveEditor
        {
            get
            {
                return namesCache;
            }
            set
            {
                namesCache = value;
            }
        }

        internal ToolbarContext RemovePage
        {
            get
            {
                return versionCollection;
            }
            set
            {
                versionCollection = value;
            }
        }

        internal int[][] UpdateDatabase
        {
            get
            {
                return managerID;
            }
            set
            {
                managerID = value;
            }
        }

        /// <summary>
        /// Reads format, coverage offset, sequence count and sequence offsets before seeking, since
        /// they lie in sequence. Each sequence offset is relative to the subtable start and is
        /// followed without a zero check.
        /// </summary>
        internal static MenuItemToken Join(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            MenuItemToken currentLookup = new MenuItemToken();

            currentLookup.pathID = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            currentLookup.namesCache = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort substituteGlyphSetCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
            ushort[] substituteGlyphSetOffsets = new ushort[substituteGlyphSetCount];

            OtfTable.RebuildImage(activeCategory, substituteGlyphSetOffsets, ref currentLookup.isValid);

            // coverage table.
            if (currentLookup.namesCache > 0)
            {
                long tempPosition = activeCategory.Seek(initialPosition + currentLookup.namesCache, SeekOrigin.Begin);
                currentLookup.versionCollection = ToolbarContext.Join(activeCategory);
            }

            currentLookup.managerID = new int[substituteGlyphSetCount][];

            ushort substituteGlyphsCount;
            for (int i = 0; i < substituteGlyphSetCount; i++)
            {
                long tempPosition = activeCategory.Seek(initialPosition + substituteGlyphSetOffsets[i], SeekOrigin.Begin);

                substituteGlyphsCount = OtfTable.SortTemplate(activeCategory, ref currentLookup.isValid);
                currentLookup.managerID[i] = new int[substituteGlyphsCount];
                OtfTable.RebuildImage(activeCategory, currentLookup.managerID[i], ref currentLookup.isValid);
            }

            return currentLookup;
        }

        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        /// <summary>
        /// Each covered glyph is replaced by its sequence. For example, coverage index 2 with
        /// managerID[2] = {5, 6} turns one glyph into 5, 6. An empty sequence drops the glyph.
        /// Uncovered glyphs, and coverage indexes with no sequence, are copied. Without a coverage
        /// table the input is returned as is.
        /// </summary>
        internal override ushort[] OrderDirectory(params ushort[] activeCategory)
        {
            if (versionCollection != null)
            {
                List<ushort> subtituteGlyphIds = new List<ushort>();
                for (int i = 0; i < activeCategory.Length; i++)
                {
                    int coverageIndex = versionCollection.UnregisterToolbar(activeCategory[i]);
                    if (coverageIndex >= 0 && coverageIndex < managerID.Length)
                    {
                        for (int j = 0; j < managerID[coverageIndex].Length; j++)
                        {
                            subtituteGlyphIds.Add((ushort)managerID[coverageIndex][j]);
                        }
                    }
                    else
                    {
                        subtituteGlyphIds.Add(activeCategory[i]);
                    }
                }

                activeCategory = subtituteGlyphIds.ToArray();
            }

            return activeCategory;
        }

        public override string ToString()
        {
            return "Multiple lookup";
        }
    }

    /// <summary>
    /// Cursive attachment subtable, format 1: a coverage table plus two offsets per record, each
    /// parsed into a ConfigFactory.
    /// </summary>
    class CommandResolver : ToolbarScope
    {
        protected ushort pathID;
        protected ToolbarContext versionCollection;
        /// <summary>
        /// Flattened records: record n uses slots 2n and 2n + 1. A slot stays null when its offset
        /// is zero.
        /// </summary>
        protected ConfigFactory[] previousData;

        public CommandResolver()
            : base()
        { }

        internal ushort ExitNode
        {
            get
            {
                return pathID;
            }
            set
            {
                pathID = value;
            }
        }

        internal ToolbarContext RemovePage
        {
            get
            {
                return versionCollection;
            }
        }

        internal ConfigFactory[] ConnectDisk
        {
            get
            {
                return previousData;
            }
        }

        /// <summary>
        /// Reads format, coverage offset and record count, then all record offsets, before seeking
        /// to coverage and to each ConfigFactory relative to the subtable start.
        /// </summary>
        internal static CommandResolver Join(Stream activeCategory)
        {
            long initialPosition = activeCategory.Position;

            CommandResolver lookup = new CommandResolver();

            // Format 1.
            lookup.pathID = OtfTable.SortTemplate(activeCategory, ref lookup.isValid);
            ushort coverageOffset = OtfTable.SortTemplate(activeCategory, ref lookup.isValid);
            ushort coordinateCount = OtfTable.SortTemplate(activeCategory, ref lookup.isValid);

            // Two slots per record. For example, 3 records allocate 6.
            lookup.previousData = new ConfigFactory[coordinateCount * 2];
            ushort[] coordinateOffsets = new ushort[coordinateCount * 2];

            OtfTable.RebuildImage(activeCategory, coordinateOffsets, ref lookup.isValid);

            if (coverageOffset > 0)
            {
                long tempPosition = activeCategory.Seek(initialPosition + coverageOffset, SeekOrigin.Begin);
                lookup.versionCollection = ToolbarContext.Join(activeCategory);
            }

            for (int i = 0; i < coordinateOffsets.Length; i++)
            {
                if (coordinateOffsets[i] != 0)
                {
                    long tempPosition = activeCategory.Seek(initialPosition + coordinateOffsets[i], SeekOrigin.Begin);
                    lookup.previousData[i] = ConfigFactory.Join(activeCategory);
                }
            }

            return lookup;
        }

        /// <summary>
        /// Tests only whether the glyph is in the coverage table.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        public override string ToString()
        {
            return "Cursive attachment lookup - format 1";
        }
    }
}
