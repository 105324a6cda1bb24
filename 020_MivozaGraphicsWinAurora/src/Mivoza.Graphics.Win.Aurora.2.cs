/*
 * Binds a set of native functions to managed delegates and exposes each one through a static
 * wrapper method. On first use of PluginService, the static constructor creates a module handle
 * lazily through ConditionSite.DeployAspect<PluginService>. It then resolves each function through
 * ConditionSite.IncreaseXmlFile with the string that ServerManager.DeployAspect returns, typed as
 * one of the cdecl delegate types in ComponentTable. Every internal method forwards its arguments
 * unchanged and in order to one stored delegate and returns that delegate's result. All state is
 * static and set once in the static constructor, and no wrapper checks handles, array lengths or
 * counts before calling.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using System.Runtime.InteropServices;
    
    internal class PluginService
    {
        /// <summary>
        /// Inside TestTreeNode this same identifier names the type parameter, and in every wrapper
        /// it names the first parameter, so those scopes shadow this constant rather than read it.
        /// </summary>
        private const string versionAvailable = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Shared native handle passed to ConditionSite.IncreaseXmlFile for every binding. A
        /// Lazy&lt;T&gt; built from a factory alone runs that factory once even under concurrent
        /// first reads, and if the factory throws, the same exception is rethrown on each later
        /// read of Value.
        /// </summary>
        private static readonly System.Lazy<System.IntPtr> generator;


        /// <summary>
        /// Each field from here down holds one delegate assigned only in the static constructor.
        /// Its type, declared in ComponentTable, fixes the signature the native function is
        /// marshaled through. Because the fields are static, the delegate objects stay reachable
        /// for the life of the application domain.
        /// </summary>
        private static PluginService.ComponentTable.ConditionAttribute parentCaption;


        /// <summary>
        /// handlerEnabled, urlInitialized and pathPosition share one shape (a graphics pointer plus
        /// six doubles) but are distinct delegate types bound with different DeployAspect
        /// arguments. Swapping these fields would compile and call a different native function with
        /// identical-looking arguments.
        /// </summary>
        private static PluginService.ComponentTable.ProjectCollection handlerEnabled;

        private static PluginService.ComponentTable.LineStack urlInitialized;

        private static PluginService.ComponentTable.PaneLayout colorDisposed;


        /// <summary>
        /// SolutionQueue orders its four doubles as r, g, b, a, while TemplateLoader and Control
        /// take a, r, g, b. Callers must follow each binding's own order.
        /// </summary>
        private static PluginService.ComponentTable.SolutionQueue dataInitialized;


        /// <summary>
        /// ReferenceList is the only delegate here that returns an int; every other non-void
        /// binding returns an IntPtr.
        /// </summary>
        private static PluginService.ComponentTable.ReferenceList firstAddress;

        private static PluginService.ComponentTable.AddinProvider urlPosition;

        private static PluginService.ComponentTable.StreamEditor nameCollection;

        private static PluginService.ComponentTable.FormService pathPosition;


        /// <summary>
        /// urlToken and childId take their six doubles by ref, so the native side can write values
        /// back into the caller's variables.
        /// </summary>
        private static PluginService.ComponentTable.MenuItemService urlToken;


        private static PluginService.ComponentTable.DomainInfo childId;


        private static PluginService.ComponentTable.NodeProvider lastHandler;


        private static PluginService.ComponentTable.BuilderContext nameHandle;


        private static PluginService.ComponentTable.DialogQueue fontHeader;


        private static PluginService.ComponentTable.BitmapFactory fontHandle;


        private static PluginService.ComponentTable.BookmarkDictionary currentVariable;


        private static PluginService.ComponentTable.ComponentList generatorHeader;


        /// <summary>
        /// Same four-coordinate layout as currentVariable, but passed by ref so the native function
        /// can fill the values in.
        /// </summary>
        private static PluginService.ComponentTable.BookmarkFactory pathLength;


        private static PluginService.ComponentTable.PackageToken nodeSet;


        /// <summary>
        /// cancelEnabled and rootTimer are bound with the same DeployAspect argument. Their
        /// delegate types differ only in how the image data travels: an [In] byte[] here, a raw
        /// IntPtr in rootTimer.
        /// </summary>
        private static PluginService.ComponentTable.MenuSite cancelEnabled;

        private static PluginService.ComponentTable.AssistantLayout rootTimer;


        private static PluginService.ComponentTable.SymbolDesigner firstWindow;

        private static PluginService.ComponentTable.MenuItemScope lineList;

        private static PluginService.ComponentTable.StoreEventArgs windowSet;

        private static PluginService.ComponentTable.PackageFactory lastMessage;


        private static PluginService.ComponentTable.ReferenceStack uriCollection;

        private static PluginService.ComponentTable.IconDesigner lastPropStore;


        private static PluginService.ComponentTable.QueueInfo addressList;

        /// <summary>
        /// Each consecutive pair from cancelEnabled to generatorCollection follows the same
        /// pattern: a managed-array variant and an IntPtr variant resolved from one DeployAspect
        /// argument.
        /// </summary>
        private static PluginService.ComponentTable.OptionsEditor previousLine;


        private static PluginService.ComponentTable.RegistryList managerHeader;

        private static PluginService.ComponentTable.XmlFileEventArgs queryPosition;


        private static PluginService.ComponentTable.BitmapDictionary childPath;

        private static PluginService.ComponentTable.DockingPaneScope propStoreInstance;


        private static PluginService.ComponentTable.ToolboxResolver windowEnabled;

        private static PluginService.ComponentTable.ProjectEventArgs generatorCollection;


        private static PluginService.ComponentTable.ProjectProvider previousNode;


        private static PluginService.ComponentTable.MethodAttribute lineLength;


        private static PluginService.ComponentTable.GroupDesigner pathAvailable;


        private static PluginService.ComponentTable.DialogLoader namesEnabled;


        private static PluginService.ComponentTable.TemplateLoader generatorID;


        private static PluginService.ComponentTable.DeploymentFactory wrapperLength;


        private static PluginService.ComponentTable.ConditionQueue userData;


        private static PluginService.ComponentTable.GroupSet propStoreCollection;


        private static PluginService.ComponentTable.DialogSerializer valuesDisposed;


        private static PluginService.ComponentTable.ContextCollection colorInitialized;


        private static PluginService.ComponentTable.DriveInfo childSession;


        private static PluginService.ComponentTable.ReferenceAttribute queryHeader;


        private static PluginService.ComponentTable.EditorConverter valuesCount;


        private static PluginService.ComponentTable.ActivatorService timerInstance;


        private static PluginService.ComponentTable.DirectoryCollection lastGenerator;


        private static PluginService.ComponentTable.ConditionTable captionPosition;


        private static PluginService.ComponentTable.ResourceScope pathMap;


        private static PluginService.ComponentTable.Control containerPosition;


        private static PluginService.ComponentTable.DomainDesigner firstCategory;


        private static PluginService.ComponentTable.AssemblyStack addressHandle;


        private static PluginService.ComponentTable.ProcessStack uriList;


        private static PluginService.ComponentTable.PageLoader childSyncObject;


        private static PluginService.ComponentTable.ActivityCollection currentVersion;


        private static PluginService.ComponentTable.DirectoryStack lineDisposed;


        private static PluginService.ComponentTable.OutlineStack lastId;


        private static PluginService.ComponentTable.ViewInfo timerToken;


        private static PluginService.ComponentTable.ToolbarResolver lockID;


        private static PluginService.ComponentTable.ViewTree childNames;
        /// <summary>
        /// Runs once, before the first access to any PluginService member. generator must be
        /// assigned before any TestTreeNode call, because each call reads generator.Value and a
        /// null Lazy would throw NullReferenceException. If any lookup throws, the type initializer
        /// fails and every later access to PluginService throws TypeInitializationException, so a
        /// single failed binding disables all the wrappers.
        /// </summary>
        static PluginService()
        {
            // Only the lambda is stored here; ConditionSite.DeployAspect<PluginService> does not
            // run until Value is first read on the next line.
            generator = new System.Lazy<System.IntPtr>(() => ConditionSite.DeployAspect<PluginService>(ServerManager.DeployAspect(3882)));
            // This first binding triggers creation of the shared handle, so a failure inside
            // ConditionSite.DeployAspect surfaces at this assignment rather than at the Lazy
            // construction.
            parentCaption = PluginService.TestTreeNode<PluginService.ComponentTable.ConditionAttribute>(ServerManager.DeployAspect(1589));





            handlerEnabled = PluginService.TestTreeNode<PluginService.ComponentTable.ProjectCollection>(ServerManager.DeployAspect(1622));




            urlInitialized = PluginService.TestTreeNode<PluginService.ComponentTable.LineStack>(ServerManager.DeployAspect(1679));


            colorDisposed = PluginService.TestTreeNode<PluginService.ComponentTable.PaneLayout>(ServerManager.DeployAspect(1738));




            dataInitialized = PluginService.TestTreeNode<PluginService.ComponentTable.SolutionQueue>(ServerManager.DeployAspect(1773));





            firstAddress = PluginService.TestTreeNode<PluginService.ComponentTable.ReferenceList>(ServerManager.DeployAspect(1804));


            urlPosition = PluginService.TestTreeNode<PluginService.ComponentTable.AddinProvider>(ServerManager.DeployAspect(1859));


            nameCollection = PluginService.TestTreeNode<PluginService.ComponentTable.StreamEditor>(ServerManager.DeployAspect(1920));


            pathPosition = PluginService.TestTreeNode<PluginService.ComponentTable.FormService>(ServerManager.DeployAspect(1965));


            urlToken = PluginService.TestTreeNode<PluginService.ComponentTable.MenuItemService>(ServerManager.DeployAspect(2004));


            childId = PluginService.TestTreeNode<PluginService.ComponentTable.DomainInfo>(ServerManager.DeployAspect(2061));


            lastHandler = PluginService.TestTreeNode<PluginService.ComponentTable.NodeProvider>(ServerManager.DeployAspect(2100));


            nameHandle = PluginService.TestTreeNode<PluginService.ComponentTable.BuilderContext>(ServerManager.DeployAspect(2141));


            fontHeader = PluginService.TestTreeNode<PluginService.ComponentTable.DialogQueue>(ServerManager.DeployAspect(2178));


            fontHandle = PluginService.TestTreeNode<PluginService.ComponentTable.BitmapFactory>(ServerManager.DeployAspect(2237));


            currentVariable = PluginService.TestTreeNode<PluginService.ComponentTable.BookmarkDictionary>(ServerManager.DeployAspect(2280));


            generatorHeader = PluginService.TestTreeNode<PluginService.ComponentTable.ComponentList>(ServerManager.DeployAspect(2333));


            pathLength = PluginService.TestTreeNode<PluginService.ComponentTable.BookmarkFactory>(ServerManager.DeployAspect(2376));


            nodeSet = PluginService.TestTreeNode<PluginService.ComponentTable.PackageToken>(ServerManager.DeployAspect(2423));


            cancelEnabled = PluginService.TestTreeNode<PluginService.ComponentTable.MenuSite>(ServerManager.DeployAspect(2466));


            // Resolved with the same DeployAspect argument as cancelEnabled. It is typed to take
            // the image data as IntPtr, so callers that hold an unmanaged buffer need not build a
            // byte array.
            rootTimer = PluginService.TestTreeNode<PluginService.ComponentTable.AssistantLayout>(ServerManager.DeployAspect(2466));


            firstWindow = PluginService.TestTreeNode<PluginService.ComponentTable.SymbolDesigner>(ServerManager.DeployAspect(2511));



            // Paired with firstWindow through an identical DeployAspect argument; the IntPtr image
            // form, again.
            lineList = PluginService.TestTreeNode<PluginService.ComponentTable.MenuItemScope>(ServerManager.DeployAspect(2511));


            windowSet = PluginService.TestTreeNode<PluginService.ComponentTable.StoreEventArgs>(ServerManager.DeployAspect(2556));


            // Paired with windowSet through an identical DeployAspect argument, differing only in
            // the IntPtr image parameter.
            lastMessage = PluginService.TestTreeNode<PluginService.ComponentTable.PackageFactory>(ServerManager.DeployAspect(2556));


            uriCollection = PluginService.TestTreeNode<PluginService.ComponentTable.ReferenceStack>(ServerManager.DeployAspect(2603));


            // Paired with uriCollection in the same way: one DeployAspect argument, with the array
            // and pointer forms of the image data.
            lastPropStore = PluginService.TestTreeNode<PluginService.ComponentTable.IconDesigner>(ServerManager.DeployAspect(2603));


            addressList = PluginService.TestTreeNode<PluginService.ComponentTable.QueueInfo>(ServerManager.DeployAspect(2666));


            // Paired with addressList through an identical DeployAspect argument, using the IntPtr
            // form of the image data.
            previousLine = PluginService.TestTreeNode<PluginService.ComponentTable.OptionsEditor>(ServerManager.DeployAspect(2666));


            managerHeader = PluginService.TestTreeNode<PluginService.ComponentTable.RegistryList>(ServerManager.DeployAspect(2725));


            // Paired with managerHeader through an identical DeployAspect argument, using the
            // IntPtr form of the image data.
            queryPosition = PluginService.TestTreeNode<PluginService.ComponentTable.XmlFileEventArgs>(ServerManager.DeployAspect(2725));


            childPath = PluginService.TestTreeNode<PluginService.ComponentTable.BitmapDictionary>(ServerManager.DeployAspect(2772));


            // Paired with childPath. Both variants also take a palette as [In] byte[] and a uint
            // bits count; only the image parameter's type differs between them.
            propStoreInstance = PluginService.TestTreeNode<PluginService.ComponentTable.DockingPaneScope>(ServerManager.DeployAspect(2772));





            windowEnabled = PluginService.TestTreeNode<PluginService.ComponentTable.ToolboxResolver>(ServerManager.DeployAspect(2849));



            // Paired with windowEnabled: same DeployAspect argument and palette array, no bits
            // count, IntPtr image data.
            generatorCollection = PluginService.TestTreeNode<PluginService.ComponentTable.ProjectEventArgs>(ServerManager.DeployAspect(2849));


            previousNode = PluginService.TestTreeNode<PluginService.ComponentTable.ProjectProvider>(ServerManager.DeployAspect(2922));



            lineLength = PluginService.TestTreeNode<PluginService.ComponentTable.MethodAttribute>(ServerManager.DeployAspect(2979));


            pathAvailable = PluginService.TestTreeNode<PluginService.ComponentTable.GroupDesigner>(ServerManager.DeployAspect(3024));


            namesEnabled = PluginService.TestTreeNode<PluginService.ComponentTable.DialogLoader>(ServerManager.DeployAspect(3051));


            generatorID = PluginService.TestTreeNode<PluginService.ComponentTable.TemplateLoader>(ServerManager.DeployAspect(3080));


            wrapperLength = PluginService.TestTreeNode<PluginService.ComponentTable.DeploymentFactory>(ServerManager.DeployAspect(3111));


            userData = PluginService.TestTreeNode<PluginService.ComponentTable.ConditionQueue>(ServerManager.DeployAspect(3146));


            propStoreCollection = PluginService.TestTreeNode<PluginService.ComponentTable.GroupSet>(ServerManager.DeployAspect(3171));


            valuesDisposed = PluginService.TestTreeNode<PluginService.ComponentTable.DialogSerializer>(ServerManager.DeployAspect(3198));


            colorInitialized = PluginService.TestTreeNode<PluginService.ComponentTable.ContextCollection>(ServerManager.DeployAspect(3223));



            childSession = PluginService.TestTreeNode<PluginService.ComponentTable.DriveInfo>(ServerManager.DeployAspect(3248));



            queryHeader = PluginService.TestTreeNode<PluginService.ComponentTable.ReferenceAttribute>(ServerManager.DeployAspect(3275));


            valuesCount = PluginService.TestTreeNode<PluginService.ComponentTable.EditorConverter>(ServerManager.DeployAspect(3312));



            timerInstance = PluginService.TestTreeNode<PluginService.ComponentTable.ActivatorService>(ServerManager.DeployAspect(3339));



            lastGenerator = PluginService.TestTreeNode<PluginService.ComponentTable.DirectoryCollection>(ServerManager.DeployAspect(3370));


            captionPosition = PluginService.TestTreeNode<PluginService.ComponentTable.ConditionTable>(ServerManager.DeployAspect(3403));


            pathMap = PluginService.TestTreeNode<PluginService.ComponentTable.ResourceScope>(ServerManager.DeployAspect(3426));


            containerPosition = PluginService.TestTreeNode<PluginService.ComponentTable.Control>(ServerManager.DeployAspect(3451));


            firstCategory = PluginService.TestTreeNode<PluginService.ComponentTable.DomainDesigner>(ServerManager.DeployAspect(3478));


            addressHandle = PluginService.TestTreeNode<PluginService.ComponentTable.AssemblyStack>(ServerManager.DeployAspect(3515));


            uriList = PluginService.TestTreeNode<PluginService.ComponentTable.ProcessStack>(ServerManager.DeployAspect(3546));


            childSyncObject = PluginService.TestTreeNode<PluginService.ComponentTable.PageLoader>(ServerManager.DeployAspect(3585));


            currentVersion = PluginService.TestTreeNode<PluginService.ComponentTable.ActivityCollection>(ServerManager.DeployAspect(3646));


            lineDisposed = PluginService.TestTreeNode<PluginService.ComponentTable.DirectoryStack>(ServerManager.DeployAspect(3685));


            lastId = PluginService.TestTreeNode<PluginService.ComponentTable.OutlineStack>(ServerManager.DeployAspect(3738));


            timerToken = PluginService.TestTreeNode<PluginService.ComponentTable.ViewInfo>(ServerManager.DeployAspect(3771));


            lockID = PluginService.TestTreeNode<PluginService.ComponentTable.ToolbarResolver>(ServerManager.DeployAspect(3808));


            // Last binding; after this line every delegate field is non-null unless
            // IncreaseXmlFile itself returned null for some lookup.
            childNames = PluginService.TestTreeNode<PluginService.ComponentTable.ViewTree>(ServerManager.DeployAspect(3845));
        }
        /// <summary>
        /// Generic over any delegate type; the System.Delegate constraint rejects non-delegate type
        /// arguments at compile time. It hands the shared handle and the lookup string to
        /// ConditionSite.IncreaseXmlFile and returns that result typed as the requested delegate.
        /// Reading generator.Value here is what ties every binding to the one lazily created
        /// handle.
        /// </summary>
        private static versionAvailable TestTreeNode<versionAvailable>(string a) where versionAvailable : System.Delegate
        {
            return ConditionSite.IncreaseXmlFile<versionAvailable>(generator.Value, a);

        }

        /// <summary>
        /// Passes one pointer to the ConditionAttribute binding, whose parameter is named surface,
        /// and returns the pointer it yields. Neither the argument nor the result is compared with
        /// IntPtr.Zero here.
        /// </summary>
        internal static System.IntPtr BuildMenuItem(System.IntPtr versionAvailable)
        {
            return parentCaption.Invoke(versionAvailable);
        }
        /// <summary>
        /// Forwards the seven values positionally to the delegate's graphics, m11, m12, m21, m22,
        /// tx, ty. For example, BuildGroup(g, 1, 0, 0, 1, 10, 20) reaches the native side as m11=1,
        /// m22=1, tx=10, ty=20, with the others 0; the wrapper's parameter names are reused field
        /// names and do not describe the slots.
        /// </summary>
        internal static void BuildGroup(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized)
        {
            PluginService.handlerEnabled.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }
        /// <summary>
        /// Same shape and forwarding as BuildGroup, but bound to a different native function
        /// through urlInitialized.
        /// </summary>
        internal static void TestTeltanex(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized)
        {
            PluginService.urlInitialized.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }
        /// <summary>
        /// Single-argument call on the graphics pointer; there is no return value, so the caller
        /// gets no status back.
        /// </summary>
        internal static void CopyRegistry(System.IntPtr versionAvailable)
        {
            colorDisposed.Invoke(versionAvailable);
        }
        /// <summary>
        /// Forwards four doubles in r, g, b, a order. To pass opaque red, a caller would supply (g,
        /// 1, 0, 0, 1) in that order, not the a-first order used by OpenProcess and ReduceAction.
        /// </summary>
        internal static void CloneMemory(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized)
        {
            dataInitialized.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Returns the int produced by the ReferenceList binding for the given id; this is the only
        /// wrapper with an int result.
        /// </summary>
        internal static int UpdateXmlFile(System.IntPtr versionAvailable, int generator)
        {
            return firstAddress.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Takes the same (graphics, int id) pair as UpdateXmlFile but discards any result because
        /// AddinProvider is void.
        /// </summary>
        internal static void EditAspect(System.IntPtr versionAvailable, int generator)
        {
            urlPosition.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// The int is named blendMode on the delegate and is passed through unchecked, so its valid
        /// range is whatever the native function accepts.
        /// </summary>
        internal static void UnregisterConfig(System.IntPtr versionAvailable, int generator)
        {
            nameCollection.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// A third graphics-plus-six-doubles call, bound through pathPosition; the argument order
        /// matches BuildGroup.
        /// </summary>
        internal static void SortStub(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized)
        {
            pathPosition.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }
        /// <summary>
        /// All six doubles are forwarded by ref, so after the call the caller's own variables hold
        /// whatever the native function wrote. For example, variables set to 0 before the call can
        /// come back holding the six matrix-named slots m11 through ty.
        /// </summary>
        internal static void DisconnectBuilder(System.IntPtr versionAvailable, ref double generator, ref double parentCaption, ref double handlerEnabled, ref double urlInitialized, ref double colorDisposed, ref double dataInitialized)
        {
            urlToken.Invoke(versionAvailable, ref generator, ref parentCaption, ref handlerEnabled, ref urlInitialized, ref colorDisposed, ref dataInitialized);
        }
        /// <summary>
        /// Identical in shape and ref behaviour to DisconnectBuilder, but backed by the separate
        /// childId binding.
        /// </summary>
        internal static void GenerateStub(System.IntPtr versionAvailable, ref double generator, ref double parentCaption, ref double handlerEnabled, ref double urlInitialized, ref double colorDisposed, ref double dataInitialized)
        {
            childId.Invoke(versionAvailable, ref generator, ref parentCaption, ref handlerEnabled, ref urlInitialized, ref colorDisposed, ref dataInitialized);
        }
        /// <summary>
        /// Argument order is graphics, pen, path. CloneAssistant takes path before pen, so the two
        /// must not be called with the same argument list.
        /// </summary>
        internal static void ToggleConnection(System.IntPtr versionAvailable, System.IntPtr generator, System.IntPtr parentCaption)
        {
            lastHandler.Invoke(versionAvailable, generator, parentCaption);
        }
        /// <summary>
        /// Passes graphics, brush and path pointers followed by two ints named fillMode and
        /// fullCover on the delegate.
        /// </summary>
        internal static void SortPath(System.IntPtr versionAvailable, System.IntPtr generator, System.IntPtr parentCaption, int handlerEnabled, int urlInitialized)
        {
            nameHandle.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Passes a pattern pointer and a double named alpha alongside the graphics pointer.
        /// </summary>
        internal static void BuildSymbol(System.IntPtr versionAvailable, System.IntPtr generator, double parentCaption)
        {
            fontHeader.Invoke(versionAvailable, generator, parentCaption);
        }
        /// <summary>
        /// Order is graphics, path, pen, then two byte flags named fillMode and isTextPath. They
        /// are marshaled as single bytes, unlike the int fillMode taken by SortPath.
        /// </summary>
        internal static void CloneAssistant(System.IntPtr versionAvailable, System.IntPtr generator, System.IntPtr parentCaption, byte handlerEnabled, byte urlInitialized)
        {
            fontHandle.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Forwards four ints named x1, y1, x2, y2 by value; nothing here orders or validates the
        /// corners.
        /// </summary>
        internal static void FindOutline(System.IntPtr versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized)
        {
            currentVariable.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Passes a second pointer, named softMask on the delegate, with the graphics pointer.
        /// </summary>
        internal static void ExtractProcess(System.IntPtr versionAvailable, System.IntPtr generator)
        {
            generatorHeader.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// The four ints are passed by ref, so the caller receives the x1, y1, x2, y2 values the
        /// native function writes.
        /// </summary>
        internal static void SearchBitmap(System.IntPtr versionAvailable, ref int generator, ref int parentCaption, ref int handlerEnabled, ref int urlInitialized)
        {
            pathLength.Invoke(versionAvailable, ref generator, ref parentCaption, ref handlerEnabled, ref urlInitialized);
        }
        /// <summary>
        /// Passes a surface pointer with integer x and y after the graphics pointer.
        /// </summary>
        internal static void ExtractActivity(System.IntPtr versionAvailable, System.IntPtr generator, int parentCaption, int handlerEnabled)
        {
            nodeSet.Invoke(versionAvailable, generator, parentCaption, handlerEnabled);
        }
        /// <summary>
        /// Image passed as a managed array marked [In], followed by uint width and height, a signed
        /// int stride and a double alpha. Array length is not compared with these sizes before the
        /// call.
        /// </summary>
        internal static void ReduceEditor(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            cancelEnabled.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// IntPtr counterpart of ReduceEditor with the same trailing width, height, stride and
        /// alpha arguments.
        /// </summary>
        internal static void JoinGroup(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            rootTimer.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }

        /// <summary>
        /// Managed-array variant of the firstWindow/lineList pair; the argument layout matches
        /// ReduceEditor.
        /// </summary>
        internal static void RebuildRegistry(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            firstWindow.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Pointer variant matching RebuildRegistry's native binding argument; the caller keeps the
        /// pointed-to buffer valid for the call.
        /// </summary>
        internal static void BuildPlugin(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            lineList.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Managed-array variant of the windowSet/lastMessage pair, same six-argument layout.
        /// </summary>
        internal static void OpenPane(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            windowSet.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Pointer variant of the windowSet/lastMessage pair.
        /// </summary>
        internal static void DetachCondition(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            lastMessage.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }


        /// <summary>
        /// Managed-array variant of the uriCollection/lastPropStore pair.
        /// </summary>
        internal static void RegisterReference(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            uriCollection.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Pointer variant of the uriCollection/lastPropStore pair.
        /// </summary>
        internal static void RebuildCommand(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            lastPropStore.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }


        /// <summary>
        /// Managed-array variant of the addressList/previousLine pair.
        /// </summary>
        internal static void HideMemory(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            addressList.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Pointer variant of the addressList/previousLine pair.
        /// </summary>
        internal static void DisconnectPlugin(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            previousLine.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }


        /// <summary>
        /// Managed-array variant of the managerHeader/queryPosition pair.
        /// </summary>
        internal static void PublishDevice(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            managerHeader.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }
        /// <summary>
        /// Pointer variant of the managerHeader/queryPosition pair.
        /// </summary>
        internal static void EditContext(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, double colorDisposed)
        {
            queryPosition.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed);
        }


        /// <summary>
        /// Adds a palette array and a uint named bits between the image layout and alpha. Both
        /// arrays are [In] and neither length is checked against width, height or bits here.
        /// </summary>
        internal static void CleanDatabase(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, [In] byte[] colorDisposed, uint dataInitialized, double firstAddress)
        {
            childPath.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress);
        }
        /// <summary>
        /// Pointer-image counterpart of CleanDatabase; the palette is still passed as a managed
        /// [In] array.
        /// </summary>
        internal static void RegisterToolbox(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, [In] byte[] colorDisposed, uint dataInitialized, double firstAddress)
        {
            propStoreInstance.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress);
        }


        /// <summary>
        /// Like CleanDatabase but without the bits argument, so the palette array is followed
        /// directly by alpha.
        /// </summary>
        internal static void HideWindow(System.IntPtr versionAvailable, [In] byte[] generator, uint parentCaption, uint handlerEnabled, int urlInitialized, [In] byte[] colorDisposed, double dataInitialized)
        {
            windowEnabled.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }
        /// <summary>
        /// Pointer-image counterpart of HideWindow with the same palette-then-alpha order.
        /// </summary>
        internal static void CleanMenuItem(System.IntPtr versionAvailable, System.IntPtr generator, uint parentCaption, uint handlerEnabled, int urlInitialized, [In] byte[] colorDisposed, double dataInitialized)
        {
            generatorCollection.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }


        /// <summary>
        /// Four doubles named x1, y1, x2, y2, then two uint colours named startColor and endColor
        /// and an int named extend; the colours are passed as raw 32-bit values without conversion.
        /// </summary>
        internal static void CopyOptions(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, uint colorDisposed, uint dataInitialized, int firstAddress)
        {
            previousNode.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress);
        }
        /// <summary>
        /// Passes a surface pointer and a double alpha after the graphics pointer, the same shape
        /// as BuildSymbol but a different binding.
        /// </summary>
        internal static void RebuildNetwork(System.IntPtr versionAvailable, System.IntPtr generator, double parentCaption)
        {
            lineLength.Invoke(versionAvailable, generator, parentCaption);
        }
        /// <summary>
        /// Takes a ViewConverter.RegistryCollection rather than a handle and passes it through as
        /// declared, without ref, then returns the pointer the native side yields.
        /// </summary>
        internal static System.IntPtr SplitTextFile(ViewConverter.RegistryCollection versionAvailable)
        {
            return pathAvailable.Invoke(versionAvailable);
        }
        /// <summary>
        /// Single call on a pointer named brush on the delegate; no result is returned.
        /// </summary>
        internal static void OrderPath(System.IntPtr versionAvailable)
        {
            namesEnabled.Invoke(versionAvailable);
        }
        /// <summary>
        /// Forwards four doubles in a, r, g, b order on a brush pointer, the reverse of
        /// CloneMemory's r, g, b, a.
        /// </summary>
        internal static void OpenProcess(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized)
        {
            generatorID.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Passes brush and pattern pointers in that order.
        /// </summary>
        internal static void CheckMemory(System.IntPtr versionAvailable, System.IntPtr generator)
        {
            wrapperLength.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// One of the few wrappers that needs no existing handle: two counts named operatorCount
        /// and operandCount go in, and a new pointer comes back.
        /// </summary>
        internal static System.IntPtr QuoteTreeNode(int versionAvailable, int generator)
        {
            return userData.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Single call on a pointer named path on the delegate.
        /// </summary>
        internal static void ViewMenuItem(System.IntPtr versionAvailable)
        {
            propStoreCollection.Invoke(versionAvailable);
        }
        /// <summary>
        /// Passes a path pointer and two doubles, x then y.
        /// </summary>
        internal static void DetachWindow(System.IntPtr versionAvailable, double generator, double parentCaption)
        {
            valuesDisposed.Invoke(versionAvailable, generator, parentCaption);
        }
        /// <summary>
        /// Same shape as DetachWindow but bound to its own native function through
        /// colorInitialized.
        /// </summary>
        internal static void CloseActivity(System.IntPtr versionAvailable, double generator, double parentCaption)
        {
            colorInitialized.Invoke(versionAvailable, generator, parentCaption);
        }
        /// <summary>
        /// Passes six doubles named x1, y1, x2, y2, x3, y3 after the path pointer, in that order.
        /// </summary>
        internal static void UncheckMemory(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized)
        {
            childSession.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized);
        }
        /// <summary>
        /// Another single-pointer call on a path, bound separately from ViewMenuItem.
        /// </summary>
        internal static void OpenDirectory(System.IntPtr versionAvailable)
        {
            queryHeader.Invoke(versionAvailable);
        }
        /// <summary>
        /// Both arrays are marked [In, Out] and travel with their own counts, operatorCount and
        /// operandCount. Nothing here checks the counts against the array lengths, so the caller
        /// keeps them consistent.
        /// </summary>
        internal static void AttachGroup(System.IntPtr versionAvailable, [In, Out] byte[] generator, int parentCaption, [In, Out] double[] handlerEnabled, int urlInitialized)
        {
            valuesCount.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Fourteen arguments in fixed order: bitmap pointer, x and y step, four bounding values,
        /// six matrix values, then an int named argbFill. For instance, the matrix slots start at
        /// the eighth argument after the pointer, and a shift of one position would feed a step
        /// value into the matrix.
        /// </summary>
        internal static System.IntPtr RemoveResource(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized, double firstAddress, double urlPosition, double nameCollection, double pathPosition, double urlToken, double childId, int lastHandler)
        {
            return timerInstance.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress, urlPosition, nameCollection, pathPosition, urlToken, childId, lastHandler);
        }
        /// <summary>
        /// Single call on a pointer named pattern on the delegate.
        /// </summary>
        internal static void FormatDevice(System.IntPtr versionAvailable)
        {
            lastGenerator.Invoke(versionAvailable);
        }
        /// <summary>
        /// Like SplitTextFile but with an extra double named width, and again returns the native
        /// pointer unchanged.
        /// </summary>
        internal static System.IntPtr OpenNode(ViewConverter.RegistryCollection versionAvailable, double generator)
        {
            return captionPosition.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Single call on a pointer named pen on the delegate.
        /// </summary>
        internal static void DeleteReference(System.IntPtr versionAvailable)
        {
            pathMap.Invoke(versionAvailable);
        }
        /// <summary>
        /// Forwards a, r, g, b to the pen binding in the same alpha-first order as OpenProcess.
        /// </summary>
        internal static void ReduceAction(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized)
        {
            containerPosition.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Passes colour, width, dash offset, a dash array with a separate int count, then lineCap,
        /// lineJoin and miterLimit. The count is not checked against firstAddress.Length here.
        /// </summary>
        internal static void AttachPane(System.IntPtr versionAvailable, double generator, double parentCaption, double handlerEnabled, double urlInitialized, double colorDisposed, double dataInitialized, double[] firstAddress, int urlPosition, int nameCollection, int pathPosition, double urlToken)
        {
            firstCategory.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress, urlPosition, nameCollection, pathPosition, urlToken);
        }
        /// <summary>
        /// Passes pen and pattern pointers, in that order.
        /// </summary>
        internal static void ReduceDatabase(System.IntPtr versionAvailable, System.IntPtr generator)
        {
            addressHandle.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Four ints in, a pointer out; like QuoteTreeNode it needs no existing handle.
        /// </summary>
        internal static System.IntPtr PublishTemplate(int versionAvailable, int generator, int parentCaption, int handlerEnabled)
        {
            return uriList.Invoke(versionAvailable, generator, parentCaption, handlerEnabled);
        }
        /// <summary>
        /// Same four int coordinates as PublishTemplate, preceded by a surface pointer, and returns
        /// a new pointer.
        /// </summary>
        internal static System.IntPtr ClosePane(System.IntPtr versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized)
        {
            return childSyncObject.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Same signature as PublishTemplate but bound through currentVersion, so the two are not
        /// interchangeable.
        /// </summary>
        internal static System.IntPtr EditPackage(int versionAvailable, int generator, int parentCaption, int handlerEnabled)
        {
            return currentVersion.Invoke(versionAvailable, generator, parentCaption, handlerEnabled);
        }
        /// <summary>
        /// Same signature as ClosePane, backed by the separate lineDisposed binding.
        /// </summary>
        internal static System.IntPtr PublishVector(System.IntPtr versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized)
        {
            return lineDisposed.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// Single call on a surface pointer; no result is returned.
        /// </summary>
        internal static void SplitStream(System.IntPtr versionAvailable)
        {
            lastId.Invoke(versionAvailable);
        }
        /// <summary>
        /// Surface plus four int coordinates, with no return value, unlike ClosePane and
        /// PublishVector.
        /// </summary>
        internal static void CopyPartition(System.IntPtr versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized)
        {
            timerToken.Invoke(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized);
        }
        /// <summary>
        /// The array, named dest on the delegate, is marked [In, Out] for both directions; its
        /// length is not checked here.
        /// </summary>
        internal static void FormatDockingPane(System.IntPtr versionAvailable, [In, Out] byte[] generator)
        {
            lockID.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Same shape as FormatDockingPane, but the dest array is marked [In] only.
        /// </summary>
        internal static void FindConnection(System.IntPtr versionAvailable, [In] byte[] generator)
        {
            childNames.Invoke(versionAvailable, generator);
        }
        /// <summary>
        /// Holds only delegate types. [UnmanagedFunctionPointer(CallingConvention.Cdecl)] on each
        /// tells the marshaler that the native function uses the cdecl convention; a convention
        /// mismatch with the native export would corrupt the stack on 32-bit x86. The parameter
        /// types fix how each argument crosses: IntPtr as a raw pointer, numbers by value, ref as a
        /// pointer to the caller's variable, and arrays with their [In] or [In, Out] direction.
        /// </summary>
        private class ComponentTable
        {
            /// <summary>
            /// Returns an IntPtr from a surface pointer; BuildMenuItem hands it back unchanged.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ConditionAttribute(System.IntPtr surface);



            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectCollection(System.IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderContext(System.IntPtr graphics, System.IntPtr brush, System.IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineStack(System.IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneLayout(System.IntPtr graphics);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionQueue(System.IntPtr graphics, double r, double g, double b, double a);


            /// <summary>
            /// Only delegate in this table with an int return.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int ReferenceList(System.IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinProvider(System.IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamEditor(System.IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormService(System.IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);


            /// <summary>
            /// Each ref double is marshaled as a pointer to the caller's variable, which lets the
            /// native side write the six values.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemService(System.IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainInfo(System.IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeProvider(System.IntPtr graphics, System.IntPtr pen, System.IntPtr path);


            /// <summary>
            /// Path comes before pen here, the reverse of NodeProvider's pen, path order; the two
            /// byte flags are 8-bit values.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapFactory(System.IntPtr graphics, System.IntPtr path, System.IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogQueue(System.IntPtr graphics, System.IntPtr pattern, double alpha);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkDictionary(System.IntPtr graphics, int x1, int y1, int x2, int y2);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]


            internal delegate void ComponentList(System.IntPtr graphics, System.IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]


            internal delegate void BookmarkFactory(System.IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageToken(System.IntPtr graphics, System.IntPtr surface, int x, int y);


            /// <summary>
            /// Image data as an [In] managed array with signed stride and unsigned width and
            /// height.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuSite(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);


            /// <summary>
            /// Same layout as MenuSite but with the image as a raw pointer the caller must keep
            /// valid for the call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantLayout(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);



            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolDesigner(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemScope(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreEventArgs(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageFactory(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceStack(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconDesigner(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueInfo(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OptionsEditor(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryList(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileEventArgs(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha);


            /// <summary>
            /// Two [In] arrays, image data and palette, with a uint named bits between palette and
            /// alpha.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapDictionary(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneScope(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolboxResolver(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectEventArgs(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);


            /// <summary>
            /// Colours are plain uint values and extend is an int; no struct marshaling is
            /// involved.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectProvider(System.IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);



            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MethodAttribute(System.IntPtr graphics, System.IntPtr surface, double alpha);


            /// <summary>
            /// Takes a ViewConverter.RegistryCollection directly as its one parameter, named color.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr GroupDesigner(ViewConverter.RegistryCollection color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogLoader(System.IntPtr brush);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateLoader(System.IntPtr brush, double a, double r, double g, double b);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentFactory(System.IntPtr brush, System.IntPtr pattern);


            /// <summary>
            /// Takes no handle; returns a new pointer sized by the two counts.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ConditionQueue(int operatorCount, int operandCount);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupSet(System.IntPtr path);



            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogSerializer(System.IntPtr path, double x, double y);



            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextCollection(System.IntPtr path, double x, double y);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveInfo(System.IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceAttribute(System.IntPtr path);
            /// <summary>
            /// Both arrays are [In, Out] with a separate count after each.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorConverter(System.IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);


            /// <summary>
            /// The longest signature: one pointer, thirteen doubles and a trailing int named
            /// argbFill.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ActivatorService(System.IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryCollection(System.IntPtr pattern);




            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ConditionTable(ViewConverter.RegistryCollection color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ResourceScope(System.IntPtr pen);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Control(System.IntPtr pen, double a, double r, double g, double b);
            /// <summary>
            /// The dash pattern is a plain double[] with no direction attribute, followed by its
            /// int count.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainDesigner(System.IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyStack(System.IntPtr pen, System.IntPtr pattern);


            /// <summary>
            /// Pure constructor-style signature: four ints in, pointer out.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ProcessStack(int x1, int y1, int x2, int y2);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr PageLoader(System.IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr ActivityCollection(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate System.IntPtr DirectoryStack(System.IntPtr surface, int x1, int y1, int x2, int y2);


            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineStack(System.IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewInfo(System.IntPtr surface, int x1, int y1, int x2, int y2);


            /// <summary>
            /// dest is [In, Out]; ViewTree below takes the same shape with [In] only.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarResolver(System.IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewTree(System.IntPtr surface, [In] byte[] dest);
        }
    }
}
