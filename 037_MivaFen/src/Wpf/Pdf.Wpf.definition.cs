/*
 * Parses and applies glyph-substitution data from a font stream and encodes ASN.1 BOOLEAN values.
 * DockingPaneStream reads a lookup header through OutlineEditor.ProcessForm. It then seeks to each
 * subtable offset and builds MemoryTable, FileConverter or one of the other subtable readers
 * according to the lookup type. Every reader records its start position and seeks to start plus a
 * stored offset, so the stream must sit at the start of the structure when a reader is called.
 * When applied, the lookup passes a glyph or glyph array through its subtables in order.
 * ToolboxAttribute's rules can run nested lookups on the glyphs they match. Each reader tracks
 * read failures through the inherited isValid flag.
 */
namespace MivaFen.Wpf
{
    internal class ToolboxAttribute : MenuSettings
    {
        /// <summary>
        /// Coverage read at load, whose index selects the rule set for a glyph; it stays null when
        /// the coverage offset is zero.
        /// </summary>
        private PathInvoker pathCache;
        /// <summary>
        /// One rule array per coverage index; an entry stays null when its set offset is zero, and
        /// BatchBuildStub skips those entries.
        /// </summary>
        private MenuEditor[][] addressInitialized;

        internal ToolboxAttribute()
        {
        }
        
        internal PathInvoker FormatContext
        {
            get
            {
                return pathCache;
            }
        }
        
        internal MenuEditor[][] RebuildVector
        {
            get
            {
                return this.addressInitialized;
            }
        }
        
        /// <summary>
        /// Reads the header in order: format, coverage offset, set count, then one offset per set,
        /// with table.isValid passed by reference to every read. It then seeks to each structure,
        /// because all offsets are relative to the position the stream had on entry. Rule offsets
        /// are relative to their own set, so the rule position is start plus the set offset plus
        /// the rule offset.
        /// </summary>
        internal static ToolboxAttribute LoadPartition(System.IO.Stream userDataAvailable)
        {
            long start = userDataAvailable.Position;
            ToolboxAttribute table = new ToolboxAttribute();
            table.addressMap = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            ushort setCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            // Sized from the count just read so that SortStub fills exactly one offset per rule
            // set; a count of zero gives an empty table.
            ushort[] setOffsets = new ushort[setCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, setOffsets, ref table.isValid);
            if (coverageOffset > 0)
            {
                userDataAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
                table.pathCache = PathInvoker.BatchBuildDatabase(userDataAvailable);
            }
            table.addressInitialized = new MenuEditor[setCount][];
            for (int setIndex = 0; setIndex < setCount; setIndex++)
            {
                // A zero offset marks an absent set, which leaves its entry null rather than
                // reading from the table start.
                if (setOffsets[setIndex] != 0)
                {
                    userDataAvailable.Seek(start + setOffsets[setIndex], System.IO.SeekOrigin.Begin);
                    ushort ruleCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, ruleOffsets, ref table.isValid);
                    table.addressInitialized[setIndex] = new MenuEditor[ruleCount];
                    for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
                    {
                        userDataAvailable.Seek(start + setOffsets[setIndex] + ruleOffsets[ruleIndex], System.IO.SeekOrigin.Begin);
                        table.addressInitialized[setIndex][ruleIndex] = MenuEditor.BatchBuildDatabase(userDataAvailable);
                    }
                }
            }
            return table;
        }
        
        /// <summary>
        /// Walks the glyphs left to right and, at each position, looks up the glyph's rule set by
        /// coverage index. The first rule whose input, backtrack and lookahead all match wins.
        /// Example: [10,20,30,40] at position 1, with input [30], backtrack [10] and lookahead
        /// [40], matches. It copies [20,30], applies the records, appends the result and moves past
        /// 30, so 40 is handled next. A glyph with no matching rule is copied unchanged.
        /// </summary>
        internal override ushort[] BatchBuildStub(params ushort[] userDataAvailable)
        {
            System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>(userDataAvailable.Length);
            for (int position = 0; position < userDataAvailable.Length; position++)
            {
                bool applied = false;
                int coverageIndex = pathCache.OpenConnection(userDataAvailable[position]);
                // Rejects an index of -1, an index past the set array, and an absent set, so
                // uncovered glyphs fall through to the plain copy below.
                if (coverageIndex != -1 && coverageIndex < addressInitialized.Length && addressInitialized[coverageIndex] != null)
                {
                    foreach (MenuEditor rule in addressInitialized[coverageIndex])
                    {
                        int matched = 0;
                        // AttachActivator holds the input glyphs after the covered one, so
                        // matching starts one position to the right; running off the end leaves
                        // matched short and the rule fails.
                        int index = position + 1;
                        while (index < userDataAvailable.Length && matched < rule.AttachActivator.Length)
                        {
                            if (userDataAvailable[index] != rule.AttachActivator[matched])
                            {
                                break;
                            }
                            index++;
                            matched++;
                        }
                        if (matched == rule.AttachActivator.Length)
                        {
                            // Backtrack glyphs are compared walking leftward from position - 1, so
                            // UnregisterIcon[0] must equal the glyph nearest the covered one.
                            matched = 0;
                            index = position - 1;
                            while (index >= 0 && matched < rule.UnregisterIcon.Length)
                            {
                                if (userDataAvailable[index] != rule.UnregisterIcon[matched])
                                {
                                    break;
                                }
                                index--;
                                matched++;
                            }
                            if (matched == rule.UnregisterIcon.Length)
                            {
                                matched = 0;
                                // Lookahead starts just past the input span: the covered glyph
                                // plus AttachActivator.Length glyphs. For position 1 with one
                                // input glyph, it starts at index 3.
                                index = position + rule.AttachActivator.Length + 1;
                                while (index < userDataAvailable.Length && matched < rule.SearchBookmark.Length)
                                {
                                    if (userDataAvailable[index] != rule.SearchBookmark[matched])
                                    {
                                        break;
                                    }
                                    index++;
                                    matched++;
                                }
                                if (matched == rule.SearchBookmark.Length)
                                {
                                    // Records are read as pairs: an index into the matched
                                    // sequence, then a lookup index. Index 0 is the covered glyph,
                                    // so indexes above the input length are skipped.
                                    int[] records = rule.AddBookmark;
                                    int[] sequence = new int[rule.AttachActivator.Length + 1];
                                    for (int k = 0; k < sequence.Length; k++) sequence[k] = userDataAvailable[position + k];
                                    // The loop reuses matched as a step-by-two cursor over the
                                    // record pairs.
                                    for (matched = 0; matched < records.Length; matched += 2)
                                    {
                                        int sequenceIndex = records[matched];
                                        int lookupIndex = records[matched + 1];
                                        if (sequenceIndex < 0 || sequenceIndex > rule.AttachActivator.Length)
                                        {
                                            continue;
                                        }
                                        int value = sequence[sequenceIndex];
                                        // The lookup index is resolved in the shared list on
                                        // RemoveTextFile.BatchBuildResource; an entry that is not
                                        // a DockingPaneStream leaves the glyph unchanged.
                                        DockingPaneStream nestedLookup = RemoveTextFile.BatchBuildResource.ChangeQueue[lookupIndex] as DockingPaneStream;
                                        if (nestedLookup != null)
                                        {
                                            value = nestedLookup.CloseOutline(value);
                                        }
                                        sequence[sequenceIndex] = value;
                                    }
                                    foreach (int glyph in sequence)
                                    {
                                        result.Add((ushort)glyph);
                                    }
                                    applied = true;
                                    // Moves past the input glyphs; the loop's own increment then
                                    // steps past the last one, so the matched span is never
                                    // revisited. The break keeps later rules in the set from being
                                    // tried.
                                    position += rule.AttachActivator.Length;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!applied)
                {
                    result.Add(userDataAvailable[position]);
                }
            }
            return result.ToArray();
        }
        
        /// <summary>
        /// Delegates the glyph test to the coverage read at load.
        /// </summary>
        internal override bool DeleteSymbol(int userDataAvailable)
        {
            return pathCache.DeleteSymbol(userDataAvailable);
        }
        
        public override string ToString()
        {
            return VectorContext.CloneMenu(131340);
        }
    }
    
    internal class PaneHelper : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// Backtrack glyphs, compared nearest-first against the glyphs before the covered one.
        /// </summary>
        private int[] uriAvailable;
        /// <summary>
        /// Input glyph count as stored, which includes the covered glyph itself.
        /// </summary>
        private ushort previousCancel;
        /// <summary>
        /// Input glyphs following the covered one, one fewer than previousCancel.
        /// </summary>
        private int[] childPropStore;
        private int[] firstWrapper;
        /// <summary>
        /// Flat (sequence index, lookup index) pairs, twice the record count long.
        /// </summary>
        private int[] cancelDisposed;

        public PaneHelper()
        {
        }
        internal int[] UnregisterIcon
        {
            get
            {
                return uriAvailable;
            }
        }
        
        internal int[] AttachActivator
        {
            get
            {
                return childPropStore;
            }
        }
        
        internal int[] SearchBookmark
        {
            get
            {
                return firstWrapper;
            }
        }
        
        internal int[] AddBookmark
        {
            get
            {
                return cancelDisposed;
            }
        }
        
        /// <summary>
        /// Reads a rule strictly sequentially with no seeking, so the caller must first position
        /// the stream at the rule. The order is backtrack count and glyphs, input count and glyphs,
        /// lookahead count and glyphs, then record count and pairs.
        /// </summary>
        internal static PaneHelper BatchBuildDatabase(System.IO.Stream userDataAvailable)
        {
            PaneHelper rule = new PaneHelper();
            ushort backtrackCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            rule.uriAvailable = new int[backtrackCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.uriAvailable, ref rule.isValid);
            rule.previousCancel = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            // A zero input count cannot include the covered glyph, so the rule is marked invalid.
            // The next line then sizes the array to zero instead of -1, which would throw.
            if (rule.previousCancel == 0)
            {
                rule.isValid = false;
            }
            // The covered glyph is not stored again: an input count of 3 yields two glyphs.
            rule.childPropStore = new int[rule.previousCancel > 0 ? rule.previousCancel - 1 : 0];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.childPropStore, ref rule.isValid);
            ushort lookaheadCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            rule.firstWrapper = new int[lookaheadCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.firstWrapper, ref rule.isValid);
            ushort recordCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            // Each record is two values, so 4 records allocate 8 ints.
            rule.cancelDisposed = new int[recordCount * 2];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.cancelDisposed, ref rule.isValid);
            return rule;
        }
    }
    
    internal class TeltanexSet : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort previousCancel;
        private int[] childPropStore;
        private int[] cancelDisposed;

        public TeltanexSet()
        {
        }
        internal int[] AttachActivator
        {
            get
            {
                return childPropStore;
            }
        }
        
        internal int[] AddBookmark
        {
            get
            {
                return cancelDisposed;
            }
        }
        
        /// <summary>
        /// Unlike PaneHelper, this layout stores the glyph count and record count together before
        /// both arrays. The two counts are therefore read first, and the glyph array is read next.
        /// </summary>
        internal static TeltanexSet BatchBuildDatabase(System.IO.Stream userDataAvailable)
        {
            TeltanexSet rule = new TeltanexSet();
            rule.previousCancel = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            ushort recordCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref rule.isValid);
            if (rule.previousCancel == 0)
            {
                rule.isValid = false;
            }
            // Same sizing as PaneHelper: the stored count includes the first glyph, and zero
            // yields an empty array after the rule is marked invalid.
            rule.childPropStore = new int[rule.previousCancel > 0 ? rule.previousCancel - 1 : 0];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.childPropStore, ref rule.isValid);
            rule.cancelDisposed = new int[recordCount * 2];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, rule.cancelDisposed, ref rule.isValid);
            return rule;
        }
    }
    
    internal class FileConverter : ProcessDesigner
    {
        private PathInvoker pathCache;
        /// <summary>
        /// Item arrays indexed by coverage index; each item carries the component glyphs to match
        /// and the glyph that replaces them.
        /// </summary>
        private ToolbarTree[][] previousSession;

        public FileConverter()
        {
        }
        internal PathInvoker FormatContext
        {
            get
            {
                return pathCache;
            }
            set
            {
                pathCache = value;
            }
        }
        
        internal ToolbarTree[][] ReduceTemplate
        {
            get
            {
                return previousSession;
            }
            set
            {
                previousSession = value;
            }
        }
        
        /// <summary>
        /// Reads coverage and set offsets relative to the entry position, then each set's item
        /// offsets relative to that set. Unlike ToolboxAttribute, every set offset is followed,
        /// including zero ones. The first value read is stored only in a local.
        /// </summary>
        internal static FileConverter BatchBuildDatabase(System.IO.Stream userDataAvailable)
        {
            long start = userDataAvailable.Position;
            FileConverter table = new FileConverter();
            ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            int coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            ushort setCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            ushort[] setOffsets = new ushort[setCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, setOffsets, ref table.isValid);
            if (coverageOffset > 0)
            {
                userDataAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
                table.pathCache = PathInvoker.BatchBuildDatabase(userDataAvailable);
            }
            table.previousSession = new ToolbarTree[setCount][];
            for (int setIndex = 0; setIndex < setCount; setIndex++)
            {
                userDataAvailable.Seek(start + setOffsets[setIndex], System.IO.SeekOrigin.Begin);
                ushort itemCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
                ushort[] itemOffsets = new ushort[itemCount];
                MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, itemOffsets, ref table.isValid);
                table.previousSession[setIndex] = new ToolbarTree[itemCount];
                for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
                {
                    userDataAvailable.Seek(start + setOffsets[setIndex] + itemOffsets[itemIndex], System.IO.SeekOrigin.Begin);
                    table.previousSession[setIndex][itemIndex] = ToolbarTree.BatchBuildDatabase(userDataAvailable);
                }
            }
            return table;
        }
        
        internal override bool DeleteSymbol(int userDataAvailable)
        {
            return pathCache.DeleteSymbol(userDataAvailable);
        }
        
        /// <summary>
        /// Returns the input unchanged when no coverage was loaded. Otherwise, for each covered
        /// glyph, the first item whose JoinPane glyphs follow it replaces the whole span with
        /// RegisterNode. Example: [5,6,7] with 5 covered and an item with JoinPane [6,7] and
        /// RegisterNode 99 yields [99]. An item with an empty JoinPane matches at once and replaces
        /// only the covered glyph.
        /// </summary>
        internal override ushort[] BatchBuildStub(params ushort[] userDataAvailable)
        {
            System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>();
            if (pathCache != null)
            {
                for (int position = 0; position < userDataAvailable.Length; position++)
                {
                    int coverageIndex = pathCache.OpenConnection(userDataAvailable[position]);
                    if (coverageIndex >= 0 && coverageIndex < previousSession.Length)
                    {
                        ToolbarTree[] items = previousSession[coverageIndex];
                        bool applied = false;
                        for (int itemIndex = 0; itemIndex < items.Length; itemIndex++)
                        {
                            int matched = 0;
                            int index = position + 1;
                            while (index < userDataAvailable.Length && matched < items[itemIndex].JoinPane.Length)
                            {
                                if (userDataAvailable[index] != items[itemIndex].JoinPane[matched])
                                {
                                    break;
                                }
                                index++;
                                matched++;
                            }
                            if (matched == items[itemIndex].JoinPane.Length)
                            {
                                applied = true;
                                result.Add((ushort)items[itemIndex].RegisterNode);
                                // Skips the consumed components; the loop increment then moves
                                // past the last one.
                                position += matched;
                                break;
                            }
                        }
                        if (!applied)
                        {
                            result.Add(userDataAvailable[position]);
                        }
                    }
                    else 
                    {
                        result.Add(userDataAvailable[position]);
                    }
                }
                // The new array replaces the parameter only inside this branch, so uncovered input
                // and a missing coverage both return the caller's array as given.
                userDataAvailable = result.ToArray();
            }
            return userDataAvailable;
        }
        
        public override string ToString()
        {
            return VectorContext.CloneMenu(131729);
        }
    }
    
    internal class DockingPaneStream : OutlineEditor
    {
        /// <summary>
        /// Subtables in file order; application passes data through them in this order.
        /// </summary>
        private ProcessDesigner[] rootNode;
        
        internal DockingPaneStream()
        {
        }
        
        internal ProcessDesigner[] SortConfig
        {
            get
            {
                return rootNode;
            }
            set
            {
                rootNode = value;
            }
        }
        
        /// <summary>
        /// A positive userDataInitialized is a declared length: IsValid is set by whether start
        /// plus that length fits in the stream, overwriting any earlier value. The header is read
        /// next. Then each subtable offset, relative to start, is seeked and parsed by the lookup
        /// type, with valuesAvailable passed on to types 5, 6 and 7.
        /// </summary>
        internal static DockingPaneStream BatchBuildDatabase(System.IO.Stream userDataAvailable, int userDataInitialized, PartitionType valuesAvailable)
        {
            long start = userDataAvailable.Position;
            DockingPaneStream lookup = new DockingPaneStream();
            if (userDataInitialized > 0)
            {
                lookup.IsValid = start + userDataInitialized <= userDataAvailable.Length;
            }
            OutlineEditor.ProcessForm(lookup, userDataAvailable);
            // Set only by the type 7 branch, through its out parameter, and used below as that
            // subtable's effective type.
            ushort extensionType = 0;
            lookup.rootNode = new ProcessDesigner[lookup.managerCollection.Length];
            for (int index = 0; index < lookup.managerCollection.Length; index++)
            {
                userDataAvailable.Seek(start + lookup.managerCollection[index], System.IO.SeekOrigin.Begin);
                switch (lookup.categoryCount)
                {
                    case 1:
                        lookup.rootNode[index] = MemoryTable.BatchBuildDatabase(userDataAvailable);
                        break;
                    case 2:
                        lookup.rootNode[index] = ComponentContext.BatchBuildDatabase(userDataAvailable);
                        break;
                    case 3:
                        lookup.rootNode[index] = TreeNodeSettings.BatchBuildDatabase(userDataAvailable);
                        break;
                    case 4:
                        lookup.rootNode[index] = FileConverter.BatchBuildDatabase(userDataAvailable);
                        break;
                    case 5:
                        lookup.rootNode[index] = FormOptions.BatchBuildDatabase(userDataAvailable, valuesAvailable);
                        break;
                    case 6:
                        lookup.rootNode[index] = MenuSettings.BatchBuildDatabase(userDataAvailable, valuesAvailable);
                        break;
                    case 7:
                        lookup.rootNode[index] = FormStack.BatchBuildDatabase(userDataAvailable, valuesAvailable, out extensionType);
                        break;
                    case 8:
                        // Type 8 is refused here, so no lookup of that type is built.
                        throw new System.NotSupportedException();
                }
                ProcessDesigner subTable = lookup.rootNode[index];
                ushort subTableType;
                if (lookup.categoryCount != 7)
                {
                    subTableType = lookup.categoryCount;
                }
                else 
                {
                    // For type 7 the wrapped subtable's own type is recorded instead of 7, which
                    // is what ShowDisk inspects.
                    subTableType = extensionType;
                }
                subTable.CloseBitmap = subTableType;
            }
            return lookup;
        }
        
        /// <summary>
        /// Type 8 answers true. Type 7 answers true only when its first subtable's recorded type is
        /// 8, and an empty subtable list answers false. Every other type answers false.
        /// </summary>
        internal override bool ShowDisk()
        {
            switch (categoryCount)
            {
                case 7:
                    return rootNode.Length == 0 ? false : rootNode[0].CloseBitmap == 8;
                case 8:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Returns true at the first subtable that reports true and stops asking the rest; it
        /// returns false when there are no subtables.
        /// </summary>
        internal override bool DeleteSymbol(int userDataAvailable)
        {
            bool found = false;
            for (int index = 0; index < rootNode.Length; index++)
            {
                found = rootNode[index].DeleteSymbol(userDataAvailable);
                if (found)
                {
                    break;
                }
            }
            return found;
        }
        
        /// <summary>
        /// Feeds the glyph through every subtable in order, with each output as the next input; no
        /// subtables returns the glyph unchanged.
        /// </summary>
        internal int CloseOutline(int userDataAvailable)
        {
            int result = userDataAvailable;
            for (int index = 0; index < rootNode.Length; index++)
            {
                result = rootNode[index].CloseOutline(result);
            }
            return result;
        }
        
        /// <summary>
        /// Chains the array through the subtables the same way. A subtable may return the array it
        /// received, after changing it in place, or a new one.
        /// </summary>
        internal ushort[] BatchBuildStub(ushort[] userDataAvailable)
        {
            ushort[] result = userDataAvailable;
            for (int index = 0; index < rootNode.Length; index++)
            {
                result = rootNode[index].BatchBuildStub(result);
            }
            return result;
        }
        
        public override string ToString()
        {
            // Default text for lookup types outside 1 to 8, replaced below for each known type.
            string value = VectorContext.CloneMenu(130688);
            switch (categoryCount)
            {
                case 1:
                    value = VectorContext.CloneMenu(131819);
                    break;
                case 2:
                    value = VectorContext.CloneMenu(131832);
                    break;
                case 3:
                    value = VectorContext.CloneMenu(131849);
                    break;
                case 4:
                    value = VectorContext.CloneMenu(131868);
                    break;
                case 5:
                    value = VectorContext.CloneMenu(131885);
                    break;
                case 6:
                    value = VectorContext.CloneMenu(131900);
                    break;
                case 7:
                    value = VectorContext.CloneMenu(131931);
                    break;
                case 8:
                    value = VectorContext.CloneMenu(131974);
                    break;
            }
            return value;
        }
    }
    
    internal class MemoryTable : ProcessDesigner
    {
        /// <summary>
        /// Format: 1 stores a signed delta in uriEnabled; 2 stores a substitute array in
        /// previousReason.
        /// </summary>
        private ushort addressMap;
        /// <summary>
        /// Coverage offset relative to the table start; zero leaves pathCache null.
        /// </summary>
        private ushort childQuery;
        private PathInvoker pathCache;
        private short uriEnabled;
        private ushort previousCancel;
        private int[] previousReason;
        
        public MemoryTable()
        {
        }
        internal ushort CleanPackage
        {
            get
            {
                return addressMap;
            }
            set
            {
                addressMap = value;
            }
        }
        
        internal ushort ReduceWindow
        {
            get
            {
                return childQuery;
            }
            set
            {
                childQuery = value;
            }
        }
        
        internal PathInvoker FormatContext
        {
            get
            {
                return pathCache;
            }
            set
            {
                pathCache = value;
            }
        }
        
        internal short HideTemplate
        {
            get
            {
                return uriEnabled;
            }
            set
            {
                uriEnabled = value;
            }
        }
        
        internal ushort BatchBuildMenu
        {
            get
            {
                return previousCancel;
            }
            set
            {
                previousCancel = value;
            }
        }
        
        internal int[] FindMenuItem
        {
            get
            {
                return previousReason;
            }
            set
            {
                previousReason = value;
            }
        }
        
        /// <summary>
        /// Reads format and coverage offset first, then the format's own data. Only after that does
        /// it seek to the coverage, because the seek moves the stream away from the fields that
        /// follow the header. An unknown format marks the table invalid and reads nothing more.
        /// </summary>
        internal static MemoryTable BatchBuildDatabase(System.IO.Stream userDataAvailable)
        {
            long start = userDataAvailable.Position;
            MemoryTable table = new MemoryTable();
            table.addressMap = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            table.childQuery = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
            switch (table.addressMap)
            {
                case 1:
                    // The delta is read as a signed value so it can subtract from glyph ids.
                    table.uriEnabled = MivaFen.Graphics.Fonts.Otf.OtfTable.ProcessMenuItem(userDataAvailable, ref table.isValid);
                    break;
                case 2:
                    table.previousCancel = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataAvailable, ref table.isValid);
                    table.previousReason = new int[table.previousCancel];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataAvailable, table.previousReason, ref table.isValid);
                    break;
                default:
                    table.isValid = false;
                    break;
            }
            if (table.childQuery > 0)
            {
                userDataAvailable.Seek(start + table.childQuery, System.IO.SeekOrigin.Begin);
                table.pathCache = PathInvoker.BatchBuildDatabase(userDataAvailable);
            }
            return table;
        }
        
        internal override bool DeleteSymbol(int userDataAvailable)
        {
            return pathCache.DeleteSymbol(userDataAvailable);
        }
        
        /// <summary>
        /// Format 1 adds the delta without consulting coverage: glyph 100 with delta -3 gives 97.
        /// Format 2 maps a covered glyph through its coverage index into previousReason. A negative
        /// or out-of-range index, a missing coverage, or an unknown format returns the glyph
        /// unchanged.
        /// </summary>
        internal override int CloseOutline(int userDataAvailable)
        {
            int result = userDataAvailable;
            switch (addressMap)
            {
                case 1:
                    result = userDataAvailable + uriEnabled;
                    break;
                case 2:
                    if (pathCache != null)
                    {
                        int coverageIndex = pathCache.OpenConnection(userDataAvailable);
                        if (coverageIndex >= 0 && coverageIndex < previousReason.Length)
                        {
                            result = previousReason[coverageIndex];
                        }
                    }
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Rewrites the caller's array in place and returns that same array. The cast to ushort
        /// wraps results outside 0..65535, so 2 plus a delta of -3 becomes 65535.
        /// </summary>
        internal override ushort[] BatchBuildStub(params ushort[] userDataAvailable)
        {
            for (int index = 0; index < userDataAvailable.Length; index++)
            {
                userDataAvailable[index] = (ushort)CloseOutline(userDataAvailable[index]);
            }
            return userDataAvailable;
        }
        
        public override string ToString()
        {
            return VectorContext.CloneMenu(132062);
        }
    }
    
    internal class OutlineEditor : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// Lookup type, read first by ProcessForm and used by subclasses to choose parsing and
        /// behaviour.
        /// </summary>
        protected ushort categoryCount;
        protected ContextInfo captionCollection;
        protected ushort currentUrl;
        /// <summary>
        /// Subtable offsets relative to the lookup's start; currentUrl holds their count.
        /// </summary>
        protected ushort[] managerCollection;
        /// <summary>
        /// Extra header value, read only when captionCollection carries ContextInfo.timerDisposed.
        /// </summary>
        protected ushort keywordsList;
        
        internal OutlineEditor()
        {
        }
        internal ushort CopyStore
        {
            get
            {
                return categoryCount;
            }
            set
            {
                categoryCount = value;
            }
        }
        
        internal ContextInfo CheckTextFile
        {
            get
            {
                return captionCollection;
            }
            set
            {
                captionCollection = value;
            }
        }
        
        internal ushort SaveVector
        {
            get
            {
                return currentUrl;
            }
            set
            {
                currentUrl = value;
            }
        }
        
        internal ushort[] DeleteProcess
        {
            get
            {
                return managerCollection;
            }
            set
            {
                managerCollection = value;
            }
        }
        
        internal ushort NavigateAssembly
        {
            get
            {
                return keywordsList;
            }
            set
            {
                keywordsList = value;
            }
        }
        
        /// <summary>
        /// Packs the flag word in the low bits and, when the timerDisposed flag is set, the extra
        /// header value in the upper 16 bits. With keywordsList 3, the result is 196608 OR'd with
        /// the flags.
        /// </summary>
        internal int SaveWindow()
        {
            int flags = (int)captionCollection;
            if ((captionCollection & ContextInfo.timerDisposed) == ContextInfo.timerDisposed)
            {
                flags = keywordsList << 16 | flags;
            }
            return flags;
        }
        
        /// <summary>
        /// The base throws NotSupportedException; subclasses such as DockingPaneStream override it.
        /// </summary>
        internal virtual bool ShowDisk()
        {
            throw new System.NotSupportedException();
        }
        
        internal virtual bool DeleteSymbol(int userDataAvailable)
        {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Reads the lookup header sequentially into the given editor: type, flags, subtable count,
        /// the offsets, and then the extra value only when the flag is present. The stream must be
        /// at the lookup start, since callers compute offsets from that position.
        /// </summary>
        internal static void ProcessForm(OutlineEditor userDataAvailable, System.IO.Stream userDataInitialized)
        {
            userDataAvailable.categoryCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataInitialized, ref userDataAvailable.isValid);
            userDataAvailable.captionCollection = (ContextInfo)MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataInitialized, ref userDataAvailable.isValid);
            userDataAvailable.currentUrl = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataInitialized, ref userDataAvailable.isValid);
            userDataAvailable.managerCollection = new ushort[userDataAvailable.currentUrl];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SortStub(userDataInitialized, userDataAvailable.managerCollection, ref userDataAvailable.isValid);
            // Reads the extra value only after the offsets, matching the order in which SaveWindow
            // expects the fields to have been filled.
            if ((userDataAvailable.CheckTextFile & ContextInfo.timerDisposed) == ContextInfo.timerDisposed)
            {
                userDataAvailable.keywordsList = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractAssembly(userDataInitialized, ref userDataAvailable.isValid);
            }
        }
    }
    
    internal class ClientEditor : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private bool userDataAvailable;
        /// <summary>
        /// Builds the three-byte encoding at once: tag, length 1, and a content byte of 255 for
        /// true or 0 for false.
        /// </summary>
        internal ClientEditor(bool userDataAvailable)
        {
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
            this.userDataAvailable = userDataAvailable;
            byte[] encoded = new byte[3];
            encoded[0] = (byte)tag;
            encoded[1] = 1;
            encoded[2] = (byte)(this.userDataAvailable ? 255 : 0);
            derEncoded = encoded;
            isObjectEncoded = true;
        }
        
        /// <summary>
        /// Takes the content bytes and treats only 255 as true, so any other first byte decodes as
        /// false. It then re-encodes with 255 or 0, so the stored encoding can differ from the
        /// input. An empty array throws IndexOutOfRangeException.
        /// </summary>
        internal ClientEditor(byte[] userDataAvailable)
        {
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
            this.userDataAvailable = userDataAvailable[0] == 255;
            byte[] encoded = new byte[3];
            encoded[0] = (byte)tag;
            encoded[1] = 1;
            encoded[2] = (byte)(this.userDataAvailable ? 255 : 0);
            derEncoded = encoded;
            isObjectEncoded = true;
        }
        
        public bool TestAssembly
        {
            get
            {
                return userDataAvailable;
            }
        }
        
        /// <summary>
        /// Matches the three bytes built by both constructors.
        /// </summary>
        internal override int SortOutline()
        {
            return 3;
        }
        
        public override string ToString()
        {
            return userDataAvailable.ToString();
        }
    }
}
