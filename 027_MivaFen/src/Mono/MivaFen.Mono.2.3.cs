/*
 * Parses glyph-substitution and mark-attachment subtables from a font stream and applies
 * substitutions to arrays of glyph ids. Each parser saves the stream position on entry and seeks
 * to offsets measured from that position. It reads counts and offset arrays through OtfTable
 * helpers, which take the object's validity flag by ref. LineStack reads a header, then sends each
 * subtable offset to a parser chosen by its type code; its EditEmulator and JoinFile pass glyphs
 * through every subtable in order. The contextual types (LineEventArgs, SymbolStack, PaneToken)
 * match glyph runs against coverage tables or literal ids, then fetch nested lookups by index from
 * RegisterPane.CopyMenu.UpdateCommand and apply them to single glyphs. No parser here restores the
 * stream position, so a caller must seek again before reading anything else.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    /// <summary>
    /// Maps each glyph in its coverage to a whole sequence of replacement glyphs, so one input
    /// glyph can become zero, one or several output glyphs.
    /// </summary>
    internal class Stub : DockingPaneContext
    {
        /// <summary>
        /// First ushort of the subtable header; it is stored and exposed but not used by the
        /// methods of this class.
        /// </summary>
        private ushort firstTimer;
        /// <summary>
        /// Coverage offset from the subtable start; zero means no coverage is parsed and
        /// firstOutput stays null.
        /// </summary>
        private ushort lastNames;
        /// <summary>
        /// Coverage table whose index for a glyph selects the row of reasonEnabled used as that
        /// glyph's replacement.
        /// </summary>
        private AddinScope firstOutput;
        /// <summary>
        /// One replacement glyph array per coverage index, filled in stream order; a row may have
        /// length zero.
        /// </summary>
        private ushort[][] reasonEnabled;
        public Stub()
        {
        }
        internal ushort FreeNetwork
        {
            set
            {
                this.firstTimer = value;
            }
            get
            {
                return this.firstTimer;
            }
        }
        internal ushort IncreaseMemory
        {
            set
            {
                this.lastNames = value;
            }
            get
            {
                return this.lastNames;
            }
        }
        internal AddinScope ShowSymbol
        {
            set
            {
                this.firstOutput = value;
            }
            get
            {
                return this.firstOutput;
            }
        }
        internal ushort[][] CheckProject
        {
            set
            {
                this.reasonEnabled = value;
            }
            get
            {
                return this.reasonEnabled;
            }
        }

        /// <summary>
        /// A glyph counts as covered when the coverage lookup returns anything other than -1; this
        /// needs firstOutput to have been parsed.
        /// </summary>
        internal override bool DeployAddin(int generatorToken)
        {
            return this.firstOutput.QuoteResource(generatorToken) != -1;
        }

        /// <summary>
        /// Reads the header as three ushorts followed by an offset array, then follows each offset
        /// from the entry position; for example, with the subtable at 1000 and a coverage offset of
        /// 6, the coverage is read at 1006.
        /// </summary>
        internal static Stub RemoveLine(Stream generatorToken)
        {
            // Every offset in this subtable is relative to this saved position, not to the current
            // stream position.
            long position = generatorToken.Position;
            
            Stub stub = new Stub();
            stub.firstTimer = OtfTable.SaveSolution(generatorToken, ref stub.isValid);
            stub.lastNames = OtfTable.SaveSolution(generatorToken, ref stub.isValid);
            ushort sequenceCount = OtfTable.SaveSolution(generatorToken, ref stub.isValid);
            ushort[] sequenceOffsets = new ushort[(int)sequenceCount];
            OtfTable.DeleteTeltanex(generatorToken, sequenceOffsets, ref stub.isValid);
            // With a zero coverage offset firstOutput stays null, and EditEmulator then returns
            // its input unchanged.
            if (stub.lastNames > (ushort)0)
            {
                generatorToken.Seek(position + (long)stub.lastNames, SeekOrigin.Begin);
                stub.firstOutput = AddinScope.RemoveLine(generatorToken);
            }
            stub.reasonEnabled = new ushort[(int)sequenceCount][];
            for (int i = 0; i < (int)sequenceCount; i++)
            {
                // Each sequence is a count followed by that many glyph ids, read into its own
                // array.
                generatorToken.Seek(position + (long)sequenceOffsets[i], SeekOrigin.Begin);
                ushort glyphCount = OtfTable.SaveSolution(generatorToken, ref stub.isValid);
                stub.reasonEnabled[i] = new ushort[(int)glyphCount];
                OtfTable.DeleteTeltanex(generatorToken, stub.reasonEnabled[i], ref stub.isValid);
            }
            return stub;
        }

        /// <summary>
        /// Replaces each covered glyph with its row; for example, with input [10, 20], where 20 has
        /// coverage index 1 and row 1 is [30, 31], the result is [10, 30, 31].
        /// </summary>
        internal override ushort[] EditEmulator(params ushort[] generatorToken)
        {
            List<ushort> result = new List<ushort>((int)generatorToken.Length);
            if (this.firstOutput != null)
            {
                for (int i = 0; i < (int)generatorToken.Length; i++)
                {
                    int coverageIndex = this.firstOutput.QuoteResource(generatorToken[i]);
                    // A glyph that is not covered, or whose index falls past the last row, is
                    // copied through as is.
                    if (coverageIndex < 0 || coverageIndex >= (int)this.reasonEnabled.Length)
                    {
                        result.Add(generatorToken[i]);
                    }
                    else
                    {
                        // An empty row adds nothing, so that glyph is deleted from the output.
                        result.AddRange(this.reasonEnabled[coverageIndex]);
                    }
                }
                // Without coverage this assignment is skipped and the caller gets back the same
                // array it passed in.
                generatorToken = result.ToArray();
            }
            return generatorToken;
        }

        public override string ToString()
        {
            return SolutionList.UncheckAction(130734);
        }
    }
    /// <summary>
    /// Chained-context rule: backtrack coverages (logID), input coverages (idHeader) and lookahead
    /// coverages (lockToken) must all match around a position before the lookup records in
    /// nextManager are applied.
    /// </summary>
    internal class LineEventArgs : PathResolver
    {
        private AddinScope[] logID;
        private AddinScope[] idHeader;
        private AddinScope[] lockToken;
        /// <summary>
        /// Flat pairs of (sequence index, lookup index), two ints per record, read in stream order.
        /// </summary>
        private int[] nextManager;
        internal LineEventArgs()
        {
        }
        internal AddinScope[] Increase
        {
            get
            {
                return this.logID;
            }
        }
        internal AddinScope[] HideDialog
        {
            get
            {
                return this.idHeader;
            }
        }
        internal AddinScope[] RegisterSymbol
        {
            get
            {
                return this.lockToken;
            }
        }
        internal int[] CloseComponent
        {
            get
            {
                return this.nextManager;
            }
        }
        
        /// <summary>
        /// Stream order is the header value, backtrack count and offsets, input count and offsets,
        /// lookahead count and offsets, then the record count and record pairs; the coverage tables
        /// are read only after all of these, by seeking back from the entry position.
        /// </summary>
        internal static LineEventArgs EnableCondition(Stream generatorToken)
        {
            long position = generatorToken.Position;
            
            LineEventArgs linePreparePlan = new LineEventArgs();
            linePreparePlan.firstTimer = OtfTable.SaveSolution(generatorToken, ref linePreparePlan.isValid);
            ushort backtrackCount = OtfTable.SaveSolution(generatorToken, ref linePreparePlan.isValid);
            ushort[] backtrackOffsets = new ushort[(int)backtrackCount];
            OtfTable.DeleteTeltanex(generatorToken, backtrackOffsets, ref linePreparePlan.isValid);
            linePreparePlan.logID = new AddinScope[(int)backtrackCount];
            ushort inputCount = OtfTable.SaveSolution(generatorToken, ref linePreparePlan.isValid);
            ushort[] inputOffsets = new ushort[(int)inputCount];
            OtfTable.DeleteTeltanex(generatorToken, inputOffsets, ref linePreparePlan.isValid);
            linePreparePlan.idHeader = new AddinScope[(int)inputCount];
            ushort lookaheadCount = OtfTable.SaveSolution(generatorToken, ref linePreparePlan.isValid);
            ushort[] lookaheadOffsets = new ushort[(int)lookaheadCount];
            OtfTable.DeleteTeltanex(generatorToken, lookaheadOffsets, ref linePreparePlan.isValid);
            linePreparePlan.lockToken = new AddinScope[(int)lookaheadCount];
            ushort recordCount = OtfTable.SaveSolution(generatorToken, ref linePreparePlan.isValid);
            // Each record has two values, so 3 records fill 6 ints.
            linePreparePlan.nextManager = new int[recordCount * 2];
            OtfTable.AttachTextFile(generatorToken, linePreparePlan.nextManager, ref linePreparePlan.isValid);
            for (int i = 0; i < (int)backtrackCount; i++)
            {
                // A zero offset leaves that coverage slot null; the same rule holds in the input
                // and lookahead loops below.
                if (backtrackOffsets[i] > 0)
                {
                    generatorToken.Seek(position + (long)backtrackOffsets[i], SeekOrigin.Begin);
                    linePreparePlan.logID[i] = AddinScope.RemoveLine(generatorToken);
                }
                
            }
            for (int j = 0; j < (int)inputCount; j++)
            {
                if (inputOffsets[j] > 0)
                {
                    generatorToken.Seek(position + (long)inputOffsets[j], SeekOrigin.Begin);
                    linePreparePlan.idHeader[j] = AddinScope.RemoveLine(generatorToken);
                }
            }
            for (int k = 0; k < (int)lookaheadCount; k++)
            {
                if (lookaheadOffsets[k] > 0)
                {
                    generatorToken.Seek(position + (long)lookaheadOffsets[k], SeekOrigin.Begin);
                    linePreparePlan.lockToken[k] = AddinScope.RemoveLine(generatorToken);
                }
            }
            return linePreparePlan;
        }
        /// <summary>
        /// At each position i it tests the input run forward from i, then the backtrack run
        /// leftward from i-1, then the lookahead run from the end of the input run; only when all
        /// three match fully are the lookup records applied to a copy of the input run.
        /// </summary>
        internal override ushort[] EditEmulator(params ushort[] generatorToken)
        {
            List<ushort> result = new List<ushort>((int)generatorToken.Length);
            for (int i = 0; i < (int)generatorToken.Length; i++)
            {
                bool substituted = false;
                int contextIndex = 0;
                int glyphIndex = i;
                // idHeader[k] is tested against the glyph at i+k, stopping at the first miss or at
                // the end of the array.
                while (glyphIndex < (int)generatorToken.Length && contextIndex < (int)this.idHeader.Length && this.idHeader[contextIndex].QuoteResource(generatorToken[glyphIndex]) != -1)
                {
                    contextIndex++;
                    glyphIndex++;
                }
                if (contextIndex == (int)this.idHeader.Length)
                {
                    contextIndex = 0;
                    // Backtrack runs leftward: logID[0] checks glyph i-1 and logID[1] checks glyph
                    // i-2, so running out of glyphs before logID ends means no match.
                    glyphIndex = i - 1;
                    while (glyphIndex >= 0)
                    {
                        if (contextIndex >= (int)this.logID.Length)
                        {
                            break;
                        }
                        if (this.logID[contextIndex].QuoteResource(generatorToken[glyphIndex]) == -1)
                        {
                            break;
                        }
                        contextIndex++;
                        glyphIndex--;
                    }
                    if (contextIndex == (int)this.logID.Length)
                    {
                        contextIndex = 0;
                        // Lookahead begins at the first glyph after the input run; with i=2 and an
                        // input length of 3, lockToken[0] checks glyph 5.
                        glyphIndex = i + (int)this.idHeader.Length;
                        while (glyphIndex < (int)generatorToken.Length)
                        {
                            if (contextIndex >= (int)this.lockToken.Length)
                            {
                                break;
                            }
                            if (this.lockToken[contextIndex].QuoteResource(generatorToken[glyphIndex]) == -1)
                            {
                                break;
                            }
                            contextIndex++;
                            glyphIndex++;
                        }
                        if (contextIndex == (int)this.lockToken.Length)
                        {
                            contextIndex = 0;
                            ushort[] inputGlyphs = new ushort[(int)this.idHeader.Length];
                            // Records edit this copy in place, so a later record aimed at the same
                            // sequence index sees the glyph an earlier record already produced.
                            Array.Copy(generatorToken, i, inputGlyphs, 0, (int)this.idHeader.Length);
                            while (contextIndex + 1 < (int)this.nextManager.Length)
                            {
                                // Only the low 16 bits of each stored record value are used as the
                                // index.
                                int sequenceIndex = this.nextManager[contextIndex] & 0xffff;
                                int lookupIndex = this.nextManager[contextIndex + 1] & 0xffff;
                                // A record whose sequence index falls outside the input run is
                                // skipped, and the run keeps its glyph at that place.
                                if (sequenceIndex < (int)this.idHeader.Length && i + sequenceIndex < (int)generatorToken.Length)
                                {
                                    int glyph = inputGlyphs[sequenceIndex];
                                    LineStack lookup = LineEventArgs.FindLookup(lookupIndex);
                                    if (lookup != null)
                                    {
                                        // When the lookup index does not resolve, the glyph stays
                                        // as it was.
                                        glyph = (ushort)lookup.JoinFile(glyph);
                                    }
                                    inputGlyphs[sequenceIndex] = (ushort)glyph;
                                }
                                contextIndex = contextIndex + 2;
                            }
                            result.AddRange(inputGlyphs);
                            substituted = true;
                            // Together with the loop's own increment this moves past the whole
                            // input run; with i=4 and an input length of 3, i becomes 6 and the
                            // next pass starts at 7.
                            i = i + (int)this.idHeader.Length - 1;
                        }
                    }
                }
                // Positions that start no full match are copied to the output unchanged.
                if (!substituted)
                {
                    result.Add(generatorToken[i]);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Resolves a lookup index against the shared list in RegisterPane.CopyMenu.UpdateCommand.
        /// It returns null for a negative index, for an index at or past Count when the list is an
        /// IList, and for any entry that is not a LineStack.
        /// </summary>
        private static LineStack FindLookup(int lookupIndex)
        {
            System.Collections.IList lookups = (object)RegisterPane.CopyMenu.UpdateCommand as System.Collections.IList;
            if (lookupIndex < 0 || (lookups != null && lookupIndex >= lookups.Count))
            {
                return null;
            }
            return RegisterPane.CopyMenu.UpdateCommand[lookupIndex] as LineStack;
        }
        /// <summary>
        /// Coverage of the chain is judged only by the first input coverage.
        /// </summary>
        internal override bool DeployAddin(int generatorToken)
        {
            return this.idHeader[0].DeployAddin(generatorToken);
        }
        public override string ToString()
        {
            return SolutionList.UncheckAction(130952);
        }
    }
    /// <summary>
    /// Context rules grouped by the coverage index of their first glyph; the rest of each rule is
    /// matched against literal glyph ids.
    /// </summary>
    internal class SymbolStack : BuilderEventArgs
    {
        private AddinScope firstOutput;
        /// <summary>
        /// Rule sets indexed by coverage index, each holding the rules tried for that first glyph;
        /// a set is null where its offset was zero.
        /// </summary>
        private ActivatorScope[][] activeNames;
        internal SymbolStack()
        {
        }
        internal AddinScope ShowSymbol
        {
            get
            {
                return this.firstOutput;
            }
        }
        internal ActivatorScope[][] DisposeDevice
        {
            get
            {
                return this.activeNames;
            }
        }
        
        /// <summary>
        /// Rule-set offsets are relative to the subtable start, but rule offsets are relative to
        /// their rule set; with the subtable at 200, a set offset of 40 and a rule offset of 10,
        /// the rule is read at 250.
        /// </summary>
        internal static SymbolStack AttachDeployment(Stream generatorToken)
        {
            long position = generatorToken.Position;
            
            SymbolStack symbolStack = new SymbolStack();
            symbolStack.firstTimer = OtfTable.SaveSolution(generatorToken, ref symbolStack.isValid);
            ushort coverageOffset = OtfTable.SaveSolution(generatorToken, ref symbolStack.isValid);
            ushort ruleSetCount = OtfTable.SaveSolution(generatorToken, ref symbolStack.isValid);
            ushort[] ruleSetOffsets = new ushort[(int)ruleSetCount];
            OtfTable.DeleteTeltanex(generatorToken, ruleSetOffsets, ref symbolStack.isValid);
            if (coverageOffset > (ushort)0)
            {
                generatorToken.Seek(position + (long)coverageOffset, SeekOrigin.Begin);
                symbolStack.firstOutput = AddinScope.RemoveLine(generatorToken);
            }
            symbolStack.activeNames = new ActivatorScope[(int)ruleSetCount][];
            for (int i = 0; i < (int)ruleSetCount; i++)
            {
                if (ruleSetOffsets[i] != (ushort)0)
                {
                    generatorToken.Seek(position + (long)ruleSetOffsets[i], SeekOrigin.Begin);
                    ushort ruleCount = OtfTable.SaveSolution(generatorToken, ref symbolStack.isValid);
                    ushort[] ruleOffsets = new ushort[(int)ruleCount];
                    OtfTable.DeleteTeltanex(generatorToken, ruleOffsets, ref symbolStack.isValid);
                    symbolStack.activeNames[i] = new ActivatorScope[(int)ruleCount];
                    for (int j = 0; j < (int)ruleCount; j++)
                    {
                        generatorToken.Seek(position + (long)ruleSetOffsets[i] + (long)ruleOffsets[j], SeekOrigin.Begin);
                        symbolStack.activeNames[i][j] = ActivatorScope.RemoveLine(generatorToken);
                    }
                }
            }
            return symbolStack;
        }
        internal override bool DeployAddin(int generatorToken)
        {
            return this.firstOutput.DeployAddin(generatorToken);
        }

        private static LineStack FindLookup(int lookupIndex)
        {
            System.Collections.IList lookups = (object)RegisterPane.CopyMenu.UpdateCommand as System.Collections.IList;
            if (lookupIndex < 0 || (lookups != null && lookupIndex >= lookups.Count))
            {
                return null;
            }
            return RegisterPane.CopyMenu.UpdateCommand[lookupIndex] as LineStack;
        }

        /// <summary>
        /// For each position whose glyph is covered and has a rule set, it tries the rules in
        /// order. The first rule whose following glyphs match exactly has its lookup records
        /// applied, and the matched glyphs are skipped.
        /// </summary>
        internal override ushort[] EditEmulator(params ushort[] generatorToken)
        {
            List<ushort> result = new List<ushort>((int)generatorToken.Length);
            for (int i = 0; i < (int)generatorToken.Length; i++)
            {
                bool substituted = false;
                int coverageIndex = this.firstOutput.QuoteResource(generatorToken[i]);
                if (coverageIndex != -1 && coverageIndex < (int)this.activeNames.Length && this.activeNames[coverageIndex] != null)
                {
                    ActivatorScope[] ruleSet = this.activeNames[coverageIndex];
                    for (int j = 0; j < (int)ruleSet.Length; j++)
                    {
                        ActivatorScope rule = ruleSet[j];
                        int matchIndex = 0;
                        int glyphIndex = i + 1;
                        // ShowGroup holds the glyphs expected after the first one, so matching
                        // starts at i+1 and compares ids for equality.
                        while (glyphIndex < (int)generatorToken.Length && matchIndex < (int)rule.ShowGroup.Length && generatorToken[glyphIndex] == rule.ShowGroup[matchIndex])
                        {
                            matchIndex++;
                            glyphIndex++;
                        }
                        if (matchIndex == (int)rule.ShowGroup.Length)
                        {
                            int[] lookupRecords = rule.CloseComponent;
                            matchIndex = 0;
                            while (matchIndex + 1 < (int)lookupRecords.Length)
                            {
                                int sequenceIndex = lookupRecords[matchIndex];
                                int lookupIndex = lookupRecords[matchIndex + 1];
                                // Sequence index 0 means the glyph at i, and index k means
                                // ShowGroup[k-1]; for example, 2 reads ShowGroup[1], so the upper
                                // bound here includes ShowGroup.Length.
                                if (sequenceIndex >= 0 && sequenceIndex <= (int)rule.ShowGroup.Length)
                                {
                                    int glyph = (sequenceIndex == 0 ? generatorToken[i] : rule.ShowGroup[sequenceIndex - 1]);
                                    LineStack lookup = SymbolStack.FindLookup(lookupIndex);
                                    if (lookup != null)
                                    {
                                        glyph = (ushort)lookup.JoinFile(glyph);
                                    }
                                    // Each valid record adds exactly one glyph, after it has
                                    // passed through the resolved lookup if there is one.
                                    result.Add((ushort)glyph);
                                }
                                matchIndex = matchIndex + 2;
                            }
                            substituted = true;
                            // Skips the ShowGroup.Length glyphs that matched after i; the loop's
                            // increment then moves past them.
                            i = i + (int)rule.ShowGroup.Length;
                            // Only the first matching rule in a set is applied at a position.
                            break;
                        }
                    }
                }
                if (!substituted)
                {
                    result.Add(generatorToken[i]);
                }
            }
            return result.ToArray();
        }

        public override string ToString()
        {
            return SolutionList.UncheckAction(131050);
        }
    }
    /// <summary>
    /// Context rule with one coverage table per input position and a list of lookup records applied
    /// when every position matches.
    /// </summary>
    internal class PaneToken : BuilderEventArgs
    {
        private AddinScope[] urlMap;
        private int[] nextManager;
        internal PaneToken()
        {
        }
        internal AddinScope[] LoadDatabase
        {
            get
            {
                return this.urlMap;
            }
        }
        internal int[] CloseComponent
        {
            get
            {
                return this.nextManager;
            }
        }

        /// <summary>
        /// Both counts come before either array: the glyph count, then the record count, then the
        /// coverage offsets, then the record pairs.
        /// </summary>
        internal static PaneToken EnableCondition(Stream generatorToken)
        {
            long position = generatorToken.Position;
            
            PaneToken itemPreparePlan = new PaneToken();
            itemPreparePlan.firstTimer = OtfTable.SaveSolution(generatorToken, ref itemPreparePlan.isValid);
            ushort glyphCount = OtfTable.SaveSolution(generatorToken, ref itemPreparePlan.isValid);
            ushort recordCount = OtfTable.SaveSolution(generatorToken, ref itemPreparePlan.isValid);
            ushort[] coverageOffsets = new ushort[(int)glyphCount];
            OtfTable.DeleteTeltanex(generatorToken, coverageOffsets, ref itemPreparePlan.isValid);
            itemPreparePlan.urlMap = new AddinScope[(int)glyphCount];
            // Holds two values per record, sequence index and lookup index, in stream order.
            itemPreparePlan.nextManager = new int[recordCount * 2];
            OtfTable.DeleteTeltanex(generatorToken, itemPreparePlan.nextManager, ref itemPreparePlan.isValid);
            // A zero coverage offset leaves a null slot in urlMap.
            for (int i = 0; i < (int)coverageOffsets.Length; i++)
            {
                if (coverageOffsets[i] > 0)
                {
                    generatorToken.Seek(position + (long)coverageOffsets[i], SeekOrigin.Begin);
                    itemPreparePlan.urlMap[i] = AddinScope.RemoveLine(generatorToken);
                }
            }
            return itemPreparePlan;
        }
        internal override bool DeployAddin(int generatorToken)
        {
            return this.urlMap[0].DeployAddin(generatorToken);
        }

        private static LineStack FindLookup(int lookupIndex)
        {
            System.Collections.IList lookups = (object)RegisterPane.CopyMenu.UpdateCommand as System.Collections.IList;
            if (lookupIndex < 0 || (lookups != null && lookupIndex >= lookups.Count))
            {
                return null;
            }
            return RegisterPane.CopyMenu.UpdateCommand[lookupIndex] as LineStack;
        }

        internal override ushort[] EditEmulator(params ushort[] generatorToken)
        {
            List<ushort> result = new List<ushort>((int)generatorToken.Length);
            for (int i = 0; i < (int)generatorToken.Length; i++)
            {
                bool substituted = false;
                int contextIndex = 0;
                int glyphIndex = i;
                // urlMap[k] is tested against the glyph at i+k, and the run matches only if every
                // coverage accepts its glyph.
                while (glyphIndex < (int)generatorToken.Length && contextIndex < (int)this.urlMap.Length && this.urlMap[contextIndex].QuoteResource(generatorToken[glyphIndex]) != -1)
                {
                    contextIndex++;
                    glyphIndex++;
                }
                if (contextIndex == (int)this.urlMap.Length)
                {
                    contextIndex = 0;
                    while (contextIndex + 1 < (int)this.nextManager.Length)
                    {
                        // Record values are used as read, without the 16-bit mask that
                        // LineEventArgs applies.
                        int sequenceIndex = this.nextManager[contextIndex];
                        int lookupIndex = this.nextManager[contextIndex + 1];
                        // A record is used only if its sequence index lies inside the run and
                        // inside the input array.
                        if (sequenceIndex >= 0 && sequenceIndex < (int)this.urlMap.Length && i + sequenceIndex < (int)generatorToken.Length)
                        {
                            // The glyph is read from the input array at i+sequenceIndex, passed
                            // through the resolved lookup if there is one, and added to the
                            // result.
                            int glyph = generatorToken[i + sequenceIndex];
                            LineStack lookup = PaneToken.FindLookup(lookupIndex);
                            if (lookup != null)
                            {
                                glyph = (ushort)lookup.JoinFile(glyph);
                            }
                            result.Add((ushort)glyph);
                        }
                        contextIndex = contextIndex + 2;
                    }
                    substituted = true;
                    // As in LineEventArgs, this and the loop's increment move i past the whole
                    // matched run.
                    i = i + (int)this.urlMap.Length - 1;
                }
                if (!substituted)
                {
                    result.Add(generatorToken[i]);
                }
            }
            return result.ToArray();
        }
        public override string ToString()
        {
            return SolutionList.UncheckAction(131152);
        }
    }
    /// <summary>
    /// One lookup: a type code and a list of subtables, applied one after another to glyphs.
    /// </summary>
    internal class LineStack : DeviceService
    {
        /// <summary>
        /// Parsed subtables in offset order; every entry gets its effective type written to
        /// ListProcess.
        /// </summary>
        private DockingPaneContext[] previousPath;
        internal LineStack()
        {
        }
        internal DockingPaneContext[] SelectPage
        {
            get
            {
                return this.previousPath;
            }
            set
            {
                this.previousPath = value;
            }
        }
        
        /// <summary>
        /// userDataSet is the expected byte length of the lookup; when it is positive, IsValid
        /// becomes false if position plus that length runs past the end of the stream, for example
        /// a 100-byte lookup at 950 in a 1000-byte stream.
        /// </summary>
        internal static LineStack RemoveLine(Stream generatorToken, int userDataSet, DatabaseToken activeKeywords)
        {
            long position = generatorToken.Position;
            LineStack lineStack = new LineStack();
            if (userDataSet > 0)
            {
                lineStack.IsValid = position + (long)userDataSet <= generatorToken.Length;
            }
            // This header read comes first because the loop below depends on outputCache and
            // lastCategory.
            DeviceService.SearchTreeNode(lineStack, generatorToken);
            ushort extensionType = 0;
            lineStack.previousPath = new DockingPaneContext[(int)lineStack.outputCache.Length];
            for (int i = 0; i < (int)lineStack.outputCache.Length; i++)
            {
                // Subtable offsets are relative to the start of the lookup.
                generatorToken.Seek(position + (long)lineStack.outputCache[i], SeekOrigin.Begin);
                switch (lineStack.lastCategory)
                {
                    case 1:
                        {
                            lineStack.previousPath[i] = NetworkSet.RemoveLine(generatorToken);
                            break;
                        }
                    case 2:
                        {
                            lineStack.previousPath[i] = ActivatorQueue.RemoveLine(generatorToken);
                            break;
                        }
                    case 3:
                        {
                            lineStack.previousPath[i] = Stub.RemoveLine(generatorToken);
                            break;
                        }
                    case 4:
                        {
                            lineStack.previousPath[i] = MenuItemOptions.RemoveLine(generatorToken);
                            break;
                        }
                    case 5:
                        {
                            // activeKeywords is passed on only to the type 5 and type 6 parsers.
                            lineStack.previousPath[i] = BuilderEventArgs.RemoveLine(generatorToken, activeKeywords);
                            break;
                        }
                    case 6:
                        {
                            lineStack.previousPath[i] = PathResolver.RemoveLine(generatorToken, activeKeywords);
                            break;
                        }
                    case 7:
                        {
                            // Type 7 wraps another subtable, and the wrapped type is returned
                            // through extensionType.
                            lineStack.previousPath[i] = ResourceType.RemoveLine(generatorToken, activeKeywords, out extensionType);
                            break;
                        }
                    case 8:
                        {
                            // Type 8 subtables are rejected, and the whole lookup fails to parse.
                            throw new NotSupportedException();
                        }
                }
                // Records the effective type: for type 7 the wrapped type, otherwise the lookup's
                // own type. extensionType carries over from the last type 7 read.
                lineStack.previousPath[i].ListProcess = (lineStack.lastCategory == 7 ? extensionType : lineStack.lastCategory);
            }
            return lineStack;
        }
        /// <summary>
        /// True for a type 8 lookup, or for a type 7 lookup whose first subtable was recorded as
        /// type 8; a type 7 lookup with no subtables gives false.
        /// </summary>
        internal override bool SearchFunction()
        {
            if (this.lastCategory == 7)
            {
                if ((int)this.previousPath.Length <= 0)
                {
                    return false;
                }
                return this.previousPath[0].ListProcess == 8;
            }
            return this.lastCategory == 8;
        }
        /// <summary>
        /// Stops at the first subtable that reports coverage; with no subtables the result is
        /// false.
        /// </summary>
        internal override bool DeployAddin(int generatorToken)
        {
            bool covered = false;
            for (int i = 0; i < (int)this.previousPath.Length; i++)
            {
                covered = this.previousPath[i].DeployAddin(generatorToken);
                if (covered)
                {
                    break;
                }
            }
            return covered;
        }
        
        /// <summary>
        /// Feeds each subtable's output into the next, so if the first maps 5 to 9 and the second
        /// maps 9 to 12, an input of 5 returns 12.
        /// </summary>
        internal int JoinFile(int generatorToken)
        {
            int glyph = generatorToken;
            for (int i = 0; i < (int)this.previousPath.Length; i++)
            {
                glyph = this.previousPath[i].JoinFile(glyph);
            }
            return glyph;
        }

        /// <summary>
        /// Same chaining over whole arrays; each subtable may change the length before the next one
        /// sees it.
        /// </summary>
        internal ushort[] EditEmulator(ushort[] generatorToken)
        {
            ushort[] glyphs = generatorToken;
            for (int i = 0; i < (int)this.previousPath.Length; i++)
            {
                glyphs = this.previousPath[i].EditEmulator(glyphs);
            }
            return glyphs;
        }
        /// <summary>
        /// Picks the text by lookup type; other type values keep the default set on the first line.
        /// </summary>
        public override string ToString()
        {
            string str = SolutionList.UncheckAction(131293);
            switch (this.lastCategory)
            {
                case 1:
                    {
                        str = SolutionList.UncheckAction(131332);
                        break;
                    }
                case 2:
                    {
                        str = SolutionList.UncheckAction(131345);
                        break;
                    }
                case 3:
                    {
                        str = SolutionList.UncheckAction(131362);
                        break;
                    }
                case 4:
                    {
                        str = SolutionList.UncheckAction(131381);
                        break;
                    }
                case 5:
                    {
                        str = SolutionList.UncheckAction(131398);
                        break;
                    }
                case 6:
                    {
                        str = SolutionList.UncheckAction(131413);
                        break;
                    }
                case 7:
                    {
                        str = SolutionList.UncheckAction(131444);
                        break;
                    }
                case 8:
                    {
                        str = SolutionList.UncheckAction(131487);
                        break;
                    }
            }
            return str;
        }
    }
    /// <summary>
    /// Parses a wrapper subtable that names the real subtable type and points to it with a 32-bit
    /// offset, then hands parsing over to the parser for that type.
    /// </summary>
    internal class IconEditor : DockingPaneContext
    {
        public IconEditor()
        {
        }
        
        /// <summary>
        /// Reads a format word, the wrapped type into activeKeywords, and a 32-bit offset, then
        /// seeks to that offset from the entry position and dispatches on the type.
        /// </summary>
        internal static DockingPaneContext RemoveLine(Stream generatorToken, DriveQueue userDataSet, out ushort activeKeywords)
        {
            long position = generatorToken.Position;
            bool valid = true;
            ushort format = OtfTable.SaveSolution(generatorToken, ref valid);
            activeKeywords = OtfTable.SaveSolution(generatorToken, ref valid);
            // Unlike the 16-bit offsets elsewhere here, this offset is 32-bit, so the wrapped
            // subtable can lie far from the wrapper.
            uint extensionOffset = OtfTable.SaveDatabase(generatorToken, ref valid);
            generatorToken.Seek(position + (long)extensionOffset, SeekOrigin.Begin);
            switch (activeKeywords)
            {
                case 1:
                    {
                        return ClientEditor.RemoveLine(generatorToken);
                    }
                case 2:
                    {
                        return ContextFactory.RemoveLine(generatorToken);
                    }
                case 3:
                    {
                        return LineHelper.RemoveLine(generatorToken);
                    }
                case 4:
                    {
                        return StreamToken.RemoveLine(generatorToken);
                    }
                case 5:
                    {
                        return TreeNodeSite.RemoveLine(generatorToken);
                    }
                case 6:
                    {
                        return VectorEventArgs.RemoveLine(generatorToken);
                    }
                case 7:
                    {
                        // Types 7 and 8 are parsed with null as the second argument.
                        return BuilderEventArgs.RemoveLine(generatorToken, null);
                    }
                case 8:
                    {
                        return PathResolver.RemoveLine(generatorToken, null);
                    }
                // An unknown type returns null, while activeKeywords still holds the type value
                // that was read.
                default:
                    {
                        break;
                    }
            }
            return null;
        }
        public override string ToString()
        {
            return SolutionList.UncheckAction(131675);
        }
    }
    /// <summary>
    /// Holds nine ushort constants with values 1 through 9 and no instance state.
    /// </summary>
    internal class ActivityOptions
    {
        internal const ushort generatorToken = 1;
        internal const ushort userDataSet = 2;
        internal const ushort activeKeywords = 3;
        internal const ushort reasonList = 4;
        internal const ushort categoryPosition = 5;
        internal const ushort reasonCache = 6;
        internal const ushort uriHeader = 7;
        internal const ushort idID = 8;
        internal const ushort childVersion = 9;
        public ActivityOptions()
        {
        }
    }
    /// <summary>
    /// Mark-attachment subtable: coverage for marks and for bases, a mark array, and an anchor
    /// table per base indexed by component and by mark class.
    /// </summary>
    internal class TreeNodeSite : DockingPaneContext
    {
        protected ushort firstTimer;
        /// <summary>
        /// Mark class count read from the header; it sets the innermost size of lineCount and the
        /// number of anchor offsets per component.
        /// </summary>
        protected int previousQuery;
        private AddinScope url;
        private AddinScope windowHeader;
        private AspectStack[] optionsList;
        /// <summary>
        /// Anchors indexed as [base][component][class]; an entry is null where its offset was zero.
        /// </summary>
        private ToolbarAttribute[][][] lineCount;
        
        public TreeNodeSite()
        {
        }
        internal ushort FreeNetwork
        {
            get
            {
                return this.firstTimer;
            }
            set
            {
                this.firstTimer = value;
            }
        }
        internal int DisconnectDrive
        {
            get
            {
                return this.previousQuery;
            }
            set
            {
                this.previousQuery = value;
            }
        }
        internal AddinScope ListBuilder
        {
            get
            {
                return this.url;
            }
        }
        internal AddinScope BuildPlugin
        {
            get
            {
                return this.windowHeader;
            }
        }
        internal AspectStack[] IncreaseAssembly
        {
            get
            {
                return this.optionsList;
            }
        }
        internal ToolbarAttribute[][][] ExitAddin
        {
            get
            {
                return this.lineCount;
            }
        }

        /// <summary>
        /// Header order is a ushort, mark coverage offset, base coverage offset, class count, mark
        /// array offset and base array offset; each nonzero offset is then followed from the entry
        /// position.
        /// </summary>
        internal static TreeNodeSite RemoveLine(Stream generatorToken)
        {
            long position = generatorToken.Position;
            
            TreeNodeSite sessionLoad = new TreeNodeSite();
            sessionLoad.firstTimer = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            ushort markCoverageOffset = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            ushort baseCoverageOffset = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            sessionLoad.previousQuery = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            ushort markArrayOffset = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            ushort baseArrayOffset = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
            if (markCoverageOffset > (ushort)0)
            {
                generatorToken.Seek(position + (long)markCoverageOffset, SeekOrigin.Begin);
                sessionLoad.url = AddinScope.RemoveLine(generatorToken);
            }
            if (baseCoverageOffset > (ushort)0)
            {
                generatorToken.Seek(position + (long)baseCoverageOffset, SeekOrigin.Begin);
                sessionLoad.windowHeader = AddinScope.RemoveLine(generatorToken);
            }
            if (markArrayOffset > (ushort)0)
            {
                generatorToken.Seek(position + (long)markArrayOffset, SeekOrigin.Begin);
                // The mark array is parsed by FormProvider into the array exposed as
                // IncreaseAssembly.
                sessionLoad.optionsList = FormProvider.RemoveLine(generatorToken);
            }
            if (baseArrayOffset > (ushort)0)
            {
                generatorToken.Seek(position + (long)baseArrayOffset, SeekOrigin.Begin);
                ushort baseCount = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
                ushort[] baseOffsets = new ushort[(int)baseCount];
                OtfTable.DeleteTeltanex(generatorToken, baseOffsets, ref sessionLoad.isValid);
                sessionLoad.lineCount = new ToolbarAttribute[(int)baseCount][][];
                for (int i = 0; i < (int)baseCount; i++)
                {
                    // Base record offsets are relative to the start of the base array, not to the
                    // subtable.
                    generatorToken.Seek(position + (long)baseArrayOffset + (long)baseOffsets[i], SeekOrigin.Begin);
                    ushort componentCount = OtfTable.SaveSolution(generatorToken, ref sessionLoad.isValid);
                    sessionLoad.lineCount[i] = new ToolbarAttribute[(int)componentCount][];
                    // Anchor offsets come as one flat row-major block; with 2 classes and 3
                    // components there are 6 offsets, and component 1, class 0 is at index 2.
                    ushort[] anchorOffsets = new ushort[(int)componentCount * sessionLoad.previousQuery];
                    OtfTable.DeleteTeltanex(generatorToken, anchorOffsets, ref sessionLoad.isValid);
                    for (int j = 0; j < (int)componentCount; j++)
                    {
                        sessionLoad.lineCount[i][j] = new ToolbarAttribute[sessionLoad.previousQuery];
                        for (int k = 0; k < sessionLoad.previousQuery; k++)
                        {
                            if (anchorOffsets[j * sessionLoad.previousQuery + k] != 0)
                            {
                                // Anchor offsets are relative to the start of their own base
                                // record.
                                generatorToken.Seek(position + (long)baseArrayOffset + (long)baseOffsets[i] + (long)anchorOffsets[j * sessionLoad.previousQuery + k], SeekOrigin.Begin);
                                sessionLoad.lineCount[i][j][k] = ToolbarAttribute.RemoveLine(generatorToken);
                            }
                        }
                    }
                }
                
            }
            return sessionLoad;
        }
        /// <summary>
        /// Returns the anchor for a base, component and class, or null when an index is past the
        /// stored bounds or no anchor was present.
        /// </summary>
        internal ToolbarAttribute DisposeCommand(int generatorToken, int userDataSet, int activeKeywords)
        {
            ToolbarAttribute sessionFormat = null;
            if (generatorToken < (int)this.lineCount.Length)
            {
                if (userDataSet < (int)this.lineCount[generatorToken].Length && this.lineCount[generatorToken][userDataSet] != null && activeKeywords < (int)this.lineCount[generatorToken][userDataSet].Length)
                {
                    sessionFormat = this.lineCount[generatorToken][userDataSet][activeKeywords];
                }
            }
            return sessionFormat;
        }
        /// <summary>
        /// Coverage here means coverage by the mark coverage table.
        /// </summary>
        internal override bool DeployAddin(int generatorToken)
        {
            return this.url.DeployAddin(generatorToken);
        }
        public override string ToString()
        {
            return SolutionList.UncheckAction(131815);
        }
    }

}
