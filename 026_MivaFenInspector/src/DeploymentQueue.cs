/*
 * Resolves and caches per-key objects for the loader on top of the inherited fontMap, turns
 * encoded byte streams into offset calls, builds StoreManager values from nested QueueType maps,
 * and evaluates boolean conditions over such maps. Both constructors replace the top of fontMap
 * with a fresh or pooled DirectoryLoader, and the later methods Peek at that loader. JoinRegistry
 * and ReduceDockingPane share the currentFont cache, so a key resolved by one is reused by the
 * other. OpenControl fills the top loader's list through OrderAction and ExitStub, then passes the
 * loader to the cancelCache callback and calls Allocate on valuesPosition. EnableDisk folds
 * DisposeMenuItem results under a policy string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds a pool of loaders, a per-key object cache and settings copied from constructor
    /// arguments, and works on the fontMap and previousReason members it inherits from MenuHelper.
    /// </summary>
    internal class DeploymentQueue : MenuHelper
    {
        #region Fields
        int queryHeader;
        /// <summary>
        /// Pool of loaders that InsertActivator pops before it creates a new one; it must exist
        /// before InsertActivator runs.
        /// </summary>
        Stack<DirectoryLoader> addressMap;
        List<DialogLayout> timer;
        bool managerInstance;
        /// <summary>
        /// Passed on to ImageAttribute.NavigateIcon and StoreManager.SortActivator, so resolved
        /// objects and stores are built with the value this instance was constructed with.
        /// </summary>
        int previousContainer;
        /// <summary>
        /// Gate for EnableDisk: while it is null, EnableDisk returns its seed value without reading
        /// its arguments.
        /// </summary>
        QueueType generatorCache;
        SelectionStack userDataID;
        Stack<bool> handler;
        bool lockAvailable;

        /// <summary>
        /// Fresh GUID string per instance, set in both constructors.
        /// </summary>
        string lastColor;

        double[] managerLength;

        /// <summary>
        /// Cleared by QuoteLine, and told to Allocate at the end of each OpenControl call that gets
        /// past its early return.
        /// </summary>
        AssistantSettings valuesPosition;
        AssistantSettings nameSet;
        ConnectionDesigner outputLength;

        int colorMap;
        int parentFont;

        /// <summary>
        /// Assigned only through the SearchMethod setter in the code here.
        /// </summary>
        protected DialogSerializer colorSet;
        SolutionInfo queryMap;
        #endregion

        internal MenuItemCollection lastTimer;
        internal StubStream versionToken;
        internal StreamInvoker reasonInstance;
        internal PaneSite userDataCount;
        internal NodeConverter reasonHeader;
        internal NetworkList childId;
        internal RegistryToken variableInstance;
        internal ReferenceSettings log;
        internal SymbolToken rootUserData;
        internal FunctionSettings timerID;
        internal ControlLoader lockDisposed;
        internal ControlLoader generatorCollection;
        internal ToolboxLoader containerHandle;
        internal TemplateToken currentLog;
        /// <summary>
        /// Callback that OpenControl invokes with the loader it has just filled; it has to be set
        /// before OpenControl reaches its end, because invoking a null delegate throws.
        /// </summary>
        internal SolutionDictionary cancelCache;

        #region Caching
        /// <summary>
        /// Cache keyed by the DisconnectToolbar string and shared by JoinRegistry and
        /// ReduceDockingPane; it can store null values, and ContainsKey counts those as hits.
        /// </summary>
        Dictionary<string, ImageAttribute> currentFont;
        Dictionary<string, object> nextData;
        /// <summary>
        /// The dictionary the constructor receives, kept by reference, so the caller and this
        /// instance see the same contents.
        /// </summary>
        Dictionary<long, object> previousLock;
        #endregion

        #region .CTOR
        /// <summary>
        /// Builds a queue around a fresh, empty loader; settings that the second constructor copies
        /// from a loader come from constants here.
        /// </summary>
        internal DeploymentQueue(Dictionary<long, object> firstContainer, int activeAddress, List<DialogLayout> userDataDisposed, byte[] currentNode, SelectionStack addressSet, QueueType queryHeader, bool addressMap, int timer) : base(null, currentNode)
        {
            lastColor = Guid.NewGuid().ToString();

            // Takes off the loader the base constructor left on top of fontMap, so the pushed
            // loader takes its place.
            var previousState = fontMap.Pop();

            fontMap.Push(new DirectoryLoader());

            valuesPosition = new AssistantSettings();

            #region Caching
            currentFont = new Dictionary<string, ImageAttribute>();
            nextData = new Dictionary<string, object>();
            previousLock = firstContainer;
            #endregion

            managerLength = new double[PaneScopeAspectDesigner.HideSolution(31084)];

            // These two values come from constants here, while the other constructor copies them
            // from the supplied loader; ProcessImage and DisposeAspect expose them.
            colorMap = PaneScopeAspectDesigner.HideSolution(31088);
            parentFont = PaneScopeAspectDesigner.HideSolution(31092);
            queryMap = (SolutionInfo)PaneScopeAspectDesigner.HideSolution(31096);

            // The parameters map to fields with different names: activeAddress goes to
            // queryHeader, and the QueueType parameter named queryHeader goes to generatorCache.
            this.queryHeader = activeAddress;
            this.timer = userDataDisposed;

            userDataID = addressSet;
            generatorCache = queryHeader;

            handler = new Stack<bool>();

            lockAvailable = PaneScopeAspectDesigner.HideSolution(31100) != 0;

            managerInstance = addressMap;

            // The pool starts empty, so nothing has been returned to it yet.
            this.addressMap = new Stack<DirectoryLoader>();

            previousContainer = timer;
        }

        /// <summary>
        /// Builds a queue whose top loader is initialized from firstContainer and which copies two
        /// of its settings.
        /// </summary>
        internal DeploymentQueue(DirectoryLoader firstContainer, Dictionary<long, object> activeAddress, int userDataDisposed, List<DialogLayout> currentNode, byte[] addressSet, SelectionStack queryHeader, QueueType addressMap, bool timer, int managerInstance) : base(null, firstContainer, addressSet)
        {
            // Has to run before the InsertActivator call below, which reads the pool's Count and
            // would throw on a null field.
            this.addressMap = new Stack<DirectoryLoader>();

            lastColor = Guid.NewGuid().ToString();

            // Takes off the loader the base constructor pushed, so the loader prepared from
            // firstContainer replaces it.
            var previousState = fontMap.Pop();

            // InsertActivator reuses a pooled loader when it can and runs it through DisablePane
            // with firstContainer before it is pushed.
            fontMap.Push(InsertActivator(firstContainer));

            valuesPosition = new AssistantSettings();

            #region Caching
            currentFont = new Dictionary<string, ImageAttribute>();
            nextData = new Dictionary<string, object>();
            previousLock = activeAddress;
            #endregion

            managerLength = new double[PaneScopeAspectDesigner.HideSolution(31104)];

            // Copied from the supplied loader, unlike the constants the first constructor uses.
            colorMap = firstContainer.SearchMethod;
            parentFont = firstContainer.RemoveToolbar;
            queryMap = (SolutionInfo)PaneScopeAspectDesigner.HideSolution(31108);

            this.queryHeader = userDataDisposed;
            this.timer = currentNode;

            userDataID = queryHeader;
            generatorCache = addressMap;

            handler = new Stack<bool>();

            lockAvailable = PaneScopeAspectDesigner.HideSolution(31112) != 0;

            this.managerInstance = timer;

            previousContainer = managerInstance;
        }
        #endregion

        #region Properties
        internal int ProcessImage
        {
            get => colorMap;
            set => colorMap = value;
        }

        internal int DisposeAspect
        {
            get => parentFont;
            set => parentFont = value;
        }

        internal DialogSerializer SearchMethod
        {
            get => colorSet;
            set => colorSet = value;
        }

        internal SolutionInfo ListReference
        {
            get => queryMap;
            set => queryMap = value;
        }
        #endregion

        /// <summary>
        /// Gets a loader from the pool or creates one, then prepares it from firstContainer.
        /// </summary>
        DirectoryLoader InsertActivator(DirectoryLoader firstContainer)
        {
            DirectoryLoader result;
            // When the pool count equals a constant, a new loader is made; otherwise the last
            // loader pushed onto the pool is popped and reused.
            if(addressMap.Count == PaneScopeAspectDesigner.HideSolution(29428))
            {
                result = new DirectoryLoader();
            }
            else
            {
                result = addressMap.Pop();
            }

            // DisablePane runs in both branches, so new and reused loaders go through the same
            // preparation from firstContainer.
            result.DisablePane(firstContainer);
            return result;
        }

        /// <summary>
        /// Resets valuesPosition through ClearDomain.
        /// </summary>
        private void QuoteLine()
        {
            valuesPosition.ClearDomain();
        }

        /// <summary>
        /// Overrides the base hook with an empty body, so calling it changes nothing.
        /// </summary>
        public override void ToggleAspect()
        {
        }

        /// <summary>
        /// Resolves the object for the key's DisconnectToolbar into IncreaseDevice on the top
        /// loader, then sets ChangeVector and CopyAddin by the object's kind.
        /// </summary>
        void JoinRegistry(ImageList firstContainer)
        {
            // Works on the loader on top of fontMap; each constructor pushes one.
            var state = fontMap.Peek();

            // A cache hit reuses the stored object, even a null one, so the fallback resolution
            // below runs at most once per key per instance, as long as earlier calls finished.
            if(currentFont.ContainsKey(firstContainer.DisconnectToolbar))
            {
                state.IncreaseDevice = currentFont[firstContainer.DisconnectToolbar];
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21495))
            {
                state.IncreaseDevice = new DockingPaneList();
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21516))
            {
                state.IncreaseDevice = new DeploymentSettings();
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21472))
            {
                state.IncreaseDevice = new IconEventArgs();
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21539))
            {
                state.IncreaseDevice = new OptionsInfo(null);
            }
            else
            {
                // Any other key goes through previousReason, which has to be a LineProvider here:
                // the as-cast yields null otherwise, and the call then throws.
                var resourceObject = (previousReason as LineProvider).DeleteProject(firstContainer);

                state.IncreaseDevice = ImageAttribute.NavigateIcon(resourceObject, previousContainer);
            }

            // A null object skips the kind switch but is still cached below.
            if(state.IncreaseDevice != null)
            {
                var kind = state.IncreaseDevice.SortDisk;

                // The kind is shifted by a constant base so that the cases are offsets. The switch
                // also runs on cache hits, so the fields are rewritten on every call. Offsets with
                // no case leave ChangeVector and CopyAddin as they were.
                switch((int)kind - PaneScopeAspectDesigner.HideSolution(30564))
                {
                    case 0:
                    // Offsets 0 and 4 get the same name and a fresh array of the same size.
                    case 4:
                        {
                            state.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21495);
                            state.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(30568)];

                            break;
                        }

                    case 1:
                        {
                            state.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21516);
                            // Offset 1 presets one slot from a constant; the other slots stay 0.0,
                            // because new double arrays start zeroed.
                            var values = new double[PaneScopeAspectDesigner.HideSolution(30572)];
                            values[PaneScopeAspectDesigner.HideSolution(30576)] = PaneScopeAspectDesigner.ReduceAspect(30580);
                            state.CopyAddin = values;

                            break;
                        }

                    case 2:
                    case 3:
                        {
                            state.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21472);
                            state.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(30588)];

                            break;
                        }

                    case 7:
                        {
                            (state.IncreaseDevice as CommandAttribute).AllocatePane();
                            break;
                        }

                    case 6:
                        {
                            // Offset 6 picks the array by the kind of the wrapped UpdateIcon and
                            // never sets ChangeVector. A wrapped kind that matches none of the
                            // three constants leaves CopyAddin as it was.
                            var serializer = state.IncreaseDevice as XmlFileSerializer;

                            if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30592))
                            {
                                state.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(30596)];
                            }
                            else if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30600))
                            {
                                var values = new double[PaneScopeAspectDesigner.HideSolution(30604)];
                                values[PaneScopeAspectDesigner.HideSolution(30608)] = PaneScopeAspectDesigner.ReduceAspect(30612);
                                state.CopyAddin = values;
                            }
                            else if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30620))
                            {
                                state.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(30624)];
                            }

                            break;
                        }
                }
            }

            // Stores whatever was resolved, null included, so later lookups of this key in either
            // this method or ReduceDockingPane take the cache branch.
            currentFont[firstContainer.DisconnectToolbar] = state.IncreaseDevice;
        }

        /// <summary>
        /// Mirrors JoinRegistry but writes DisconnectDirectory, HidePartition and OpenDeployment,
        /// using its own constants for the kind base and the array sizes.
        /// </summary>
        void ReduceDockingPane(ImageList firstContainer)
        {
            var state = fontMap.Peek();

            if(currentFont.ContainsKey(firstContainer.DisconnectToolbar))
            {
                state.DisconnectDirectory = currentFont[firstContainer.DisconnectToolbar];
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21539))
            {
                state.DisconnectDirectory = new OptionsInfo(null);
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21495))
            {
                state.DisconnectDirectory = new DockingPaneList();
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21516))
            {
                state.DisconnectDirectory = new DeploymentSettings();
            }
            else if(firstContainer.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21472))
            {
                state.DisconnectDirectory = new IconEventArgs();
            }
            else
            {
                // Same previousReason requirement as in JoinRegistry: it has to be a LineProvider.
                var resourceObject = (previousReason as LineProvider).DeleteProject(firstContainer);

                state.DisconnectDirectory = ImageAttribute.NavigateIcon(resourceObject, previousContainer);
            }

            if(state.DisconnectDirectory != null)
            {
                var kind = state.DisconnectDirectory.SortDisk;

                // The switch reruns on cache hits as well, so HidePartition and OpenDeployment are
                // rewritten on every call; offsets with no case leave them unchanged.
                switch((int)kind - PaneScopeAspectDesigner.HideSolution(30628))
                {
                    case 0:
                    case 4:
                        {
                            state.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21495);
                            state.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(30632)];

                            break;
                        }

                    case 1:
                        {
                            state.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21516);
                            var values = new double[PaneScopeAspectDesigner.HideSolution(30636)];
                            values[PaneScopeAspectDesigner.HideSolution(30640)] = PaneScopeAspectDesigner.ReduceAspect(30644);
                            state.OpenDeployment = values;

                            break;
                        }

                    case 2:
                    case 3:
                        {
                            state.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21472);
                            state.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(30652)];

                            break;
                        }

                    case 7:
                        {
                            (state.DisconnectDirectory as CommandAttribute).AllocatePane();
                            break;
                        }

                    case 6:
                        {
                            // The wrapped UpdateIcon kind selects the array; HidePartition is not
                            // set on this path.
                            var serializer = state.DisconnectDirectory as XmlFileSerializer;

                            if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30656))
                            {
                                state.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(30660)];
                            }
                            else if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30664))
                            {
                                var values = new double[PaneScopeAspectDesigner.HideSolution(30668)];
                                values[PaneScopeAspectDesigner.HideSolution(30672)] = PaneScopeAspectDesigner.ReduceAspect(30676);
                                state.OpenDeployment = values;
                            }
                            else if((int)serializer.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(30684))
                            {
                                state.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(30688)];
                            }

                            break;
                        }
                }
            }

            // Shares the cache with JoinRegistry, so whichever method resolves a key first fixes
            // the object both use.
            currentFont[firstContainer.DisconnectToolbar] = state.DisconnectDirectory;
        }

        /// <summary>
        /// Turns the ImageList into a QueueType map through the LineProvider held in
        /// previousReason, then builds the store from that map.
        /// </summary>
        StoreManager FreeDisk(PaneDesigner firstContainer, ImageList activeAddress)
        {
            var dictionary = (previousReason as LineProvider).ReplaceTemplate(activeAddress);

            return FreeDisk(firstContainer, dictionary);
        }

        /// <summary>
        /// Builds a StoreManager from a map and attaches ProjectLayout values to it; a null map, or
        /// a nested lookup that fails, yields null.
        /// </summary>
        StoreManager FreeDisk(PaneDesigner firstContainer, QueueType activeAddress)
        {
            StoreManager result = null;
            ProjectLayout activeReference = null;

            if(activeAddress != null)
            {
                // When the nameLength entry is present, the numbers are read from the childTimer
                // entry and the map is replaced by its parentCategory entry, so the store is built
                // from that nested map and not from the one passed in.
                if(activeAddress[SolutionEventArgs.nameLength] != null)
                {
                    var items = activeAddress[SolutionEventArgs.childTimer] as QueueOptions;

                    if(items != null)
                    {
                        // PackageTable.BuildDomain turns the list into numbers, and six entries at
                        // constant indexes become the layout.
                        var numbers = PackageTable.BuildDomain(items);

                        activeReference = new ProjectLayout(
                            numbers[PaneScopeAspectDesigner.HideSolution(30692)],
                            numbers[PaneScopeAspectDesigner.HideSolution(30696)],
                            numbers[PaneScopeAspectDesigner.HideSolution(30700)],
                            numbers[PaneScopeAspectDesigner.HideSolution(30704)],
                            numbers[PaneScopeAspectDesigner.HideSolution(30708)],
                            numbers[PaneScopeAspectDesigner.HideSolution(30712)]);
                    }

                    // If parentCategory is missing or is not a QueueType, activeAddress becomes
                    // null and the method returns null, even when a layout was read.
                    activeAddress = activeAddress[SolutionEventArgs.parentCategory] as QueueType;
                }

                if(activeAddress != null)
                {
                    result = StoreManager.SortActivator(activeAddress, previousContainer);
                }
            }

            if(result != null)
            {
                if(activeReference != null)
                {
                    // One ProjectLayout instance is shared by both properties, so a change made
                    // through one shows through the other.
                    result.PrintNetwork = activeReference;
                    result.CopyConfig = activeReference;
                }
                else
                {
                    // Without a read layout, PrintNetwork gets a default layout and CopyConfig
                    // gets a separate one built from firstContainer.DeleteDisk.
                    result.PrintNetwork = new ProjectLayout();
                    result.CopyConfig = new ProjectLayout(firstContainer.DeleteDisk);
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the top loader's BatchBuildDeployment from one element or a list of them, then
        /// hands the loader to cancelCache and calls Allocate on valuesPosition.
        /// </summary>
        void OpenControl(WindowLoader firstContainer)
        {
            var state = fontMap.Peek() as DirectoryLoader;
            // Returns before BatchBuildDeployment, cancelCache or valuesPosition are touched, so a
            // loader without DisposeOutline keeps its previous list.
            if(state.DisposeOutline == null)
            {
                return;
            }

            // A new list on every pass, so entries from earlier calls do not pile up.
            state.BatchBuildDeployment = new List<MenuList>();

            // For a list element, the children are walked from a constant start with a constant
            // stride: byte-stream children go to OrderAction, numeric ones to ExitStub, and any
            // other kind is skipped.
            if((int)firstContainer.CopyAssembly == PaneScopeAspectDesigner.HideSolution(30736))
            {
                var items = firstContainer as QueueOptions;

                for(int i = PaneScopeAspectDesigner.HideSolution(30740); i < items.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(30760))
                {
                    if((int)items[i].CopyAssembly == PaneScopeAspectDesigner.HideSolution(30744))
                    {
                        OrderAction(state, (ControlConverter)(object)items[i]);
                    }
                    else if((int)items[i].CopyAssembly == PaneScopeAspectDesigner.HideSolution(30748))
                    {
                        // Passes the child's DisconnectToolbar times the loader's OrderProject
                        // times a constant factor, negated; for example 10 and 2 give -20 times
                        // that factor.
                        ExitStub(state, -(((ConnectionLayout)(object)items[i]).DisconnectToolbar * state.OrderProject) * PaneScopeAspectDesigner.ReduceAspect(30752));
                    }
                }
            }
            else if((int)firstContainer.CopyAssembly == PaneScopeAspectDesigner.HideSolution(30764))
            {
                // A single ControlConverter goes straight to OrderAction. An element of any other
                // kind adds nothing but still reaches the callback below.
                var converter = firstContainer as ControlConverter;

                OrderAction(state, converter);
            }

            // Runs after the list is rebuilt, so the callback sees the new list.
            cancelCache(state);
            valuesPosition.Allocate();
        }

        /// <summary>
        /// Walks the converter's byte array, decoding one code at a time through the outline's
        /// DisconnectXmlFile and applying each code's effects to the loader.
        /// </summary>
        void OrderAction(DirectoryLoader firstContainer, ControlConverter activeAddress)
        {
            byte[] currentVector = activeAddress.UpdateControl;
            int i = PaneScopeAspectDesigner.HideSolution(30768);
            int currentAddress = PaneScopeAspectDesigner.HideSolution(30772);
            int currentDocument = PaneScopeAspectDesigner.HideSolution(30776);
            int previousVector = PaneScopeAspectDesigner.HideSolution(30780);

            // InsertBookmark decodes at position i and reports the bytes it consumed in
            // currentDocument, and BuildFile maps the code to a value. i advances by that length,
            // so the loop ends only if each reported length is positive.
            while(i < currentVector.Length)
            {
                currentAddress = firstContainer.DisposeOutline.DisconnectXmlFile.InsertBookmark(currentVector, i, out currentDocument);
                previousVector = firstContainer.DisposeOutline.DisconnectXmlFile.BuildFile(currentAddress);

                // The less-than test becomes 0 or 1 and is compared with a constant, so that
                // constant decides whether values below the threshold, or not below it, trigger
                // ViewDeployment.
                if((previousVector < PaneScopeAspectDesigner.HideSolution(30784) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(30788))
                {
                    ViewDeployment(firstContainer, previousVector);
                }

                // When the code differs from a constant, a constant flag decides; when it equals
                // it, the decision depends on whether the consumed length equals another constant.
                // A match adds the loader's DeleteXmlFile amount through ExitStub.
                if(currentAddress != PaneScopeAspectDesigner.HideSolution(30792)
                    ? PaneScopeAspectDesigner.HideSolution(30800) != 0
                    : currentDocument == PaneScopeAspectDesigner.HideSolution(30796))
                {
                    ExitStub(firstContainer, firstContainer.DeleteXmlFile);
                }

                i = i + currentDocument;
            }
        }

        /// <summary>
        /// Passes an amount to the loader's ReplaceTemplate.QuoteReference, in one of two argument
        /// slots.
        /// </summary>
        void ExitStub(DirectoryLoader firstContainer, double activeAddress)
        {
            // When the outline's ChangeNetwork flag is set, the amount is scaled by InsertContext
            // and goes first, with a constant second; otherwise a constant goes first and the
            // unscaled amount second. For example, amount 3 with InsertContext 2 passes 6 first
            // when the flag is set, and 3 second when it is clear.
            if(firstContainer.DisposeOutline.ChangeNetwork)
            {
                firstContainer.ReplaceTemplate.QuoteReference(activeAddress * firstContainer.InsertContext, PaneScopeAspectDesigner.ReduceAspect(30804));
            }
            else
            {
                firstContainer.ReplaceTemplate.QuoteReference(PaneScopeAspectDesigner.ReduceAspect(30812), activeAddress);
            }
        }

        /// <summary>
        /// Evaluates a condition map, either as a single condition or as a group of them combined
        /// under a policy string.
        /// </summary>
        internal bool EnableDisk(QueueType firstContainer, SelectionStack activeAddress)
        {
            // Seed result, returned as is when generatorCache is null or when the type entry
            // matches neither known type.
            var result = PaneScopeAspectDesigner.HideSolution(30976) != 0;

            if(generatorCache != null)
            {
                var type = firstContainer.PrintResource(SolutionEventArgs.childContainer, string.Empty);

                if(type == ImageOptionsAspectDesigner.BuildDomain(14339))
                {
                    // A single condition is evaluated directly.
                    result = DisposeMenuItem(firstContainer, activeAddress);
                }
                else if(type == ImageOptionsAspectDesigner.BuildDomain(14348))
                {
                    // A group's lineID entry can be a list or one map; one map is wrapped in a new
                    // QueueOptions through DisposeOutline, so both shapes take the same loop.
                    var items = firstContainer[SolutionEventArgs.lineID] as QueueOptions;

                    if(items == null)
                    {
                        var single = firstContainer[SolutionEventArgs.lineID] as QueueType;

                        if(single != null)
                        {
                            items = new QueueOptions();
                            items.DisposeOutline(single);
                        }
                    }

                    if(items != null)
                    {
                        // All children are evaluated before the policy is read, so the folds below
                        // never skip a DisposeMenuItem call.
                        var results = new bool[items.AttachAspect];

                        for(int i = PaneScopeAspectDesigner.HideSolution(30980); i < items.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(30984))
                        {
                            results[i] = DisposeMenuItem(items[i] as QueueType, activeAddress);
                        }

                        // The default policy is the same string the second branch tests, so a
                        // group with no policy entry is folded with OR.
                        var policy = firstContainer.PrintResource(SolutionEventArgs.windowDisposed, ImageOptionsAspectDesigner.BuildDomain(32371));

                        // The four policies fold with AND, with OR, with OR and then a constant
                        // comparison, and with AND and then a constant comparison. Each starts
                        // from its own constant seed, so an empty group yields that seed or its
                        // comparison, and an unknown policy keeps the earlier seed.
                        if(policy == ImageOptionsAspectDesigner.BuildDomain(32384))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(30988) != 0;

                            for(int i = PaneScopeAspectDesigner.HideSolution(30992); i < results.Length; i += PaneScopeAspectDesigner.HideSolution(30996))
                            {
                                result = result && results[i];
                            }
                        }
                        else if(policy == ImageOptionsAspectDesigner.BuildDomain(32371))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31000) != 0;

                            for(int i = PaneScopeAspectDesigner.HideSolution(31004); i < results.Length; i += PaneScopeAspectDesigner.HideSolution(31008))
                            {
                                result = result || results[i];
                            }
                        }
                        else if(policy == ImageOptionsAspectDesigner.BuildDomain(32397))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31012) != 0;

                            for(int i = PaneScopeAspectDesigner.HideSolution(31016); i < results.Length; i += PaneScopeAspectDesigner.HideSolution(31020))
                            {
                                result = result || results[i];
                            }

                            // Turns the OR result into 0 or 1 and compares it with a constant,
                            // which can invert it.
                            result = (result ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(31024);
                        }
                        else if(policy == ImageOptionsAspectDesigner.BuildDomain(32412))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31028) != 0;

                            for(int i = PaneScopeAspectDesigner.HideSolution(31032); i < results.Length; i += PaneScopeAspectDesigner.HideSolution(31036))
                            {
                                result = result && results[i];
                            }

                            // The same conversion and comparison, applied to the AND result.
                            result = (result ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(31040);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decides one condition from string entries in the map, with later, more specific entries
        /// overriding earlier ones.
        /// </summary>
        bool DisposeMenuItem(QueueType firstContainer, SelectionStack activeAddress)
        {
            // A selection equal to a constant short-circuits to a constant result without reading
            // the map.
            if((int)activeAddress == PaneScopeAspectDesigner.HideSolution(31044))
            {
                return PaneScopeAspectDesigner.HideSolution(31048) != 0;
            }

            var baseState = firstContainer.PrintResource(PartitionSet.firstContainer, string.Empty);

            // The base result holds only when the entry at PartitionSet.firstContainer equals a
            // fixed string.
            var result = baseState == ImageOptionsAspectDesigner.BuildDomain(32427);

            // Overrides apply in order, the general entry first and then the entry for the
            // selection, so the selection's entry wins when both are set. Values other than the
            // two known strings leave the previous result.
            var contents = firstContainer[SolutionEventArgs.valuesEnabled] as QueueType;

            if(contents != null)
            {
                var entry = contents[SolutionEventArgs.previousOptions] as QueueType;

                if(entry != null)
                {
                    var value = entry.PrintResource(SolutionEventArgs.firstColor, string.Empty);

                    if(value == ImageOptionsAspectDesigner.BuildDomain(32427))
                    {
                        result = PaneScopeAspectDesigner.HideSolution(31052) != 0;
                    }
                    else if(value == ImageOptionsAspectDesigner.BuildDomain(32434))
                    {
                        result = PaneScopeAspectDesigner.HideSolution(31056) != 0;
                    }
                }

                var selection = activeAddress;

                // The selection decides which usage sub-entry and key are read; any other
                // selection skips this step.
                if((int)selection == PaneScopeAspectDesigner.HideSolution(31060))
                {
                    var usage = contents[SolutionEventArgs.lastPropStore] as QueueType;

                    if(usage != null)
                    {
                        var usageValue = usage.PrintResource(SolutionEventArgs.messagePosition, string.Empty);

                        if(usageValue == ImageOptionsAspectDesigner.BuildDomain(32427))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31068) != 0;
                        }
                        else if(usageValue == ImageOptionsAspectDesigner.BuildDomain(32434))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31072) != 0;
                        }
                    }
                }
                else if((int)selection == PaneScopeAspectDesigner.HideSolution(31064))
                {
                    var usage = contents[SolutionEventArgs.parentFilter] as QueueType;

                    if(usage != null)
                    {
                        var usageValue = usage.PrintResource(SolutionEventArgs.parentContainer, string.Empty);

                        if(usageValue == ImageOptionsAspectDesigner.BuildDomain(32427))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31076) != 0;
                        }
                        else if(usageValue == ImageOptionsAspectDesigner.BuildDomain(32434))
                        {
                            result = PaneScopeAspectDesigner.HideSolution(31080) != 0;
                        }
                    }
                }
            }

            return result;
        }
    }
}
