/*
 * Parses glyph lookup tables from a seekable stream and applies them to glyph arrays. GroupHelper
 * maps covered glyphs to indexes, PluginContext and its two subclasses map glyphs to classes,
 * RegistryType replaces one glyph with a stored sequence, and DeviceQueue picks one of three
 * context-matching readers by the format word. Each reader notes its starting Position, seeks to
 * 16-bit offsets measured from it, and shares the inherited isValid flag across reads.
 * CheckCondition builds a new array; the context forms compare glyphs before, in and after a
 * match, then run nested lookups taken from the WindowFactory that DeviceQueue.ViewDrive attaches
 * after parsing.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Base for glyph-to-class maps. The inherited BuildAction answers -1, meaning no class, for
    /// every glyph, and childHandler holds the format number that each subclass sets in its
    /// constructor.
    /// </summary>
    internal class PluginContext : OtfTable
    {
        protected ushort childHandler;

        public PluginContext() { }

        internal ushort HideEmulator
        {
            get
            {
                return childHandler;
            }
            set
            {
                childHandler = value;
            }
        }

        /// <summary>
        /// Takes the format word and hands the stream, now positioned just past that word, to the
        /// matching subclass reader. Format 1 gives PluginSettings, 2 gives PluginTree, and any
        /// other value gives null.
        /// </summary>
        internal static PluginContext ViewDrive(Stream handlerHeader)
        {

            bool timestampCache = true;
            PluginContext saveManager = null;
            ushort toDataIterator = IncreaseCommand(handlerHeader, ref timestampCache);
            switch (toDataIterator)
            {
                case 1:
                    saveManager = PluginSettings.RemoveBitmap(handlerHeader);
                    break;
                case 2:
                    saveManager = PluginTree.GenerateOptions(handlerHeader);
                    break;
                default:
                    timestampCache = false;
                    break;
            }
            return saveManager;
        }

        internal virtual int BuildAction(int handlerHeader)
        {
            return -1;
        }
    }

    /// <summary>
    /// Class map for one unbroken run of glyphs: propStoreDisposed is the first glyph of the run,
    /// and reasonPosition holds one class per glyph from there on.
    /// </summary>
    internal class PluginSettings : PluginContext
    {
        private ushort propStoreDisposed;
        private ushort[] reasonPosition;
        internal PluginSettings()
        {
            this.childHandler = 1;
        }

        /// <summary>
        /// After the format word, the layout is first glyph, count, then that many class values.
        /// When the validity flag is already false after the count, the class array is never
        /// created and stays null.
        /// </summary>
        internal static PluginSettings RemoveBitmap(Stream handlerHeader)
        {
            PluginSettings cache = new PluginSettings();
            cache.propStoreDisposed = IncreaseCommand(handlerHeader, ref cache.isValid);
            ushort prefabValues = IncreaseCommand(handlerHeader, ref cache.isValid);
            if (cache.isValid)
            {
                cache.reasonPosition = new ushort[prefabValues];
                AllocateMemory(handlerHeader, cache.reasonPosition, ref cache.isValid);
            }
            return cache;
        }

        /// <summary>
        /// Subtracts the first glyph to get an array slot. With a first glyph of 10 and three
        /// classes, glyph 12 gives slot 2 and returns its class, while glyph 9 (slot -1) and glyph
        /// 13 (slot 3) both return -1.
        /// </summary>
        internal override int BuildAction(int handlerHeader)
        {
            // -> adjust to glyph index ...
            int nextHandler = handlerHeader - propStoreDisposed;
            // -> get class if in range ...
            if (nextHandler >= 0 && nextHandler < reasonPosition.Length)
            {
                // -> return class ...
                return reasonPosition[nextHandler];
            }
            // -> return not in array ...
            return -1;
        }
    }

    /// <summary>
    /// Class map made of ranges: sessionEnabled holds flat triples of first glyph, last glyph and
    /// class.
    /// </summary>
    internal class PluginTree : PluginContext
    {
        private ushort[] sessionEnabled;
        internal PluginTree()
        {
            this.childHandler = 2;
        }

        internal static PluginTree GenerateOptions(Stream handlerHeader)
        {
            PluginTree cache = new PluginTree();
            ushort openView = IncreaseCommand(handlerHeader, ref cache.isValid);
            if (cache.isValid)
            {
                // Each range takes three values, so a count of 4 reads 12.
                cache.sessionEnabled = new ushort[openView * 3];
                AllocateMemory(handlerHeader, cache.sessionEnabled, ref cache.isValid);
            }
            return cache;
        }

        internal override int BuildAction(int handlerHeader)
        {
            // Scans the triples in stored order and returns the class of the first range holding
            // the glyph, with both ends inclusive. For a triple (5, 9, 2), glyph 5, 7 or 9 gives
            // 2, and glyph 10 gives -1 unless a later triple covers it.
            for (int i = 0; i < this.sessionEnabled.Length; i += 3)
            {
                // -> if in range ...
                if (this.sessionEnabled[i] <= handlerHeader && handlerHeader <= this.sessionEnabled[i + 1])
                {
                    // -> return class ...
                    return this.sessionEnabled[i + 2];
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Maps each covered glyph to its coverage index. CopyConfig answers -1 for any glyph not in
    /// the map, and callers use that value as the not-covered signal.
    /// </summary>
    internal class GroupHelper : OtfTable
    {
        private System.Collections.Generic.Dictionary<int, int> activeVariable;

        internal GroupHelper()
        {
            activeVariable = new System.Collections.Generic.Dictionary<int, int>();
        }

        /// <summary>
        /// Maps the first timerID entries of the array to their positions, so timerID must not
        /// exceed the array length. A value that appears twice keeps its later position.
        /// </summary>
        internal GroupHelper(int[] handlerHeader, int timerID)
            : this()
        {
            for (int i = 0; i < timerID; i++)
            {
                activeVariable[handlerHeader[i]] = i;
            }
        }

        /// <summary>
        /// The layout is format, count, then either count glyphs (format 1) or count triples
        /// (format 2). Any other format, or a count of 0, leaves mapList at 0, so nothing more is
        /// read and an empty map is returned.
        /// </summary>
        internal static GroupHelper ViewDrive(Stream handlerHeader)
        {
            bool timestampCache = true;
            GroupHelper cache = new GroupHelper();
            ushort openView = IncreaseCommand(handlerHeader, ref timestampCache);
            ushort valValue = IncreaseCommand(handlerHeader, ref timestampCache);
            int mapList = 0;
            switch (openView)
            {
                case 1:
                    mapList = valValue;
                    break;
                case 2:
                    mapList = valValue * 3;
                    break;
                default:
                    timestampCache = false;
                    break;
            }

            if (mapList != 0)
            {
                ushort[] alarmInstance = new ushort[mapList];
                AllocateMemory(handlerHeader, alarmInstance, ref timestampCache);
                switch (openView)
                {
                    case 1:
                        for (int i = 0; i < alarmInstance.Length; i++)
                        {
                            // In format 1 a glyph's index is its place in the list, so the list
                            // [3, 7, 9] maps 7 to 1.
                            cache.activeVariable[alarmInstance[i]] = i;
                        }
                        break;
                    case 2:
                        for (int i = 0; i < alarmInstance.Length; i += 3)
                        {
                            // Format 2 triples are first glyph, inclusive last glyph, and the
                            // index of the first glyph. The triple (10, 12, 5) maps 10, 11 and 12
                            // to 5, 6 and 7; a start above the last glyph adds nothing.
                            ushort start = alarmInstance[i];
                            int length = alarmInstance[i + 1];
                            int mapInstance = alarmInstance[i + 2];
                            for (int j = start; j <= length; j++)
                            {
                                // Assignment through the indexer means that a glyph listed again
                                // by a later entry takes the later index instead of throwing.
                                cache.activeVariable[j] = mapInstance++;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return cache;
        }

        /// <summary>
        /// Returns the stored index, or -1 for a glyph not in the map; every caller in this file
        /// tests for -1.
        /// </summary>
        internal int CopyConfig(int handlerHeader)
        {
            if (activeVariable.ContainsKey(handlerHeader))
            {
                return activeVariable[handlerHeader];
            }
            return -1;
        }

        internal bool OpenTeltanex(int handlerHeader)
        {
            return activeVariable.ContainsKey(handlerHeader);
        }

        /// <summary>
        /// Removes the glyph from the map so later lookups treat it as uncovered; removing an
        /// absent glyph changes nothing.
        /// </summary>
        internal void HidePage(int handlerHeader)
        {
            bool removed = activeVariable.Remove(handlerHeader);
        }
    }

    /// <summary>
    /// Replaces each covered glyph with a stored glyph sequence, chosen by the glyph's coverage
    /// index.
    /// </summary>
    internal class RegistryType : ControlOptions
    {
        /// <summary>
        /// childHandler holds the first word of the table and variableMap the offset of the
        /// coverage map from the table start; nextCaption holds one replacement sequence per
        /// coverage index.
        /// </summary>
        private ushort childHandler;
        private ushort variableMap;
        private GroupHelper generatorCache;
        private ushort[][] nextCaption;

        public RegistryType() { }

        internal ushort HideEmulator
        {
            get
            {
                return childHandler;
            }
            set
            {
                childHandler = value;
            }
        }

        internal ushort UpdateDevice
        {
            get
            {
                return variableMap;
            }
            set
            {
                variableMap = value;
            }
        }

        internal GroupHelper DeleteXmlFile
        {
            get
            {
                return generatorCache;
            }
            set
            {
                generatorCache = value;
            }
        }

        internal ushort[][] UnregisterBitmap
        {
            get
            {
                return nextCaption;
            }
            set
            {
                nextCaption = value;
            }
        }

        internal override bool OpenTeltanex(int handlerHeader)
        {
            return this.generatorCache.CopyConfig(handlerHeader) != -1;
        }

        /// <summary>
        /// The layout is format, coverage offset, sequence count, then one offset per sequence,
        /// with all offsets counted from the Position captured on entry. The coverage map is parsed
        /// only for a nonzero offset; otherwise generatorCache stays null.
        /// </summary>
        internal static RegistryType ViewDrive(Stream handlerHeader)
        {
            long searchManager = handlerHeader.Position;

            RegistryType registerSchema = new RegistryType();
            registerSchema.childHandler = IncreaseCommand(handlerHeader, ref registerSchema.isValid);
            registerSchema.variableMap = IncreaseCommand(handlerHeader, ref registerSchema.isValid);
            ushort openView = IncreaseCommand(handlerHeader, ref registerSchema.isValid);
            ushort[] defineProperty = new ushort[openView];
            AllocateMemory(handlerHeader, defineProperty, ref registerSchema.isValid);
            if (registerSchema.variableMap > 0)
            {
                long clearVariable = handlerHeader.Seek(searchManager + registerSchema.variableMap, System.IO.SeekOrigin.Begin);
                registerSchema.generatorCache = GroupHelper.ViewDrive(handlerHeader);
            }

            // -> prepare substitution groups ...
            registerSchema.nextCaption = new ushort[openView][];
            // Each sequence is reached by seeking from the table start rather than from the
            // current position, so sequences may be stored in any order. Each sequence holds a
            // count followed by that many glyphs.
            for (int i = 0; i < openView; i++)
            {
                long modeSeek = handlerHeader.Seek(searchManager + defineProperty[i], System.IO.SeekOrigin.Begin);

                // -> read substitution count ...
                ushort displayAttribute = IncreaseCommand(handlerHeader, ref registerSchema.isValid);
                registerSchema.nextCaption[i] = new ushort[displayAttribute];
                AllocateMemory(handlerHeader, registerSchema.nextCaption[i], ref registerSchema.isValid);
            }
            return registerSchema;
        }

        /// <summary>
        /// Builds a new array in which a glyph whose coverage index names an existing sequence is
        /// replaced by all of that sequence's glyphs, and any other glyph is copied. With glyph 20
        /// at index 0 and sequence 0 = [30, 31], input [5, 20, 6] becomes [5, 30, 31, 6]; an empty
        /// sequence drops the glyph. Without a coverage map, the input array itself is returned.
        /// </summary>
        internal override ushort[] CheckCondition(params ushort[] handlerHeader)
        {
            // The capacity is only a starting size; the list grows when sequences are longer than
            // one glyph.
            System.Collections.Generic.List<ushort> fillManager = new System.Collections.Generic.List<ushort>(handlerHeader.Length);
            if (this.generatorCache != null)
            {
                for (int i = 0; i < handlerHeader.Length; i++)
                {
                    int displayIndex = this.generatorCache.CopyConfig(handlerHeader[i]);
                    if (displayIndex >= 0 && displayIndex < this.nextCaption.Length)
                    {
                        fillManager.AddRange(this.nextCaption[displayIndex]);
                    }
                    else
                    {
                        fillManager.Add(handlerHeader[i]);
                    }
                }
                handlerHeader = fillManager.ToArray();
            }
            return handlerHeader;
        }

        public override string ToString()
        {
            return MemoryInfo.BatchBuildMethod(131576);
        }
    }

    /// <summary>
    /// Base for the three context-matching readers. childHandler holds the format number, and
    /// nextFilter holds the WindowFactory whose FindView.ToggleGroup entries the subclasses run as
    /// nested lookups by index, so a subclass's CheckCondition depends on ViewDrive having set it.
    /// </summary>
    internal class DeviceQueue : ControlOptions
    {
        protected ushort childHandler;
        private WindowFactory nextFilter;
        public DeviceQueue() { }

        internal ushort HideEmulator
        {
            get
            {
                return childHandler;
            }
            set
            {
                childHandler = value;
            }
        }

        protected WindowFactory ListTeltanex
        {
            get
            {
                return nextFilter;
            }
            set
            {
                nextFilter = value;
            }
        }

        /// <summary>
        /// Peeks at the format word, then seeks back its two bytes. The chosen reader then starts
        /// at the table start, records that Position as its own base for offsets, and takes the
        /// format itself as its first field. Unknown formats return null, as does a first read that
        /// leaves the flag false.
        /// </summary>
        internal static DeviceQueue ViewDrive(Stream handlerHeader, WindowFactory timerID)
        {
            long searchManager = handlerHeader.Position;
            DeviceQueue loadInstance = null;

            bool timestampCache = true;
            ushort toDataIterator = IncreaseCommand(handlerHeader, ref timestampCache);
            if (timestampCache)
            {
                //-> rewind ...
                long updateRender = handlerHeader.Seek(-2, System.IO.SeekOrigin.Current);
                switch (toDataIterator)
                {
                    case 1:
                        loadInstance = IconAttribute.RemoveBitmap(handlerHeader);
                        break;
                    case 2:
                        loadInstance = Assistant.GenerateOptions(handlerHeader);
                        break;
                    case 3:
                        loadInstance = ToolboxType.CopyToolbar(handlerHeader);
                        break;
                    default:
                        break;
                }
            }
            // Only a parsed table receives the factory; the format stored here is the same word
            // the reader already took.
            if (loadInstance != null)
            {
                // -> transfer substitution reader ...
                loadInstance.nextFilter = timerID;
                // -> transfer substitution type ...
                loadInstance.childHandler = toDataIterator;
            }
            return loadInstance;
        }

        /// <summary>
        /// The base form returns null rather than an array; only the three subclasses produce
        /// output.
        /// </summary>
        internal override ushort[] CheckCondition(params ushort[] handlerHeader)
        {
            return null;
        }

        public override string ToString()
        {
            return MemoryInfo.BatchBuildMethod(131609);
        }
    }

    /// <summary>
    /// Context form that keys rule sets by the coverage index of the current glyph and compares
    /// neighbouring glyphs by exact value.
    /// </summary>
    internal class IconAttribute : DeviceQueue
    {
        private GroupHelper generatorCache;
        /// <summary>
        /// Holds one array of rules per coverage index; an entry stays null when its offset is 0.
        /// </summary>
        private PageList[][] generatorList;
        internal IconAttribute() { }

        internal GroupHelper DeleteXmlFile
        {
            get
            {
                return generatorCache;
            }
        }

        internal PageList[][] CheckTreeNode
        {
            get
            {
                return generatorList;
            }
        }

        /// <summary>
        /// The layout is format, coverage offset, rule-set count and rule-set offsets, each counted
        /// from the table start. A rule set holds a count and rule offsets counted from the rule
        /// set itself, so a rule lives at base + set offset + rule offset. With base 100, set
        /// offset 40 and rule offset 6, the rule is read at 146.
        /// </summary>
        internal static IconAttribute RemoveBitmap(Stream handlerHeader)
        {
            long searchManager = handlerHeader.Position;

            IconAttribute handlerInstance = new IconAttribute();
            handlerInstance.childHandler = IncreaseCommand(handlerHeader, ref handlerInstance.isValid);
            ushort displaySchema = IncreaseCommand(handlerHeader, ref handlerInstance.isValid);
            ushort UpdateCommand = IncreaseCommand(handlerHeader, ref handlerInstance.isValid);
            ushort[] updateConfig = new ushort[UpdateCommand];
            AllocateMemory(handlerHeader, updateConfig, ref handlerInstance.isValid);
            if (displaySchema > 0)
            {
                long clearVariable = handlerHeader.Seek(searchManager + displaySchema, System.IO.SeekOrigin.Begin);
                handlerInstance.generatorCache = GroupHelper.ViewDrive(handlerHeader);
            }

            // -> prepare substitution links ...
            handlerInstance.generatorList = new PageList[UpdateCommand][];
            for (int i = 0; i < UpdateCommand; i++)
            {
                if (updateConfig[i] != 0)
                {
                    // -> seek offset for substitution sets ...
                    long modeSeek = handlerHeader.Seek(searchManager + updateConfig[i], System.IO.SeekOrigin.Begin);

                    // -> read substitution count ...
                    ushort attachSession = IncreaseCommand(handlerHeader, ref handlerInstance.isValid);
                    ushort[] renderRelative = new ushort[attachSession];
                    AllocateMemory(handlerHeader, renderRelative, ref handlerInstance.isValid);
                    handlerInstance.generatorList[i] = new PageList[attachSession];
                    // -> read substitution ...
                    for (int j = 0; j < attachSession; j++)
                    {
                        long attachToken = handlerHeader.Seek(searchManager + updateConfig[i] + renderRelative[j], System.IO.SeekOrigin.Begin);
                        handlerInstance.generatorList[i][j] = PageList.ViewDrive(handlerHeader);
                    }
                }
            }
            return handlerInstance;
        }

        /// <summary>
        /// For each position, a covered glyph with a rule set tries its rules in stored order, and
        /// the first full match wins. A rule matches when the glyphs after the current one equal
        /// CopyActivator, the glyphs before it (nearest first) equal DisableStore, and the glyphs
        /// after that run equal UnregisterMethod. Running off either end of the input leaves j
        /// short of the length, so the rule fails.
        /// </summary>
        internal override ushort[] CheckCondition(params ushort[] handlerHeader)
        {
            System.Collections.Generic.List<ushort> fillManager = new System.Collections.Generic.List<ushort>(handlerHeader.Length);
            for (int i = 0; i < handlerHeader.Length; i++)
            {
                bool loadFlags = false;
                // generatorCache must be set here, and RemoveBitmap sets it only for a nonzero
                // coverage offset.
                int mapToken = this.generatorCache.CopyConfig(handlerHeader[i]);

                if (mapToken != -1 && mapToken < this.generatorList.Length && this.generatorList[mapToken] != null)
                {
                    // -> loop through substitution ...
                    foreach (PageList saveXml in this.generatorList[mapToken])
                    {
                        int j = 0;
                        // The current glyph is the first input glyph and CopyActivator holds only
                        // the rest, so matching starts at i + 1.
                        int k = i + 1;
                        while (k < handlerHeader.Length && j < saveXml.CopyActivator.Length)
                        {
                            if (handlerHeader[k] != saveXml.CopyActivator[j])
                            {
                                break;
                            }
                            ++k;
                            ++j;
                        }
                        if (j == saveXml.CopyActivator.Length)
                        {
                            j = 0;
                            // DisableStore[0] is compared with the glyph just before i,
                            // DisableStore[1] with the one before that, and so on.
                            k = i - 1;
                            while (k >= 0 && j < saveXml.DisableStore.Length)
                            {
                                if (handlerHeader[k] != saveXml.DisableStore[j])
                                {
                                    break;
                                }
                                --k;
                                ++j;
                            }
                            if (j == saveXml.DisableStore.Length)
                            {
                                j = 0;
                                // The trailing glyphs start right after the input run; for i = 3
                                // and two further input glyphs, they start at 6.
                                k = i + saveXml.CopyActivator.Length + 1;
                                while (k < handlerHeader.Length && j < saveXml.UnregisterMethod.Length)
                                {
                                    if (handlerHeader[k] != saveXml.UnregisterMethod[j])
                                    {
                                        break;
                                    }
                                    ++k;
                                    ++j;
                                }
                                if (j == saveXml.UnregisterMethod.Length)
                                {
                                    // -> create substitution roster ...
                                    int[] defineProperty = saveXml.PrintPane;
                                    // The copy covers the current glyph plus the matched input
                                    // glyphs, which the forward check has already shown to exist.
                                    ushort[] sequenceGlyphs = new ushort[saveXml.CopyActivator.Length + 1];
                                    System.Array.Copy(handlerHeader, i, sequenceGlyphs, 0, sequenceGlyphs.Length);
                                    j = 0;
                                    // Works through (sequence index, lookup index) pairs. Each
                                    // pair replaces the glyph at that index with the result of
                                    // running that lookup on it. Glyphs without a pair are kept.
                                    while (j < defineProperty.Length)
                                    {
                                        int valValue = defineProperty[j];
                                        int renderValue = defineProperty[j + 1];
                                        // Index 0 is the current glyph and index n is the n-th
                                        // matched glyph after it; records with an out-of-range
                                        // index are skipped without effect. PrintPane is read as
                                        // count * 2 values, so j + 1 stays in bounds.
                                        if (valValue < 0 || valValue > saveXml.CopyActivator.Length)
                                        {
                                            j += 2;
                                            continue;
                                        }
                                        // Records apply in order, so a later record on the same
                                        // index sees the glyph that an earlier one produced. The
                                        // nested result is cast to ushort before it is stored.
                                        int reasonValue = sequenceGlyphs[valValue];

                                        // -> group lookup result ...
                                        reasonValue = (ushort)((object)ListTeltanex.FindView.ToggleGroup[renderValue] as ActionConverter).SortVector(reasonValue);
                                        sequenceGlyphs[valValue] = (ushort)reasonValue;
                                        j += 2;
                                    }
                                    // Only the input run is written; glyphs before it were emitted
                                    // by earlier iterations, and glyphs after it are still
                                    // examined by later ones.
                                    fillManager.AddRange(sequenceGlyphs);
                                    loadFlags = true;
                                    // Moves i to the last input glyph so the loop's increment
                                    // resumes just after the run: a run of three starting at i = 3
                                    // resumes at 6.
                                    i += saveXml.CopyActivator.Length;
                                    break;
                                }
                            }
                        }
                    }
                }

                // A glyph with no coverage, no rule set or no matching rule is copied unchanged.
                if (!loadFlags)
                {
                    fillManager.Add(handlerHeader[i]);
                }
            }
            return fillManager.ToArray();
        }

        internal override bool OpenTeltanex(int handlerHeader)
        {
            return generatorCache.OpenTeltanex(handlerHeader);
        }

        public override string ToString()
        {
            return MemoryInfo.BatchBuildMethod(131656);
        }
    }

    /// <summary>
    /// Context form that chooses rule sets and compares neighbouring glyphs by class, using
    /// coverage only as a gate on the current glyph.
    /// </summary>
    internal class Assistant : DeviceQueue
    {
        private GroupHelper generatorCache;
        /// <summary>
        /// There are three class maps: nodeCache classifies the current and input glyphs, lastName
        /// the glyphs before the match, and outputToken the glyphs after it. Each stays null when
        /// its offset is 0.
        /// </summary>
        private PluginContext lastName;
        private PluginContext nodeCache;
        private PluginContext outputToken;
        private ConfigScope[][] containerInstance;
        internal Assistant() { }

        internal GroupHelper DeleteXmlFile
        {
            get
            {
                return generatorCache;
            }
        }

        internal PluginContext SaveOutline
        {
            get
            {
                return lastName;
            }
        }

        internal PluginContext OpenGroup
        {
            get
            {
                return nodeCache;
            }
        }

        internal PluginContext LoadDockingPane
        {
            get
            {
                return outputToken;
            }
        }

        internal ConfigScope[][] AddContext
        {
            get
            {
                return containerInstance;
            }
        }

        /// <summary>
        /// The layout is format, coverage offset, offsets of the before, input and after class
        /// maps, rule-set count and rule-set offsets, all counted from the table start. Rules
        /// inside a set use the same two-level offsets as IconAttribute.
        /// </summary>
        internal static Assistant GenerateOptions(Stream handlerHeader)
        {
            long searchManager = handlerHeader.Position;

            Assistant bgArguments = new Assistant();
            bgArguments.childHandler = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort clearAttribute = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort dataProperty = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort handlerInit = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort updateView = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort handlerTimestamp = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
            ushort[] defineProperty = new ushort[handlerTimestamp];
            AllocateMemory(handlerHeader, defineProperty, ref bgArguments.isValid);

            if (clearAttribute > 0)
            {
                long clearVariable = handlerHeader.Seek(searchManager + clearAttribute, System.IO.SeekOrigin.Begin);
                bgArguments.generatorCache = GroupHelper.ViewDrive(handlerHeader);
            }
            if (dataProperty > 0)
            {
                long eventType = handlerHeader.Seek(searchManager + dataProperty, System.IO.SeekOrigin.Begin);
                bgArguments.lastName = PluginContext.ViewDrive(handlerHeader);
            }
            if (handlerInit > 0)
            {
                long tableManager = handlerHeader.Seek(searchManager + handlerInit, System.IO.SeekOrigin.Begin);
                bgArguments.nodeCache = PluginContext.ViewDrive(handlerHeader);
            }
            if (updateView > 0)
            {
                long labelFactory = handlerHeader.Seek(searchManager + updateView, System.IO.SeekOrigin.Begin);
                bgArguments.outputToken = PluginContext.ViewDrive(handlerHeader);
            }

            // -> prepare substitution links ...
            bgArguments.containerInstance = new ConfigScope[handlerTimestamp][];
            for (int i = 0; i < handlerTimestamp; i++)
            {
                if (defineProperty[i] != 0)
                {
                    // -> seek offset for substitution sets ...
                    long modeSeek = handlerHeader.Seek(searchManager + defineProperty[i], System.IO.SeekOrigin.Begin);

                    // -> read substitution count ...
                    ushort attachSession = IncreaseCommand(handlerHeader, ref bgArguments.isValid);
                    ushort[] renderRelative = new ushort[attachSession];
                    AllocateMemory(handlerHeader, renderRelative, ref bgArguments.isValid);
                    bgArguments.containerInstance[i] = new ConfigScope[attachSession];
                    // -> read substitution ...
                    for (int j = 0; j < attachSession; j++)
                    {
                        long attachToken = handlerHeader.Seek(searchManager + defineProperty[i] + renderRelative[j], System.IO.SeekOrigin.Begin);
                        bgArguments.containerInstance[i][j] = ConfigScope.ViewDrive(handlerHeader);
                    }
                }
            }
            return bgArguments;
        }

        internal override ushort[] CheckCondition(params ushort[] handlerHeader)
        {
            System.Collections.Generic.List<ushort> fillManager = new System.Collections.Generic.List<ushort>(handlerHeader.Length);
            for (int i = 0; i < handlerHeader.Length; i++)
            {
                bool loadFlags = false;
                int mapToken = this.generatorCache.CopyConfig(handlerHeader[i]);

                // The coverage index only decides whether to go on; the rule set comes from the
                // current glyph's input class. A covered glyph of class 2 tries
                // containerInstance[2].
                if (mapToken != -1)
                {
                    int reasonValue = this.nodeCache.BuildAction(handlerHeader[i]);
                    if (reasonValue != -1 && reasonValue < this.containerInstance.Length && this.containerInstance[reasonValue] != null)
                    {
                        // -> loop through substitution ...
                        foreach (ConfigScope configSchema in this.containerInstance[reasonValue])
                        {
                            int j = 0;
                            int k = i + 1;
                            while (k < handlerHeader.Length && j < configSchema.CopyActivator.Length)
                            {
                                // reasonValue is reused here, which does not disturb the foreach,
                                // because its rule array was fetched once when the loop began.
                                reasonValue = this.nodeCache.BuildAction(handlerHeader[k]);
                                if (reasonValue != configSchema.CopyActivator[j])
                                {
                                    break;
                                }
                                ++k;
                                ++j;

                            }
                            if (j == configSchema.CopyActivator.Length)
                            {
                                j = 0;
                                k = i - 1;
                                while (k >= 0 && j < configSchema.DisableStore.Length)
                                {
                                    // Glyphs before the match are classed with the before map, not
                                    // the input map.
                                    reasonValue = this.lastName.BuildAction(handlerHeader[k]);
                                    if (reasonValue != configSchema.DisableStore[j])
                                    {
                                        break;
                                    }
                                    --k;
                                    ++j;
                                }
                                if (j == configSchema.DisableStore.Length)
                                {
                                    j = 0;
                                    k = i + configSchema.CopyActivator.Length + 1;
                                    while (k < handlerHeader.Length && j < configSchema.UnregisterMethod.Length)
                                    {
                                        // Glyphs after the match are classed with the after map.
                                        reasonValue = this.outputToken.BuildAction(handlerHeader[k]);
                                        if (reasonValue != configSchema.UnregisterMethod[j])
                                        {
                                            break;
                                        }
                                        ++k;
                                        ++j;
                                    }
                                    if (j == configSchema.UnregisterMethod.Length)
                                    {
                                        // -> create substitution roster ...
                                        int[] defineProperty = configSchema.PrintPane;
                                        ushort[] sequenceGlyphs = new ushort[configSchema.CopyActivator.Length + 1];
                                        System.Array.Copy(handlerHeader, i, sequenceGlyphs, 0, sequenceGlyphs.Length);
                                        j = 0;
                                        while (j < defineProperty.Length)
                                        {
                                            int valValue = defineProperty[j];
                                            int renderValue = defineProperty[j + 1];
                                            if (valValue < 0 || valValue > configSchema.CopyActivator.Length)
                                            {
                                                j += 2;
                                                continue;
                                            }
                                            // As in format 1, index 0 is the covered glyph and a
                                            // nonzero index the matched glyph at that position.
                                            int dataType = sequenceGlyphs[valValue];
                                            dataType = (ushort)((object)this.ListTeltanex.FindView.ToggleGroup[renderValue] as ActionConverter).SortVector(dataType);
                                            sequenceGlyphs[valValue] = (ushort)dataType;
                                            j += 2;
                                        }
                                        fillManager.AddRange(sequenceGlyphs);
                                        loadFlags = true;
                                        // As in format 1, the loop resumes just after the matched
                                        // input glyphs.
                                        i += configSchema.CopyActivator.Length;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (!loadFlags)
                {
                    fillManager.Add(handlerHeader[i]);
                }
            }
            return fillManager.ToArray();
        }

        internal override bool OpenTeltanex(int handlerHeader)
        {
            return generatorCache.OpenTeltanex(handlerHeader);
        }

        public override string ToString()
        {
            return MemoryInfo.BatchBuildMethod(131725);
        }
    }

    /// <summary>
    /// Context form in which each position of the pattern has its own coverage map instead of a
    /// fixed glyph or class.
    /// </summary>
    internal class ToolboxType : DeviceQueue
    {
        /// <summary>
        /// firstLine holds maps for the glyphs before the match, nearest first; nodeInitialized
        /// holds maps for the input glyphs, starting with the current one; containerHeader holds
        /// maps for the glyphs after the match; valuesCollection holds the (index, lookup) pairs.
        /// </summary>
        private GroupHelper[] firstLine;
        private GroupHelper[] nodeInitialized;
        private GroupHelper[] containerHeader;
        private int[] valuesCollection;
        internal ToolboxType() { }

        internal GroupHelper[] LoadResource
        {
            get
            {
                return firstLine;
            }
        }

        internal GroupHelper[] CleanResource
        {
            get
            {
                return nodeInitialized;
            }
        }

        internal GroupHelper[] AttachDomain
        {
            get
            {
                return containerHeader;
            }
        }

        internal int[] PrintPane
        {
            get
            {
                return valuesCollection;
            }
        }

        /// <summary>
        /// The layout is format, then a count and offsets for the before maps, for the input maps
        /// and for the after maps, then a record count and its pairs. All counts and offsets come
        /// first; the maps are parsed afterwards by seeking to table start plus offset, and a zero
        /// offset leaves a null slot.
        /// </summary>
        internal static ToolboxType CopyToolbar(Stream handlerHeader)
        {
            long searchManager = handlerHeader.Position;

            ToolboxType toolboxClose = new ToolboxType();
            toolboxClose.childHandler = IncreaseCommand(handlerHeader, ref toolboxClose.isValid);
            ushort convertRender = IncreaseCommand(handlerHeader, ref toolboxClose.isValid);
            ushort[] defineProperty = new ushort[convertRender];
            AllocateMemory(handlerHeader, defineProperty, ref toolboxClose.isValid);
            toolboxClose.firstLine = new GroupHelper[convertRender];
            ushort convertToken = IncreaseCommand(handlerHeader, ref toolboxClose.isValid);
            ushort[] convertInit = new ushort[convertToken];
            AllocateMemory(handlerHeader, convertInit, ref toolboxClose.isValid);
            toolboxClose.nodeInitialized = new GroupHelper[convertToken];
            ushort convertTimestamp = IncreaseCommand(handlerHeader, ref toolboxClose.isValid);
            ushort[] convertView = new ushort[convertTimestamp];
            AllocateMemory(handlerHeader, convertView, ref toolboxClose.isValid);
            toolboxClose.containerHeader = new GroupHelper[convertTimestamp];
            ushort convertHandler = IncreaseCommand(handlerHeader, ref toolboxClose.isValid);
            // Each record is an index and a lookup number, so a count of 3 reads six values.
            toolboxClose.valuesCollection = new int[convertHandler * 2];
            ExitBookmark(handlerHeader, toolboxClose.valuesCollection, ref toolboxClose.isValid);

            for (int i = 0; i < convertRender; i++)
            {
                if (defineProperty[i] > 0)
                {
                    long tableManager = handlerHeader.Seek(searchManager + defineProperty[i], System.IO.SeekOrigin.Begin);
                    toolboxClose.firstLine[i] = GroupHelper.ViewDrive(handlerHeader);
                }
            }
            for (int i = 0; i < convertToken; i++)
            {
                if (convertInit[i] > 0)
                {
                    long eventType = handlerHeader.Seek(searchManager + convertInit[i], System.IO.SeekOrigin.Begin);
                    toolboxClose.nodeInitialized[i] = GroupHelper.ViewDrive(handlerHeader);
                }
            }
            for (int i = 0; i < convertTimestamp; i++)
            {
                if (convertView[i] > 0)
                {
                    long removeSeek = handlerHeader.Seek(searchManager + convertView[i], System.IO.SeekOrigin.Begin);
                    toolboxClose.containerHeader[i] = GroupHelper.ViewDrive(handlerHeader);
                }
            }
            return toolboxClose;
        }

        /// <summary>
        /// A position matches when, for every n, the glyph at i + n is covered by input map n, the
        /// glyph at i - 1 - n by before map n, and the glyph at i + input count + n by after map n.
        /// With input maps [A, B] and before map [C], position 4 matches when glyph 4 is in A,
        /// glyph 5 is in B and glyph 3 is in C.
        /// </summary>
        internal override ushort[] CheckCondition(params ushort[] handlerHeader)
        {
            System.Collections.Generic.List<ushort> fillManager = new System.Collections.Generic.List<ushort>(handlerHeader.Length);
            for (int i = 0; i < handlerHeader.Length; i++)
            {
                bool loadFlags = false;
                int valValue = 0;
                int renderValue = i;
                // Stopping at the array end leaves valValue below the map count, so a pattern
                // longer than the remaining input never matches.
                while (renderValue < handlerHeader.Length && valValue < this.nodeInitialized.Length)
                {
                    if (this.nodeInitialized[valValue].CopyConfig(handlerHeader[renderValue]) == -1)
                    {
                        break;
                    }
                    ++valValue;
                    ++renderValue;
                }
                if (valValue == this.nodeInitialized.Length)
                {
                    valValue = 0;
                    renderValue = i - 1;
                    while (renderValue >= 0 && valValue < this.firstLine.Length)
                    {
                        if (this.firstLine[valValue].CopyConfig(handlerHeader[renderValue]) == -1)
                        {
                            break;
                        }
                        ++valValue;
                        --renderValue;
                    }
                    if (valValue == this.firstLine.Length)
                    {
                        valValue = 0;
                        // Unlike format 1, the input maps include the current glyph, so the after
                        // glyphs begin at i plus the full input count.
                        renderValue = i + this.nodeInitialized.Length;
                        while (renderValue < handlerHeader.Length && valValue < this.containerHeader.Length)
                        {
                            if (this.containerHeader[valValue].CopyConfig(handlerHeader[renderValue]) == -1)
                            {
                                break;
                            }
                            ++valValue;
                            ++renderValue;
                        }
                        if (valValue == this.containerHeader.Length)
                        {
                            valValue = 0;
                            while (valValue < this.valuesCollection.Length)
                            {
                                // Only the low 16 bits of each stored value are used. A record (1,
                                // 3) passes the glyph at i + 1 through lookup 3.
                                int dataType = this.valuesCollection[valValue] & 65535;
                                int valInfo = this.valuesCollection[valValue + 1] & 65535;
                                // Records that point past the end of the input are skipped.
                                if (i + dataType >= handlerHeader.Length)
                                {
                                    valValue += 2;
                                    continue;
                                }
                                int valAction = handlerHeader[i + dataType];
                                valAction = (ushort)((object)this.ListTeltanex.FindView.ToggleGroup[valInfo] as ActionConverter).SortVector(valAction);
                                fillManager.Add((ushort)valAction);
                                valValue += 2;
                            }
                            loadFlags = true;
                            // Leaves i on the last input glyph so the loop's increment resumes
                            // after the run; with two input maps, a match at i = 4 resumes at 6.
                            i = i + this.nodeInitialized.Length - 1;
                        }
                    }
                }
                if (!loadFlags)
                {
                    fillManager.Add(handlerHeader[i]);
                }
            }
            return fillManager.ToArray();
        }

        internal override bool OpenTeltanex(int handlerHeader)
        {
            // Coverage of the pattern is judged by the first input map alone, which must exist.
            return nodeInitialized[0].OpenTeltanex(handlerHeader);
        }

        public override string ToString()
        {
            return MemoryInfo.BatchBuildMethod(131794);
        }
    }

    /// <summary>
    /// One rule, holding the glyphs before the match, the input glyphs after the current one, the
    /// glyphs after the match, and the (index, lookup) pairs to apply.
    /// </summary>
    internal class PageList : OtfTable
    {
        private int[] queryHandle;
        private ushort nextNode;
        private int[] categoryCache;
        private int[] currentValues;
        private int[] valuesCollection;

        public PageList() { }

        internal int[] DisableStore
        {
            get
            {
                return queryHandle;
            }
        }

        internal int[] CopyActivator
        {
            get
            {
                return categoryCache;
            }
        }

        internal int[] UnregisterMethod
        {
            get
            {
                return currentValues;
            }
        }

        internal int[] PrintPane
        {
            get
            {
                return valuesCollection;
            }
        }

        /// <summary>
        /// The layout is before count and glyphs, input count and input glyphs, after count and
        /// glyphs, then record count and record pairs, all read back to back with no offsets.
        /// </summary>
        internal static PageList ViewDrive(Stream handlerHeader)
        {
            PageList shData = new PageList();
            ushort openView = IncreaseCommand(handlerHeader, ref shData.isValid);
            shData.queryHandle = new int[openView];
            AllocateMemory(handlerHeader, shData.queryHandle, ref shData.isValid);
            shData.nextNode = IncreaseCommand(handlerHeader, ref shData.isValid);
            // The input count includes the current glyph, which is not stored, so nextNode = 3
            // reads two glyphs. The guard keeps a count of 0 from giving a negative size.
            shData.categoryCache = new int[shData.nextNode > 0 ? shData.nextNode - 1 : 0];
            AllocateMemory(handlerHeader, shData.categoryCache, ref shData.isValid);
            ushort attachSession = IncreaseCommand(handlerHeader, ref shData.isValid);
            shData.currentValues = new int[attachSession];
            AllocateMemory(handlerHeader, shData.currentValues, ref shData.isValid);
            ushort valColumn = IncreaseCommand(handlerHeader, ref shData.isValid);
            // Record pairs take two values each, so PrintPane always has even length.
            shData.valuesCollection = new int[valColumn * 2];
            AllocateMemory(handlerHeader, shData.valuesCollection, ref shData.isValid);
            return shData;
        }
    }
}
