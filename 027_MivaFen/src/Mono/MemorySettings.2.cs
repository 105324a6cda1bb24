/*
 * Runs staged passes over a FormScope's entries, held in GenerateWindow and counted by
 * SelectReference, and over the HideDockingPane array indexed in step with them. Most passes
 * arrive through a BookmarkInvoker whose SearchToolbox is the scope, PublishBitmap the font and
 * DisposeSelection a settings object. CopyPartition runs FindConnection and then ResolveAction;
 * IncreaseEmulator runs BatchBuildTemplate and then InsertStore on the same scope. Many passes
 * first test bits of the scope's addressCache and dataCache and return early when those bits are
 * wrong. Segment passes walk runs whose ends come from SelectPage, while per-entry passes rewrite
 * CheckCommand codes or OR masks into RemoveDatabase.
 */
namespace MivaFen.Mono
{
    /// <summary>
    /// Read-only holder: the constructor stores a font, an int array, two ints and a flag, and each
    /// property returns one of them unchanged. The array reference is kept as given, so changes
    /// made through it by its owner show through SearchToolbox.
    /// </summary>
    internal class NodeService
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont wrapper;
        private int[] pathEnabled;
        private int sessionSet;
        private int managerHeader;
        private bool previousSession;

        internal NodeService(MivaFen.Graphics.Fonts.Otf.OtfFont wrapper, int[] pathEnabled, int sessionSet, int managerHeader, bool previousSession)
        {
            this.wrapper = wrapper;
            this.pathEnabled = pathEnabled;
            this.sessionSet = sessionSet;
            this.managerHeader = managerHeader;
            this.previousSession = previousSession;
        }

        internal MivaFen.Graphics.Fonts.Otf.OtfFont PublishBitmap
        {
            get { return wrapper; }
        }

        internal int[] SearchToolbox
        {
            get { return pathEnabled; }
        }

        internal int ListActivity
        {
            get { return sessionSet; }
        }

        internal int SelectToolbox
        {
            get { return managerHeader; }
        }

        internal bool FindConnection
        {
            get { return previousSession; }
        }
    }

    internal class ViewFactory
    {

        /// <summary>
        /// Reads SplitIcon from DisposeSelection.CloseServer and hands it to DetachPlugin on the
        /// scope held in SearchToolbox.
        /// </summary>
        internal static void RebuildXmlFile(BookmarkInvoker wrapper)
        {
            var cache = wrapper.DisposeSelection.CloseServer;
            var pathEnabled = wrapper.SearchToolbox;
            var sessionSet = cache.SplitIcon;
            pathEnabled.DetachPlugin(sessionSet);
        }

        /// <summary>
        /// Per-entry pass over GenerateWindow that decides which entries get AttachToolbox. Each
        /// entry first receives CopyConfig with the scope and is classified by CheckNetwork. The
        /// rest of the body runs only when LineAttribute.DisposeSelection of that value is 0 or all
        /// five LineAttribute.PublishBitmap tests give 0. Those five tests take fixed arguments, so
        /// they give the same answer for every entry.
        /// </summary>
        internal static void ProcessBookmark(FormScope wrapper)
        {
            for (var i = 0; i < wrapper.GenerateWindow.Length; i++)
            {
                wrapper.GenerateWindow[i].CopyConfig(wrapper);
                var attributes = wrapper.GenerateWindow[i].CheckNetwork();

                if (LineAttribute.DisposeSelection(attributes) == 0
                    || LineAttribute.PublishBitmap(5) == 0 && LineAttribute.PublishBitmap(9) == 0 && LineAttribute.PublishBitmap(8) == 0 && LineAttribute.PublishBitmap(7) == 0 && LineAttribute.PublishBitmap(29) == 0)
                {
                    if (attributes == 24)
                    {
                        if (LineAttribute.PublishTeltanex(wrapper.GenerateWindow[i].CheckCommand, 0x1F3FB, 0x1F3FF))
                        {
                            // Emoji modifiers
                            wrapper.GenerateWindow[i].AttachToolbox();
                            continue;
                        }
                    }

                    // The neighbour test reads entry i - 1, so index 0 is kept out of it. When the
                    // current code passes LineAttribute.FindConnection, the entry is attached only
                    // if the previous code also passes and the previous entry's UncheckWindow is
                    // false; either way the loop moves on.
                    if (i != 0)
                    {
                        if (LineAttribute.FindConnection(wrapper.GenerateWindow[i].CheckCommand))
                        {
                            if (!LineAttribute.FindConnection(wrapper.GenerateWindow[i - 1].CheckCommand)
                                || wrapper.GenerateWindow[i - 1].UncheckWindow())
                            {
                                continue;
                            }

                            wrapper.GenerateWindow[i].AttachToolbox();
                            continue;
                        }
                    }
                    // A SaveDomain entry is attached, and when the next entry's code passes
                    // TextFileHelper.DisposeSelection that entry is taken along as a pair.
                    // Otherwise the entry is attached when LineAttribute.PublishTeltanex accepts
                    // its code with the four given bounds.
                    if (wrapper.GenerateWindow[i].SaveDomain())
                    {
                        wrapper.GenerateWindow[i].AttachToolbox();

                        if ((i + 1) < wrapper.GenerateWindow.Length)
                        {
                            if (TextFileHelper.DisposeSelection(wrapper.GenerateWindow[i + 1].CheckCommand))
                            {
                                // Advancing i here makes the loop's own increment skip the paired
                                // entry, so that entry needs its own CopyConfig before
                                // AttachToolbox. For example, with three entries where entry 0
                                // pairs with entry 1, the next iteration examines entry 2.
                                i++;
                                wrapper.GenerateWindow[i].CopyConfig(wrapper);
                                wrapper.GenerateWindow[i].AttachToolbox();
                            }
                        }
                    }
                    else if (LineAttribute.PublishTeltanex(wrapper.GenerateWindow[i].CheckCommand,
                        0xFF9E, 0xFF9F,
                        0xE0020, 0xE007F))
                    {
                        wrapper.GenerateWindow[i].AttachToolbox();
                    }
                }
            }
        }

        /// <summary>
        /// Builds an entry with code 0x25CC and passes it to the scope through ProcessCondition,
        /// but only past three gates. First, dataCache bit 16 must be clear. Second, dataCache bit
        /// 1 must be set, Show[0] must equal 0 and GenerateWindow[0].ExitVector() must be true.
        /// Third, the font's FormatMemory for 0x25CC must not return -1.
        /// </summary>
        internal static void SplitImage(FormScope wrapper, MivaFen.Graphics.Fonts.Otf.OtfFont pathEnabled)
        {
            if ((wrapper.dataCache & 16) != 0)
            {
                return;
            }

            if ((wrapper.dataCache & 1) == 0
                || (wrapper.Show[0] != 0 || !wrapper.GenerateWindow[0].ExitVector()))
            {
                return;
            }

            if (pathEnabled.FormatMemory(0x25CC, null) == -1)
            {
                return;
            }

            var sessionSet = new ImageProvider
            {
                CheckCommand = 0x25CC // DOTTED CIRCLE
            };

            // The first provider takes its setup from the scope by CopyConfig before CleanDialog
            // runs on the scope and the scope's BuildNetwork is set to 0.
            sessionSet.CopyConfig(wrapper);
            wrapper.CleanDialog();
            wrapper.BuildNetwork = 0;
            // The entry handed to the scope is a copy of the first provider. Its AttachDialog and
            // RemoveDatabase come from TestMenuItem(0), read after those two steps.
            var managerHeader = new ImageProvider(sessionSet);
            managerHeader.AttachDialog = wrapper.TestMenuItem(0).AttachDialog;
            managerHeader.RemoveDatabase = wrapper.TestMenuItem(0).RemoveDatabase;

            wrapper.ProcessCondition(managerHeader);
            var previousSession = wrapper.DetachStub();
        }

        /// <summary>
        /// Segment pass gated by addressCache bit 1. SelectPage(start, options) gives the end of
        /// the run that begins at start. Each run [start, end) goes to ReduceToolbar when
        /// ExitVector is 0 and to SortActivator otherwise, and start then moves to end. For
        /// example, with SelectReference 5 and SelectPage returning 2 and then 5, the calls cover
        /// (0, 2) and (2, 5). An empty scope makes no call, and the loop only ends if SelectPage
        /// moves past its start.
        /// </summary>
        internal static void PublishTeltanex(FormScope wrapper)
        {
            if ((wrapper.addressCache & 1) == 0)
            {
                return;
            }

            // One options object is reused for every SelectPage call in either branch.
            var pathEnabled = new ImageProvider.FileOptions();
            int sessionSet, managerHeader, platform;

            if (wrapper.ExitVector == 0)
            {
                sessionSet = wrapper.SelectReference;
                managerHeader = 0;

                if (sessionSet != 0)
                {
                    platform = wrapper.SelectPage(0, pathEnabled);
                }
                else
                {
                    platform = 0;
                }

                while (managerHeader < sessionSet)
                {
                    wrapper.ReduceToolbar(managerHeader, platform);
                    managerHeader = platform;
                    platform = wrapper.SelectPage(managerHeader, pathEnabled);
                }
            }
            else
            {
                sessionSet = wrapper.SelectReference;
                managerHeader = 0;

                if (sessionSet != 0)
                {
                    platform = wrapper.SelectPage(0, pathEnabled);
                }
                else
                {
                    platform = 0;
                }

                while (managerHeader < sessionSet)
                {
                    wrapper.SortActivator(managerHeader, platform);
                    managerHeader = platform;
                    platform = wrapper.SelectPage(managerHeader, pathEnabled);
                }
            }
        }

        /// <summary>
        /// Decides from the scope's CheckNetwork values whether to call ListBitmap and rewrite
        /// CheckNetwork.pathEnabled through LineAttribute.CopyPartition. The comparison value comes
        /// from LineAttribute.IncreaseEmulator of CheckNetwork.DisposeSelection and may be replaced
        /// below.
        /// </summary>
        internal static void DisposeSelection(FormScope wrapper)
        {
            var sessionSet = wrapper.CheckNetwork.pathEnabled;
            var managerHeader = LineAttribute.IncreaseEmulator(wrapper.CheckNetwork.DisposeSelection);

            // The entries are scanned only when that value is ProjectInfo.sessionSet and
            // pathEnabled is ProjectInfo.pathEnabled. The tests form an else-if chain, so an entry
            // classed 13 never gets the other two tests. The first entry accepted by
            // ToolboxOptions.BuildNetwork ends the scan.
            if (managerHeader == ProjectInfo.sessionSet)
            {
                if (sessionSet == ProjectInfo.pathEnabled)
                {
                    var previousSession = false;
                    var previousVersion = false;
                    var platform = false;
                    var buildTarget = wrapper.GenerateWindow;
                    var generated = wrapper.SelectReference;

                    for (var i = 0; i < generated; i++)
                    {
                        var attributes = buildTarget[i].CheckNetwork();

                        if (attributes == 13)
                        {
                            previousSession = true;
                        }
                        else if (ToolboxOptions.BuildNetwork(attributes))
                        {
                            previousVersion = true;
                            break;
                        }
                        else if (LineAttribute.FindConnection(buildTarget[i].CheckCommand))
                        {
                            platform = true;
                        }
                    }

                    // A 13 entry or a LineAttribute.FindConnection code, with no BuildNetwork hit,
                    // switches the value to ProjectInfo.pathEnabled, which equals pathEnabled
                    // here.
                    if ((previousSession || platform) && !previousVersion)
                    {
                        managerHeader = ProjectInfo.pathEnabled;
                    }
                }
            }

            // && binds tighter than ||, so this is two alternatives. After the switch above, the
            // value equals pathEnabled and the first alternative fails, leaving only the
            // LineAttribute.ResolveAction test. A value of 0 also fails the first alternative.
            if (LineAttribute.SplitIcon(sessionSet)
                && sessionSet != managerHeader && managerHeader != 0
                || LineAttribute.ResolveAction(sessionSet) && sessionSet != ProjectInfo.managerHeader)
            {
                wrapper.ListBitmap(new ImageProvider.FileOptions(), wrapper.ExitVector == 1);
                wrapper.CheckNetwork.pathEnabled = LineAttribute.CopyPartition(wrapper.CheckNetwork.pathEnabled);
            }
        }

        /// <summary>
        /// Up to two code substitution passes over the entries. A new code is kept only if the
        /// font's ProcessCondition accepts it, and the second pass reads codes already changed by
        /// the first.
        /// </summary>
        internal static void PublishBitmap(BookmarkInvoker wrapper)
        {
            var pathEnabled = wrapper.SearchToolbox;
            var sessionSet = pathEnabled.SelectReference;
            var managerHeader = pathEnabled.GenerateWindow;

            if (wrapper.ListActivity == ProjectInfo.sessionSet || wrapper.ListActivity == ProjectInfo.previousSession)
            {
                var previousSession = wrapper.DisposeSelection.CopyConfig;

                for (var i = 0; i < sessionSet; i++)
                {
                    var previousVersion = NodeHelper.IncreaseEmulator(managerHeader[i].CheckCommand);

                    if (previousVersion != managerHeader[i].CheckCommand)
                    {
                        if (wrapper.PublishBitmap.ProcessCondition(previousVersion))
                        {
                            managerHeader[i].CheckCommand = previousVersion;
                            continue;
                        }
                    }

                    // Entries whose code was not replaced, whether unchanged or rejected, get the
                    // DisposeSelection.CopyConfig mask ORed into RemoveDatabase. Replaced entries
                    // skip it through continue.
                    managerHeader[i].RemoveDatabase |= previousSession;
                }
            }

            // The second pass uses LineAttribute.CheckCommand. It runs only when
            // LineAttribute.ResolveAction accepts ListActivity and DisposeSelection.HideAssembly
            // is false, and it leaves RemoveDatabase untouched.
            if (LineAttribute.ResolveAction(wrapper.ListActivity))
            {
                if (!wrapper.DisposeSelection.HideAssembly)
                {
                    for (var i = 0; i < sessionSet; i++)
                    {
                        var contents = LineAttribute.CheckCommand(managerHeader[i].CheckCommand);

                        if (contents != managerHeader[i].CheckCommand)
                        {
                            if (wrapper.PublishBitmap.ProcessCondition(contents))
                            {
                                managerHeader[i].CheckCommand = contents;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles each 0x2044 entry together with the runs of entries classed 13 directly before
        /// and after it. It is gated by addressCache bit 1 and DisposeSelection.ExitVector.
        /// </summary>
        internal static void SearchToolbox(BookmarkInvoker wrapper)
        {
            if ((wrapper.SearchToolbox.addressCache & 1) == 0
                || !wrapper.DisposeSelection.ExitVector)
            {
                return;
            }

            var sessionSet = wrapper.SearchToolbox;
            int managerHeader, previousSession, previousVersion, platform;

            // Builds one mask for the run before the slash and one for the run after it, from
            // DisposeSelection's HideDockingPane, CheckToolbar and BuildNetwork. For
            // ProjectInfo.pathEnabled or managerHeader the two masks trade places.
            if (sessionSet.CheckNetwork.pathEnabled == ProjectInfo.pathEnabled
                || sessionSet.CheckNetwork.pathEnabled == ProjectInfo.managerHeader)
            {
                managerHeader = wrapper.DisposeSelection.HideDockingPane | wrapper.DisposeSelection.CheckToolbar;
                previousVersion = wrapper.DisposeSelection.CheckToolbar | wrapper.DisposeSelection.BuildNetwork;
            }
            else
            {
                managerHeader = wrapper.DisposeSelection.CheckToolbar | wrapper.DisposeSelection.BuildNetwork;
                previousVersion = wrapper.DisposeSelection.HideDockingPane | wrapper.DisposeSelection.CheckToolbar;
            }

            var generated = sessionSet.SelectReference;
            var buildTarget = sessionSet.GenerateWindow;

            for (var i = 0; i < generated; i++)
            {
                if (buildTarget[i].CheckCommand == 0x2044)
                {
                    // FRACTION SLASH
                    previousSession = i;
                    platform = i + 1;

                    // previousSession moves left and platform moves right past entries classed 13,
                    // giving the half-open range [previousSession, platform) around the slash at
                    // i.
                    while (previousSession > 0 && buildTarget[previousSession - 1].CheckNetwork() == 13)
                    {
                        --previousSession;
                    }

                    while (platform < generated && buildTarget[platform].CheckNetwork() == 13)
                    {
                        ++platform;
                    }

                    // With no such entry on one side, NavigateConnection gets the range (i, i + 1)
                    // of the slash alone, once for each empty side.
                    if (previousSession == i || platform == i + 1)
                    {
                        if (previousSession == i)
                        {
                            sessionSet.NavigateConnection(previousSession, previousSession + 1);
                        }

                        if (platform == i + 1)
                        {
                            sessionSet.NavigateConnection(platform - 1, platform);
                        }
                    }
                    else
                    {
                        // Otherwise SortActivator gets the whole range and the three parts receive
                        // their masks. For example, with entries 0 and 1 classed 13, the slash at
                        // 2 and entry 3 classed 13, the range is [0, 4). Entries 0 and 1 then get
                        // the first mask, entry 2 gets CheckToolbar and entry 3 gets the second
                        // mask.
                        sessionSet.SortActivator(previousSession, platform);

                        for (var j = previousSession; j < i; j++)
                        {
                            buildTarget[j].RemoveDatabase |= managerHeader;
                        }

                        buildTarget[i].RemoveDatabase |= wrapper.DisposeSelection.CheckToolbar;

                        for (var j = i + 1; j < platform; j++)
                        {
                            buildTarget[j].RemoveDatabase |= previousVersion;
                        }

                        // Jumps past the run so its trailing entries are not examined again; the
                        // loop's increment lands on platform.
                        i = platform - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the fraction pass, then lets DisposeSelection.SelectReference do its ReduceToolbar
        /// step with the settings, scope and font when its SelectPage flag is set.
        /// </summary>
        internal static void ListActivity(BookmarkInvoker wrapper)
        {
            var cache = wrapper.DisposeSelection.CloseServer;
            var pathEnabled = wrapper.SearchToolbox;
            SearchToolbox(wrapper);

            if (wrapper.DisposeSelection.SelectReference.SelectPage)
            {
                wrapper.DisposeSelection.SelectReference.ReduceToolbar(wrapper.DisposeSelection, pathEnabled, wrapper.PublishBitmap);
            }
        }

        /// <summary>
        /// Copies each entry's HideDockingPane into CheckCommand, replacing the codes the earlier
        /// passes worked on, then sets the scope's HideAssembly to ContextProvider.sessionSet.
        /// </summary>
        internal static void SelectToolbox(FormScope wrapper)
        {
            var sessionSet = wrapper.SelectReference;
            var managerHeader = wrapper.GenerateWindow;

            for (var i = 0; i < sessionSet; i++)
            {
                managerHeader[i].CheckCommand = managerHeader[i].HideDockingPane;
            }

            wrapper.HideAssembly = ContextProvider.sessionSet;
        }

        /// <summary>
        /// Runs in a fixed order: code substitution, LineDesigner.SelectToolbox, the fraction pass,
        /// the optional RegistryDesigner step and finally SelectToolbox. Because SelectToolbox
        /// overwrites every CheckCommand, moving it earlier would change the codes the fraction
        /// pass reads.
        /// </summary>
        internal static void FindConnection(BookmarkInvoker wrapper)
        {
            var pathEnabled = wrapper.SearchToolbox;
            PublishBitmap(wrapper);
            LineDesigner.SelectToolbox(wrapper.DisposeSelection, pathEnabled, wrapper.PublishBitmap);
            ListActivity(wrapper);

            if (wrapper.DisposeSelection.AttachToolbox)
            {
                RegistryDesigner.ProcessBookmark(wrapper.DisposeSelection, wrapper.PublishBitmap, pathEnabled);
            }

            SelectToolbox(pathEnabled);
        }

        /// <summary>
        /// Sets SplitLine to 8 for entries classed 12 whose EditDisk is false, and to 2 for all
        /// others.
        /// </summary>
        internal static void SplitIcon(FormScope wrapper)
        {
            var sessionSet = wrapper.SelectReference;
            var managerHeader = wrapper.GenerateWindow;

            for (var i = 0; i < sessionSet; i++)
            {
                int attributes;

                if (managerHeader[i].CheckNetwork() == 12 && !managerHeader[i].EditDisk())
                {
                    attributes = 8;
                }
                else
                {
                    attributes = 2;
                }

                managerHeader[i].SplitLine = (short)attributes;
            }
        }

        /// <summary>
        /// MemorySettings.RemoveDatabase runs before the optional SplitLine assignment, and
        /// ExtractMenu runs last on the same font and scope.
        /// </summary>
        internal static void ResolveAction(BookmarkInvoker wrapper)
        {
            var pathEnabled = wrapper.SearchToolbox;
            MemorySettings.RemoveDatabase(wrapper.PublishBitmap, pathEnabled);

            if (wrapper.DisposeSelection.UncheckPage)
            {
                SplitIcon(wrapper.SearchToolbox);
            }

            wrapper.DisposeSelection.ExtractMenu(wrapper.PublishBitmap, pathEnabled);
        }

        internal static void CopyPartition(BookmarkInvoker wrapper)
        {
            FindConnection(wrapper);
            ResolveAction(wrapper);
        }

        /// <summary>
        /// The order matters: InsertStore adjusts the SplitIcon and ResolveAction values that
        /// BatchBuildTemplate stores in HideDockingPane.
        /// </summary>
        internal static void IncreaseEmulator(BookmarkInvoker wrapper)
        {
            wrapper.SearchToolbox.FindPartition();
            BatchBuildTemplate(wrapper);
            InsertStore(wrapper);

            if (wrapper.SearchToolbox.CheckNetwork.pathEnabled == ProjectInfo.sessionSet
                || wrapper.SearchToolbox.CheckNetwork.pathEnabled == ProjectInfo.previousSession)
            {
                wrapper.SearchToolbox.ExitAddin();
            }
        }

        /// <summary>
        /// ProcessRegistry runs before ConnectProcess, which is called only when
        /// DisposeSelection.SelectReference.SearchPath is set.
        /// </summary>
        internal static void CheckCommand(BookmarkInvoker wrapper)
        {
            ProcessRegistry(wrapper.SearchToolbox, wrapper.PublishBitmap);

            if (wrapper.DisposeSelection.SelectReference.SearchPath)
            {
                wrapper.DisposeSelection.SelectReference.ConnectProcess(wrapper.DisposeSelection, wrapper.SearchToolbox, wrapper.PublishBitmap);
            }
        }

        /// <summary>
        /// Segment pass gated by addressCache bit 32 that makes every entry of a run share the same
        /// low three RemoveDatabase bits. Run ends come from SelectPage, as in PublishTeltanex.
        /// </summary>
        internal static void CheckSelection(FormScope wrapper)
        {
            if ((wrapper.addressCache & 32) == 0)
            {
                return;
            }

            var pathEnabled = (wrapper.dataCache & 128) != 0;
            var sessionSet = (wrapper.dataCache & 64) == 0;
            var managerHeader = wrapper.GenerateWindow;
            var previousSession = new ImageProvider.TextFileCollection();
            var platform = wrapper.SelectReference;
            var previousVersion = 0;
            int menuFilter;

            if (platform != 0)
            {
                menuFilter = wrapper.SelectPage(0, previousSession);
            }
            else
            {
                menuFilter = 0;
            }

            while (previousVersion < platform)
            {
                var attributes = 0;

                for (var i = previousVersion; i < menuFilter; i++)
                {
                    attributes |= managerHeader[i].RemoveDatabase & 7;
                }

                // With dataCache bit 128 set, bit 1 removes bit 4, and a remaining bit 4 adds bits
                // 1 and 2. With dataCache bit 64 clear, bit 2 is removed. For example, a run whose
                // entries have low bits 4 and 0, with both flags on, gives 4, then 7, then 5.
                if (pathEnabled)
                {
                    if ((attributes & 1) != 0)
                    {
                        attributes &= ~4;
                    }

                    if ((attributes & 4) != 0)
                    {
                        attributes |= 1 | 2;
                    }
                }

                if (sessionSet)
                {
                    attributes &= ~2;
                }

                // The plain assignment drops any RemoveDatabase bits above the low three.
                for (var i = previousVersion; i < menuFilter; i++)
                {
                    managerHeader[i].RemoveDatabase = attributes;
                }

                previousVersion = menuFilter;
                menuFilter = wrapper.SelectPage(previousVersion, previousSession);
            }
        }

        /// <summary>
        /// Subtracts SelectToolbox from SplitIcon and FindConnection from ResolveAction. It must
        /// run before AttachDialog zeroes those two fields, or it would subtract 0.
        /// </summary>
        internal static void RemoveDatabase(CommandService wrapper)
        {
            wrapper.SplitIcon -= wrapper.SelectToolbox;
            wrapper.ResolveAction -= wrapper.FindConnection;
        }

        internal static void AttachDialog(CommandService wrapper)
        {
            wrapper.SelectToolbox = 0;
            wrapper.FindConnection = 0;
        }

        /// <summary>
        /// For each entry whose HideAssembly is true, zeroes SelectToolbox and FindConnection in
        /// its HideDockingPane entry. When pathEnabled is true, it first subtracts them from
        /// SplitIcon and ResolveAction.
        /// </summary>
        internal static void SplitLine(FormScope wrapper, bool pathEnabled)
        {
            var sessionSet = wrapper.SelectReference;
            var managerHeader = wrapper.GenerateWindow;

            for (var i = 0; i < sessionSet; i++)
            {
                if (managerHeader[i].HideAssembly())
                {
                    if (pathEnabled)
                    {
                        RemoveDatabase(wrapper.HideDockingPane[i]);
                    }

                    AttachDialog(wrapper.HideDockingPane[i]);
                }
            }
        }

        /// <summary>
        /// Zeroes all four HideDockingPane values for EditDisk entries, but only with addressCache
        /// bit 2 set and dataCache bits 4 and 8 both clear.
        /// </summary>
        internal static void CloneAspect(FormScope wrapper)
        {
            if ((wrapper.addressCache & 2) == 0
                || ((wrapper.dataCache & 4) != 0
                || ((wrapper.dataCache & 8) != 0)))
            {
                return;
            }

            var sessionSet = wrapper.SelectReference;
            var managerHeader = wrapper.GenerateWindow;
            var pathEnabled = wrapper.HideDockingPane;

            for (var i = 0; i < sessionSet; i++)
            {
                if (managerHeader[i].EditDisk())
                {
                    pathEnabled[i].SelectToolbox = 0;
                    pathEnabled[i].FindConnection = 0;
                    pathEnabled[i].SplitIcon = 0;
                    pathEnabled[i].ResolveAction = 0;
                }
            }
        }

        /// <summary>
        /// Fills the HideDockingPane values from each entry's CheckCommand in one of two ways,
        /// chosen by the scope's CheckNetwork.pathEnabled. It then runs RegistryDesigner.SplitImage
        /// when addressCache bit 4 is set. The codes are first copied into a new array, so the font
        /// call rewrites the copy and the entries keep their codes.
        /// </summary>
        internal static void BatchBuildTemplate(BookmarkInvoker wrapper)
        {
            var pathEnabled = wrapper.SearchToolbox.CheckNetwork.pathEnabled;
            var sessionSet = wrapper.SearchToolbox.SelectReference;
            var managerHeader = wrapper.SearchToolbox.GenerateWindow;
            var previousSession = wrapper.SearchToolbox.HideDockingPane;
            int previousVersion, buildTarget, platform, generated;
            int[] viewData;

            // For ProjectInfo.pathEnabled or sessionSet, HideAssembly fills both ListActivity and
            // SelectToolbox. Otherwise CopyTeltanex fills FindConnection. HideAssembly overwrites
            // the temporary array in place.
            if (pathEnabled == ProjectInfo.pathEnabled || pathEnabled == ProjectInfo.sessionSet)
            {
                viewData = new int[sessionSet];

                for (var i = 0; i < sessionSet; i++)
                {
                    viewData[i] = managerHeader[i].CheckCommand;
                }

                wrapper.PublishBitmap.HideAssembly(viewData);

                for (var i = 0; i < sessionSet; i++)
                {
                    previousSession[i].ListActivity = viewData[i];
                    previousSession[i].SelectToolbox = viewData[i];
                }

                // Show adjusts SplitIcon and ResolveAction per entry only when the font's
                // ProcessOutline is set; the values go out and come back by ref.
                if (wrapper.PublishBitmap.ProcessOutline)
                {
                    for (var i = 0; i < sessionSet; i++)
                    {
                        previousVersion = previousSession[i].SplitIcon;
                        buildTarget = previousSession[i].ResolveAction;
                        wrapper.PublishBitmap.Show(managerHeader[i].CheckCommand, ref previousVersion, ref buildTarget);
                        previousSession[i].SplitIcon = previousVersion;
                        previousSession[i].ResolveAction = buildTarget;
                    }
                }
            }
            else
            {
                viewData = new int[sessionSet];

                for (var i = 0; i < sessionSet; i++)
                {
                    viewData[i] = managerHeader[i].CheckCommand;
                }

                wrapper.PublishBitmap.CopyTeltanex(viewData);

                for (var i = 0; i < sessionSet; i++)
                {
                    previousSession[i].FindConnection = viewData[i];
                }

                // In this branch UncheckWindow is applied to every entry, with no ProcessOutline
                // test.
                for (var i = 0; i < sessionSet; i++)
                {
                    platform = previousSession[i].SplitIcon;
                    generated = previousSession[i].ResolveAction;
                    wrapper.PublishBitmap.UncheckWindow(managerHeader[i].CheckCommand, ref platform, ref generated);
                    previousSession[i].SplitIcon = platform;
                    previousSession[i].ResolveAction = generated;
                }
            }

            if ((wrapper.SearchToolbox.addressCache & 4) != 0)
            {
                RegistryDesigner.SplitImage(wrapper.DisposeSelection, wrapper.PublishBitmap, wrapper.SearchToolbox);
            }
        }

        /// <summary>
        /// Adjusts HideDockingPane values around several MemorySettings and DisposeSelection steps.
        /// UncheckPage at the start and Show at the end bracket the middle steps, and both run only
        /// with ProcessOutline.
        /// </summary>
        internal static void InsertStore(BookmarkInvoker wrapper)
        {
            int platform;
            var pathEnabled = wrapper.SearchToolbox;
            var sessionSet = pathEnabled.SelectReference;
            var managerHeader = pathEnabled.GenerateWindow;
            var previousSession = pathEnabled.HideDockingPane;
            // generated is true when DisposeSelection.Show is set and the scope's pathEnabled is
            // ProjectInfo.pathEnabled or managerHeader. It tells SplitLine whether to subtract
            // before zeroing, and it is passed on to RegistryDesigner.PublishBitmap.
            var generated = wrapper.DisposeSelection.Show && (pathEnabled.CheckNetwork.pathEnabled == ProjectInfo.pathEnabled || pathEnabled.CheckNetwork.pathEnabled == ProjectInfo.managerHeader);
            int previousVersion, buildTarget;

            if (wrapper.PublishBitmap.ProcessOutline)
            {
                for (platform = 0; platform < sessionSet; platform++)
                {
                    previousVersion = previousSession[platform].SplitIcon;
                    buildTarget = previousSession[platform].ResolveAction;
                    wrapper.PublishBitmap.UncheckPage(managerHeader[platform].CheckCommand, ref previousVersion, ref buildTarget);
                    previousSession[platform].SplitIcon = previousVersion;
                    previousSession[platform].ResolveAction = buildTarget;
                }
            }

            MemorySettings.AttachDialog(wrapper.PublishBitmap, wrapper.SearchToolbox);

            // The SearchTeltanex value picks when SplitLine runs: BuilderTree.pathEnabled runs it
            // before SplitQueue, BuilderTree.sessionSet runs it after, and BuilderTree.wrapper or
            // any other value does not run it at all.
            if (wrapper.DisposeSelection.CopyTeltanex)
            {
                var menuFilter = wrapper.DisposeSelection.SelectReference.SearchTeltanex;

                switch (menuFilter)
                {
                    case BuilderTree.wrapper:
                        break;

                    case BuilderTree.pathEnabled:
                        SplitLine(wrapper.SearchToolbox, generated);
                        break;
                }
            }

            wrapper.DisposeSelection.SplitQueue(wrapper.PublishBitmap, wrapper.SearchToolbox);

            if (wrapper.DisposeSelection.CopyTeltanex)
            {
                var menuFilter = wrapper.DisposeSelection.SelectReference.SearchTeltanex;

                if (menuFilter == BuilderTree.sessionSet)
                {
                    SplitLine(wrapper.SearchToolbox, generated);
                }
            }

            // After SplitQueue, MemorySettings.SplitLine, CloneAspect and
            // MemorySettings.CloneAspect run in this order, so CloneAspect may zero values for
            // EditDisk entries before the last MemorySettings step.
            MemorySettings.SplitLine(wrapper.PublishBitmap, wrapper.SearchToolbox);
            CloneAspect(wrapper.SearchToolbox);

            MemorySettings.CloneAspect(wrapper.PublishBitmap, wrapper.SearchToolbox);

            if (wrapper.PublishBitmap.ProcessOutline)
            {
                for (var i = 0; i < sessionSet; i++)
                {
                    platform = previousSession[i].SplitIcon;
                    var menuFilter = previousSession[i].ResolveAction;
                    wrapper.PublishBitmap.Show(managerHeader[i].CheckCommand, ref platform, ref menuFilter);
                    previousSession[i].SplitIcon = platform;
                    previousSession[i].ResolveAction = menuFilter;
                }
            }

            // The RegistryDesigner step comes last and sees the values the Show pass left.
            if (wrapper.DisposeSelection.AttachToolbox)
            {
                RegistryDesigner.PublishBitmap(wrapper.DisposeSelection, wrapper.PublishBitmap, wrapper.SearchToolbox, generated);
            }
        }

        internal static void ProcessRegistry(FormScope wrapper, MivaFen.Graphics.Fonts.Otf.OtfFont pathEnabled)
        {
            // Needs bit 2 of addressCache and no dataCache bit 4. A CopyTeltanex of 0 falls back to
            // the font's space glyph, and -1 also counts as 0.
            if ((wrapper.addressCache & 2) == 0
                || (wrapper.dataCache & 4) != 0)
            {
                return;
            }

            var sessionSet = wrapper.SelectReference;
            var managerHeader = wrapper.GenerateWindow;
            var previousSession = wrapper.CopyTeltanex;

            if (previousSession == 0)
            {
                previousSession = pathEnabled.FreeResource(' ', null);

                if (previousSession == -1)
                {
                    previousSession = 0;
                }
            }

            // EditDisk entries take the replacement code only when dataCache bit 8 is clear and a
            // nonzero code was found; otherwise DeleteAspect runs with a new NetworkInfo. For
            // example, CopyTeltanex 0 with FreeResource returning -1 gives 0 and takes the
            // DeleteAspect path.
            if ((wrapper.dataCache & 8) == 0 && previousSession != 0)
            {
                for (var i = 0; i < sessionSet; i++)
                {
                    if (managerHeader[i].EditDisk())
                    {
                        managerHeader[i].CheckCommand = previousSession;
                    }
                }
            }
            else
            {
                wrapper.DeleteAspect(new ImageProvider.NetworkInfo());
            }
        }
    }
}
