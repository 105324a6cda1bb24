/*
 * Keeps editor objects and their change notifications in step. StoreQueue runs a text query over
 * one, some or all pages of a TemplateDesigner, keeps the hits, and can step a cursor through
 * them. SymbolTree copies every insert, removal and clear into a parallel list on its owner and
 * reports the change through the owner's SplitBookmark. The Connection and WindowService wrappers
 * forward property reads and writes to the object they wrap, and each setter then calls
 * DeleteProject with a change kind. TextFileOptions walks nested QueueType maps so that equal
 * WindowLoader entries end up sharing one instance, and DirectoryHelper rewrites ImageCollection
 * entries according to a SortDisk code.
 */
namespace MivaFen.Inspector {
    using System;


    /// <summary>
    /// Holds the hits from the most recent Publish and a cursor over them. SplitBookmark and Join
    /// move the cursor forward or back and show the hit under it. ToggleResource drops all hits.
    /// </summary>
    public class StoreQueue {
        
        /// <summary>
        /// Supplies the pages (RebuildDirectory), the selected pages (ResolveOutline) and the
        /// current page index (DeployAction). It also receives hits through RebuildPlugin, for one
        /// hit, or DeleteControl, for the whole list.
        /// </summary>
        private TemplateDesigner firstContainer;
        
        /// <summary>
        /// Hits from the last Publish. It is null until the first Publish call assigns it.
        /// </summary>
        private System.Collections.Generic.List<FunctionService> activeAddress;
        
        /// <summary>
        /// Copy of the last Publish call's final argument. SplitBookmark and Join return false
        /// while it is false, so stepping works only after a Publish that asked to show the first
        /// hit.
        /// </summary>
        private bool userDataDisposed;
        
        /// <summary>
        /// Cursor into activeAddress. -1 means no hit is current, either because the list was
        /// handed over whole or because it was cleared.
        /// </summary>
        private int currentNode;
        
        public StoreQueue(TemplateDesigner firstContainer) {
            this.firstContainer = firstContainer;
            currentNode = 0;
        }
        
        /// <summary>
        /// Searches only the page at DeployAction, passes the default RegistryStream, and turns
        /// stepping off.
        /// </summary>
        public OutlineEventArgs Publish(string firstContainer) {
            return Publish(firstContainer, TreeNodeEditor.firstContainer, default(RegistryStream), false);
        }
        
        /// <summary>
        /// Turns the scope into ascending page indices, runs a FunctionEditor built from each
        /// page's ToggleResource with the query and shared context, and pairs every hit with that
        /// page's RemoveToolbar. For example, selected pages at positions 5 and 2 are searched as 2
        /// then 5, so the hits come out in page order.
        /// </summary>
        public OutlineEventArgs Publish(string firstContainer, TreeNodeEditor activeAddress, RegistryStream userDataDisposed, bool currentNode) {
            // The mode is stored before any result is known, so later SplitBookmark and Join calls
            // follow this call even when it finds nothing.
            this.userDataDisposed = currentNode;
            int[] indices = default(int[]);
            switch (activeAddress) {
                case TreeNodeEditor.firstContainer:
                    indices = new int[1];
                    indices[0] = this.firstContainer.DeployAction;
                    break;
                // Each selected BookmarkStack is mapped to its position in RebuildDirectory, and
                // the positions are then sorted, so the order in which pages were selected has no
                // effect on the order of the hits.
                case TreeNodeEditor.activeAddress:
                    indices = new int[this.firstContainer.ResolveOutline.Count];
                    int position = 0;
                    foreach (BookmarkStack page in this.firstContainer.ResolveOutline) {
                        indices[position++] = this.firstContainer.RebuildDirectory.IndexOf(page);
                    }
                    Array.Sort(indices);
                    break;
                // All pages are searched: indices 0 to Count-1, already ascending.
                case TreeNodeEditor.userDataDisposed:
                    indices = new int[this.firstContainer.RebuildDirectory.Count];
                    for (int i = 0; (i < indices.Length); i = (i + 1)) {
                        indices[i] = i;
                    }
                    break;
            }
            // With the one-argument overload this is the default RegistryStream value.
            PaneList plugins = ((PaneList)(userDataDisposed));
            // One context object is shared by every page's BuildFile call, so whatever it gathers
            // spans the whole search, not one page.
            ConnectionService pluginContext = new ConnectionService();
            // A new list is built on each call, so hits from the previous search are replaced, not
            // appended to.
            this.activeAddress = new System.Collections.Generic.List<FunctionService>();
            for (int i = 0; (i < indices.Length); i = (i + 1)) {
                FunctionEditor instanceParser = new FunctionEditor(this.firstContainer.RebuildDirectory[indices[i]].RemoveToolbar.ToggleResource);
                ToolboxCollection instances = instanceParser.BuildFile(firstContainer, plugins, pluginContext);
                for (int j = 0; (j < instances.Count); j = (j + 1)) {
                    this.activeAddress.Add(new FunctionService(instances[j], this.firstContainer.RebuildDirectory[indices[i]].RemoveToolbar));
                }
            }
            // With no hits the container is not told anything and the cursor keeps its old value.
            if ((this.activeAddress.Count > 0)) {
                // In stepping mode the cursor goes to the first hit and only that hit is sent to
                // RebuildPlugin.
                if (currentNode) {
                    this.currentNode = 0;
                    bool result = this.firstContainer.RebuildPlugin(this.activeAddress[this.currentNode]);
                }
                else {
                    // Otherwise the whole list goes to DeleteControl and no hit is current.
                    this.currentNode = -1;
                    this.firstContainer.DeleteControl(this.activeAddress);
                }
            }
            // The ReadOnlyCollection wraps this same list rather than a copy, so a later
            // ToggleResource, which clears the list, also empties the returned object.
            return new OutlineEventArgs(this.activeAddress);
        }
        
        /// <summary>
        /// Shows one hit by passing it to the container's RebuildPlugin and returns that call's
        /// result.
        /// </summary>
        public bool ReduceAspect(FunctionService firstContainer) {
            return this.firstContainer.RebuildPlugin(firstContainer);
        }
        
        /// <summary>
        /// Steps forward and wraps from the last hit back to the first.
        /// </summary>
        public bool SplitBookmark() {
            return SplitBookmark(true);
        }
        
        /// <summary>
        /// Advances the cursor. When the end is passed, true wraps it to 0 and false returns false.
        /// For example, with 3 hits and the cursor at 2, the cursor becomes 3, which is not below
        /// 3, so it wraps to 0. Without wrap the cursor stays at Count, and a later Join brings it
        /// back to Count-1.
        /// </summary>
        public bool SplitBookmark(bool firstContainer) {
            if ((this.userDataDisposed == false)) {
                return false;
            }
            if ((activeAddress.Count == 0)) {
                return false;
            }
            currentNode = (currentNode + 1);
            if ((currentNode >= activeAddress.Count)) {
                if (firstContainer) {
                    currentNode = 0;
                }
                else {
                    return false;
                }
            }
            return ReduceAspect(activeAddress[currentNode]);
        }
        
        /// <summary>
        /// Steps back and wraps from the first hit to the last.
        /// </summary>
        public bool Join() {
            return Join(true);
        }
        
        /// <summary>
        /// Mirrors SplitBookmark in the other direction. For example, with 3 hits and the cursor at
        /// 0, the cursor becomes -1 and wraps to 2. Without wrap it returns false and the cursor
        /// stays at -1.
        /// </summary>
        public bool Join(bool firstContainer) {
            if ((this.userDataDisposed == false)) {
                return false;
            }
            if ((activeAddress.Count == 0)) {
                return false;
            }
            currentNode = (currentNode - 1);
            if ((currentNode < 0)) {
                if (firstContainer) {
                    currentNode = (activeAddress.Count - 1);
                }
                else {
                    return false;
                }
            }
            return ReduceAspect(activeAddress[currentNode]);
        }
        
        /// <summary>
        /// Clears the hit list in place, so every OutlineEventArgs returned earlier now reads as
        /// empty, and passes the empty list to DeleteControl.
        /// </summary>
        public void ToggleResource() {
            this.currentNode = -1;
            this.activeAddress.Clear();
            this.firstContainer.DeleteControl(this.activeAddress);
        }
    }
    
    /// <summary>
    /// Read-only view over the hit list built by Publish. Its internal constructor keeps creation
    /// inside this assembly.
    /// </summary>
    public class OutlineEventArgs : System.Collections.ObjectModel.ReadOnlyCollection<FunctionService> {
        
        internal OutlineEventArgs(System.Collections.Generic.IList<FunctionService> firstContainer) : 
                base(firstContainer) {
        }
    }
    
    /// <summary>
    /// Pairs a ToolbarManager with an integer and exposes both through read-only properties. The
    /// DomainManager argument is passed on to the base type.
    /// </summary>
    internal class PaneDictionary : TreeNodeType {
        
        protected int currentNode;
        
        protected ToolbarManager addressSet;
        
        internal PaneDictionary(DomainManager firstContainer, ToolbarManager activeAddress, int userDataDisposed) : 
                base(firstContainer) {
            addressSet = activeAddress;
            currentNode = userDataDisposed;
        }
        
        internal int ToggleResource {
            get {
                return this.currentNode;
            }
        }
        
        internal ToolbarManager ReplaceConnection {
            get {
                return this.addressSet;
            }
        }
    }
    
    /// <summary>
    /// WindowService collection owned by a ToolbarManager. Each structural change is copied to
    /// owner.ToggleResource.GenerateImage at the same index. When the owner has a SplitBookmark,
    /// the change is also reported through CopyConfig as a LineSet holding the change kind, the
    /// affected items with their indices, the owner, and the owner's position in
    /// SplitBookmark.UncheckEmulator.
    /// </summary>
    public class SymbolTree : System.Collections.ObjectModel.Collection<WindowService> {
        
        private ToolbarManager firstContainer;
        
        /// <summary>
        /// While this flag is true, inserts are not reported. Removals, clears and batch removals
        /// are reported either way.
        /// </summary>
        private bool activeAddress;
        
        internal SymbolTree(ToolbarManager firstContainer) {
            this.firstContainer = firstContainer;
        }
        
        internal bool HideSolution {
            get {
                return this.activeAddress;
            }
            set {
                this.activeAddress = value;
            }
        }
        
        /// <summary>
        /// A null item is rejected before anything changes. After the base insert, the item gets
        /// this owner and a CheckDisk value from SplitBookmark.BuildFile(), or 0 when there is no
        /// SplitBookmark.
        /// </summary>
        protected override void InsertItem(int index, WindowService item) {
            if ((item == null)) {
                throw new System.ArgumentNullException("item");
            }
            base.InsertItem(index, item);
            item.DisposeDirectory = this.firstContainer;
            item.CheckDisk = ((this.firstContainer.SplitBookmark != null) ? this.firstContainer.SplitBookmark.BuildFile() : ((byte)(0)));
            // An item whose OpenDeployment already has a DisposeCondition is not added to
            // GenerateImage.
            if ((item.OpenDeployment.DisposeCondition == null)) {
                this.firstContainer.ToggleResource.GenerateImage.Insert(index, item.OpenDeployment);
            }
            if (((this.activeAddress == false) 
                        && (this.firstContainer.SplitBookmark != null))) {
                // The report carries a one-entry map from the new item to the index it was
                // inserted at.
                System.Collections.Generic.Dictionary<WindowService, int> insertedItems = new System.Collections.Generic.Dictionary<WindowService, int>();
                insertedItems[item] = index;
                this.firstContainer.SplitBookmark.CopyConfig(new LineSet(DomainManager.bindingActivity, insertedItems, this.firstContainer, this.firstContainer.SplitBookmark.UncheckEmulator.IndexOf(this.firstContainer)), null);
            }
        }
        
        /// <summary>
        /// The item is read before removal so the report can name it. GenerateImage loses the entry
        /// at the same index.
        /// </summary>
        protected override void RemoveItem(int index) {
            WindowService item = this[index];
            base.RemoveItem(index);
            this.firstContainer.ToggleResource.GenerateImage.RemoveAt(index);
            if ((this.firstContainer.SplitBookmark != null)) {
                System.Collections.Generic.Dictionary<WindowService, int> removedItems = new System.Collections.Generic.Dictionary<WindowService, int>();
                removedItems[item] = index;
                this.firstContainer.SplitBookmark.CopyConfig(new LineSet(DomainManager.initialInstance, removedItems, this.firstContainer, this.firstContainer.SplitBookmark.UncheckEmulator.IndexOf(this.firstContainer)), null);
            }
        }
        
        /// <summary>
        /// A replacement changes neither GenerateImage nor reports anything.
        /// </summary>
        protected override void SetItem(int index, WindowService item) {
            base.SetItem(index, item);
        }
        
        /// <summary>
        /// GenerateImage is emptied as well. The report carries null in place of an item map,
        /// because the cleared items are no longer available.
        /// </summary>
        protected override void ClearItems() {
            base.ClearItems();
            this.firstContainer.ToggleResource.GenerateImage.Clear();
            if ((this.firstContainer.SplitBookmark != null)) {
                this.firstContainer.SplitBookmark.CopyConfig(new LineSet(DomainManager.eventArgs, null, this.firstContainer, this.firstContainer.SplitBookmark.UncheckEmulator.IndexOf(this.firstContainer)), null);
            }
        }
        
        /// <summary>
        /// Removes a batch of items and sends one combined report. The same item given twice makes
        /// Dictionary.Add throw ArgumentException. An item not in the collection maps to index -1,
        /// which the removal rejects with ArgumentOutOfRangeException.
        /// </summary>
        public void OrderPackage(System.Collections.Generic.IEnumerable<WindowService> firstContainer) {
            System.Collections.Generic.Dictionary<WindowService, int> filterList = new System.Collections.Generic.Dictionary<WindowService, int>();
            foreach (WindowService item in firstContainer) {
                filterList.Add(item, this.IndexOf(item));
            }
            int[] indices = new int[filterList.Count];
            filterList.Values.CopyTo(indices, 0);
            // Indices are removed from highest to lowest so that earlier removals do not shift
            // positions still waiting. For example, with [1, 4] it removes 4 and then 1; going
            // upward would move the original item 4 to index 3.
            Array.Sort(indices);
            for (int i = (indices.Length - 1); (i >= 0); i = (i - 1)) {
                // Calling base.RemoveItem skips this class's override, so no per-item report is
                // sent and only the combined one below goes out.
                base.RemoveItem(indices[i]);
                this.firstContainer.ToggleResource.GenerateImage.RemoveAt(indices[i]);
            }
            if ((this.firstContainer.SplitBookmark != null)) {
                this.firstContainer.SplitBookmark.CopyConfig(new LineSet(DomainManager.targetList, filterList, this.firstContainer, this.firstContainer.SplitBookmark.UncheckEmulator.IndexOf(this.firstContainer)), null);
            }
        }
        
        /// <summary>
        /// Replaces the first item whose OpenDeployment is the same reference as the argument's,
        /// gives the new item this owner, and returns whether a match was found. GenerateImage is
        /// not changed and no report is sent.
        /// </summary>
        internal bool Publish(PartitionHelper firstContainer) {
            bool found = false;
            for (int i = 0; (i < this.Count); i = (i + 1)) {
                if (object.ReferenceEquals(this[i].OpenDeployment, firstContainer.OpenDeployment)) {
                    base.SetItem(i, firstContainer);
                    firstContainer.DisposeDirectory = this.firstContainer;
                    found = true;
                    break;
                }
            }
            return found;
        }
    }
    
    /// <summary>
    /// Wraps an AssemblyHelper. Each setter stores the value on the wrapped object before calling
    /// DeleteProject, so anything that reads the property during the notification sees the new
    /// value.
    /// </summary>
    public class CommandList : Connection {
        
        private AssemblyHelper generatorCache;
        
        public CommandList(AssemblyHelper firstContainer) : 
                base(firstContainer) {
            this.generatorCache = firstContainer;
            managerInstance = true;
        }
        
        public PluginResolver DeployPartition {
            get {
                return this.generatorCache.DetachActivator;
            }
            set {
                this.generatorCache.DetachActivator = value;
                this.DeleteProject(DomainManager.childContainer, null);
            }
        }
        
        public VectorStack ReplaceTemplate {
            get {
                return this.generatorCache.ToggleView;
            }
            set {
                this.generatorCache.ToggleView = value;
                this.DeleteProject(DomainManager.instanceSettings, null);
            }
        }
    }
    
    /// <summary>
    /// Reads and writes DisableEmulator by casting the inherited addressSet to OptionsEventArgs on
    /// each access. If the base holds any other type, the cast throws InvalidCastException.
    /// </summary>
    public class BuilderProvider : ActionCollection {
        
        public BuilderProvider(OptionsEventArgs firstContainer) : 
                base(firstContainer) {
        }
        
        public int JoinForm {
            get {
                return ((OptionsEventArgs)(this.addressSet)).DisableEmulator;
            }
            set {
                ((OptionsEventArgs)(this.addressSet)).DisableEmulator = value;
                this.DeleteProject(DomainManager.parserEvent, null);
            }
        }
    }
    
    /// <summary>
    /// Keeps its own typed reference to the SelectionDesigner passed to the ActivitySerializer
    /// base, so the base's properties and this JoinForm work on the same object.
    /// </summary>
    public class IconAttribute : ActivitySerializer {
        
        private SelectionDesigner userDataID;
        
        public IconAttribute(SelectionDesigner firstContainer) : 
                base(firstContainer) {
            this.userDataID = firstContainer;
            managerInstance = true;
        }
        
        public int JoinForm {
            get {
                return this.userDataID.DisableEmulator;
            }
            set {
                this.userDataID.DisableEmulator = value;
                this.DeleteProject(DomainManager.childContainer, null);
            }
        }
    }
    
    /// <summary>
    /// Wraps a LineDesigner. When UpdateStream is replaced, the wrapped object's InsertContext is
    /// recorded and sent with the change. AllocatePane later sends that recorded context once more
    /// and then forgets it.
    /// </summary>
    public class TemplateQueue : Connection {
        
        private LineDesigner lastColor;
        
        private PackageStack managerLength;
        
        public TemplateQueue(LineDesigner firstContainer) : 
                base(firstContainer) {
            this.lastColor = firstContainer;
            managerInstance = true;
            this.managerLength = null;
        }
        
        public OutlineStack[][] RemoveAction {
            get {
                return this.lastColor.UpdateStream;
            }
            set {
                // The context is read before the new array is stored, so the recorded value is the
                // one from before the change.
                this.managerLength = this.lastColor.InsertContext;
                this.lastColor.UpdateStream = value;
                System.Collections.Generic.Dictionary<WindowService, PackageStack> changes = new System.Collections.Generic.Dictionary<WindowService, PackageStack>();
                // The change map is keyed by this wrapper and holds the recorded context.
                changes[this] = this.managerLength;
                this.DeleteProject(DomainManager.childContainer, changes);
            }
        }
        
        public VectorStack SelectProcess {
            get {
                return this.lastColor.EnableImage;
            }
            set {
                this.lastColor.EnableImage = value;
                this.DeleteProject(DomainManager.optionsData, null);
            }
        }
        
        /// <summary>
        /// Does anything only while the inherited flag is set, and clears that flag first so a
        /// second call does nothing. A recorded context is sent under contextImage and then set to
        /// null so it is sent once. Without one, a plain childContainer change is sent.
        /// </summary>
        public override void AllocatePane() {
            if (activeAddress) {
                activeAddress = false;
                System.Collections.Generic.Dictionary<WindowService, PackageStack> changes = null;
                DomainManager type = DomainManager.childContainer;
                if ((this.managerLength != null)) {
                    type = DomainManager.contextImage;
                    changes = new System.Collections.Generic.Dictionary<WindowService, PackageStack>();
                    changes[this] = this.managerLength;
                    this.managerLength = null;
                }
                this.DeleteProject(type, changes);
            }
        }
    }
    
    /// <summary>
    /// Same pattern as TemplateQueue over an XmlFileSettings with a one-level array. The setter
    /// reports optionsData, and AllocatePane reports dataChanged when a context is recorded,
    /// otherwise parserEvent.
    /// </summary>
    public class EditorResolver : Connection {
        
        private XmlFileSettings colorMap;
        
        private PackageStack managerLength;
        
        public EditorResolver(XmlFileSettings firstContainer) : 
                base(firstContainer) {
            this.colorMap = firstContainer;
            managerInstance = true;
            this.managerLength = null;
        }
        
        public OutlineStack[] RemoveAction {
            get {
                return this.colorMap.UpdateStream;
            }
            set {
                // As in TemplateQueue, InsertContext is recorded before UpdateStream is
                // overwritten.
                this.managerLength = this.colorMap.InsertContext;
                this.colorMap.UpdateStream = value;
                System.Collections.Generic.Dictionary<WindowService, PackageStack> changes = new System.Collections.Generic.Dictionary<WindowService, PackageStack>();
                changes[this] = this.managerLength;
                this.DeleteProject(DomainManager.optionsData, changes);
            }
        }
        
        public PluginResolver DeployPartition {
            get {
                return this.colorMap.DetachActivator;
            }
            set {
                this.colorMap.DetachActivator = value;
                this.DeleteProject(DomainManager.contextImage, null);
            }
        }
        
        public VectorStack ReplaceTemplate {
            get {
                return this.colorMap.ToggleView;
            }
            set {
                this.colorMap.ToggleView = value;
                this.DeleteProject(DomainManager.parserEvent, null);
            }
        }
        
        /// <summary>
        /// The flag is cleared first and any recorded context is sent once, then set to null.
        /// </summary>
        public override void AllocatePane() {
            if (activeAddress) {
                activeAddress = false;
                System.Collections.Generic.Dictionary<WindowService, PackageStack> changes = null;
                DomainManager type = DomainManager.parserEvent;
                if ((this.managerLength != null)) {
                    type = DomainManager.dataChanged;
                    changes = new System.Collections.Generic.Dictionary<WindowService, PackageStack>();
                    changes[this] = this.managerLength;
                    this.managerLength = null;
                }
                this.DeleteProject(type, changes);
            }
        }
    }
    
    /// <summary>
    /// Wraps a TemplateService and serves as the base of IconAttribute. The setters report
    /// childContainer and contextImage.
    /// </summary>
    public class ActivitySerializer : Connection {
        
        private TemplateService colorSet;
        
        public ActivitySerializer(TemplateService firstContainer) : 
                base(firstContainer) {
            this.colorSet = firstContainer;
            managerInstance = true;
        }
        
        public PluginResolver DeployPartition {
            get {
                return this.colorSet.DetachActivator;
            }
            set {
                this.colorSet.DetachActivator = value;
                this.DeleteProject(DomainManager.childContainer, null);
            }
        }
        
        public VectorStack ReplaceTemplate {
            get {
                return this.colorSet.ToggleView;
            }
            set {
                this.colorSet.ToggleView = value;
                this.DeleteProject(DomainManager.contextImage, null);
            }
        }
    }
    
    /// <summary>
    /// Wraps a FunctionLoader. Most setters write through and report a change kind.
    /// </summary>
    public class FileEventArgs : Connection {
        
        private FunctionLoader queryMap;
        
        public FileEventArgs(FunctionLoader firstContainer) : 
                base(firstContainer) {
            this.queryMap = firstContainer;
            managerInstance = true;
        }
        
        public string SortConfig {
            get {
                return this.queryMap.SaveDockingPane;
            }
            set {
                // String inequality compares values, so assigning the current text neither writes
                // nor reports anything.
                if ((value != this.SortConfig)) {
                    this.queryMap.SaveDockingPane = value;
                    this.DeleteProject(DomainManager.childContainer, null);
                }
            }
        }
        
        public PluginResolver DeployPartition {
            get {
                return this.queryMap.DetachActivator;
            }
            set {
                this.queryMap.DetachActivator = value;
                this.DeleteProject(DomainManager.instanceSettings, null);
            }
        }
        
        public PluginResolver FindQueue {
            get {
                return this.queryMap.CloseAspect;
            }
            set {
                this.queryMap.CloseAspect = value;
                this.DeleteProject(DomainManager.optionsData, null);
            }
        }
        
        /// <summary>
        /// The getter reads CloseVector, but the setter does not write it back. Instead it builds a
        /// PackageStack from the value's HideSolution and OrderPackage with both remaining
        /// arguments set to 1, and assigns that to the inherited FreeCommand. A null value throws
        /// ArgumentNullException.
        /// </summary>
        public OutlineStack IncreaseDevice {
            get {
                return this.queryMap.CloseVector;
            }
            set {
                if ((value == null)) {
                    throw new System.ArgumentNullException("value");
                }
                FreeCommand = new PackageStack(value.HideSolution, value.OrderPackage, 1, 1);
            }
        }
    }
    
    /// <summary>
    /// WindowService over an ImageLayout. Its setter passes the wrapped object itself, not a change
    /// map, as DeleteProject's second argument.
    /// </summary>
    public class SolutionSerializer : WindowService {
        
        private ImageLayout lastTimer;
        
        public SolutionSerializer(ImageLayout firstContainer) : 
                base(firstContainer) {
            this.lastTimer = firstContainer;
            managerInstance = true;
        }
        
        public PluginResolver DisposeAspect {
            get {
                return this.lastTimer.AddReference;
            }
            set {
                this.lastTimer.AddReference = value;
                this.DeleteProject(DomainManager.childContainer, this.lastTimer);
            }
        }
    }
    
    /// <summary>
    /// Makes equal WindowLoader entries found in nested QueueType maps share one instance. Both
    /// entry points create a fresh registry of distinct entries and a fresh visited set, then hand
    /// them to BuildDomain for every branch, so merging spans the whole walk.
    /// </summary>
    internal class TextFileOptions {
        
        internal TextFileOptions() {
        }
        
        internal static void AddProcess(DirectorySettings firstContainer) {
            System.Collections.Generic.Dictionary<string, WindowLoader> instances = new System.Collections.Generic.Dictionary<string, WindowLoader>();
            System.Collections.Generic.HashSet<ActivityAttribute> pathCollection = new System.Collections.Generic.HashSet<ActivityAttribute>();
            // The entry under the lock key is read first, ShowBookmark is cleared, and
            // AllocatePane is called with that entry before the loop reads ShowBookmark again.
            QueueType syncEnumerator = firstContainer.DisablePane[SolutionEventArgs.@lock] as QueueType;
            firstContainer.ShowBookmark.Clear();
            firstContainer.AllocatePane(syncEnumerator);
            for (int i = 0; (i < firstContainer.ShowBookmark.Count); i = (i + 1)) {
                QueueType snapshot = firstContainer.ShowBookmark[i];
                QueueType activationContext = snapshot[SolutionEventArgs.dataDisposed] as QueueType;
                if ((activationContext != null)) {
                    TextFileOptions.BuildDomain(activationContext, instances, pathCollection);
                }
            }
        }
        
        /// <summary>
        /// Walks the dataDisposed map of each DisposeDirectory entry, sharing one registry so that
        /// equal entries are merged across all of them.
        /// </summary>
        internal static void AddProcess(MemoryEditor firstContainer) {
            System.Collections.Generic.Dictionary<string, WindowLoader> instances = new System.Collections.Generic.Dictionary<string, WindowLoader>();
            System.Collections.Generic.HashSet<ActivityAttribute> pathCollection = new System.Collections.Generic.HashSet<ActivityAttribute>();
            for (int i = 0; (i < firstContainer.DisposeDirectory.Count); i = (i + 1)) {
                QueueType behaviorCollection = firstContainer.DisposeDirectory[i].SelectProcess[SolutionEventArgs.dataDisposed] as QueueType;
                if ((behaviorCollection != null)) {
                    TextFileOptions.BuildDomain(behaviorCollection, instances, pathCollection);
                }
            }
        }
        
        /// <summary>
        /// For each element under previousManager, the first equal entry already in the registry
        /// replaces it in place, and an element with no match is added to the registry. It then
        /// descends only into OpacityMaskBehavior entries under activeVariable, each at most once.
        /// </summary>
        private static void BuildDomain(QueueType firstContainer, System.Collections.Generic.Dictionary<string, WindowLoader> activeAddress, System.Collections.Generic.HashSet<ActivityAttribute> userDataDisposed) {
            QueueType elements = firstContainer[SolutionEventArgs.previousManager] as QueueType;
            if ((elements != null)) {
                string[] names = elements.SelectProcess;
                foreach (string name in names) {
                    WindowLoader element = elements[name];
                    bool replacedOrRemoved = false;
                    foreach (System.Collections.Generic.KeyValuePair<string, WindowLoader> pair in activeAddress) {
                        // The scan stops at the first match, so the registry is never changed
                        // while it is being enumerated.
                        if (TextFileOptions.HideSolution(pair.Value, element)) {
                            elements[name] = pair.Value;
                            replacedOrRemoved = true;
                            break;
                        }
                    }
                    if ((replacedOrRemoved == false)) {
                        // Keys come from the current count: the first new entry is "Resource 0",
                        // the next "Resource 1". Because this is the only line that adds to the
                        // registry and each add raises the count, the keys never collide.
                        activeAddress[("Resource " + activeAddress.Count.ToString())] = element;
                    }
                }
            }
            QueueType behaviorCollection = firstContainer[SolutionEventArgs.activeVariable] as QueueType;
            if ((behaviorCollection != null)) {
                string[] names = behaviorCollection.SelectProcess;
                foreach (string name in names) {
                    ActivityAttribute behaviorElement = behaviorCollection[name] as ActivityAttribute;
                    if ((behaviorElement != null)) {
                        // A behavior with no pathID entry yields string.Empty and is skipped.
                        string behaviorType = behaviorElement.PrintResource(SolutionEventArgs.pathID, string.Empty);
                        if ((behaviorType == "OpacityMaskBehavior")) {
                            QueueType behaviorData = behaviorElement[SolutionEventArgs.dataDisposed] as QueueType;
                            // The visited check comes before recursion, so a behavior reached
                            // again through a cycle or a shared reference is not walked twice.
                            if (userDataDisposed.Contains(behaviorElement)) {
                                continue;
                            }
                            userDataDisposed.Add(behaviorElement);
                            if ((behaviorData != null)) {
                                TextFileOptions.BuildDomain(behaviorData, activeAddress, userDataDisposed);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Equality is whatever the first loader's DisposeDirectory returns for the second.
        /// </summary>
        private static bool HideSolution(WindowLoader firstContainer, WindowLoader activeAddress) {
            return firstContainer.DisposeDirectory(activeAddress);
        }
    }
    
    /// <summary>
    /// Starts with two ImageAttribute lists, each seeded with one IconEventArgs, an empty two-level
    /// map keyed by LineProvider and then ImageList, and the flag set to true.
    /// </summary>
    public class DirectoryHelper : BookmarkAttribute {
        
        private System.Collections.Generic.List<ImageAttribute> firstContainer;
        
        private System.Collections.Generic.List<ImageAttribute> activeAddress;
        
        private System.Collections.Generic.Dictionary<LineProvider, System.Collections.Generic.Dictionary<ImageList, ImageAttribute>> currentNode;
        
        private bool addressSet;
        
        public DirectoryHelper() {
            this.firstContainer = new System.Collections.Generic.List<ImageAttribute>();
            this.firstContainer.Add(new IconEventArgs());
            this.activeAddress = new System.Collections.Generic.List<ImageAttribute>();
            this.activeAddress.Add(new IconEventArgs());
            this.currentNode = new System.Collections.Generic.Dictionary<LineProvider, System.Collections.Generic.Dictionary<ImageList, ImageAttribute>>();
            this.addressSet = true;
        }
        
        protected override void DeployProject() {
            QueueType assemblies = ChangeNetwork.SaveActivator[SolutionEventArgs.dataDisposed] as QueueType;
            if ((assemblies != null)) {
            }
        }
        
        /// <summary>
        /// Picks an action by SortDisk. For 0x0 and 0x8 it sets previousManager to handlerPosition
        /// or lastLine. For 0x10 it rebuilds a CommandAttribute whose OpenDeployment code is 0x18
        /// or 0x20. Any other code rebuilds the whole collection.
        /// </summary>
        private ImageCollection FreeCommand(ImageCollection firstContainer, ImageAttribute activeAddress, bool userDataDisposed) {
            if ((activeAddress.SortDisk == 0x0)) {
                firstContainer[SolutionEventArgs.previousManager] = SolutionEventArgs.handlerPosition;
            }
            else {
                if ((activeAddress.SortDisk == 0x8)) {
                    firstContainer[SolutionEventArgs.previousManager] = SolutionEventArgs.lastLine;
                }
                else {
                    if ((activeAddress.SortDisk == 0x10)) {
                        CommandAttribute timer = activeAddress as CommandAttribute;
                        if (((timer.OpenDeployment.SortDisk == 0x18) 
                                    || (timer.OpenDeployment.SortDisk == 0x20))) {
                            // The order matters: AllocatePane runs first, then its bytes are read
                            // from ShowBookmark, then OpenDeployment is replaced, and the saved
                            // bytes go into CheckDisk.
                            timer.AllocatePane();
                            byte[] segments = timer.ShowBookmark;
                            timer.OpenDeployment = new DockingPaneList();
                            timer.CheckDisk = segments;
                        }
                    }
                    else {
                        // currentHandler is saved before the rebuild and put back afterwards,
                        // because AllocatePane returns a new collection that lacks it.
                        WindowLoader sequentialWriter = firstContainer[SolutionEventArgs.currentHandler];
                        CommandTree staticData = ResourceScope.AddProcess(firstContainer);
                        // This branch returns a different instance from the one passed in, so
                        // callers must use the return value.
                        firstContainer = this.AllocatePane(staticData, userDataDisposed);
                        firstContainer[SolutionEventArgs.currentHandler] = sequentialWriter;
                    }
                }
            }
            return firstContainer;
        }
        
        /// <summary>
        /// Builds a new ImageCollection with fixed entries, stream sizes taken from the source's
        /// FreeCommand and AllocatePane values, and a data stream. When DisposeActivator is 0x30,
        /// the loop reads blocks of dataElementSize, halves each value, sends the values through
        /// SortDisk.Allocate and appends the result. It stops at the first short read, so a partial
        /// final block is dropped.
        /// </summary>
        private ImageCollection AllocatePane(CommandTree firstContainer, bool activeAddress) {
            DeploymentOptions mergedBytes = new DeploymentOptions();
            int dataElementSize = firstContainer.SortDisk.RemoveEmulator;
            if ((firstContainer.DisposeActivator == 0x30)) {
                double[] values = new double[dataElementSize];
                while ((firstContainer.GenerateResource.Read(timer, 0x0, dataElementSize) == dataElementSize)) {
                    for (int j = 0; (j < dataElementSize); j = (j + 1)) {
                        values[j] = (timer[j] / 0x2);
                    }
                    firstContainer.SortDisk.Allocate(values, 0x0, timer, 0x0);
                    mergedBytes.Write(timer, 0x0, timer.Length);
                }
            }
            // The stream is rewound so whoever reads ChangePartition starts at the first byte.
            mergedBytes.Position = 0x0;
            ImageCollection behaviorCollection = new ImageCollection();
            behaviorCollection[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
            behaviorCollection[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
            behaviorCollection[SolutionEventArgs.generatorList] = new ConnectionLayout(firstContainer.FreeCommand);
            behaviorCollection[SolutionEventArgs.managerList] = new ConnectionLayout(firstContainer.AllocatePane);
            behaviorCollection[SolutionEventArgs.previousManager] = SolutionEventArgs.lastLine;
            behaviorCollection[SolutionEventArgs.addressAvailable] = new ConnectionLayout(1);
            // When the flag is true, uriAvailable is set and the stream is passed through
            // ToolbarLayout.ReplaceConnection. Otherwise the raw stream is stored as it is.
            if (activeAddress) {
                behaviorCollection[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
                behaviorCollection.ChangePartition = ToolbarLayout.ReplaceConnection(mergedBytes);
            }
            else {
                behaviorCollection.ChangePartition = mergedBytes;
            }
            return behaviorCollection;
        }
    }
}
