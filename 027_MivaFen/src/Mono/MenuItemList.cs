/*
 * Wraps a DatabaseScope and a ToolbarDesigner, forwards SelectControl, RemoveXmlFile and
 * UpdatePackage to the wrapped scope, and builds per-index tables from that scope when
 * constructed. Construction follows a fixed order: it creates a DirectoryStream bound to this
 * instance, stores the two arguments, and only then sizes the tables by the scope's HideMenu count
 * and fills them from OpenIcon and SelectControl. The static CheckOptions picks which builder
 * makes a DatabaseScope, based on the designer's fields. UncheckStub and the UpdateControl setter
 * copy dimensions into an ImageScope and make sure its CheckMenu buffer is an int or double array
 * large enough for them. DirectoryStream records six integers taken from an ImageScope, with -1
 * meaning unset, and compares two such records field by field.
 */
namespace MivaFen.Mono {
	
    internal abstract class MenuItemList : ConfigStack {
        
        internal const char rootTimer = '_';
        /// <summary>
        /// Created first in the constructor, before any other field is set; its DirectoryStream
        /// starts with all six values at -1.
        /// </summary>
        internal MenuItemList.DirectoryStream logHandle;
        internal ToolbarDesigner timerCollection;
        
        internal double[][] queryHandle;
        internal int[][] firstCaption;
        
        internal int[] previousSession;
        
        internal ImageHelper[] colorPosition;
        
        internal StoreInvoker[] windowID;
        
        internal int[] sessionHandle;
        
        /// <summary>
        /// Number of entries, read from the wrapped scope's HideMenu; SortDatabase allocates every
        /// flat array and the outer level of every jagged array with this length.
        /// </summary>
        internal int activeLock;
        
        internal NodeType containerInitialized;
        
        internal int[] lockPosition;
        
        internal DatabaseScope wrapperHeader;
        
        internal ImageScope[] uriHeader;
        
        internal double[][] urlMap;
        internal int[][] lastUserData;
        
        internal ImageHelper[] childQuery;
        
        internal StoreInvoker[] previousValues;
        
        protected internal MenuItemList(DatabaseScope parentOptions, ToolbarDesigner valuesPosition) : 
                base(parentOptions) {
            GenerateTextFile();
            this.wrapperHeader = parentOptions;
            this.timerCollection = valuesPosition;
            // Must come after the two assignments, because SortDatabase reads timerCollection and
            // wrapperHeader.
            SortDatabase();
        }
        
        protected internal static readonly string activePath = System.Environment.NewLine;
        
        /// <summary>
        /// Write-only, and setting it does not store the scope. It makes sure value.CheckMenu is an
        /// int[] (RegisterQueue 3) or a double[] (RegisterQueue 4) with at least timer *
        /// reasonCache elements, and reuses an existing buffer that is already long enough. For
        /// example, timer 8 and reasonCache 3 need 24 elements. Any other RegisterQueue throws
        /// ArgumentException.
        /// </summary>
        protected internal static ImageScope UpdateControl {
            set {
                switch (value.RegisterQueue) {
                    case 3:
                        if (((value.CheckMenu != null) 
                                    && (((int[])(value.CheckMenu)).Length >= (value.timer * value.reasonCache)))) {
                            break;
                        }
                        value.CheckMenu = new int[(value.timer * value.reasonCache)];
                        break;
                    case 4:
                        if (((value.CheckMenu != null) 
                                    && (((double[])(value.CheckMenu)).Length >= (value.timer * value.reasonCache)))) {
                            break;
                        }
                        value.CheckMenu = new double[(value.timer * value.reasonCache)];
                        break;
                    default:
                        throw new System.ArgumentException(OutlineCollection.CleanVector(518922));
                }
            }
        }
        
        /// <summary>
        /// A CheckMenu of 0 sends the call to OptionsTree whatever else is set. Otherwise the
        /// ContextAttribute from HideDockingPane picks the builder: tableMap and valuesPosition
        /// both go to ResourceService, timer returns null, and any value not listed throws.
        /// </summary>
        internal static DatabaseScope CheckOptions(DatabaseScope parentOptions, ToolbarDesigner valuesPosition) {
            if (valuesPosition.CheckMenu == 0) {
                return OptionsTree.CheckOptions(parentOptions, valuesPosition);
            }
            ContextAttribute symbol = valuesPosition.HideDockingPane();
            if (symbol == ContextAttribute.tableMap) {
                return ResourceService.CheckOptions(parentOptions, valuesPosition);
            }
            if (symbol == ContextAttribute.valuesPosition) {
                return ResourceService.CheckOptions(parentOptions, valuesPosition);
            }
            if (symbol == ContextAttribute.addressCollection) {
                return StubProvider.CheckOptions(parentOptions, valuesPosition);
            }
            if (symbol == ContextAttribute.fontMap) {
                return MenuToken.CheckOptions(parentOptions, valuesPosition);
            }
            if (symbol == ContextAttribute.timer) {
                return null;
            }
            throw new System.Exception();
        }
        
        /// <summary>
        /// Forwards to the wrapped scope, as RemoveXmlFile and UpdatePackage below also do.
        /// </summary>
        internal override int SelectControl(int parentOptions) {
            return this.wrapperHeader.SelectControl(parentOptions);
        }
        
        internal override ImageScope RemoveXmlFile(ImageScope parentOptions, int valuesPosition) {
            return this.wrapperHeader.RemoveXmlFile(parentOptions, valuesPosition);
        }
        
        internal override ImageScope UpdatePackage(ImageScope parentOptions, int valuesPosition) {
            return this.wrapperHeader.UpdatePackage(parentOptions, valuesPosition);
        }
        
        /// <summary>
        /// Copies the dimensions of valuesPosition into parentOptions, resets its containerCount to
        /// 0 and sets its optionsAvailable to the copied timer. It then passes parentOptions
        /// through the UpdateControl setter so its CheckMenu buffer is sized for the new timer *
        /// reasonCache.
        /// </summary>
        protected internal static void UncheckStub(ImageScope parentOptions, ImageScope valuesPosition) {
            parentOptions.containerCount = 0;
            parentOptions.reasonCache = valuesPosition.reasonCache;
            parentOptions.timer = valuesPosition.timer;
            parentOptions.currentFilter = valuesPosition.currentFilter;
            parentOptions.logAvailable = valuesPosition.logAvailable;
            parentOptions.optionsAvailable = valuesPosition.timer;
            MenuItemList.UpdateControl = parentOptions;
        }
        
        /// <summary>
        /// Snapshot of six integers from an ImageScope plus a reference to the owning list; -1 in a
        /// field means no value has been recorded.
        /// </summary>
        protected internal sealed class DirectoryStream {
            
            private int valuesPosition = -1;
            
            private int addressCollection = -1;
            
            private int fontMap = -1;
            
            private int reasonCache = -1;
            
            private int timer = -1;
            
            private int containerCount = -1;
            
            private MenuItemList parentOptions;
            
            internal DirectoryStream(MenuItemList parentOptions) {
                DeployToolbox(parentOptions);
                NavigateControl();
            }
            
            internal DirectoryStream(MenuItemList parentOptions, ImageScope valuesPosition) {
                DeployToolbox(parentOptions);
                SelectClient(valuesPosition);
            }
            
            internal MenuItemList CheckSymbol {
                get {
                    return this.parentOptions;
                }
            }
            
            /// <summary>
            /// The fields take values from differently named ImageScope fields: valuesPosition gets
            /// reasonCache, containerCount gets timer, reasonCache gets currentFilter, timer gets
            /// logAvailable, addressCollection gets containerCount, and fontMap gets
            /// optionsAvailable.
            /// </summary>
            internal void SelectClient(ImageScope parentOptions) {
                this.valuesPosition = parentOptions.reasonCache;
                this.containerCount = parentOptions.timer;
                this.reasonCache = parentOptions.currentFilter;
                this.timer = parentOptions.logAvailable;
                this.addressCollection = parentOptions.containerCount;
                this.fontMap = parentOptions.optionsAvailable;
            }
            
            internal void NavigateControl() {
                this.valuesPosition = -1;
                this.containerCount = -1;
                this.reasonCache = -1;
                this.timer = -1;
                this.addressCollection = -1;
                this.fontMap = -1;
            }
            
            /// <summary>
            /// True only when all six recorded values match. The owning list is not compared, so
            /// two snapshots belonging to different lists can be equal, and two fresh snapshots,
            /// both all -1, are equal.
            /// </summary>
            internal bool ClearNetwork(MenuItemList.DirectoryStream parentOptions) {
                if ((this.valuesPosition == parentOptions.valuesPosition)) {
                    if ((((this.containerCount == parentOptions.containerCount) 
                                && (this.reasonCache == parentOptions.reasonCache)) 
                                && ((this.timer == parentOptions.timer) 
                                && (this.addressCollection == parentOptions.addressCollection)))) {
                        return (this.fontMap == parentOptions.fontMap);
                    }
                }
                return false;
            }
            
            private void DeployToolbox(MenuItemList parentOptions) {
                this.parentOptions = parentOptions;
            }
        }
        
        private void GenerateTextFile() {
            this.logHandle = new MenuItemList.DirectoryStream(this);
        }
        
        private void SortDatabase() {
            this.containerInitialized = this.timerCollection.addressCollection;
            this.activeLock = this.wrapperHeader.HideMenu;
            this.lockPosition = new int[this.activeLock];
            this.sessionHandle = new int[this.activeLock];
            this.previousSession = new int[this.activeLock];
            this.uriHeader = new ImageScope[this.activeLock];
            this.windowID = new StoreInvoker[this.activeLock];
            this.colorPosition = new ImageHelper[this.activeLock];
            this.previousValues = new StoreInvoker[this.activeLock];
            this.childQuery = new ImageHelper[this.activeLock];
            // Only the outer arrays are allocated here, and every inner array stays null.
            this.firstCaption = new int[this.activeLock][];
            this.queryHandle = new double[this.activeLock][];
            this.lastUserData = new int[this.activeLock][];
            this.urlMap = new double[this.activeLock][];
            this.firstCaption = new int[this.activeLock][];
            this.queryHandle = new double[this.activeLock][];
            for (int i = 0; (i < this.activeLock); i++) {
                // With width w = OpenIcon(i), lockPosition holds the top bit of that width and
                // sessionHandle the all-ones mask of that width: w = 8 gives 128 and 255.
                this.lockPosition[i] = (1 << (this.wrapperHeader.OpenIcon(i) - 1));
                this.sessionHandle[i] = ((1 << this.wrapperHeader.OpenIcon(i)) - 1);
                this.previousSession[i] = this.wrapperHeader.SelectControl(i);
                this.windowID[i] = new StoreInvoker();
                this.colorPosition[i] = new ImageHelper();
                this.previousValues[i] = new StoreInvoker();
                // Each previousValues entry takes the nextData of the matching windowID entry, and
                // each childQuery entry takes that of colorPosition, so each pair starts from the
                // same nextData.
                this.previousValues[i].nextData = this.windowID[i].nextData;
                this.childQuery[i] = new ImageHelper();
                this.childQuery[i].nextData = this.colorPosition[i].nextData;
            }
        }
    }
}
