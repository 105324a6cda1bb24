/*
 * PackageEditor is a base type. Its static CopyAssembly picks a concrete subclass from a code on a
 * DeviceInvoker, derived constructors fill its flag fields, properties expose those flags, and its
 * virtual hooks either throw or return false until a subclass overrides them. ResourceEventArgs is
 * the one subclass shown. Its QuoteSymbol issues an ordered run of HideSolution and ConnectFile
 * calls on the invoker's SplitAddin, including the RegistryTree, OptionsTree, ReferenceList and
 * PathOptions stages defined here. Its ExtractView runs the shared ReplaceGroup, which moves a
 * cursor over an EditorTree's items and acts on adjacent CleanServer pairs listed in a per-group
 * table. The stages work one range at a time, with each range's end taken from
 * EditorTree.EnableReference, and they set item classes in ClearPane or reorder items in place.
 */
namespace MivaFen.Wpf
{
    internal   class PackageEditor
    {
        internal  const int generator = 32;
        /// <summary>
        /// The base constructor does not set this. ResourceEventArgs assigns it, and PrintAddin
        /// exposes it read-only.
        /// </summary>
        protected ActionConverter currentManager;
        /// <summary>
        /// Assigned by ResourceEventArgs's constructor and readable and writable through Change.
        /// </summary>
        protected ImageEventArgs parentAddress;
        /// <summary>
        /// Backing value for SaveView. No constructor here sets it, so it starts at 0.
        /// </summary>
        private   uint syncObjectLength;
        /// <summary>
        /// The nine flags from here down stay false unless a derived constructor sets them. Each
        /// one is read through a get-only property with a different name, for example
        /// ProcessMenuItem for childName and SaveResource for versionPosition.
        /// </summary>
        protected bool childName;
        protected bool keywordsHandle;
        protected bool rootGenerator;
        protected bool nodeInstance;
        protected bool syncObjectList;
        protected bool wrapperCount;
        protected bool reasonAvailable;
        protected bool namesHeader;
        protected bool versionPosition;
        /// <summary>
        /// Maps the code in generator.HideCommand.OpenAssistant to a fresh subclass instance.
        /// Eighteen codes share ResourceService and two share PaneDesigner. Any code not listed
        /// falls to the default branch and gets a ToolboxDesigner. Every branch returns a new
        /// object, so the result is never null.
        /// </summary>
        internal static PackageEditor CopyAssembly(DeviceInvoker generator)
        {
            switch (generator.HideCommand.OpenAssistant)
            {
                default:
                    return new ToolboxDesigner();
                case RegistryHelper.childName:
                    return new PartitionToken();
                case RegistryHelper.namesHeader:
                case RegistryHelper.versionPosition:
                case RegistryHelper.variableHandle:
                case RegistryHelper.urlPosition:
                case RegistryHelper.optionsSet:
                case RegistryHelper.containerLength:
                case RegistryHelper.idID:
                case RegistryHelper.lastLog:
                case RegistryHelper.propStoreList:
                case RegistryHelper.filterSet:
                case RegistryHelper.valuesCache:
                case RegistryHelper.queryHandle:
                case RegistryHelper.lockSet:
                case RegistryHelper.uriHandle:
                case RegistryHelper.currentFont:
                case RegistryHelper.versionDisposed:
                case RegistryHelper.rootId:
                case RegistryHelper.dataToken:
                    return new ResourceService();
                case RegistryHelper.handlerCount:
                    return new GroupLoader();
                case RegistryHelper.previousName:
                    return new AddinStack();
                case RegistryHelper.firstColor:
                case RegistryHelper.firstNode:
                    return new PaneDesigner();
                case RegistryHelper.windowSet:
                    return new ViewSet();
            }
        }
        public PackageEditor()
        {
        }
        internal ActionConverter PrintAddin
        {
            get
            {
                return this.currentManager;
            }
        }
        /// <summary>
        /// A constant false. Because the property is not virtual, derived classes cannot override
        /// it.
        /// </summary>
        internal bool QuoteGroup
        {
            get
            {
                return false;
            }
        }
        internal ImageEventArgs Change
        {
            get
            {
                return this.parentAddress;
            }
            set
            {
                this.parentAddress = value;
            }
        }
        internal uint SaveView
        {
            get
            {
                return this.syncObjectLength;
            }
            set
            {
                this.syncObjectLength = value;
            }
        }
        internal bool ProcessMenuItem
        {
            get
            {
                return this.childName;
            }
        }
        internal bool DeployDrive
        {
            get
            {
                return this.keywordsHandle;
            }
        }
        internal bool InsertPage
        {
            get
            {
                return this.rootGenerator;
            }
        }
        internal bool SaveComponent
        {
            get
            {
                return this.nodeInstance;
            }
        }
        internal bool DisablePane
        {
            get
            {
                return this.syncObjectList;
            }
        }
        internal bool InsertCommand
        {
            get
            {
                return this.wrapperCount;
            }
        }
        internal bool SplitResource
        {
            get
            {
                return this.reasonAvailable;
            }
        }
        internal bool RebuildCommand
        {
            get
            {
                return this.namesHeader;
            }
        }
        internal bool SaveResource
        {
            get
            {
                return this.versionPosition;
            }
        }
        /// <summary>
        /// The base hook throws NotImplementedException, with a message taken from
        /// ReferenceConverter.ShowStub. Any subclass on which this is called must override it, as
        /// ResourceEventArgs does.
        /// </summary>
        internal virtual void QuoteSymbol(DeviceInvoker generator)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(81996));
        }
        /// <summary>
        /// Throws in the base class. ResourceEventArgs does not override it, so calling it on that
        /// type throws as well.
        /// </summary>
        internal virtual void FreeStub(DeviceInvoker generator)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82027));
        }
        /// <summary>
        /// Throws in the base class. ResourceEventArgs overrides it to build a DriveEventArgs.
        /// </summary>
        internal virtual object FormatFunction(DirectoryType generator)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82060));
        }
        /// <summary>
        /// Throws in the base class. ResourceEventArgs overrides it and routes the call to
        /// ReplaceGroup.
        /// </summary>
        internal virtual void ExtractView(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82081));
        }
        internal virtual void GenerateForm(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82110));
        }
        /// <summary>
        /// The default "no result" answer: both out values are set to 0 and false is returned, so
        /// callers get zeros instead of an exception.
        /// </summary>
        internal virtual bool CloseSelection(ProcessFactory generator, int currentManager, out int parentAddress, out int syncObjectLength)
        {
            parentAddress = 0;
            syncObjectLength = 0;
            return false;
        }
        /// <summary>
        /// Same default as CloseSelection for the single out value. ResourceEventArgs replaces it
        /// with a guarded call to ProcessFactory.ShowIcon.
        /// </summary>
        internal virtual bool TestCondition(ProcessFactory generator, int currentManager, int parentAddress, out int syncObjectLength)
        {
            syncObjectLength = 0;
            return false;
        }
        /// <summary>
        /// Throws in the base class and is not overridden by ResourceEventArgs.
        /// </summary>
        internal virtual void EnableReference(DirectoryType generator, EditorTree currentManager, int parentAddress, int syncObjectLength)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82145));
        }
        /// <summary>
        /// Throws in the base class. ResourceEventArgs overrides it to refresh item classes.
        /// </summary>
        internal virtual void IncreaseAspect(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            throw new global::System.NotImplementedException(ReferenceConverter.ShowStub(82170));
        }
        /// <summary>
        /// The action taken on a matched pair. It calls SelectNetwork(9676) on the tree and
        /// discards the bool result, then calls PublishDomain on whatever DisconnectPlugin returns.
        /// </summary>
        private static void SaveDrive(EditorTree generator)
        {
            bool inserted = generator.SelectNetwork(9676);
            generator.DisconnectPlugin().PublishDomain();
        }
        /// <summary>
        /// Runs SaveDrive and then one more CloseSelection. ReplaceGroup has already called
        /// CloseSelection once for the pair's first item, so a match causes two cursor steps before
        /// the next test.
        /// </summary>
        private static void CloseSymbol(EditorTree generator)
        {
            SaveDrive(generator);
            bool advanced = generator.CloseSelection();
        }
        /// <summary>
        /// Scans the tree's items as overlapping pairs: the item at the cursor, read by
        /// BuildDialog(), and the one after it, read by BuildDialog(1). DisableGroup.FindVector
        /// selects which table of CleanServer pairs counts as a match. After each test the cursor
        /// steps on, and a match also runs CloseSymbol.
        /// </summary>
        internal void ReplaceGroup(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            // If bit value 16 is set in urlList, the method returns before CopyAssembly, before
            // any scan and before the closing FormatFunction call.
            if ((currentManager.urlList & 16) != 0)
            {
                return;
            }
            // CopyAssembly runs before EditSolution is read. The item count is captured only once,
            // so later changes to EditSolution do not move the loop bounds.
            currentManager.CopyAssembly();
            int count = currentManager.EditSolution;
            // There is no default branch. A group value not listed skips the scan entirely, but
            // FormatFunction at the end still runs.
            switch (currentManager.DisableGroup.FindVector)
            {
                case ToolbarSettings.keywordsHandle:
                    currentManager.DetachDrive = 0;
                    // The loop needs at least two items left from the cursor, so a count of 0 or 1
                    // runs no iterations. Nothing in the loop body except CloseSelection, directly
                    // or through CloseSymbol, changes DetachDrive, so the loop depends on that
                    // call moving the cursor forward.
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        // Only three leading values are listed, and each has exactly one partner.
                        // For example, 2437 followed by 2494 matches, while 2437 followed by
                        // anything else does not.
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 2437:
                                matched = 2494 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 2443:
                                matched = 2499 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 2444:
                                matched = 2530 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        // The result of this CloseSelection is ignored, as it is in every branch.
                        // The cursor steps on whether or not the pair matched.
                        currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // Same single-partner pattern as the first group, but with a different set of
                // values.
                case ToolbarSettings.rootValues:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 69637:
                                matched = 69688 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 69643:
                                matched = 69694 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 69647:
                                matched = 69698 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // The largest table in this method. Some leading values accept a whole set of
                // partners, and one case looks two items ahead.
                case ToolbarSettings.childName:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            // 2309 matches when followed by any of twelve listed values. For
                            // example, 2309 then 2380 sets matched, while 2309 then 2364 does not.
                            case 2309:
                                switch (currentManager.BuildDialog(1).CleanServer)
                                {
                                    case 2362:
                                    case 2363:
                                    case 2366:
                                    case 2373:
                                    case 2374:
                                    case 2377:
                                    case 2378:
                                    case 2379:
                                    case 2380:
                                    case 2383:
                                    case 2390:
                                    case 2391:
                                        matched = true;
                                        break;
                                }
                                break;
                            // The five accepted partners are tested with an explicit or-chain and
                            // not a nested switch. The effect is the same.
                            case 2310:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 2362 || next == 2373 || next == 2374 || next == 2375 || next == 2376)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 2313:
                                // The long literal widens the int CleanServer for the comparison,
                                // so this is an ordinary equality test on 2369.
                                matched = 2369L == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 2319:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 2373 || next == 2374 || next == 2375)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            // A three-item pattern: 2352, then 2381, then 2311. The DetachDrive +
                            // 2 < count guard keeps the BuildDialog(2) read inside the counted
                            // items. If there is no third item, the pair is simply not a match.
                            case 2352:
                                if (2381 == currentManager.BuildDialog(1).CleanServer && currentManager.DetachDrive + 2 < count)
                                {
                                    if (2311 == currentManager.BuildDialog(2).CleanServer)
                                    {
                                        // This extra CloseSelection moves past the first item
                                        // ahead of the common one below. A full 2352-2381-2311
                                        // match therefore takes three cursor steps, counting the
                                        // one inside CloseSymbol.
                                        currentManager.CloseSelection();
                                        matched = true;
                                    }
                                }
                                break;
                            // These two values are listed only to do nothing. They behave the same
                            // as any value not listed.
                            case 2311:
                            case 2312:
                                break;
                        }
                        currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 2757 appears both as a partner of 2693 and as a leading value. A 2757 that
                // completes a 2693 pair is stepped past by CloseSymbol's CloseSelection before the
                // next pair test.
                case ToolbarSettings.nodeInstance:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 2693:
                                switch (currentManager.BuildDialog(1).CleanServer)
                                {
                                    case 2757:
                                    case 2750:
                                    case 2759:
                                    case 2760:
                                    case 2761:
                                    case 2763:
                                    case 2764:
                                        matched = true;
                                        break;
                                }
                                break;
                            case 2757:
                                matched = 2750 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // Three leading values, each with its own set of three partners. For example, 2674
                // then 2631 matches, while 2565 then 2631 does not.
                case ToolbarSettings.rootGenerator:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 2565:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    switch (next)
                                    {
                                        case 2622:
                                        case 2632:
                                        case 2636:
                                            matched = true;
                                            break;
                                    }
                                    break;
                                }
                            case 2674:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 2623 || next == 2624 || next == 2631)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 2675:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 2625 || next == 2626 || next == 2635)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // Here 70188 is both a partner (after 70144 or 70150) and a leading value with
                // partners 70192 and 70193. As in the 2757 case, a matched pair's second item is
                // stepped past before it is tested as a leader.
                case ToolbarSettings.idHandle:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 70144:
                                switch (currentManager.BuildDialog(1).CleanServer)
                                {
                                    case 70188:
                                    case 70193:
                                    case 70195:
                                        matched = true;
                                        break;
                                }
                                break;
                            case 70150:
                                matched = 70188 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 70188:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 70192 || next == 70193)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 70208:
                                matched = 70190 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 3209 and 3211 share the partner 3262, and 3218 has the single partner 3276.
                case ToolbarSettings.reasonAvailable:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 3209:
                            case 3211:
                                matched = 3262 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 3218:
                                matched = 3276 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 3415 is accepted after 3335, after 3337 and also after 3346. 3346 additionally
                // accepts 3390.
                case ToolbarSettings.namesHeader:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 3335:
                            case 3337:
                                matched = 3415 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 3342:
                                matched = 3398 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 3346:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 3390 || next == 3415)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // Several leading values share one partner, 3473 has six possible partners, and
                // 3468, 3470 and 3472 are listed only as explicit no-ops.
                case ToolbarSettings.idInitialized:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 3461:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 3535 || next == 3536 || next == 3537)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 3467:
                            case 3471:
                            case 3476:
                                matched = 3551L == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 3469:
                                matched = 3544L == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 3473:
                                switch (currentManager.BuildDialog(1).CleanServer)
                                {
                                    case 3530:
                                    case 3545:
                                    case 3546:
                                    case 3548:
                                    case 3549:
                                    case 3550:
                                        matched = true;
                                        break;
                                }
                                break;
                            case 3468:
                            case 3470:
                            case 3472:
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 3157 is accepted after four different leading values. 3090 additionally accepts
                // 3148.
                case ToolbarSettings.wrapperCount:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 3090:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 3148 || next == 3157)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 3135:
                            case 3142:
                            case 3146:
                                matched = 3157 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        // Like the first group, this branch calls CloseSelection without storing
                        // its result.
                        currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 2821 pairs with 2878, and 2831 and 2835 both pair with 2903.
                case ToolbarSettings.syncObjectList:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 2821:
                                matched = 2878 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 2831:
                            case 2835:
                                matched = 2903 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // A single pattern is written with nested locals instead of a switch: the pair
                // matches only for 2949 followed by 3010.
                case ToolbarSettings.syncObjectLength:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        {
                            int first = 2949;
                            if (first == currentManager.BuildDialog().CleanServer)
                            {
                                {
                                    int second = 3010;
                                    if (second == currentManager.BuildDialog(1).CleanServer)
                                    {
                                        matched = true;
                                    }
                                }
                            }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // One leading value, 70320, followed by any of five listed partners.
                case ToolbarSettings.addressMap:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        {
                            int first = 70320;
                            if (currentManager.BuildDialog().CleanServer == first)
                            {
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 70368 || next == 70373 || next == 70374 || next == 70375 || next == 70376)
                                    {
                                        matched = true;
                                    }
                                }
                            }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 70795 and 70797 share the partner 70842, and 70826 accepts either 70837 or
                // 70838.
                case ToolbarSettings.rootUri:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 70785:
                                matched = 70832 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 70795:
                            case 70797:
                                matched = 70842 == currentManager.BuildDialog(1).CleanServer;
                                break;
                            case 70826:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 70837 || next == 70838)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // Either of two adjacent leading values, followed by either of two partners, makes
                // a match.
                case ToolbarSettings.queryInstance:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 71168:
                            case 71169:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 71225 || next == 71226)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
                // 71296 has three possible partners, and 71302 has one.
                case ToolbarSettings.parentLine:
                    currentManager.DetachDrive = 0;
                    while (currentManager.DetachDrive + 1 < count)
                    {
                        bool matched = false;
                        switch (currentManager.BuildDialog().CleanServer)
                        {
                            case 71296:
                                {
                                    int next = currentManager.BuildDialog(1).CleanServer;
                                    if (next == 71341 || next == 71348 || next == 71349)
                                    {
                                        matched = true;
                                    }
                                    break;
                                }
                            case 71302:
                                matched = 71346 == currentManager.BuildDialog(1).CleanServer;
                                break;
                        }
                        bool advanced = currentManager.CloseSelection();
                        if (matched)
                        {
                            CloseSymbol(currentManager);
                        }
                    }
                    break;
            }
            // Runs after any group's scan, including when the group value matched no case. Its
            // bool result is discarded.
            bool finished = currentManager.FormatFunction();
        }
        /// <summary>
        /// A MenuItemFactory stage that does nothing. Its ConnectPath leaves every argument
        /// untouched and returns false.
        /// </summary>
        internal class BitmapSettings : MenuItemFactory
        {
            public BitmapSettings()
            {
            }
            public bool ConnectPath(DirectoryType generator, global::MivaFen.Graphics.Fonts.Otf.OtfFont currentManager, EditorTree parentAddress)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Sets a fixed flag profile in its constructor. It fills in four of the base hooks:
    /// registration, state building, pair scanning and class refresh. The other hooks keep the base
    /// behaviour of throwing or returning false.
    /// </summary>
    internal  class ResourceEventArgs : PackageEditor
    {
        /// <summary>
        /// Seven values, each built by NetworkDictionary.OpenAssistant from four numbers.
        /// QuoteSymbol registers every one of them with the childName and reasonAvailable flags
        /// combined. Static initialization means they are computed once per type.
        /// </summary>
        private static uint[] valuesLength = new uint[7]{NetworkDictionary.OpenAssistant(114u, 107u, 114u, 102u), NetworkDictionary.OpenAssistant(97u, 98u, 118u, 102u), NetworkDictionary.OpenAssistant(98u, 108u, 119u, 102u), NetworkDictionary.OpenAssistant(104u, 97u, 108u, 102u), NetworkDictionary.OpenAssistant(112u, 115u, 116u, 102u), NetworkDictionary.OpenAssistant(118u, 97u, 116u, 117u), NetworkDictionary.OpenAssistant(99u, 106u, 99u, 116u)};
        /// <summary>
        /// Four values registered with PluginInvoker.generator. Unlike the other two tables, this
        /// one is internal and so visible outside the class.
        /// </summary>
        internal static uint[] caption = new uint[4]{NetworkDictionary.OpenAssistant(105u, 115u, 111u, 108u), NetworkDictionary.OpenAssistant(105u, 110u, 105u, 116u), NetworkDictionary.OpenAssistant(109u, 101u, 100u, 105u), NetworkDictionary.OpenAssistant(102u, 105u, 110u, 97u)};
        /// <summary>
        /// This static table has nothing to do with the EditorTree.urlList bit field that
        /// ReplaceGroup tests. QuoteSymbol registers each of its five values with
        /// PluginInvoker.childName.
        /// </summary>
        private static uint[] urlList = new uint[5]{NetworkDictionary.OpenAssistant(97u, 98u, 118u, 115u), NetworkDictionary.OpenAssistant(98u, 108u, 119u, 115u), NetworkDictionary.OpenAssistant(104u, 97u, 108u, 110u), NetworkDictionary.OpenAssistant(112u, 114u, 101u, 115u), NetworkDictionary.OpenAssistant(112u, 115u, 116u, 115u)};
        /// <summary>
        /// Turns on ProcessMenuItem, InsertPage, SaveComponent, SplitResource and SaveResource, and
        /// leaves DeployDrive, DisablePane, InsertCommand and RebuildCommand false.
        /// </summary>
        internal ResourceEventArgs()
        {
            this.childName = true;
            this.keywordsHandle = false;
            this.rootGenerator = true;
            this.nodeInstance = true;
            this.syncObjectList = false;
            this.wrapperCount = false;
            this.reasonAvailable = true;
            this.versionPosition = true;
            this.namesHeader = false;
            // These static values become what Change and PrintAddin return until something assigns
            // Change.
            this.parentAddress = ImageEventArgs.syncObjectLength;
            this.currentManager = ActionConverter.currentManager;
        }
        /// <summary>
        /// Issues one fixed sequence of calls on generator.SplitAddin. HideSolution calls take a
        /// value, a PluginInvoker flag set and 1u, and they are interleaved with ConnectFile calls
        /// that pass a stage object or null. Because every call goes to the same SplitAddin in
        /// source order, moving a line changes which HideSolution calls come before which stage.
        /// </summary>
        internal override void QuoteSymbol(DeviceInvoker generator)
        {
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(115u, 116u, 99u, 104u), PluginInvoker.generator, 1u);
            generator.SplitAddin.ConnectFile(new DatabaseDictionary());
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(99u, 99u, 109u, 112u), PluginInvoker.childName, 1u);
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(108u, 111u, 99u, 108u), PluginInvoker.childName, 1u);
            // The first of three ConnectFile(null) calls. Each one sits between groups of
            // HideSolution calls.
            generator.SplitAddin.ConnectFile(null);
            generator.SplitAddin.ConnectFile(new DeviceResolver());
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(108u, 111u, 99u, 108u), PluginInvoker.reasonAvailable, 1u);
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(99u, 99u, 109u, 112u), PluginInvoker.reasonAvailable, 1u);
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(110u, 117u, 107u, 116u), PluginInvoker.reasonAvailable, 1u);
            // Flag sets are combined with bitwise OR, so from this point the registrations carry
            // both the childName and reasonAvailable flags.
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(97u, 107u, 104u, 110u), PluginInvoker.childName | PluginInvoker.reasonAvailable, 1u);
            generator.SplitAddin.ConnectFile(new RegistryTree());
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(114u, 112u, 104u, 102u), PluginInvoker.childName | PluginInvoker.reasonAvailable, 1u);
            generator.SplitAddin.ConnectFile(new OptionsTree());
            // RegistryTree is connected both before and after OptionsTree.
            generator.SplitAddin.ConnectFile(new RegistryTree());
            generator.SplitAddin.HideSolution(NetworkDictionary.OpenAssistant(112u, 114u, 101u, 102u), PluginInvoker.childName | PluginInvoker.reasonAvailable, 1u);
            generator.SplitAddin.ConnectFile(new ReferenceList());
            // Registers all seven valuesLength entries with the same combined flags, after
            // ReferenceList and before PathOptions.
            for (int i = 0; i < valuesLength.Length; i++)
            {
                generator.SplitAddin.HideSolution(valuesLength[i], PluginInvoker.childName | PluginInvoker.reasonAvailable, 1u);
            }
            generator.SplitAddin.ConnectFile(new PathOptions());
            generator.SplitAddin.ConnectFile(null);
            // The caption values use PluginInvoker.generator, the same flag as the very first
            // registration.
            for (int j = 0; j < caption.Length; j++)
            {
                generator.SplitAddin.HideSolution(caption[j], PluginInvoker.generator, 1u);
            }
            generator.SplitAddin.ConnectFile(null);
            // The final group, registered with childName. No ConnectFile call follows it.
            for (int k = 0; k < urlList.Length; k++)
            {
                generator.SplitAddin.HideSolution(urlList[k], PluginInvoker.childName, 1u);
            }
        }
        /// <summary>
        /// Builds a new DriveEventArgs. Its int generator field holds a mask resolved through
        /// SelectVector, and its currentManager field gets PartitionToken state only when
        /// AssemblyFactory.ClosePage accepts the ClearPane group. Otherwise that field keeps its
        /// default, which IncreaseAspect checks for null.
        /// </summary>
        internal override object FormatFunction(DirectoryType generator)
        {
            DriveEventArgs result =
            new DriveEventArgs();
            // The uint from NetworkDictionary.OpenAssistant is cast to int and then to FormToken
            // before lookup. OptionsTree later reads this field as a bit mask and skips its work
            // when it is 0.
            result.generator = generator.SelectVector.ResolveProject((FormToken)(int)NetworkDictionary.OpenAssistant(114u, 112u, 104u, 102u));
            if (AssemblyFactory.ClosePage(generator.ClearPane.FindVector))
            {
                PartitionToken newPartitionToken = new PartitionToken();
                // A throwaway PartitionToken produces the state, and the cast to EmulatorSettings
                // throws InvalidCastException if it returns another type.
                result.currentManager = (EmulatorSettings)newPartitionToken.FormatFunction(generator);
            }
            return result;
        }
        /// <summary>
        /// For this class, extraction is exactly the shared pair scan in ReplaceGroup.
        /// </summary>
        internal override void ExtractView(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            this.ReplaceGroup(generator, currentManager, parentAddress);
        }
        /// <summary>
        /// If UnregisterStore accepts the value that AssemblyList.HideCommand derives from
        /// currentManager, the method returns false with the out value at 0. Otherwise
        /// ProcessFactory.ShowIcon decides both the result and the out value.
        /// </summary>
        internal override bool TestCondition(ProcessFactory generator, int currentManager, int parentAddress, out int syncObjectLength)
        {
            // The out value is assigned first so it is set on the early-return path as well.
            syncObjectLength = 0;
            if (ContextScope.UnregisterStore(AssemblyList.HideCommand(currentManager)))
            {
                return false;
            }
            return generator.ShowIcon(currentManager, parentAddress, out syncObjectLength);
        }
        /// <summary>
        /// Reads back the DriveEventArgs from generator.CleanPath; a different object type there
        /// makes the cast throw. Any PartitionToken state is applied first. Then every counted
        /// item's class is recomputed from its CleanServer.
        /// </summary>
        internal override void IncreaseAspect(DirectoryType generator, EditorTree currentManager, global::MivaFen.Graphics.Fonts.Otf.OtfFont parentAddress)
        {
            DriveEventArgs state = (DriveEventArgs)generator.CleanPath;
            if (null != state.currentManager)
            {
                PartitionToken.IncreaseAspect(state.currentManager, currentManager, generator.ClearPane.FindVector);
            }
            // The loop is bounded by EditSolution and not by the array length, so entries past
            // that count keep their ClearPane.
            int length = currentManager.EditSolution;
            BookmarkLayout[] items = currentManager.ClearPane;
            for (int i = 0; i < length; i++)
            {
                items[i].ClearPane = ConnectionInfo.FreeToolbox(items[i].CleanServer);
            }
        }
    }
    /// <summary>
    /// A stage that calls SelectNetwork() on each counted item and returns false. It ignores the
    /// DirectoryType and the font.
    /// </summary>
    internal  class RegistryTree : MenuItemFactory
    {
        public RegistryTree()
        {
        }
        public bool ConnectPath(DirectoryType generator, global::MivaFen.Graphics.Fonts.Otf.OtfFont currentManager, EditorTree parentAddress)
        {
            BookmarkLayout[] items = parentAddress.ClearPane;
            int length = parentAddress.EditSolution;
            for (int i = 0; i < length; i++)
            {
                items[i].SelectNetwork();
            }
            return false;
        }
    }
    /// <summary>
    /// Five consecutive int constants from 0 to 4, which are plain indices and not bit flags.
    /// </summary>
    internal   class StreamLayout
    {
        internal  const int generator = 0;
        internal  const int currentManager = 1;
        internal  const int parentAddress = 2;
        internal  const int syncObjectLength = 3;
        internal  const int childName = 4;
    }
    /// <summary>
    /// Walks the buffer one range at a time. Each range ends where EnableReference(start) says. In
    /// each range, the first item whose NavigateTeltanex is true gets class 22, and the rest are
    /// left as they are.
    /// </summary>
    internal  class ReferenceList : MenuItemFactory
    {
        public ReferenceList()
        {
        }
        /// <summary>
        /// For example, with length 5, EnableReference(0) = 2 and EnableReference(2) = 5, the
        /// ranges are [0,2) and [2,5). In each range only the first item whose NavigateTeltanex()
        /// is true gets class 22. The method returns false.
        /// </summary>
        public bool ConnectPath(DirectoryType generator, global::MivaFen.Graphics.Fonts.Otf.OtfFont currentManager, EditorTree parentAddress)
        {
            BookmarkLayout[] items = parentAddress.ClearPane;
            int length = parentAddress.EditSolution;
            int i = 0;
            // An empty tree never calls EnableReference, and the while loop does not run.
            int entries = length != 0 ? parentAddress.EnableReference(0) : 0;
            while (i < length)
            {
                // The inner loop stops at the first hit, so at most one item per range is changed.
                // A range with no hit is left as it is.
                for (int j = i; j < entries; j++)
                {
                    if (items[j].NavigateTeltanex())
                    {
                        items[j].ClearPane = 22;
                        break;
                    }
                }
                i = entries;
                // EnableReference is also called with i equal to length after the last range, and
                // that result only ends the loop. Each call must return a value greater than i, or
                // the outer loop would not advance.
                entries = parentAddress.EnableReference(i);
            }
            return false;
        }
    }
    /// <summary>
    /// Like ReferenceList, but the class given is 18, and an item can be chosen only inside the
    /// leading run of items whose OpenStream shares a bit with the mask from
    /// DriveEventArgs.generator.
    /// </summary>
    internal  class OptionsTree : MenuItemFactory
    {
        public OptionsTree()
        {
        }
        public bool ConnectPath(DirectoryType generator, global::MivaFen.Graphics.Fonts.Otf.OtfFont currentManager, EditorTree parentAddress)
        {
            // The cast throws if CleanPath holds something other than a DriveEventArgs. A mask of
            // 0 returns false at once and changes nothing.
            int childName = ((DriveEventArgs)generator.CleanPath).generator;
            if (childName == 0)
            {
                return false;
            }
            BookmarkLayout[] items = parentAddress.ClearPane;
            int length = parentAddress.EditSolution;
            int i = 0;
            int entries = length != 0 ? parentAddress.EnableReference(0) : 0;
            while (i < length)
            {
                // The loop also ends at the first item whose OpenStream has no bit in common with
                // the mask. With mask 4 and OpenStream values 4, 4, 1, 4 in one range, only the
                // first two items are examined, and the fourth is never considered.
                for (int j = i; j < entries && 0 != (items[j].OpenStream & childName); j++)
                {
                    if (items[j].NavigateTeltanex())
                    {
                        // Class 18 at the start of a range is what PathOptions.SortImage looks
                        // for. OptionsTree is connected before PathOptions in
                        // ResourceEventArgs.QuoteSymbol.
                        items[j].ClearPane = 18;
                        break;
                    }
                }
                i = entries;
                entries = parentAddress.EnableReference(i);
            }
            return false;
        }
    }
    /// <summary>
    /// Reordering stage. It first runs PrintForm, then reorders each range with SortImage, and then
    /// marks the first NavigateTeltanex item of each range as class 22, like ReferenceList. It
    /// returns true only when PrintForm did.
    /// </summary>
    internal  class PathOptions : MenuItemFactory
    {
        public PathOptions()
        {
        }
        /// <summary>
        /// A bit set of item classes built by OR-ing PaneScope.SearchGroup results, so the order of
        /// the terms does not matter. SortImage tests it against PaneScope.RemoveStream of an
        /// item's ClearPane to decide where a class-18 item stops moving.
        /// </summary>
        private static long generator = PaneScope.SearchGroup(24) | PaneScope.SearchGroup(25) | PaneScope.SearchGroup(26) | PaneScope.SearchGroup(45) | PaneScope.SearchGroup(46) | PaneScope.SearchGroup(47) | PaneScope.SearchGroup(27) | PaneScope.SearchGroup(28) | PaneScope.SearchGroup(29) | PaneScope.SearchGroup(30) | PaneScope.SearchGroup(33) | PaneScope.SearchGroup(34) | PaneScope.SearchGroup(35) | PaneScope.SearchGroup(22) | PaneScope.SearchGroup(37) | PaneScope.SearchGroup(38) | PaneScope.SearchGroup(39) | PaneScope.SearchGroup(23);
        public bool ConnectPath(DirectoryType generator, global::MivaFen.Graphics.Fonts.Otf.OtfFont currentManager, EditorTree parentAddress)
        {
            bool childName = false;
            int args = 0;
            // args stays 0 and is passed along with the fixed values 7, 1 and 18. The bool result
            // is kept only to be returned.
            if (PartitionContext.PrintForm(currentManager, parentAddress, 7, 1, 18, args))
            {
                childName = true;
            }
            // The sort pass runs after PrintForm and reads EditSolution then, so it works on the
            // item count as PrintForm left it.
            int length = parentAddress.EditSolution;
            int i = 0;
            int entries = length != 0 ? parentAddress.EnableReference(0) : 0;
            while (i < length)
            {
                this.SortImage(parentAddress, i, entries);
                i = entries;
                entries = parentAddress.EnableReference(i);
            }
            // The array and count are read again after sorting, and the range bounds are
            // recomputed through EnableReference, before the class-22 marking pass.
            BookmarkLayout[] items = parentAddress.ClearPane;
            int length2 = parentAddress.EditSolution;
            int j = 0;
            int entries2 = length2 != 0 ? parentAddress.EnableReference(0) : 0;
            while (j < length2)
            {
                for (int k = j; k < entries2; k++)
                {
                    if (items[k].NavigateTeltanex())
                    {
                        items[k].ClearPane = 22;
                        break;
                    }
                }
                j = entries2;
                entries2 = parentAddress.EnableReference(j);
            }
            return childName;
        }
        /// <summary>
        /// Takes a tree, a range start and an exclusive range end. The first phase moves a leading
        /// class-18 item forward; the second moves certain items back toward the start. Both phases
        /// reorder items only between start and end, and both call QuoteGroup on the span before
        /// moving anything.
        /// </summary>
        private void SortImage(EditorTree generator, int currentManager, int parentAddress)
        {
            // The low four bits of the first item's ReduceControl are mapped through
            // PaneScope.FindVector. If the result has none of the bits for 0, 1, 2, 5 or 7, the
            // whole range is left in place.
            if ((PaneScope.FindVector(generator.ClearPane[currentManager].ReduceControl & 15) & (((PaneScope.OpenAssistant(0) | PaneScope.OpenAssistant(1)) | PaneScope.OpenAssistant(2)) | PaneScope.OpenAssistant(5) | PaneScope.OpenAssistant(7))) == 0L)
            {
                return;
            }
            BookmarkLayout[] items = generator.ClearPane;
            // This phase needs a class-18 first item and at least two items in the range.
            if (18 == items[currentManager].ClearPane && parentAddress - currentManager > 1)
            {
                for (int i = currentManager + 1; i < parentAddress; i++)
                {
                    // A stopping item is one whose class is in the static mask, or one that the
                    // instance FindVector accepts.
                    bool childName = 0L != (PaneScope.RemoveStream(items[i].ClearPane) & PathOptions.generator) || this.FindVector(items[i]);
                    // If no stopping item is found, i reaches end - 1 and the class-18 item moves
                    // to the last slot. If one is found, i steps back by one so the class-18 item
                    // lands just before it.
                    if (childName || i == parentAddress - 1)
                    {
                        if (childName)
                        {
                            i--;
                        }
                        generator.QuoteGroup(currentManager, i + 1);
                        BookmarkLayout keywordsHandle = items[currentManager];
                        // This rotates left by one. With classes [18, a, b, X] in range 0 to 4,
                        // where X stops the search, i becomes 2: a and b shift down and 18 goes to
                        // slot 2, giving [a, b, 18, X]. If the stopping item sits at start + 1, i
                        // equals start and nothing moves.
                        for (int rootGenerator = 0; rootGenerator < i - currentManager; rootGenerator++)
                        {
                            items[currentManager + rootGenerator] = items[currentManager + 1 + rootGenerator];
                        }
                        items[i] = keywordsHandle;
                        break;
                    }
                }
            }
            // This marks the earliest slot an item may be moved back to. It starts at the range
            // start and jumps past each item that FindVector accepts.
            int nodeInstance = currentManager;
            for (int index = currentManager; index < parentAddress; index++)
            {
                // This is the static PaneScope.FindVector applied to the item's class. It is
                // unrelated to this class's private FindVector, which is tested next.
                int parentLine = PaneScope.FindVector(items[index].ClearPane);
                if (this.FindVector(items[index]))
                {
                    nodeInstance = index + 1;
                }
                else if ((parentLine & (PaneScope.OpenAssistant(22) | PaneScope.OpenAssistant(23))) != 0)
                {
                    // Only items whose GenerateForm() is 0 and that sit past the current insertion
                    // point are moved.
                    if (items[index].GenerateForm() == 0 && nodeInstance < index)
                    {
                        generator.QuoteGroup(nodeInstance, index + 1);
                        BookmarkLayout syncObjectList = items[index];
                        // This rotates right by one: items from the insertion point up to index -
                        // 1 shift up, and the moved item takes the insertion point. The insertion
                        // point is not advanced, so with [p, q, M1, M2] and insertion point 0 the
                        // result is [M1, p, q, M2] and then [M2, M1, p, q].
                        for (int wrapperCount = index - nodeInstance - 1; wrapperCount >= 0; wrapperCount--)
                        {
                            items[nodeInstance + 1 + wrapperCount] = items[nodeInstance + wrapperCount];
                        }
                        items[nodeInstance] = syncObjectList;
                    }
                }
            }
        }
        /// <summary>
        /// Accepts an item only when its class is 12, 53 or 44 and its own BuildDialog() returns
        /// false. Every other item gets false.
        /// </summary>
        private bool FindVector(BookmarkLayout generator)
        {
            if (generator.ClearPane == 12 || generator.ClearPane == 53 || generator.ClearPane == 44)
            {
                return !generator.BuildDialog();
            }
            return false;
        }
    }
}
