/*
 * Holds a set of values, each wrapped in its own item object built from two BuildDomain strings
 * and a starting value, and exposes every value through a typed property that reads or writes that
 * item's value member. The default constructor creates all items; the copy constructor runs it
 * first and then copies each value from another instance through the properties, so the copy owns
 * fresh items but shares the referenced objects, except for the ProjectLayout, which is rebuilt.
 * CloneMethod adds one tree-list child row per item under a given parent, in field order, and
 * gives each item a link to its row. One QueueType value lives in a plain field and has no item or
 * row.
 */
namespace MivaFen.Inspector
{
using DevExpress.XtraTreeList.Nodes;

using MivaFen;

    /// <summary>
    /// Each item object stored in the fields below is passed to ToggleAspect as a VectorList, so
    /// every item type here can be handled the same way when rows are built.
    /// </summary>
    internal class VectorLoader
    {
        /// <summary>
        /// Tree item holding the ProjectLayout exposed as JoinFile; it is also the first row added
        /// by CloneMethod.
        /// </summary>
        private TreeNodeSite firstContainer;

        /// <summary>
        /// VectorInfo items store an object value in DetachControl; the properties over them read
        /// it back either directly as a WindowLoader or through an 'as' cast to QueueOptions or
        /// ImageList.
        /// </summary>
        private VectorInfo activeAddress;

        private VectorInfo userDataDisposed;

        private VectorInfo currentNode;

        private VectorInfo addressSet;

        /// <summary>
        /// DeploymentResolver items keep a double in FormatPackage; SortConfig is the one property
        /// that presents such a value as an int.
        /// </summary>
        private DeploymentResolver queryHeader;

        /// <summary>
        /// MethoselneNoer items keep an enum value in CleanEditor; each property over one casts it
        /// back to its own enum type, StoreService, WindowSettings or ConfigEventArgs.
        /// </summary>
        private MethoselneNoer addressMap;

        private MethoselneNoer timer;

        private DeploymentResolver managerInstance;

        private VectorInfo previousContainer;

        private DeploymentResolver generatorCache;

        private VectorInfo userDataID;

        /// <summary>
        /// OutlineSerializer items keep a bool in CleanEditor, seeded in the constructor from an
        /// integer compared with zero.
        /// </summary>
        private OutlineSerializer handler;

        private VectorInfo lockAvailable;

        private VectorInfo lastColor;

        private DeploymentResolver managerLength;

        private DeploymentResolver valuesPosition;

        private OutlineSerializer nameSet;

        private VectorInfo outputLength;

        private OutlineSerializer colorMap;

        private OutlineSerializer parentFont;

        private DeploymentResolver colorSet;

        private VectorInfo queryMap;

        private VectorInfo lastTimer;

        private VectorInfo versionToken;

        private VectorInfo reasonInstance;

        private VectorInfo userDataCount;

        private VectorInfo reasonHeader;

        private VectorInfo childId;

        private VectorInfo variableInstance;

        private DeploymentResolver log;

        private DeploymentResolver rootUserData;

        private DeploymentResolver timerID;

        private DeploymentResolver lockDisposed;

        private DeploymentResolver generatorCollection;

        private DeploymentResolver containerHandle;

        private VectorInfo currentLog;

        /// <summary>
        /// Hidden from debugger variable windows. Unlike every other field this value has no tree
        /// item, so CloneMethod adds no row for it and the copy constructor copies it as a plain
        /// value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private QueueType cancelCache;

        private DeploymentResolver currentFont;

        private MethoselneNoer nextData;

        private DeploymentResolver previousLock;

        private OutlineSerializer previousNode;

        /// <summary>
        /// Creates every tree item with its two BuildDomain strings and a starting value, in field
        /// order. No item is linked to a tree node until CloneMethod runs, and cancelCache is not
        /// set here, so it starts at the default of QueueType.
        /// </summary>
        internal VectorLoader()
        {
            // Starts with a ProjectLayout from its parameterless constructor; the copy constructor
            // later replaces it with a new one built from the source's.
            this.firstContainer = new TreeNodeSite(ImageOptionsAspectDesigner.BuildDomain(698989), ImageOptionsAspectDesigner.BuildDomain(699006), new ProjectLayout());
            // Some items start from static values on SolutionEventArgs, so every loader built here
            // points at the same object until a setter replaces it.
            this.activeAddress = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699013), ImageOptionsAspectDesigner.BuildDomain(699052), SolutionEventArgs.handlerPosition);
            this.userDataDisposed = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699081), ImageOptionsAspectDesigner.BuildDomain(699124), SolutionEventArgs.handlerPosition);
            // Starts with a new QueueOptions wrapping a one-element WindowLoader array that holds
            // a ConnectionLayout, so each loader built here gets its own instance.
            this.currentNode = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699157), ImageOptionsAspectDesigner.BuildDomain(699186), new QueueOptions(new WindowLoader[] { new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2667515)) }));
            // Built the same way as currentNode's value but as a separate QueueOptions and
            // ConnectionLayout, so changing one does not affect the other.
            this.addressSet = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699205), ImageOptionsAspectDesigner.BuildDomain(699238), new QueueOptions(new WindowLoader[] { new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2667531)) }));
            this.queryHeader = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(699261), ImageOptionsAspectDesigner.BuildDomain(699298), PaneScopeAspectDesigner.ReduceAspect(2667539));
            // The integer from HideSolution is cast to StoreService and then to System.Enum, the
            // form MethoselneNoer takes; DisablePane's getter casts it back.
            this.addressMap = new MethoselneNoer(ImageOptionsAspectDesigner.BuildDomain(699317), ImageOptionsAspectDesigner.BuildDomain(699350), (System.Enum)(StoreService)PaneScopeAspectDesigner.HideSolution(2667547));
            this.timer = new MethoselneNoer(ImageOptionsAspectDesigner.BuildDomain(699365), ImageOptionsAspectDesigner.BuildDomain(699400), (System.Enum)(WindowSettings)PaneScopeAspectDesigner.HideSolution(2667551));
            this.managerInstance = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(699417), ImageOptionsAspectDesigner.BuildDomain(699456), PaneScopeAspectDesigner.ReduceAspect(2667555));
            // Items given null start empty, so their typed getters return null until something is
            // assigned.
            this.previousContainer = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699477), ImageOptionsAspectDesigner.BuildDomain(699512), null);
            this.generatorCache = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(699531), ImageOptionsAspectDesigner.BuildDomain(699566), PaneScopeAspectDesigner.ReduceAspect(2667563));
            // Holds the ImageList slot read by ShowBookmark; its starting value comes from a
            // static SolutionEventArgs field.
            this.userDataID = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699585), ImageOptionsAspectDesigner.BuildDomain(699636), SolutionEventArgs.variableToken);
            // Any nonzero integer from HideSolution yields true, and zero yields false.
            this.handler = new OutlineSerializer(ImageOptionsAspectDesigner.BuildDomain(699667), ImageOptionsAspectDesigner.BuildDomain(699712), PaneScopeAspectDesigner.HideSolution(2667571) != 0);
            this.lockAvailable = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699745), ImageOptionsAspectDesigner.BuildDomain(699776), SolutionEventArgs.activeAddress);
            this.lastColor = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(699795), ImageOptionsAspectDesigner.BuildDomain(699830), null);
            this.managerLength = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(699847), ImageOptionsAspectDesigner.BuildDomain(699894), PaneScopeAspectDesigner.ReduceAspect(2667575));
            this.valuesPosition = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(699929), ImageOptionsAspectDesigner.BuildDomain(699980), PaneScopeAspectDesigner.ReduceAspect(2667583));
            this.nameSet = new OutlineSerializer(ImageOptionsAspectDesigner.BuildDomain(700019), ImageOptionsAspectDesigner.BuildDomain(700060), PaneScopeAspectDesigner.HideSolution(2667591) != 0);
            this.outputLength = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700087), ImageOptionsAspectDesigner.BuildDomain(700168), SolutionEventArgs.rootValues);
            this.colorMap = new OutlineSerializer(ImageOptionsAspectDesigner.BuildDomain(700213), ImageOptionsAspectDesigner.BuildDomain(700252), PaneScopeAspectDesigner.HideSolution(2667595) != 0);
            this.parentFont = new OutlineSerializer(ImageOptionsAspectDesigner.BuildDomain(700279), ImageOptionsAspectDesigner.BuildDomain(700322), PaneScopeAspectDesigner.HideSolution(2667599) != 0);
            this.colorSet = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(700353), ImageOptionsAspectDesigner.BuildDomain(700394), PaneScopeAspectDesigner.ReduceAspect(2667603));
            // queryMap through childId all start null and back the WindowLoader properties
            // FindQueue through HidePartition.
            this.queryMap = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700421), ImageOptionsAspectDesigner.BuildDomain(700464), null);
            this.lastTimer = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700495), ImageOptionsAspectDesigner.BuildDomain(700542), null);
            this.versionToken = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700575), ImageOptionsAspectDesigner.BuildDomain(700624), null);
            this.reasonInstance = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700659), ImageOptionsAspectDesigner.BuildDomain(700712), null);
            this.userDataCount = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700749), ImageOptionsAspectDesigner.BuildDomain(700794), null);
            this.reasonHeader = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700827), ImageOptionsAspectDesigner.BuildDomain(700876), null);
            this.childId = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700911), ImageOptionsAspectDesigner.BuildDomain(700940), null);
            this.variableInstance = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(700957), ImageOptionsAspectDesigner.BuildDomain(701000), null);
            // The run of DeploymentResolver items from here to containerHandle backs the
            // consecutive double properties DisconnectToolbar through RemoveAction.
            this.log = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701029), ImageOptionsAspectDesigner.BuildDomain(701082), PaneScopeAspectDesigner.ReduceAspect(2667611));
            this.rootUserData = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701117), ImageOptionsAspectDesigner.BuildDomain(701168), PaneScopeAspectDesigner.ReduceAspect(2667619));
            this.timerID = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701207), ImageOptionsAspectDesigner.BuildDomain(701250), PaneScopeAspectDesigner.ReduceAspect(2667627));
            this.lockDisposed = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701283), ImageOptionsAspectDesigner.BuildDomain(701316), PaneScopeAspectDesigner.ReduceAspect(2667635));
            this.generatorCollection = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701339), ImageOptionsAspectDesigner.BuildDomain(701392), PaneScopeAspectDesigner.ReduceAspect(2667643));
            this.containerHandle = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701435), ImageOptionsAspectDesigner.BuildDomain(701468), PaneScopeAspectDesigner.ReduceAspect(2667651));
            this.currentLog = new VectorInfo(ImageOptionsAspectDesigner.BuildDomain(701491), ImageOptionsAspectDesigner.BuildDomain(701518), null);
            this.currentFont = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701535), ImageOptionsAspectDesigner.BuildDomain(701570), PaneScopeAspectDesigner.ReduceAspect(2667659));
            // Same conversion as for the other enum items, with ConfigEventArgs as the type
            // DeleteDisk reads back.
            this.nextData = new MethoselneNoer(ImageOptionsAspectDesigner.BuildDomain(701595), ImageOptionsAspectDesigner.BuildDomain(701640), (System.Enum)(ConfigEventArgs)PaneScopeAspectDesigner.HideSolution(2667667));
            this.previousLock = new DeploymentResolver(ImageOptionsAspectDesigner.BuildDomain(701675), ImageOptionsAspectDesigner.BuildDomain(701702), PaneScopeAspectDesigner.ReduceAspect(2667671));
            this.previousNode = new OutlineSerializer(ImageOptionsAspectDesigner.BuildDomain(701719), ImageOptionsAspectDesigner.BuildDomain(701756), PaneScopeAspectDesigner.HideSolution(2667679) != 0);
        }

        /// <summary>
        /// Runs the default constructor first so this instance owns a full set of fresh items, then
        /// copies every value across through the properties; without this() the items would be null
        /// and the first setter would throw a NullReferenceException.
        /// </summary>
        internal VectorLoader(VectorLoader source):
            this()
        {
            // Only this value gets a new ProjectLayout built from the source's; every other
            // assignment below copies a reference or a plain value, so WindowLoader, QueueOptions
            // and ImageList objects end up shared between source and copy.
            this.JoinFile = new ProjectLayout(source.JoinFile);
            // From here on each line copies the value held by the source's item into this
            // instance's item; the setters never replace the items themselves.
            this.SaveActivator = source.SaveActivator;
            this.HideTreeNode = source.HideTreeNode;
            this.DeployRegistry = source.DeployRegistry;
            this.CleanPage = source.CleanPage;
            this.ExitReference = source.ExitReference;
            this.DisablePane = source.DisablePane;
            this.CopyAddin = source.CopyAddin;
            this.OpenDeployment = source.OpenDeployment;
            this.DisposeDirectory = source.DisposeDirectory;
            this.CheckDisk = source.CheckDisk;
            this.ShowBookmark = source.ShowBookmark;
            this.BuildDialog = source.BuildDialog;
            this.AttachAspect = source.AttachAspect;
            this.RemoveToolbar = source.RemoveToolbar;
            this.DisposeOutline = source.DisposeOutline;
            this.BatchBuildDeployment = source.BatchBuildDeployment;
            this.DeleteProject = source.DeleteProject;
            this.DeployPartition = source.DeployPartition;
            this.ReplaceTemplate = source.ReplaceTemplate;
            this.JoinForm = source.JoinForm;
            this.SortConfig = source.SortConfig;
            this.FindQueue = source.FindQueue;
            this.IncreaseDevice = source.IncreaseDevice;
            this.DisableAspect = source.DisableAspect;
            this.ChangeVector = source.ChangeVector;
            this.DisconnectDirectory = source.DisconnectDirectory;
            this.ReplaceServer = source.ReplaceServer;
            this.HidePartition = source.HidePartition;
            this.UpdatePage = source.UpdatePage;
            this.DisconnectToolbar = source.DisconnectToolbar;
            this.ReplaceActivity = source.ReplaceActivity;
            this.CopyDomain = source.CopyDomain;
            this.GeneratePage = source.GeneratePage;
            this.FindEmulator = source.FindEmulator;
            this.RemoveAction = source.RemoveAction;
            this.SelectProcess = source.SelectProcess;
            // Copies the QueueType field directly, since it has no backing item.
            this.TextFontDictionary = source.TextFontDictionary;
            this.DisableProject = source.DisableProject;
            this.DeleteDisk = source.DeleteDisk;
            this.GenerateImage = source.GenerateImage;
            this.OrderProject = source.OrderProject;
        }

        /// <summary>
        /// Each property below reads and writes straight through to one item's value member; the
        /// item, not this class, holds the value.
        /// </summary>
        internal ProjectLayout JoinFile
        {
            get { return this.firstContainer.UncheckEmulator; }
            set { this.firstContainer.UncheckEmulator = value; }
        }

        internal WindowLoader SaveActivator
        {
            // Returned without conversion, whatever WindowLoader the item holds, including null.
            get { return this.activeAddress.DetachControl; }
            set { this.activeAddress.DetachControl = value; }
        }

        internal WindowLoader HideTreeNode
        {
            get { return this.userDataDisposed.DetachControl; }
            set { this.userDataDisposed.DetachControl = value; }
        }

        /// <summary>
        /// Reads back with 'as', so if the item holds a value that is not a QueueOptions the getter
        /// returns null rather than throwing.
        /// </summary>
        internal QueueOptions DeployRegistry
        {
            get { return this.currentNode.DetachControl as QueueOptions; }
            set { this.currentNode.DetachControl = value; }
        }

        internal QueueOptions CleanPage
        {
            get { return this.addressSet.DetachControl as QueueOptions; }
            set { this.addressSet.DetachControl = value; }
        }

        internal double ExitReference
        {
            get { return this.queryHeader.FormatPackage; }
            set { this.queryHeader.FormatPackage = value; }
        }

        internal StoreService DisablePane
        {
            // Explicit cast from the stored enum back to StoreService; the setter stores a
            // StoreService into the item's enum member without a cast, as for the other enum
            // properties below.
            get { return (StoreService)this.addressMap.CleanEditor; }
            set { this.addressMap.CleanEditor = value; }
        }

        internal WindowSettings CopyAddin
        {
            get { return (WindowSettings)this.timer.CleanEditor; }
            set { this.timer.CleanEditor = value; }
        }

        internal double OpenDeployment
        {
            get { return this.managerInstance.FormatPackage; }
            set { this.managerInstance.FormatPackage = value; }
        }

        internal QueueOptions DisposeDirectory
        {
            get { return this.previousContainer.DetachControl as QueueOptions; }
            set { this.previousContainer.DetachControl = value; }
        }

        internal double CheckDisk
        {
            get { return this.generatorCache.FormatPackage; }
            set { this.generatorCache.FormatPackage = value; }
        }

        internal System.Windows.Forms.ImageList ShowBookmark
        {
            // Returns null when the item holds anything that is not an ImageList.
            get { return this.userDataID.DetachControl as System.Windows.Forms.ImageList; }
            set { this.userDataID.DetachControl = value; }
        }

        internal bool BuildDialog
        {
            get { return this.handler.CleanEditor; }
            set { this.handler.CleanEditor = value; }
        }

        internal System.Windows.Forms.ImageList AttachAspect
        {
            get { return this.lockAvailable.DetachControl as System.Windows.Forms.ImageList; }
            set { this.lockAvailable.DetachControl = value; }
        }

        internal WindowLoader RemoveToolbar
        {
            get { return this.lastColor.DetachControl; }
            set { this.lastColor.DetachControl = value; }
        }

        internal double DisposeOutline
        {
            get { return this.managerLength.FormatPackage; }
            set { this.managerLength.FormatPackage = value; }
        }

        internal double BatchBuildDeployment
        {
            get { return this.valuesPosition.FormatPackage; }
            set { this.valuesPosition.FormatPackage = value; }
        }

        internal bool DeleteProject
        {
            get { return this.nameSet.CleanEditor; }
            set { this.nameSet.CleanEditor = value; }
        }

        internal System.Windows.Forms.ImageList DeployPartition
        {
            get { return this.outputLength.DetachControl as System.Windows.Forms.ImageList; }
            set { this.outputLength.DetachControl = value; }
        }

        internal bool ReplaceTemplate
        {
            get { return this.colorMap.CleanEditor; }
            set { this.colorMap.CleanEditor = value; }
        }

        internal bool JoinForm
        {
            get { return this.parentFont.CleanEditor; }
            set { this.parentFont.CleanEditor = value; }
        }

        internal int SortConfig
        {
            // The int cast truncates toward zero, so 3.9 reads as 3 and -2.7 as -2; in the default
            // unchecked context a double outside the int range gives an unspecified int.
            get { return (int)this.colorSet.FormatPackage; }
            // Widening an int to double is exact, so any written int reads back unchanged.
            set { this.colorSet.FormatPackage = value; }
        }

        internal WindowLoader FindQueue
        {
            get { return this.queryMap.DetachControl; }
            set { this.queryMap.DetachControl = value; }
        }

        internal WindowLoader IncreaseDevice
        {
            get { return this.lastTimer.DetachControl; }
            set { this.lastTimer.DetachControl = value; }
        }

        internal WindowLoader DisableAspect
        {
            get { return this.versionToken.DetachControl; }
            set { this.versionToken.DetachControl = value; }
        }

        internal WindowLoader ChangeVector
        {
            get { return this.reasonInstance.DetachControl; }
            set { this.reasonInstance.DetachControl = value; }
        }

        internal WindowLoader DisconnectDirectory
        {
            get { return this.userDataCount.DetachControl; }
            set { this.userDataCount.DetachControl = value; }
        }

        internal WindowLoader ReplaceServer
        {
            get { return this.reasonHeader.DetachControl; }
            set { this.reasonHeader.DetachControl = value; }
        }

        internal WindowLoader HidePartition
        {
            get { return this.childId.DetachControl; }
            set { this.childId.DetachControl = value; }
        }

        internal QueueOptions UpdatePage
        {
            // Same 'as' read as DeployRegistry; UpdatePage starts null because its item was
            // created with null.
            get { return this.variableInstance.DetachControl as QueueOptions; }
            set { this.variableInstance.DetachControl = value; }
        }

        internal double DisconnectToolbar
        {
            get { return this.log.FormatPackage; }
            set { this.log.FormatPackage = value; }
        }

        internal double ReplaceActivity
        {
            get { return this.rootUserData.FormatPackage; }
            set { this.rootUserData.FormatPackage = value; }
        }

        internal double CopyDomain
        {
            get { return this.timerID.FormatPackage; }
            set { this.timerID.FormatPackage = value; }
        }

        internal double GeneratePage
        {
            get { return this.lockDisposed.FormatPackage; }
            set { this.lockDisposed.FormatPackage = value; }
        }

        internal double FindEmulator
        {
            get { return this.generatorCollection.FormatPackage; }
            set { this.generatorCollection.FormatPackage = value; }
        }

        internal double RemoveAction
        {
            get { return this.containerHandle.FormatPackage; }
            set { this.containerHandle.FormatPackage = value; }
        }

        internal System.Windows.Forms.ImageList SelectProcess
        {
            get { return this.currentLog.DetachControl as System.Windows.Forms.ImageList; }
            set { this.currentLog.DetachControl = value; }
        }

        /// <summary>
        /// The only property whose value lives in this class itself rather than in an item.
        /// </summary>
        internal QueueType TextFontDictionary
        {
            get => this.cancelCache;
            set => this.cancelCache = value;
        }

        internal double DisableProject
        {
            get { return this.currentFont.FormatPackage; }
            set { this.currentFont.FormatPackage = value; }
        }

        internal ConfigEventArgs DeleteDisk
        {
            // Explicit cast back to ConfigEventArgs, the enum type the constructor seeded this
            // item with.
            get { return (ConfigEventArgs)this.nextData.CleanEditor; }
            set { this.nextData.CleanEditor = value; }
        }

        internal double GenerateImage
        {
            get { return this.previousLock.FormatPackage; }
            set { this.previousLock.FormatPackage = value; }
        }

        internal bool OrderProject
        {
            get { return this.previousNode.CleanEditor; }
            set { this.previousNode.CleanEditor = value; }
        }

        /// <summary>
        /// Appends one child row per item under parentNode, in the same order as the fields are
        /// declared, and records each row on its item; every call adds a fresh set of rows and
        /// repoints each item at the newest one.
        /// </summary>
        internal void CloneMethod(TreeListNode parentNode)
        {
            // The ProjectLayout item is added first, so it becomes the top row under parentNode.
            this.ToggleAspect(parentNode, this.firstContainer);
            this.ToggleAspect(parentNode, this.activeAddress);
            this.ToggleAspect(parentNode, this.userDataDisposed);
            this.ToggleAspect(parentNode, this.currentNode);
            this.ToggleAspect(parentNode, this.addressSet);
            this.ToggleAspect(parentNode, this.queryHeader);
            this.ToggleAspect(parentNode, this.addressMap);
            this.ToggleAspect(parentNode, this.timer);
            this.ToggleAspect(parentNode, this.managerInstance);
            this.ToggleAspect(parentNode, this.previousContainer);
            this.ToggleAspect(parentNode, this.generatorCache);
            this.ToggleAspect(parentNode, this.userDataID);
            this.ToggleAspect(parentNode, this.handler);
            this.ToggleAspect(parentNode, this.lockAvailable);
            this.ToggleAspect(parentNode, this.lastColor);
            this.ToggleAspect(parentNode, this.managerLength);
            this.ToggleAspect(parentNode, this.valuesPosition);
            this.ToggleAspect(parentNode, this.nameSet);
            this.ToggleAspect(parentNode, this.outputLength);
            this.ToggleAspect(parentNode, this.colorMap);
            this.ToggleAspect(parentNode, this.parentFont);
            this.ToggleAspect(parentNode, this.colorSet);
            this.ToggleAspect(parentNode, this.queryMap);
            this.ToggleAspect(parentNode, this.lastTimer);
            this.ToggleAspect(parentNode, this.versionToken);
            this.ToggleAspect(parentNode, this.reasonInstance);
            this.ToggleAspect(parentNode, this.userDataCount);
            this.ToggleAspect(parentNode, this.reasonHeader);
            this.ToggleAspect(parentNode, this.childId);
            this.ToggleAspect(parentNode, this.variableInstance);
            this.ToggleAspect(parentNode, this.log);
            this.ToggleAspect(parentNode, this.rootUserData);
            this.ToggleAspect(parentNode, this.timerID);
            this.ToggleAspect(parentNode, this.lockDisposed);
            this.ToggleAspect(parentNode, this.generatorCollection);
            this.ToggleAspect(parentNode, this.containerHandle);
            this.ToggleAspect(parentNode, this.currentLog);
            this.ToggleAspect(parentNode, this.currentFont);
            this.ToggleAspect(parentNode, this.nextData);
            this.ToggleAspect(parentNode, this.previousLock);
            this.ToggleAspect(parentNode, this.previousNode);
        }

        /// <summary>
        /// Creates one tree row for an item and links the row back to that item.
        /// </summary>
        private void ToggleAspect(TreeListNode parentNode, VectorList item)
        {
            // AppendNode is called on parentNode's own TreeList, so parentNode must already belong
            // to a tree list; the row's cell values are item.Join and item.ToString(), with
            // item.ToggleResource as the third argument.
            TreeListNode node = parentNode.TreeList.AppendNode(new object[] { item.Join, item.ToString() }, parentNode, item.ToggleResource);

            // Storing the node on the item lets the item reach its own row later; this overwrites
            // any node stored by an earlier call.
            item.ReplaceConnection = node;
        }
    }
}
