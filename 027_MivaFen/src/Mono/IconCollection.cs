/*
 * Sets up a text-shaping resolver (a BuilderResolver subclass) and its helpers. IconCollection
 * sets inherited flags, registers a fixed table of tagged entries with the wrapper's SplitIcon in
 * two groups, and filters some identifiers before delegating to NodeHelper. It also packs a value
 * from StubManager into two byte fields on each ImageProvider; its static tests and the Disk
 * comparer read those fields. OutlineProvider holds static lookup tables that map a key to pairs
 * of an input sequence and a result value. TemplateSet builds one handler per ViewEditor entry and
 * asks each in turn to handle an event until one succeeds; AssemblyScope is one such handler.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// Resolver whose overrides are called with the TextFileType, ConfigManager or CommandOptions
    /// wrapper objects; its static helpers test items through the byte that BuildPartition stores.
    /// </summary>
    internal class IconCollection : BuilderResolver
    {
        /// <summary>
        /// Index constants numbered 0 through 17; containerCollection, activeValues and logInstance
        /// are passed to LineAttribute.PublishBitmap in CheckToolbox below.
        /// </summary>
        internal const int urlInstance = 0;
        internal const int handlerID = 1;
        internal const int filterInitialized = 2;
        internal const int linePosition = 3;
        internal const int uriToken = 4;
        internal const int containerID = 5;
        internal const int handlerHandle = 6;
        internal const int nextReason = 7;
        internal const int uriInitialized = 8;
        internal const int handlerCount = 9;
        internal const int containerCollection = 10;
        internal const int syncObjectCount = 11;
        internal const int lockToken = 12;
        internal const int outputPosition = 13;
        internal const int handlerCollection = 14;
        internal const int activeValues = 15;
        internal const int logInstance = 16;
        internal const int windowToken = 17;
        /// <summary>
        /// Holds the same value, 11, as syncObjectCount, so either name yields the same int
        /// wherever it is used.
        /// </summary>
        internal const int messageList = 11;

        /// <summary>
        /// Sets the inherited flags to fixed values and takes sessionSet and pathEnabled from
        /// ConfigOptions.managerHeader and BuilderTree.wrapper; nothing here depends on constructor
        /// arguments.
        /// </summary>
        internal IconCollection()
        {
            previousSession = true;
            previousVersion = true;
            urlList = true;
            nodeToken = true;
            lineInitialized = false;
            firstQuery = true;
            versionAvailable = true;
            userDataID = false;
            lineCollection = true;
            sessionSet = ConfigOptions.managerHeader;
            pathEnabled = BuilderTree.wrapper;
        }

        /// <summary>
        /// Seventeen entries, each pairing a four-value tag built by ActionEventArgs.PublishBitmap
        /// with a DiskStack flag mask. Every entry includes managerHeader, previousSession and
        /// versionAvailable, and some also add pathEnabled. Order matters: PublishServer registers
        /// indices 0 to 10 under one dialog and 11 to 16 under another, so inserting or moving an
        /// entry changes which group it falls into.
        /// </summary>
        internal static WindowLoader[] syncObjectCollection = { new WindowLoader(ActionEventArgs.PublishBitmap(110u, 117u, 107u, 116u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(97u, 107u, 104u, 110u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(114u, 112u, 104u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(114u, 107u, 114u, 102u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(112u, 114u, 101u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(98u, 108u, 119u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(97u, 98u, 118u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(104u, 97u, 108u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(112u, 115u, 116u, 102u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(118u, 97u, 116u, 117u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(99u, 106u, 99u, 116u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(105u, 110u, 105u, 116u), DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(112u, 114u, 101u, 115u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(97u, 98u, 118u, 115u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(98u, 108u, 119u, 115u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(112u, 115u, 116u, 115u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable),
                                                                  new WindowLoader(ActionEventArgs.PublishBitmap(104u, 97u, 108u, 110u), DiskStack.pathEnabled | DiskStack.managerHeader | DiskStack.previousSession | DiskStack.versionAvailable) };

        /// <summary>
        /// Registers this resolver's entries on wrapper.SplitIcon in a fixed order: a
        /// SelectionSettings dialog with two tags, then the first eleven table entries under
        /// ActivatorHelper, then the rest under AssemblyFactory.
        /// </summary>
        internal override void PublishServer(TextFileType wrapper)
        {
            wrapper.SplitIcon.AttachDialog(new SelectionSettings());

            // Both tags here are registered with only DiskStack.versionAvailable and the value 1,
            // unlike the table entries, which carry wider flag masks.
            wrapper.SplitIcon.CheckSelection(ActionEventArgs.PublishBitmap(108u, 111u, 99u, 108u), DiskStack.versionAvailable, 1u);
            wrapper.SplitIcon.CheckSelection(ActionEventArgs.PublishBitmap(99u, 99u, 109u, 112u), DiskStack.versionAvailable, 1u);

            // Declared outside both loops so the second loop resumes where the first stopped, at
            // index 11.
            int i = 0;

            wrapper.SplitIcon.AttachDialog(new ActivatorHelper());
            // Handles indices 0 to 10; the bound is the literal 11, not a table length, so it must
            // stay in step with the table layout.
            for (/*nothing*/; i < 11; ++i)
            {
                wrapper.SplitIcon.CheckCommand(syncObjectCollection[i].SplitImage, syncObjectCollection[i].PublishTeltanex, 1u);

                // After each of these entries, AttachDialog is called with null before the next
                // entry is registered.
                wrapper.SplitIcon.AttachDialog(null);
            }

            wrapper.SplitIcon.AttachDialog(new AssemblyFactory());
            // Covers the remaining indices 11 to 16 (six entries when the table holds 17), all
            // under the AssemblyFactory dialog attached just above.
            for (/*nothing*/; i < syncObjectCollection.Length; ++i)
            {
                wrapper.SplitIcon.CheckCommand(syncObjectCollection[i].SplitImage, syncObjectCollection[i].PublishTeltanex, 1u);
            }
        }

        /// <summary>
        /// Removes one tagged entry from wrapper.SplitIcon and then attaches an AspectType dialog,
        /// in that order.
        /// </summary>
        internal override void TestDrive(TextFileType wrapper)
        {
            wrapper.SplitIcon.RemoveDatabase(ActionEventArgs.PublishBitmap(108u, 105u, 103u, 97u));

            wrapper.SplitIcon.AttachDialog(new AspectType());
        }

        /// <summary>
        /// Returns a new DialogList built around the given ConfigManager; each call creates a fresh
        /// instance.
        /// </summary>
        internal override object ViewGroup(ConfigManager wrapper)
        {
            return new DialogList(wrapper);
        }

        /// <summary>
        /// Passes its arguments unchanged to the inherited DeleteAspect.
        /// </summary>
        internal override void RemoveConfig(ConfigManager wrapper, FormScope pathEnabled, OtfFont sessionSet)
        {
            var views = wrapper.DeployPackage;

            DeleteAspect(wrapper, pathEnabled, sessionSet);
        }

        /// <summary>
        /// Rejects four fixed identifiers outright and sends every other identifier to
        /// NodeHelper.RemoveDatabase.
        /// </summary>
        internal override bool DeleteMethod(CommandOptions wrapper, int pathEnabled, out int sessionSet, out int managerHeader)
        {
            // Both outputs start at zero, so a rejected identifier reports false with sessionSet
            // and managerHeader at 0.
            sessionSet = managerHeader = 0;

            // For example, pathEnabled 2524 returns false here, while 2526 falls through to
            // NodeHelper.
            switch (pathEnabled)
            {
                case 2353:
                case 2524:
                case 2525:
                case 2964:
                    return false;
            }

            // For any identifier not listed above, the result and both outputs come entirely from
            // NodeHelper.
            return NodeHelper.RemoveDatabase(wrapper, pathEnabled, out sessionSet, out managerHeader);
        }

        /// <summary>
        /// Decides a result for the pair pathEnabled and sessionSet, writing it to managerHeader.
        /// There is one hard-coded pair; all other pairs go to NodeHelper.AttachDialog.
        /// </summary>
        internal override bool CleanDialog(CommandOptions wrapper, int pathEnabled, int sessionSet, out int managerHeader)
        {
            // Zero is the output whenever the method returns false before reaching NodeHelper.
            managerHeader = 0;

            // This test runs first, so an identifier rejected by ToolboxOptions.HideDockingPane
            // returns false even when it is part of the special pair below.
            if (ToolboxOptions.HideDockingPane(NodeHelper.FindConnection(pathEnabled)))
            {
                return false;
            }

            // Only the exact pair 2479 followed by 2492 matches; for example, 2479 with 2493 goes
            // on to NodeHelper.
            if (pathEnabled == 2479 && sessionSet == 2492)
            {
                managerHeader = 2527;

                return true;
            }

            return NodeHelper.AttachDialog(wrapper, pathEnabled, sessionSet, out managerHeader);
        }

        /// <summary>
        /// Runs BuildPartition on each of the first SelectReference items of
        /// pathEnabled.GenerateWindow, so the byte fields are filled before ClearDatabase or Disk
        /// reads them.
        /// </summary>
        internal override void ReduceToolbar(ConfigManager wrapper, FormScope pathEnabled, OtfFont sessionSet)
        {
            // The count comes from SelectReference rather than the array length, so any items past
            // that count keep their old byte fields.
            int length = pathEnabled.SelectReference;

            ImageProvider[] editSolutions = pathEnabled.GenerateWindow;

            for (int i = 0; i < length; ++i)
            {
                BuildPartition(editSolutions[i]);
            }
        }

        /// <summary>
        /// Splits one int from StubManager.FormatSolution into two bytes on the item: bits 0 to 7
        /// go to InsertStore and bits 8 to 15 go to ProcessRegistry.
        /// </summary>
        private void BuildPartition(ImageProvider wrapper)
        {
            int result = StubManager.FormatSolution(wrapper.CheckCommand);
            // Example: a result of 0x0312 stores 0x12 here.
            wrapper.InsertStore = (byte)(result & 0xFF);
            // With the same 0x0312, the shift gives 0x03; the byte cast drops any bits above 15.
            wrapper.ProcessRegistry = (byte)(result >> 8);
        }

        /// <summary>
        /// Returns true only when the item passes the TestMenuItem check and its InsertStore value,
        /// mapped by LineAttribute.DisposeSelection, shares at least one bit with the mask
        /// pathEnabled.
        /// </summary>
        internal static bool ClearDatabase(ImageProvider wrapper, int pathEnabled)
        {
            // An item for which TestMenuItem returns true never matches, whatever its stored byte.
            if (wrapper.TestMenuItem())
            {
                return false;
            }

            // InsertStore is set by BuildPartition, so this reads stale or default data if
            // ReduceToolbar has not run for the item.
            var gain = LineAttribute.DisposeSelection(wrapper.InsertStore);

            // Any single overlapping bit is enough; the mask is not required to match in full.
            if ((gain & pathEnabled) != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests the item against the OR of two LineAttribute.PublishBitmap values, for arguments 6
        /// and 5.
        /// </summary>
        internal static bool DisconnectBitmap(ImageProvider wrapper)
        {
            return ClearDatabase(wrapper, LineAttribute.PublishBitmap(6) | LineAttribute.PublishBitmap(5));
        }

        /// <summary>
        /// Combines seven LineAttribute.PublishBitmap values into one mask; three of the arguments
        /// are the constants activeValues (15), logInstance (16) and containerCollection (10).
        /// </summary>
        internal static bool CheckToolbox(ImageProvider wrapper)
        {
            return ClearDatabase(wrapper, LineAttribute.PublishBitmap(1) | LineAttribute.PublishBitmap(18) | LineAttribute.PublishBitmap(activeValues) | LineAttribute.PublishBitmap(logInstance) | LineAttribute.PublishBitmap(2) | LineAttribute.PublishBitmap(containerCollection) | LineAttribute.PublishBitmap(11));
        }

        /// <summary>
        /// Tests the item against the single LineAttribute.PublishBitmap value for argument 4.
        /// </summary>
        internal static bool BuildPage(ImageProvider wrapper)
        {
            return ClearDatabase(wrapper, LineAttribute.PublishBitmap(4));
        }

        /// <summary>
        /// Comparer that orders ImageProvider items by the ProcessRegistry byte that BuildPartition
        /// writes.
        /// </summary>
        internal class Disk : System.Collections.Generic.IComparer<ImageProvider>
        {
            public Disk()
            {
            }

            /// <summary>
            /// Returns 1 when x's ProcessRegistry is greater than y's and -1 otherwise. For
            /// example, 5 against 3 gives 1, and 3 against 5 gives -1.
            /// </summary>
            public int Compare(ImageProvider x, ImageProvider y)
            {
                byte first = x.ProcessRegistry;

                int second = y.ProcessRegistry;

                if (first > second)
                {
                    return 1;
                }

                return -1;
            }
        }
    }

    /// <summary>
    /// Container for three static lookup tables. Each table entry (OutlineStack) maps a key to a
    /// list of MethodLoader pairs, and each pair maps an int sequence to one result value.
    /// </summary>
    internal class OutlineProvider
    {
        public OutlineProvider()
        {
        }

        /// <summary>
        /// Every sequence in this table has exactly one value. Each key appears once, with its
        /// own list.
        /// </summary>
        internal static OutlineProvider.OutlineStack[] wrapper = new OutlineProvider.OutlineStack[] {
                new OutlineProvider.OutlineStack(65169,
                        new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65250 }, 64520),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64671),
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64668),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64669),
                                new OutlineProvider.MethodLoader(new int[] { 65192 }, 64670)
                        }),
                        new OutlineProvider.OutlineStack(65170,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65198 }, 64618),
                                new OutlineProvider.MethodLoader(new int[] { 65254 }, 64621),
                                new OutlineProvider.MethodLoader(new int[] { 65266 }, 64623)
                        }),
                        new OutlineProvider.OutlineStack(65175,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65250 }, 64526),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64676),
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64673),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64674),
                                new OutlineProvider.MethodLoader(new int[] { 65192 }, 64675)
                        }),
                        new OutlineProvider.OutlineStack(65176,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65198 }, 64624),
                                new OutlineProvider.MethodLoader(new int[] { 65254 }, 64627),
                                new OutlineProvider.MethodLoader(new int[] { 65266 }, 64629)
                        }),
                        new OutlineProvider.OutlineStack(65179,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65250 }, 64530)
                        }),
                        new OutlineProvider.OutlineStack(65183,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64680)
                        }),
                        new OutlineProvider.OutlineStack(65187,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64682)
                        }),
                        new OutlineProvider.OutlineStack(65191,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64684)
                        }),
                        new OutlineProvider.OutlineStack(65203,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64688)
                        }),
                        new OutlineProvider.OutlineStack(65207,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64816)
                        }),
                        new OutlineProvider.OutlineStack(65235,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65266 }, 64562)
                        }),
                        new OutlineProvider.OutlineStack(65247,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65182 }, 64575),
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64713),
                                new OutlineProvider.MethodLoader(new int[] { 65186 }, 64576),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64714),
                                new OutlineProvider.MethodLoader(new int[] { 65190 }, 64577),
                                new OutlineProvider.MethodLoader(new int[] { 65192 }, 64715),
                                new OutlineProvider.MethodLoader(new int[] { 65250 }, 64578),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64716),
                                new OutlineProvider.MethodLoader(new int[] { 65266 }, 64580),
                                new OutlineProvider.MethodLoader(new int[] { 65260 }, 64717),
                                new OutlineProvider.MethodLoader(new int[] { 65154 }, 65269),
                                new OutlineProvider.MethodLoader(new int[] { 65156 }, 65271),
                                new OutlineProvider.MethodLoader(new int[] { 65160 }, 65273),
                                new OutlineProvider.MethodLoader(new int[] { 65166 }, 65275)
                        }),
                        new OutlineProvider.OutlineStack(65248,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65264 }, 64646),
                                new OutlineProvider.MethodLoader(new int[] { 65154 }, 65270),
                                new OutlineProvider.MethodLoader(new int[] { 65156 }, 65272),
                                new OutlineProvider.MethodLoader(new int[] { 65160 }, 65274),
                                new OutlineProvider.MethodLoader(new int[] { 65166 }, 65276)
                        }),
                        new OutlineProvider.OutlineStack(65251,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64718),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64719),
                                new OutlineProvider.MethodLoader(new int[] { 65192 }, 64720),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64721)
                        }),
                        new OutlineProvider.OutlineStack(65255,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65250 }, 64590),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64725),
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64722),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64723)
                        }),
                        new OutlineProvider.OutlineStack(65256,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65266 }, 64655)
                        }),
                        new OutlineProvider.OutlineStack(65267,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65184 }, 64730),
                                new OutlineProvider.MethodLoader(new int[] { 65188 }, 64731),
                                new OutlineProvider.MethodLoader(new int[] { 65192 }, 64732),
                                new OutlineProvider.MethodLoader(new int[] { 65252 }, 64733)
                        }),
                        new OutlineProvider.OutlineStack(65268,
                                new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65198 }, 64657),
                                new OutlineProvider.MethodLoader(new int[] { 65254 }, 64660)
                        })
                };

        /// <summary>
        /// A single key, 1617, with five pairs, each of which has a one-value sequence.
        /// </summary>
        internal static OutlineProvider.OutlineStack[] pathEnabled = new OutlineProvider.OutlineStack[] {
                new OutlineProvider.OutlineStack(1617,
                        new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 1612 }, 64606),
                                new OutlineProvider.MethodLoader(new int[] { 1614 }, 64608),
                                new OutlineProvider.MethodLoader(new int[] { 1615 }, 64609),
                                new OutlineProvider.MethodLoader(new int[] { 1616 }, 64610),
                                new OutlineProvider.MethodLoader(new int[] { 1611 }, 62190)
                        })
                };

        /// <summary>
        /// A single key, 65247, whose three sequences each hold two values, unlike the one-value
        /// sequences in the table above.
        /// </summary>
        internal static OutlineProvider.OutlineStack[] sessionSet = new OutlineProvider.OutlineStack[] {
                new OutlineProvider.OutlineStack(65247,
                        new OutlineProvider.MethodLoader[] {
                                new OutlineProvider.MethodLoader(new int[] { 65252, 65188 }, 64904),
                                new OutlineProvider.MethodLoader(new int[] { 65248, 65258 }, 61953),
                                new OutlineProvider.MethodLoader(new int[] { 65252, 65184 }, 61969)
                        })
                };

        /// <summary>
        /// Immutable pair of an int sequence (SplitImage) and a single result value
        /// (PublishTeltanex).
        /// </summary>
        internal class MethodLoader
        {
            /// <summary>
            /// Stored as the array passed in, not a copy; the same array is returned by SplitImage.
            /// </summary>
            private int[] wrapper;
            private int pathEnabled;

            internal MethodLoader(int[] wrapper, int pathEnabled)
            {
                this.wrapper = wrapper;

                this.pathEnabled = pathEnabled;
            }

            internal int[] SplitImage
            {
                get { return wrapper; }
            }

            internal int PublishTeltanex
            {
                get { return pathEnabled; }
            }
        }

        /// <summary>
        /// Immutable pair of a key (SplitImage) and the list of MethodLoader pairs that belong to
        /// it (PublishTeltanex).
        /// </summary>
        internal class OutlineStack
        {
            private int wrapper;
            private OutlineProvider.MethodLoader[] pathEnabled;

            internal OutlineStack(int wrapper, OutlineProvider.MethodLoader[] pathEnabled)
            {
                this.wrapper = wrapper;

                this.pathEnabled = pathEnabled;
            }

            internal int SplitImage
            {
                get { return wrapper; }
            }

            internal OutlineProvider.MethodLoader[] PublishTeltanex
            {
                get { return pathEnabled; }
            }
        }
    }

    /// <summary>
    /// Handler set that tries each of its handlers in array order until one of them reports
    /// success.
    /// </summary>
    internal class TemplateSet : NodeProvider
    {
        /// <summary>
        /// One slot per ViewEditor entry of the DatabaseDesigner, in the same order as those
        /// entries.
        /// </summary>
        private DatabaseSet[] wrapper;

        /// <summary>
        /// Keeps the designer for PublishTeltanex, then builds one handler per ViewEditor entry,
        /// choosing the handler type from the entry's EnableConnection value.
        /// </summary>
        public TemplateSet(DatabaseDesigner wrapper)
        {
            pathEnabled = wrapper;

            // The array is sized to the full ViewEditor length before any kind is checked.
            this.wrapper = new DatabaseSet[wrapper.ViewEditor.Length];
            for (int i = 0; i < this.wrapper.Length; ++i)
            {
                // Each case casts the entry to the concrete type expected for that kind, so an
                // entry whose kind does not match its runtime type fails the cast.
                switch (wrapper.ViewEditor[i].EnableConnection)
                {
                    case 1:
                        this.wrapper[i] = new ProjectInvoker((OutlineFactory)wrapper.ViewEditor[i]);

                        break;

                    case 2:
                        this.wrapper[i] = new EditorContext((ContextToken)wrapper.ViewEditor[i]);

                        break;

                    case 3:
                        this.wrapper[i] = new ResourceDictionary((PluginQueue)wrapper.ViewEditor[i]);

                        break;

                    case 4:
                        this.wrapper[i] = new BitmapList((QueueProvider)wrapper.ViewEditor[i]);

                        break;

                    case 5:
                        this.wrapper[i] = new MemoryScope((FormDesigner)wrapper.ViewEditor[i]);

                        break;

                    case 6:
                        this.wrapper[i] = new AssemblyScope((ViewCollection)wrapper.ViewEditor[i]);

                        break;

                    case 7:
                        this.wrapper[i] = new DockingPaneFactory((ViewSettings)wrapper.ViewEditor[i]);

                        break;

                    case 8:
                        // Kind 8 gets its handler from the AspectStream.RemoveDatabase factory
                        // rather than from a constructor.
                        this.wrapper[i] = AspectStream.RemoveDatabase((AddinStream)wrapper.ViewEditor[i]);

                        break;

                    case 9:
                        // Kind 9 ignores the entry itself and builds a plain WindowInvoker from a
                        // fixed bookmark value.
                        this.wrapper[i] = new WindowInvoker(BookmarkList.ProcessBookmark(82034));

                        break;

                    // Any kind outside 1 to 9 skips the assignment, so that slot keeps its default
                    // value.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one handler accepts the event, and later handlers are not
        /// called. Returns false when none accepts it or when the array is empty.
        /// </summary>
        internal override bool SplitImage(OutlineEventArgs wrapper)
        {
            bool result = false;

            for (int i = 0; i < this.wrapper.Length; ++i)
            {
                result = this.wrapper[i].DisposeSelection(wrapper);

                if (result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Passes the query straight to the DatabaseDesigner stored by the constructor.
        /// </summary>
        internal override bool PublishTeltanex(int wrapper)
        {
            return pathEnabled.TestSelection(wrapper);
        }
    }

    /// <summary>
    /// Handler built around a ViewCollection. It accepts an event only when the current item and
    /// the item at the solution's activity both resolve through the collection's lookups and their
    /// stub and drive values are compatible.
    /// </summary>
    internal class AssemblyScope : WindowInvoker
    {
        private ViewCollection wrapper;

        /// <summary>
        /// The base WindowInvoker receives a fixed bookmark value; the ViewCollection is stored for
        /// the lookups in DisposeSelection.
        /// </summary>
        internal AssemblyScope(ViewCollection wrapper) : base(BookmarkList.ProcessBookmark(82151))
        {
            this.wrapper = wrapper;
        }

        /// <summary>
        /// Checks a sequence of conditions and returns false at the first one that fails. Every
        /// failure after the first lookup also calls scope.ViewXmlFile with the position
        /// BuildNetwork + 1. Only when every check passes does it hand off to
        /// BitmapList.CopyPartition.
        /// </summary>
        public override bool DisposeSelection(OutlineEventArgs wrapper)
        {
            FormScope scope = wrapper.BatchBuildTemplate;

            // Looks up the current item's CheckCommand in ListRegistry; the index found is used
            // below to pick the MenuList.
            int registryIndex = this.wrapper.ListRegistry.BuildReference(scope.TestMenuItem().CheckCommand);

            // A miss here returns false without calling ViewXmlFile, unlike the failures further
            // down.
            if (registryIndex == -1)
            {
                return false;
            }

            ProjectFactory solution = wrapper.SelectSolution;

            // Sets the solution to the scope's current position before it is queried.
            solution.CopyPartition(scope.BuildNetwork);

            // Clearing with ~14 removes bits 1, 2 and 3 of DeployPackage; for example, 0x0F
            // becomes 0x01.
            solution.SelectToolbox(wrapper.DeployPackage & ~14);

            // One-element buffer that AttachDialog fills; on failure, its first value is passed to
            // ViewXmlFile.
            int[] values = new int[1];

            if (!solution.AttachDialog(values))
            {
                scope.ViewXmlFile(values[0], scope.BuildNetwork + 1);

                return false;
            }

            // The item at ListActivity must pass HideAssembly before its stub and drive values are
            // compared.
            if (!scope.GenerateWindow[solution.ListActivity].HideAssembly())
            {
                scope.ViewXmlFile(solution.ListActivity, scope.BuildNetwork + 1);

                return false;
            }

            int activity = solution.ListActivity;

            int firstStub = scope.TestMenuItem().DetachStub();

            int secondStub = scope.GenerateWindow[activity].DetachStub();

            int firstDrive = scope.TestMenuItem().TestDrive();

            int secondDrive = scope.GenerateWindow[activity].TestDrive();

            // Compatibility rule: equal stubs match when both are zero or the drives are equal.
            // Unequal stubs match when either side has a positive stub with a zero drive. For
            // example, stubs 2 and 2 with drives 5 and 5 match; stubs 3 and 0 with the first drive
            // 0 match; stubs 3 and 0 with the first drive 4 do not match.
            bool matches = false;

            if (firstStub == secondStub)
            {
                if (firstStub == 0)
                {
                    matches = true;
                }
                else if (firstDrive == secondDrive)
                {
                    matches = true;
                }
            }
            else if ((firstStub > 0 && firstDrive == 0) || (secondStub > 0 && secondDrive == 0))
            {
                matches = true;
            }

            if (!matches)
            {
                scope.ViewXmlFile(solution.ListActivity, scope.BuildNetwork + 1);

                return false;
            }

            // The second lookup uses the activity item's CheckCommand in AllocateDockingPane; a
            // miss returns false after ViewXmlFile.
            int paneIndex = this.wrapper.AllocateDockingPane.BuildReference(scope.GenerateWindow[activity].CheckCommand);

            if (paneIndex == -1)
            {
                scope.ViewXmlFile(solution.ListActivity, scope.BuildNetwork + 1);

                return false;
            }

            // Uses the index from the first lookup, so UnregisterWindow is expected to line up
            // with ListRegistry.
            MenuList menu = this.wrapper.UnregisterWindow[registryIndex];

            int dialog = menu.HideDialog;

            // Combines the pane index with the menu's HideDialog value to get the Toolbox that is
            // passed on below.
            Toolbox toolbox = this.wrapper.ClearServer(paneIndex, dialog);

            // The final result is whatever BitmapList.CopyPartition returns for the event, menu,
            // toolbox, the length of the first SaveToolbar entry and the activity index.
            return BitmapList.CopyPartition(wrapper, menu, toolbox, this.wrapper.SaveToolbar[0].Length, activity);
        }
    }
}
