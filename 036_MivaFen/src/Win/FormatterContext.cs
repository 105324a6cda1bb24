/*
 * Builds and applies glyph substitution for an OpenType font from seven feature tags, and
 * separately marks glyphs in a run. ViewSettings reads a DiskFactory from the layout. When its
 * substitution flag is on, it uses the cached SymbolFactory or builds one with ReplaceEmulator,
 * then runs DisconnectClient over the glyphs. Building looks up each tag's feature index in the
 * layout. It makes one-to-one lookups for the first four tags from a per-form code point table,
 * and ligature lookups for the last three from WindowService's static tables, then compiles each
 * with a Disk. CommandType, when the marking flag is on, sets a value of 8 or 9 on qualifying
 * glyphs and sets a flag bit on the run.
 */
namespace MivaFen.Win // 命名空间，用于组织代码
{
    // ToolbarEditor 类
    internal class ToolbarEditor
    {
        /// <summary>
        /// Plain integer constants; nothing here reads them. The WindowService.reasonSet,
        /// wrapperSet and queryID used by SymbolFactory are WindowService's static tables, not
        /// these values.
        /// </summary>
        internal const int reasonSet = 0; // 常量定义
        internal const int wrapperSet = 1; // 常量定义
        internal const int queryID = 2; // 常量定义
        internal const int containerHeader = 3; // 常量定义
        internal const int valuesSet = 4; // 常量定义
        internal const int dataPosition = 5; // 常量定义
        internal const int messageMap = 6; // 常量定义
        internal const int colorToken = 7; // 常量定义
        internal const int nodeSet = 7; // 常量定义
        internal const int variableLength = 8; // 常量定义
        internal const int keywordsSet = 9; // 常量定义

        public ToolbarEditor() // 构造函数
        {
        }
    }

    // SymbolFactory 类
    internal class SymbolFactory
    {
        /// <summary>
        /// Number of leading slots filled in the three parallel arrays below; slots at and past
        /// this count are not valid lookups.
        /// </summary>
        private int lookupCount;
        /// <summary>
        /// Per slot, the feature index the layout returned for the tag that produced the lookup in
        /// the same slot of lookups and compiledLookups.
        /// </summary>
        private int[] lookupIndices;
        private ActivityQueue[] lookups;
        private Emulator[] compiledLookups;

        // 构造函数
        internal SymbolFactory() {
            this.lookupCount = 0;
            // All three arrays are sized to featureTags.Length (7), so every tag could take a
            // slot. featureTags is static, so it is initialized before this constructor runs.
            this.lookupIndices = new int[featureTags.Length];
            this.lookups = new ActivityQueue[featureTags.Length];
            this.compiledLookups = new Emulator[featureTags.Length];
        }

        // 静态只读字段，初始化
        private static uint[] featureTags = new uint[] { 
            XmlFileConverter.InsertOutline(105, 110, 105, 116), // 'init'
            XmlFileConverter.InsertOutline(109, 101, 100, 105), // 'medi'
            XmlFileConverter.InsertOutline(102, 105, 110, 97), // 'fina'
            XmlFileConverter.InsertOutline(105, 115, 111, 108), // 'isol'
            XmlFileConverter.InsertOutline(114, 108, 105, 103), // 'rlig'
            XmlFileConverter.InsertOutline(114, 108, 105, 103), // 'rlig'
            XmlFileConverter.InsertOutline(114, 108, 105, 103) // 'rlig'
        };

        // 属性
        internal int InsertOutline {
            // Setting the count does not clear or resize the arrays; it only changes how many
            // slots callers treat as filled.
            get { return this.lookupCount; }
            set { this.lookupCount = value; }
        }

        internal int[] IncreaseStream {
            get { return this.lookupIndices; }
        }

        internal ActivityQueue[] ProcessResource {
            get { return this.lookups; }
        }

        internal Emulator[] DetachPane {
            get { return this.compiledLookups; }
        }

        // 静态方法
        internal static SymbolFactory ReplaceEmulator(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font) {
            // Builds with ReplaceMenuItem first and tries PublishDatabase only if that found
            // nothing; null means neither produced a lookup.
            SymbolFactory instance = new SymbolFactory();

            if (instance.ReplaceMenuItem(layout, font)) {
                return instance;
            }

            if (instance.PublishDatabase(layout, font)) {
                return instance;
            }

            return null;
        }

        // 实例方法
        private bool ReplaceMenuItem(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font) {
            // One Disk, built from the font's DeleteMenu, compiles every lookup made in this pass.
            Disk disk = new Disk(font.DeleteMenu);
            int count = 0;
            // Slots are compacted by count rather than indexed by tag. For example, if only tags 0
            // and 4 are present, slots 0 and 1 are filled and count ends at 2.
            for (int index = 0; index < featureTags.Length; index++) {
                // A result of 0 is treated as the feature being absent. The slot at count is then
                // left unused and gets overwritten by the next tag.
                this.lookupIndices[count] = layout.ProcessDockingPane.ShowStore((PaneSerializer)(int)featureTags[index]);
                if (this.lookupIndices[count] != 0) {
                    this.lookups[count] = this.SaveTreeNode(layout, font, index);
                    if (this.lookups[count] != null) {
                        this.compiledLookups[count] = disk.SearchQueue(this.lookups[count]);
                        count++;
                    }
                }
            }
            // Stored so callers and the InsertOutline property know how many slots are valid.
            this.lookupCount = count;

            return count > 0;
        }

        private bool PublishDatabase(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font) {
            return false;
        }

        private ActivityQueue SaveTreeNode(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font, int featureIndex) {
            // Tags 0 to 3 pass their own index as the form column of the code point table;
            // featureIndex 2, for example, reads column 2.
            if (featureIndex < 4) {
                return this.ShowStore(layout, font, featureIndex);
            }

            // Tags 4, 5 and 6 carry the same tag value in featureTags; what tells them apart is
            // which WindowService table each builds its ligatures from.
            switch (featureIndex) {
                case 4:
                    return this.DisconnectView(layout, font, WindowService.queryID, 8);
                case 5:
                    return this.DisconnectView(layout, font, WindowService.reasonSet, 8);
                case 6:
                    return this.DisconnectView(layout, font, WindowService.wrapperSet, 0);
                default:
                    return null;
            }
        }

        private ActivityQueue ShowStore(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font, int formIndex) {
            // 179 equals 1748 minus 1569, one slot for each code point the loop visits, so the
            // arrays can never overflow.
            int[] sourceIndices = new int[179];
            int[] targetIndices = new int[179];
            int count = 0;

            for (int i = 1569; i < 1748; i++) {
                // Row is the code point's offset from 1569 and column is the form; for example, i
                // = 1570 with formIndex 3 reads row 1, column 3.
                int codePoint = TreeNodeLayout.queryID[i - 1569][formIndex];

                // AddAction returning -1 is treated as the font having no glyph for that code
                // point.
                int sourceIndex = font.AddAction(i, null);
                int targetIndex = font.AddAction(codePoint, null);

                // A pair is kept only if the form exists, both glyphs exist, the glyphs differ (so
                // the mapping changes something), and both fit in 16 bits.
                if (codePoint != 0 && sourceIndex != -1 && targetIndex != -1 && sourceIndex != targetIndex && sourceIndex <= 65535 && targetIndex <= 65535) {
                    sourceIndices[count] = sourceIndex;
                    targetIndices[count] = targetIndex;
                    count++;
                }
            }

            // No usable pair means no lookup for this form, so ReplaceMenuItem leaves the slot
            // unfilled.
            if (count == 0) {
                return null;
            }

            PaneQueue singleOrDefault = new PaneQueue();
            singleOrDefault.CheckDisk = 2;
            // The coverage receives only the first count entries of the 179-slot array.
            singleOrDefault.TestEditor = new StreamProvider(sourceIndices, count);
            // The target array keeps all 179 slots. Entries at and past count stay 0, and only the
            // first count line up with the coverage entries.
            singleOrDefault.CloseTeltanex = targetIndices;

            ActivityQueue affected = new ActivityQueue {
                DeployMenuItem = 1,
                OpenActivity = new ComponentResolver[1]
            };

            // A lookup holding exactly one subtable, the table built above.
            affected.OpenActivity[0] = singleOrDefault;
            return affected;
        }

        /// <summary>
        /// Builds one ligature lookup from a WindowService table. First it keeps the entries whose
        /// first character has a glyph, then for each one it collects the ligatures whose result
        /// and components all have glyphs.
        /// </summary>
        private ActivityQueue DisconnectView(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font, WindowService.ProcessHelper[] ligatures, int flags) {
            int[] sourceIndices = new int[ligatures.Length];
            int[] targetOffsets = new int[ligatures.Length];
            int count = 0;
            // A single scratch buffer sized from the first entry's first ligature is reused for
            // every ligature, so no later component list may be longer. Here, reasonSet and
            // wrapperSet use 1 component and queryID uses 2.
            int[] array = new int[ligatures[0].CloneStore[0].SortTeltanex.Length];
            int index = 0;

            for (int i = 0; i < sourceIndices.Length; i++) {
                int codePoint = ligatures[i].SortTeltanex;
                int sourceIndex = font.AddAction(codePoint, null);

                if (sourceIndex != -1) {
                    sourceIndices[count] = sourceIndex;
                    // Remembers each kept glyph's position in the table so the second pass can
                    // find its entry. For example, if entry 1 has no glyph, count 1 maps to table
                    // position 2.
                    targetOffsets[count] = i;
                    count++;
                }
            }

            ViewTree viewTree = new ViewTree();
            viewTree.TestEditor = new StreamProvider(sourceIndices, count);
            System.Collections.Generic.List<AssistantType[]> list = new System.Collections.Generic.List<AssistantType[]>();

            // Walks the kept first glyphs in coverage order, building one array of ligatures per
            // glyph.
            for (int i = 0; i < count; i++) {
                WindowService.ProcessHelper registerView = ligatures[targetOffsets[i]];
                System.Collections.Generic.List<AssistantType> list2 = new System.Collections.Generic.List<AssistantType>();

                for (int j = 0; j < registerView.CloneStore.Length; j++) {
                    AssistantType connectModel = new AssistantType();
                    int codePoint = registerView.CloneStore[j].CloneStore;
                    int sourceIndex = font.AddAction(codePoint, null);

                    if (sourceIndex != -1) {
                        connectModel.CopyTextFile = sourceIndex;
                        int length = registerView.CloneStore[j].SortTeltanex.Length;
                        bool flag = true;
                        // Restarted for each ligature so the scratch buffer is refilled from its
                        // start.
                        index = 0;
                        for (int k = 0; k < length; k++) {
                            int codePoint2 = registerView.CloneStore[j].SortTeltanex[k];
                            int sourceIndex2 = font.AddAction(codePoint2, null);

                            // A zero component or one without a glyph drops the whole ligature
                            // rather than keeping a shorter sequence.
                            if (codePoint2 == 0 || sourceIndex2 == -1) {
                                flag = false;
                                break;
                            }

                            array[index++] = sourceIndex2;
                        }

                        if (flag) {
                            connectModel.UpdateDialog = new int[index];
                            // Copied out because the scratch buffer is overwritten by the next
                            // ligature.
                            System.Array.Copy(array, 0, connectModel.UpdateDialog, 0, index);
                            list2.Add(connectModel);
                        }
                    }
                }

                // When no ligature survives for this first glyph, its glyph is passed to the
                // coverage's FindPackage and no array is added to the list.
                if (list2.Count == 0) {
                    viewTree.TestEditor.FindPackage(sourceIndices[i]);
                } else {
                    list.Add(list2.ToArray());
                }
            }

            // Every first glyph lost all its ligatures, so there is no lookup for this tag.
            if (list.Count == 0) {
                return null;
            }

            // The ligature arrays are stored in the order their first glyphs were processed.
            viewTree.CopyAddin = list.ToArray();
            ActivityQueue singleOrDefault = new ActivityQueue {
                DeployMenuItem = 4,
                OpenActivity = new ComponentResolver[1]
            };

            singleOrDefault.OpenActivity[0] = viewTree;
            return singleOrDefault;
        }

        /// <summary>
        /// Applies each built lookup to the glyph run in slot order, through one ActivityStack
        /// created over the font and glyphs.
        /// </summary>
        internal void DisconnectClient(MivaFen.Graphics.Fonts.Otf.OtfFont font, PluginStack glyphs) {
            Disk disk = new Disk(font.DeleteMenu);
            ActivityStack process = new ActivityStack(0, font, glyphs, null);

            // Walks the whole array rather than lookupCount. A slot only advances after a non-null
            // lookup, so slots past the count hold null and the check skips them.
            for (int index = 0; index < lookups.Length; index++) {
                if (lookups[index] != null) {
                    // The feature index is attached to the process before the compiled lookup is
                    // applied through ListFile.
                    process.AttachPage(this.lookupIndices[index], true);
                    if (compiledLookups[index] != null) {
                        WindowTree.ListFile(process, disk, compiledLookups[index]);
                    }
                }
            }
        }
    }

    // ViewSettings 类
    internal class ViewSettings : ImageResolver
    {
        public ViewSettings() // 构造函数
        {
        }

        /// <summary>
        /// Returns false without touching the glyphs when substitution is off or no SymbolFactory
        /// can be built; otherwise applies it and returns true.
        /// </summary>
        public bool SortTeltanex(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font, PluginStack glyphs) {
            DiskFactory process = (DiskFactory)layout.AddVector;

            // The substitution flag on the layout's DiskFactory gates this whole pass.
            if (!process.InsertOutline) {
                return false;
            }

            bool flag = true;
            SymbolFactory substituteFont = null;

            // The flag is cleared at the start of the body, so the body runs once.
            while (flag) {
                flag = false;
                substituteFont = process.IncreaseStream;
                if (substituteFont == null) {
                    // A SymbolFactory built here is not stored on the DiskFactory, whose
                    // IncreaseStream has no setter. It serves this call only and is rebuilt on
                    // each call while the cache stays empty.
                    substituteFont = SymbolFactory.ReplaceEmulator(layout, font);
                    if (substituteFont == null) {
                        return false;
                    }
                }
            }

            // Runs every lookup the factory holds against this glyph run.
            substituteFont.DisconnectClient(font, glyphs);
            return true;
        }
    }

    // TemplateScope 类
    internal class TemplateScope // 常量定义类
    {
        /// <summary>
        /// Plain integer constants; nothing here reads them.
        /// </summary>
        internal const int reasonSet = 0; // 常量定义
        internal const int wrapperSet = 1; // 常量定义
        internal const int queryID = 2; // 常量定义
        internal const int containerHeader = 3; // 常量定义
        internal const int valuesSet = 3; // 常量定义
        internal const int dataPosition = 4; // 常量定义
        internal const int messageMap = 5; // 常量定义
        internal const int colorToken = 6; // 常量定义
        internal const int nodeSet = 7; // 常量定义
        internal const int variableLength = 8; // 常量定义

        public TemplateScope() // 构造函数
        {
        }
    }

    // WindowService 类
    internal class WindowService
    {
        // 构造函数
        public WindowService() {
        }

        // 静态字段
        internal static WindowService.ProcessHelper[] reasonSet = new WindowService.ProcessHelper[]
        {
            new WindowService.ProcessHelper(65169, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65250
                }, 64520),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64671),
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64668),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64669),
                new WindowService.RegistryEditor(new int[]
                {
                    65192
                }, 64670)
            }),
            new WindowService.ProcessHelper(65170, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65198
                }, 64618),
                new WindowService.RegistryEditor(new int[]
                {
                    65254
                }, 64621),
                new WindowService.RegistryEditor(new int[]
                {
                    65266
                }, 64623)
            }),
            new WindowService.ProcessHelper(65175, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65250
                }, 64526),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64676),
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64673),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64674),
                new WindowService.RegistryEditor(new int[]
                {
                    65192
                }, 64675)
            }),
            new WindowService.ProcessHelper(65176, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65198
                }, 64624),
                new WindowService.RegistryEditor(new int[]
                {
                    65254
                }, 64627),
                new WindowService.RegistryEditor(new int[]
                {
                    65266
                }, 64629)
            }),
            new WindowService.ProcessHelper(65179, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65250
                }, 64530)
            }),
            new WindowService.ProcessHelper(65183, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64680)
            }),
            new WindowService.ProcessHelper(65187, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64682)
            }),
            new WindowService.ProcessHelper(65191, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64684)
            }),
            new WindowService.ProcessHelper(65203, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64688)
            }),
            new WindowService.ProcessHelper(65207, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64816)
            }),
            new WindowService.ProcessHelper(65235, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65266
                }, 64562)
            }),
            new WindowService.ProcessHelper(65247, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65182
                }, 64575),
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64713),
                new WindowService.RegistryEditor(new int[]
                {
                    65186
                }, 64576),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64714),
                new WindowService.RegistryEditor(new int[]
                {
                    65190
                }, 64577),
                new WindowService.RegistryEditor(new int[]
                {
                    65192
                }, 64715),
                new WindowService.RegistryEditor(new int[]
                {
                    65250
                }, 64578),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64716),
                new WindowService.RegistryEditor(new int[]
                {
                    65266
                }, 64580),
                new WindowService.RegistryEditor(new int[]
                {
                    65260
                }, 64717),
                new WindowService.RegistryEditor(new int[]
                {
                    65154
                }, 65269),
                new WindowService.RegistryEditor(new int[]
                {
                    65156
                }, 65271),
                new WindowService.RegistryEditor(new int[]
                {
                    65160
                }, 65273),
                new WindowService.RegistryEditor(new int[]
                {
                    65166
                }, 65275)
            }),
            new WindowService.ProcessHelper(65248, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65264
                }, 64646),
                new WindowService.RegistryEditor(new int[]
                {
                    65154
                }, 65270),
                new WindowService.RegistryEditor(new int[]
                {
                    65156
                }, 65272),
                new WindowService.RegistryEditor(new int[]
                {
                    65160
                }, 65274),
                new WindowService.RegistryEditor(new int[]
                {
                    65166
                }, 65276)
            }),
            new WindowService.ProcessHelper(65251, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64718),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64719),
                new WindowService.RegistryEditor(new int[]
                {
                    65192
                }, 64720),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64721)
            }),
            new WindowService.ProcessHelper(65255, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65250
                }, 64590),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64725),
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64722),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64723)
            }),
            new WindowService.ProcessHelper(65256, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65266
                }, 64655)
            }),
            new WindowService.ProcessHelper(65267, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65184
                }, 64730),
                new WindowService.RegistryEditor(new int[]
                {
                    65188
                }, 64731),
                new WindowService.RegistryEditor(new int[]
                {
                    65192
                }, 64732),
                new WindowService.RegistryEditor(new int[]
                {
                    65252
                }, 64733)
            }),
            new WindowService.ProcessHelper(65268, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65198
                }, 64657),
                new WindowService.RegistryEditor(new int[]
                {
                    65254
                }, 64660)
            })
        };

        // 静态字段
        internal static WindowService.ProcessHelper[] wrapperSet = new WindowService.ProcessHelper[]
        {
            new WindowService.ProcessHelper(1617, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    1612
                }, 64606),
                new WindowService.RegistryEditor(new int[]
                {
                    1614
                }, 64608),
                new WindowService.RegistryEditor(new int[]
                {
                    1615
                }, 64609),
                new WindowService.RegistryEditor(new int[]
                {
                    1616
                }, 64610),
                new WindowService.RegistryEditor(new int[]
                {
                    1611
                }, 62190)
            })
        };

        // 静态字段
        internal static WindowService.ProcessHelper[] queryID = new WindowService.ProcessHelper[]
        {
            new WindowService.ProcessHelper(65247, new WindowService.RegistryEditor[]
            {
                new WindowService.RegistryEditor(new int[]
                {
                    65252,
                    65188
                }, 64904),
                new WindowService.RegistryEditor(new int[]
                {
                    65248,
                    65258
                }, 61953),
                new WindowService.RegistryEditor(new int[]
                {
                    65252,
                    65184
                }, 61969)
            })
        };

        // 嵌套类 RegistryEditor
        internal class RegistryEditor
        {
            /// <summary>
            /// Code points that must follow the entry's first character, in order, for this
            /// ligature to apply.
            /// </summary>
            private int[] components;
            /// <summary>
            /// Code point of the single character that replaces the whole sequence.
            /// </summary>
            private int ligature;

            internal RegistryEditor(int[] components, int ligature) {
                this.components = components;
                this.ligature = ligature;
            }

            /// <summary>
            /// This name returns the component list here but the first character on ProcessHelper,
            /// so check the declaring type when reading DisconnectView.
            /// </summary>
            internal int[] SortTeltanex {
                get {
                    return this.components;
                }
            }

            /// <summary>
            /// Returns the ligature code point; on ProcessHelper the same name returns the ligature
            /// list.
            /// </summary>
            internal int CloneStore {
                get {
                    return this.ligature;
                }
            }
        }

        // 嵌套类 ProcessHelper
        internal class ProcessHelper
        {
            /// <summary>
            /// Code point that starts every ligature in this entry; DisconnectView puts its glyph
            /// in the coverage.
            /// </summary>
            private int firstCharacter;
            /// <summary>
            /// Candidate ligatures for this first character. DisconnectView keeps only those whose
            /// result and components all map to glyphs.
            /// </summary>
            private WindowService.RegistryEditor[] ligatures;

            internal ProcessHelper(int firstCharacter, WindowService.RegistryEditor[] ligatures) {
                this.firstCharacter = firstCharacter;
                this.ligatures = ligatures;
            }

            internal int SortTeltanex {
                get {
                    return this.firstCharacter;
                }
            }

            internal WindowService.RegistryEditor[] CloneStore {
                get {
                    return this.ligatures;
                }
            }
        }
    }

    // CommandType 类
    internal class CommandType : ImageResolver
    {
        public CommandType() // 构造函数
        {
        }

        /// <summary>
        /// Marks glyphs for which DeployReference is true and sets a flag bit on the run. It
        /// returns false even after marking anything.
        /// </summary>
        public bool SortTeltanex(NodeLoader layout, MivaFen.Graphics.Fonts.Otf.OtfFont font, PluginStack glyphs) {
            DiskFactory instance = (DiskFactory)layout.AddVector;

            // The marking flag on the layout's DiskFactory gates the pass.
            if (!instance.SearchQueue) {
                return false;
            }

            // Only the first GeneratePackage entries of DeleteMenu are visited, so the array may
            // be longer than the active count.
            int assignedCharCount = glyphs.GeneratePackage;
            ResourceFactory[] assignedChars = glyphs.DeleteMenu;

            for (int index = 0; index < assignedCharCount; index++) {
                if (assignedChars[index].DeployReference()) {
                    int num = assignedChars[index].DisconnectTemplate();

                    // An odd result from DisconnectTemplate gives 9 and an even one gives 8; for
                    // example, 3 gives 9 and 4 gives 8.
                    assignedChars[index].GeneratePackage = (byte)(num % 2 != 0 ? 9 : 8);
                    // 16777216 is 1 shifted left 24, so only bit 24 of currentCaption is set and
                    // the other bits are kept.
                    glyphs.currentCaption |= 16777216;
                }
            }

            return false;
        }
    }

    // DiskFactory 类
    internal class DiskFactory
    {
        /// <summary>
        /// When set, lets CommandType mark glyphs; it is exposed as SearchQueue.
        /// </summary>
        private bool markingEnabled;
        /// <summary>
        /// When set, lets ViewSettings run substitution; it is exposed as InsertOutline.
        /// </summary>
        private bool substitutionEnabled;
        /// <summary>
        /// Cached SymbolFactory read by ViewSettings. It is set to null here and has no setter, so
        /// ViewSettings builds a fresh factory on each call.
        /// </summary>
        private SymbolFactory substitution;
        private int[] states;

        // 构造函数
        internal DiskFactory() {
            // Eight integers exposed through ProcessResource; no code here reads or writes them.
            this.states = new int[8];
            this.substitution = null;
        }

        // 属性
        internal bool SearchQueue {
            get { return this.markingEnabled; }
            set { this.markingEnabled = value; }
        }

        internal bool InsertOutline {
            get { return this.substitutionEnabled; }
            set { this.substitutionEnabled = value; }
        }

        internal SymbolFactory IncreaseStream {
            get { return this.substitution; }
        }

        internal int[] ProcessResource {
            get { return this.states; }
        }
    }
}
