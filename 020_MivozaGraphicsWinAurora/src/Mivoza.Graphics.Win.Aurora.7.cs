/*
 * Binds a native graphics library to managed code as static wrapper methods. When the type is
 * first touched, its static initializers load a library handle through
 * NetworkDesigner.OpenBookmark. They then resolve 63 entry points by name into Cdecl delegate
 * types declared in CommandService, going through InsertImage. Each of the 63 internal methods
 * passes its arguments unchanged to one of those delegates and returns the delegate's result, if
 * any. Graphics contexts, surfaces, paths, pens, brushes and patterns travel only as IntPtr
 * values, and the class keeps no state beyond the loaded handle and the resolved delegates.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Has only static members and is never instantiated here; the class also serves as the type
    /// argument when NetworkDesigner.OpenBookmark loads the library handle.
    /// </summary>
    internal class SymbolQueue
    {
        /// <summary>
        /// Every wrapper parameter and InsertImage's type parameter reuse this identifier, so
        /// inside those methods filterHandle means the local or the type, never this constant.
        /// </summary>
        private const string filterHandle = "Mivoza.Graphics.Aurora";
        /// <summary>
        /// Must stay declared above the delegate fields: C# runs static initializers in textual
        /// order, and if it were moved below, this field would still be null when InsertImage reads
        /// it, and type initialization would fail. Lazy built from a factory runs that factory on
        /// one thread only (ExecutionAndPublication), and here the first .Value read comes from the
        /// initializer on the next line.
        /// </summary>
        private static readonly Lazy<IntPtr> dataInstance = new Lazy<IntPtr>(() => NetworkDesigner.OpenBookmark<SymbolQueue>(CommanselneNoer.OpenBookmark(3882)));
        /// <summary>
        /// Resolution is eager: all 63 delegate fields are filled while the type initializes,
        /// before any wrapper body runs. If loading or any single lookup throws, the first use of
        /// SymbolQueue raises TypeInitializationException, and the type stays unusable from then
        /// on.
        /// </summary>
        private static CommandService.AssistantSite rootSession = InsertImage<CommandService.AssistantSite>(CommanselneNoer.OpenBookmark(1589));
        private static CommandService.XmlFileManager childUrl = InsertImage<CommandService.XmlFileManager>(CommanselneNoer.OpenBookmark(1622));
        private static CommandService.TreeNodeSettings optionsInitialized = InsertImage<CommandService.TreeNodeSettings>(CommanselneNoer.OpenBookmark(1679));
        private static CommandService.DialogSet filterList = InsertImage<CommandService.DialogSet>(CommanselneNoer.OpenBookmark(1738));
        private static CommandService.TemplateResolver nodeDisposed = InsertImage<CommandService.TemplateResolver>(CommanselneNoer.OpenBookmark(1773));
        private static CommandService.NetworkLayout reasonCache = InsertImage<CommandService.NetworkLayout>(CommanselneNoer.OpenBookmark(1804));
        private static CommandService.PackageQueue reasonDisposed = InsertImage<CommandService.PackageQueue>(CommanselneNoer.OpenBookmark(1859));
        private static CommandService.PaneSite previousVariable = InsertImage<CommandService.PaneSite>(CommanselneNoer.OpenBookmark(1920));
        private static CommandService.BuilderFactory activeWrapper = InsertImage<CommandService.BuilderFactory>(CommanselneNoer.OpenBookmark(1965));
        private static CommandService.RegistryProvider nextLock = InsertImage<CommandService.RegistryProvider>(CommanselneNoer.OpenBookmark(2004));
        private static CommandService.EmulatorScope currentColor = InsertImage<CommandService.EmulatorScope>(CommanselneNoer.OpenBookmark(2061));
        private static CommandService.NetworkOptions generatorInstance = InsertImage<CommandService.NetworkOptions>(CommanselneNoer.OpenBookmark(2100));
        private static CommandService.AssemblySite containerCache = InsertImage<CommandService.AssemblySite>(CommanselneNoer.OpenBookmark(2141));
        private static CommandService.SymbolFactory outputID = InsertImage<CommandService.SymbolFactory>(CommanselneNoer.OpenBookmark(2178));
        private static CommandService.GroupDesigner lastColor = InsertImage<CommandService.GroupDesigner>(CommanselneNoer.OpenBookmark(2237));
        private static CommandService.MethodCollection versionLength = InsertImage<CommandService.MethodCollection>(CommanselneNoer.OpenBookmark(2280));
        private static CommandService.AddinQueue filterPosition = InsertImage<CommandService.AddinQueue>(CommanselneNoer.OpenBookmark(2333));
        private static CommandService.StubContext childMessage = InsertImage<CommandService.StubContext>(CommanselneNoer.OpenBookmark(2376));
        private static CommandService.ActivitySite wrapperID = InsertImage<CommandService.ActivitySite>(CommanselneNoer.OpenBookmark(2423));
        /// <summary>
        /// Shares its lookup argument 2466 with lineLength. The same pairing holds for 2511, 2556,
        /// 2603, 2666, 2725, 2772 and 2849. In each pair, one delegate type takes the image data as
        /// [In] byte[] and the other as IntPtr, with the other parameters matching.
        /// </summary>
        private static CommandService.DriveLayout nodeAvailable = InsertImage<CommandService.DriveLayout>(CommanselneNoer.OpenBookmark(2466));
        private static CommandService.ActivityService lineLength = InsertImage<CommandService.ActivityService>(CommanselneNoer.OpenBookmark(2466));
        private static CommandService.DockingPaneInfo nameToken = InsertImage<CommandService.DockingPaneInfo>(CommanselneNoer.OpenBookmark(2511));
        private static CommandService.ActionCollection lastUserData = InsertImage<CommandService.ActionCollection>(CommanselneNoer.OpenBookmark(2511));
        private static CommandService.StreamInvoker managerList = InsertImage<CommandService.StreamInvoker>(CommanselneNoer.OpenBookmark(2556));
        private static CommandService.BuilderContext windowAvailable = InsertImage<CommandService.BuilderContext>(CommanselneNoer.OpenBookmark(2556));
        private static CommandService.MemorySet userDataEnabled = InsertImage<CommandService.MemorySet>(CommanselneNoer.OpenBookmark(2603));
        private static CommandService.PageResolver uri = InsertImage<CommandService.PageResolver>(CommanselneNoer.OpenBookmark(2603));
        private static CommandService.Bookmark lockPosition = InsertImage<CommandService.Bookmark>(CommanselneNoer.OpenBookmark(2666));
        private static CommandService.OutlineService rootOutput = InsertImage<CommandService.OutlineService>(CommanselneNoer.OpenBookmark(2666));
        private static CommandService.DockingPaneSerializer rootUserData = InsertImage<CommandService.DockingPaneSerializer>(CommanselneNoer.OpenBookmark(2725));
        private static CommandService.ProjectToken outputToken = InsertImage<CommandService.ProjectToken>(CommanselneNoer.OpenBookmark(2725));
        private static CommandService.SolutionTable pathInitialized = InsertImage<CommandService.SolutionTable>(CommanselneNoer.OpenBookmark(2772));
        private static CommandService.OptionsToken currentLock = InsertImage<CommandService.OptionsToken>(CommanselneNoer.OpenBookmark(2772));
        private static CommandService.LineEventArgs logInitialized = InsertImage<CommandService.LineEventArgs>(CommanselneNoer.OpenBookmark(2849));
        private static CommandService.NodeSite activeName = InsertImage<CommandService.NodeSite>(CommanselneNoer.OpenBookmark(2849));
        private static CommandService.SolutionDictionary messageCache = InsertImage<CommandService.SolutionDictionary>(CommanselneNoer.OpenBookmark(2922));
        private static CommandService.DeviceCollection generatorEnabled = InsertImage<CommandService.DeviceCollection>(CommanselneNoer.OpenBookmark(2979));
        private static CommandService.XmlFileSite timerList = InsertImage<CommandService.XmlFileSite>(CommanselneNoer.OpenBookmark(3024));
        private static CommandService.ViewType timerMap = InsertImage<CommandService.ViewType>(CommanselneNoer.OpenBookmark(3051));
        private static CommandService.Node parentValues = InsertImage<CommandService.Node>(CommanselneNoer.OpenBookmark(3080));
        private static CommandService.Resource cancelInitialized = InsertImage<CommandService.Resource>(CommanselneNoer.OpenBookmark(3111));
        private static CommandService.BookmarkLayout firstWindow = InsertImage<CommandService.BookmarkLayout>(CommanselneNoer.OpenBookmark(3146));
        private static CommandService.BuilderLayout rootFont = InsertImage<CommandService.BuilderLayout>(CommanselneNoer.OpenBookmark(3171));
        private static CommandService.DatabaseDictionary filterSet = InsertImage<CommandService.DatabaseDictionary>(CommanselneNoer.OpenBookmark(3198));
        private static CommandService.MemoryAttribute reason = InsertImage<CommandService.MemoryAttribute>(CommanselneNoer.OpenBookmark(3223));
        private static CommandService.OutlineAttribute filterCache = InsertImage<CommandService.OutlineAttribute>(CommanselneNoer.OpenBookmark(3248));
        private static CommandService.ActivatorToken lastCategory = InsertImage<CommandService.ActivatorToken>(CommanselneNoer.OpenBookmark(3275));
        private static CommandService.DriveEventArgs logPosition = InsertImage<CommandService.DriveEventArgs>(CommanselneNoer.OpenBookmark(3312));
        private static CommandService.PartitionResolver sessionList = InsertImage<CommandService.PartitionResolver>(CommanselneNoer.OpenBookmark(3339));
        private static CommandService.PartitionSet containerID = InsertImage<CommandService.PartitionSet>(CommanselneNoer.OpenBookmark(3370));
        private static CommandService.ConnectionInfo userDataInstance = InsertImage<CommandService.ConnectionInfo>(CommanselneNoer.OpenBookmark(3403));
        private static CommandService.ConditionFactory parentManager = InsertImage<CommandService.ConditionFactory>(CommanselneNoer.OpenBookmark(3426));
        private static CommandService.ConnectionFactory propStoreList = InsertImage<CommandService.ConnectionFactory>(CommanselneNoer.OpenBookmark(3451));
        private static CommandService.ControlManager captionDisposed = InsertImage<CommandService.ControlManager>(CommanselneNoer.OpenBookmark(3478));
        private static CommandService.VectorTree idInitialized = InsertImage<CommandService.VectorTree>(CommanselneNoer.OpenBookmark(3515));
        private static CommandService.ToolboxSite previousLog = InsertImage<CommandService.ToolboxSite>(CommanselneNoer.OpenBookmark(3546));
        private static CommandService.ImageConverter uriCollection = InsertImage<CommandService.ImageConverter>(CommanselneNoer.OpenBookmark(3585));
        private static CommandService.ActivityAttribute activeUri = InsertImage<CommandService.ActivityAttribute>(CommanselneNoer.OpenBookmark(3646));
        private static CommandService.AssistantType variableToken = InsertImage<CommandService.AssistantType>(CommanselneNoer.OpenBookmark(3685));
        private static CommandService.NodeEditor lastNode = InsertImage<CommandService.NodeEditor>(CommanselneNoer.OpenBookmark(3738));
        private static CommandService.TextFileManager valuesSet = InsertImage<CommandService.TextFileManager>(CommanselneNoer.OpenBookmark(3771));
        private static CommandService.DirectoryLayout nextVariable = InsertImage<CommandService.DirectoryLayout>(CommanselneNoer.OpenBookmark(3808));
        private static CommandService.PartitionProvider handlerCollection = InsertImage<CommandService.PartitionProvider>(CommanselneNoer.OpenBookmark(3845));

        /// <summary>
        /// Reads dataInstance.Value, which triggers the library load on the first call. It then
        /// passes the handle and the looked-up name to NetworkDesigner.OrderOptions and returns
        /// that delegate unchanged. The Delegate constraint restricts the type argument to delegate
        /// types such as those in CommandService.
        /// </summary>
        private static filterHandle InsertImage<filterHandle>(string name) where filterHandle : Delegate
        {
            return NetworkDesigner.OrderOptions<filterHandle>(dataInstance.Value, name);
        }

        /// <summary>
        /// Sends one handle to the AssistantSite entry, whose parameter is named surface, and
        /// returns the IntPtr it yields; nothing here checks that result for zero.
        /// </summary>
        internal static IntPtr ViewBitmap(IntPtr filterHandle)
        {
            return rootSession(filterHandle);
        }

        /// <summary>
        /// Passes the six doubles in order as m11, m12, m21, m22, tx and ty of XmlFileManager. In
        /// the usual 2x3 affine layout, arguments (1, 0, 0, 1, 10, 20) would mean a pure
        /// translation by 10 and 20.
        /// </summary>
        internal static void SortMenuItem(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed)
        {
            SymbolQueue.childUrl(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// Has the same signature as SortMenuItem but goes through TreeNodeSettings, which was
        /// resolved from a different lookup. Swapping the two methods still compiles yet calls a
        /// different native entry.
        /// </summary>
        internal static void GenerateDatabase(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed)
        {
            SymbolQueue.optionsInitialized(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// DialogSet takes only the graphics handle, so no other input reaches the native side.
        /// </summary>
        internal static void SearchToolbar(IntPtr filterHandle)
        {
            filterList(filterHandle);
        }

        /// <summary>
        /// TemplateResolver orders its color as r, g, b, a, with alpha last, whereas Node and
        /// ConnectionFactory put a first. Passing one color to both this and DeleteGroup therefore
        /// needs the last argument moved to the front.
        /// </summary>
        internal static void SplitTextFile(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized)
        {
            nodeDisposed(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// The only wrapper here returning an int other than a handle; it comes back from
        /// NetworkLayout, which takes the graphics handle and an int named id.
        /// </summary>
        internal static int ChangeReference(IntPtr filterHandle, int dataInstance)
        {
            return reasonCache(filterHandle, dataInstance);
        }

        /// <summary>
        /// Sends the same (graphics, id) pair as ChangeReference but through PackageQueue, which
        /// returns nothing.
        /// </summary>
        internal static void CleanForm(IntPtr filterHandle, int dataInstance)
        {
            reasonDisposed(filterHandle, dataInstance);
        }

        /// <summary>
        /// The int is passed as PaneSite's blendMode without any range check here.
        /// </summary>
        internal static void BuildQueue(IntPtr filterHandle, int dataInstance)
        {
            previousVariable(filterHandle, dataInstance);
        }

        /// <summary>
        /// Uses the third entry with the (graphics, m11, m12, m21, m22, tx, ty) signature,
        /// BuilderFactory, distinct from those used by SortMenuItem and GenerateDatabase.
        /// </summary>
        internal static void OrderTreeNode(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed)
        {
            activeWrapper(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// Each double travels by reference, so the native side receives the address of the
        /// caller's variable. Whatever RegistryProvider writes into m11 through ty is visible to
        /// the caller after return, and the caller's starting values also go in.
        /// </summary>
        internal static void UpdateAssistant(IntPtr filterHandle, ref double dataInstance, ref double rootSession, ref double childUrl, ref double optionsInitialized, ref double filterList, ref double nodeDisposed)
        {
            nextLock(filterHandle, ref dataInstance, ref rootSession, ref childUrl, ref optionsInitialized, ref filterList, ref nodeDisposed);
        }

        /// <summary>
        /// Same by-reference matrix exchange as UpdateAssistant, but through EmulatorScope,
        /// resolved from a different lookup.
        /// </summary>
        internal static void NavigateStream(IntPtr filterHandle, ref double dataInstance, ref double rootSession, ref double childUrl, ref double optionsInitialized, ref double filterList, ref double nodeDisposed)
        {
            currentColor(filterHandle, ref dataInstance, ref rootSession, ref childUrl, ref optionsInitialized, ref filterList, ref nodeDisposed);
        }

        /// <summary>
        /// NetworkOptions takes pen before path, so the second and third arguments are not
        /// interchangeable.
        /// </summary>
        internal static void SearchWindow(IntPtr filterHandle, IntPtr dataInstance, IntPtr rootSession)
        {
            generatorInstance(filterHandle, dataInstance, rootSession);
        }

        /// <summary>
        /// AssemblySite takes the graphics, brush and path handles, then fillMode and fullCover as
        /// full ints. ConnectTreeNode's similar flags are single bytes.
        /// </summary>
        internal static void DeleteBookmark(IntPtr filterHandle, IntPtr dataInstance, IntPtr rootSession, int childUrl, int optionsInitialized)
        {
            containerCache(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// SymbolFactory receives the graphics handle, a pattern handle and an alpha double.
        /// </summary>
        internal static void HidePartition(IntPtr filterHandle, IntPtr dataInstance, double rootSession)
        {
            outputID(filterHandle, dataInstance, rootSession);
        }

        /// <summary>
        /// GroupDesigner declares fillMode and isTextPath as byte, so each crosses as one unsigned
        /// byte. A caller holding an int must narrow it explicitly before calling.
        /// </summary>
        internal static void ConnectTreeNode(IntPtr filterHandle, IntPtr dataInstance, IntPtr rootSession, byte childUrl, byte optionsInitialized)
        {
            lastColor(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// MethodCollection takes four ints named x1, y1, x2, y2 after the graphics handle and
        /// returns nothing.
        /// </summary>
        internal static void SaveDirectory(IntPtr filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized)
        {
            versionLength(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// AddinQueue's second handle is named softMask.
        /// </summary>
        internal static void AttachCondition(IntPtr filterHandle, IntPtr dataInstance)
        {
            filterPosition(filterHandle, dataInstance);
        }

        /// <summary>
        /// The four ints are passed by reference as x1, y1, x2, y2. Values StubContext writes into
        /// them replace the caller's variables when the call returns.
        /// </summary>
        internal static void SplitWindow(IntPtr filterHandle, ref int dataInstance, ref int rootSession, ref int childUrl, ref int optionsInitialized)
        {
            childMessage(filterHandle, ref dataInstance, ref rootSession, ref childUrl, ref optionsInitialized);
        }

        /// <summary>
        /// ActivitySite receives graphics, surface and integer x and y, in that order.
        /// </summary>
        internal static void IncreaseConfig(IntPtr filterHandle, IntPtr dataInstance, int rootSession, int childUrl)
        {
            wrapperID(filterHandle, dataInstance, rootSession, childUrl);
        }

        /// <summary>
        /// The [In] byte[] goes to DriveLayout as imageData, with width and height unsigned and
        /// stride signed. Nothing here relates the array length to height and stride. For a stride
        /// of 400 bytes and a height of 50 rows, the buffer would span 400 × 50 = 20,000 bytes.
        /// </summary>
        internal static void RegisterVector(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            nodeAvailable(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr counterpart of RegisterVector: the caller supplies memory that stays valid
        /// and unmoved until the call returns, since no marshalling step copies or pins it here.
        /// </summary>
        internal static void SelectDevice(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            lineLength(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// A byte[] form paired with QuoteToolbar; both delegate types come from lookup 2511.
        /// </summary>
        internal static void QuoteReference(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            nameToken(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr form of QuoteReference, through ActionCollection.
        /// </summary>
        internal static void QuoteToolbar(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            lastUserData(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// A byte[] form paired with TestActivator, sharing lookup 2556.
        /// </summary>
        internal static void CopyProject(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            managerList(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr form of CopyProject, through BuilderContext.
        /// </summary>
        internal static void TestActivator(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            windowAvailable(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// A byte[] form paired with ProcessView, sharing lookup 2603.
        /// </summary>
        internal static void ExtractFile(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            userDataEnabled(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr form of ExtractFile, through PageResolver.
        /// </summary>
        internal static void ProcessView(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            uri(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// A byte[] form paired with OpenDatabase, sharing lookup 2666.
        /// </summary>
        internal static void RemoveActivator(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            lockPosition(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr form of RemoveActivator, through OutlineService.
        /// </summary>
        internal static void OpenDatabase(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            rootOutput(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// A byte[] form paired with ViewSelection, sharing lookup 2725.
        /// </summary>
        internal static void ClearQueue(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            rootUserData(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// The IntPtr form of ClearQueue, through ProjectToken.
        /// </summary>
        internal static void ViewSelection(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, double filterList)
        {
            outputToken(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// Adds a palette array and an unsigned bits value between stride and alpha. filterList is
        /// the palette, nodeDisposed the bits value and reasonCache the alpha.
        /// </summary>
        internal static void FormatToolbox(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, [In] byte[] filterList, uint nodeDisposed, double reasonCache)
        {
            pathInitialized(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache);
        }

        /// <summary>
        /// The IntPtr form of FormatToolbox, sharing lookup 2772; only the image data changes to
        /// IntPtr, and the palette stays a managed byte array.
        /// </summary>
        internal static void DetachClient(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, [In] byte[] filterList, uint nodeDisposed, double reasonCache)
        {
            currentLock(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache);
        }

        /// <summary>
        /// Palette variant without the bits value: filterList is the palette and nodeDisposed the
        /// alpha.
        /// </summary>
        internal static void AllocateToolbar(IntPtr filterHandle, [In] byte[] dataInstance, uint rootSession, uint childUrl, int optionsInitialized, [In] byte[] filterList, double nodeDisposed)
        {
            logInitialized(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// The IntPtr form of AllocateToolbar, sharing lookup 2849, with the palette still passed
        /// as byte[].
        /// </summary>
        internal static void EditAssembly(IntPtr filterHandle, IntPtr dataInstance, uint rootSession, uint childUrl, int optionsInitialized, [In] byte[] filterList, double nodeDisposed)
        {
            activeName(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// SolutionDictionary takes a start point (x1, y1) and an end point (x2, y2), then
        /// startColor and endColor as uint, then an int named extend. reasonCache is that last int.
        /// </summary>
        internal static void ResolveDatabase(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, uint filterList, uint nodeDisposed, int reasonCache)
        {
            messageCache(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache);
        }

        /// <summary>
        /// DeviceCollection takes graphics, a surface handle and an alpha double.
        /// </summary>
        internal static void LoadConfig(IntPtr filterHandle, IntPtr dataInstance, double rootSession)
        {
            generatorEnabled(filterHandle, dataInstance, rootSession);
        }

        /// <summary>
        /// The ImageFactory.RegistrySettings value is marshalled as its own declaration dictates,
        /// and XmlFileSite returns an IntPtr that is passed back as-is.
        /// </summary>
        internal static IntPtr ShowDevice(ImageFactory.RegistrySettings filterHandle)
        {
            return timerList(filterHandle);
        }

        /// <summary>
        /// ViewType receives only a handle, named brush.
        /// </summary>
        internal static void CloneTreeNode(IntPtr filterHandle)
        {
            timerMap(filterHandle);
        }

        /// <summary>
        /// Node takes the color with alpha first (a, r, g, b), unlike SplitTextFile's r, g, b, a.
        /// </summary>
        internal static void DeleteGroup(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized)
        {
            parentValues(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// Resource pairs a brush handle with a pattern handle.
        /// </summary>
        internal static void CopyStore(IntPtr filterHandle, IntPtr dataInstance)
        {
            cancelInitialized(filterHandle, dataInstance);
        }

        /// <summary>
        /// Takes no existing handle, only two ints named operatorCount and operandCount, and
        /// returns an IntPtr; the same two count names reappear in RemoveDevice.
        /// </summary>
        internal static IntPtr LoadMenuItem(int filterHandle, int dataInstance)
        {
            return firstWindow(filterHandle, dataInstance);
        }

        /// <summary>
        /// BuilderLayout receives only a path handle.
        /// </summary>
        internal static void DetachToolbox(IntPtr filterHandle)
        {
            rootFont(filterHandle);
        }

        /// <summary>
        /// DatabaseDictionary takes a path and one point.
        /// </summary>
        internal static void InsertIcon(IntPtr filterHandle, double dataInstance, double rootSession)
        {
            filterSet(filterHandle, dataInstance, rootSession);
        }

        /// <summary>
        /// Identical in signature to InsertIcon but bound through MemoryAttribute, resolved from a
        /// different lookup, so swapping the two would still compile.
        /// </summary>
        internal static void CloseToolbox(IntPtr filterHandle, double dataInstance, double rootSession)
        {
            reason(filterHandle, dataInstance, rootSession);
        }

        /// <summary>
        /// OutlineAttribute receives three points as consecutive x, y pairs: dataInstance and
        /// rootSession, then childUrl and optionsInitialized, then filterList and nodeDisposed.
        /// </summary>
        internal static void AttachOptions(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed)
        {
            filterCache(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        /// <summary>
        /// ActivatorToken receives only a path handle.
        /// </summary>
        internal static void ProcessGroup(IntPtr filterHandle)
        {
            lastCategory(filterHandle);
        }

        /// <summary>
        /// Both arrays are marked [In, Out], so contents go to the native side and its changes flow
        /// back into the caller's arrays. The counts travel separately from the arrays: for an
        /// operatorCount of 3 and an operandCount of 6, a caller would size them byte[3] and
        /// double[6].
        /// </summary>
        internal static void RemoveDevice(IntPtr filterHandle, [In, Out] byte[] dataInstance, int rootSession, [In, Out] double[] childUrl, int optionsInitialized)
        {
            logPosition(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// The 14 arguments map to PartitionResolver in order. filterHandle is patternBitmap, and
        /// dataInstance and rootSession are the x and y steps. childUrl through nodeDisposed are
        /// the box llx, lly, urx and ury. reasonCache through currentColor are matrix m11, m12,
        /// m21, m22, tx and ty, and generatorInstance is argbFill, one packed int.
        /// </summary>
        internal static IntPtr ResolveAspect(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed, double reasonCache, double reasonDisposed, double previousVariable, double activeWrapper, double nextLock, double currentColor, int generatorInstance)
        {
            return sessionList(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache, reasonDisposed, previousVariable, activeWrapper, nextLock, currentColor, generatorInstance);
        }

        /// <summary>
        /// PartitionSet receives only a pattern handle.
        /// </summary>
        internal static void SearchIcon(IntPtr filterHandle)
        {
            containerID(filterHandle);
        }

        /// <summary>
        /// ConnectionInfo takes the same color type as ShowDevice plus a width double and returns
        /// an IntPtr.
        /// </summary>
        internal static IntPtr OrderClient(ImageFactory.RegistrySettings filterHandle, double dataInstance)
        {
            return userDataInstance(filterHandle, dataInstance);
        }

        /// <summary>
        /// ConditionFactory receives only a pen handle.
        /// </summary>
        internal static void ShowStream(IntPtr filterHandle)
        {
            parentManager(filterHandle);
        }

        /// <summary>
        /// ConnectionFactory gives the pen a color with alpha first: a, r, g, b.
        /// </summary>
        internal static void SaveTreeNode(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized)
        {
            propStoreList(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// ControlManager maps these, in order, to pen, a, r, g, b, width, dashOffset, dashPattern,
        /// dashPatternCount, lineCap, lineJoin and miterLimit. Nothing here derives reasonDisposed,
        /// the dash count, from reasonCache.Length, so the caller supplies both.
        /// </summary>
        internal static void HidePage(IntPtr filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed, double[] reasonCache, int reasonDisposed, int previousVariable, int activeWrapper, double nextLock)
        {
            captionDisposed(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache, reasonDisposed, previousVariable, activeWrapper, nextLock);
        }

        /// <summary>
        /// VectorTree pairs a pen handle with a pattern handle.
        /// </summary>
        internal static void LoadDatabase(IntPtr filterHandle, IntPtr dataInstance)
        {
            idInitialized(filterHandle, dataInstance);
        }

        /// <summary>
        /// Takes no handle, only four ints named x1, y1, x2, y2, and returns an IntPtr from
        /// ToolboxSite.
        /// </summary>
        internal static IntPtr ExtractDatabase(int filterHandle, int dataInstance, int rootSession, int childUrl)
        {
            return previousLog(filterHandle, dataInstance, rootSession, childUrl);
        }

        /// <summary>
        /// ImageConverter takes a surface and four int coordinates and returns an IntPtr.
        /// </summary>
        internal static IntPtr ListControl(IntPtr filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized)
        {
            return uriCollection(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// Same signature as ExtractDatabase but bound through ActivityAttribute from another
        /// lookup.
        /// </summary>
        internal static IntPtr ChangeCommand(int filterHandle, int dataInstance, int rootSession, int childUrl)
        {
            return activeUri(filterHandle, dataInstance, rootSession, childUrl);
        }

        /// <summary>
        /// Same signature as ListControl but bound through AssistantType from another lookup.
        /// </summary>
        internal static IntPtr BuildAddin(IntPtr filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized)
        {
            return variableToken(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// NodeEditor receives only a surface handle.
        /// </summary>
        internal static void InsertDockingPane(IntPtr filterHandle)
        {
            lastNode(filterHandle);
        }

        /// <summary>
        /// TextFileManager takes a surface and four int coordinates and returns nothing.
        /// </summary>
        internal static void EditFunction(IntPtr filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized)
        {
            valuesSet(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// dest is [In, Out], so what DirectoryLayout writes into it is carried back to the
        /// caller's array.
        /// </summary>
        internal static void SearchToolbox(IntPtr filterHandle, [In, Out] byte[] dataInstance)
        {
            nextVariable(filterHandle, dataInstance);
        }

        /// <summary>
        /// dest is declared [In] only here, unlike SearchToolbox's [In, Out].
        /// </summary>
        internal static void DisposePlugin(IntPtr filterHandle, [In] byte[] dataInstance)
        {
            handlerCollection(filterHandle, dataInstance);
        }

        /// <summary>
        /// Holds only delegate types. Cdecl on each one tells the runtime to call the native
        /// pointer with the C calling convention, and the parameter names are the only labels for
        /// what each argument means.
        /// </summary>
        private class CommandService
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionCollection(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorToken(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ActivityAttribute(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivitySite(IntPtr graphics, IntPtr surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinQueue(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblySite(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssistantSite(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssistantType(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// [In] tells the marshaller the array's contents flow toward the native side.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Bookmark(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr BookmarkLayout(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderFactory(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderLayout(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionFactory(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionFactory(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ConnectionInfo(ImageFactory.RegistrySettings color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlManager(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseDictionary(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceCollection(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogSet(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryLayout(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveEventArgs(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveLayout(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// Each ref double is passed as a pointer to the caller's variable, which lets the
            /// native side read and overwrite all six entries.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorScope(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupDesigner(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ImageConverter(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryAttribute(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemorySet(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MethodCollection(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int NetworkLayout(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkOptions(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Node(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeEditor(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OptionsToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineAttribute(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageQueue(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneSite(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionProvider(IntPtr surface, [In] byte[] dest);

            /// <summary>
            /// The only delegate here with fourteen parameters; argbFill packs its color into a
            /// single int, while SolutionDictionary's colors are uint.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PartitionResolver(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionSet(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryProvider(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Resource(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionDictionary(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamInvoker(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// By-reference ints let the native side return four coordinates through the caller's
            /// variables.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolFactory(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateResolver(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileManager(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ToolboxSite(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeSettings(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorTree(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewType(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileManager(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// Takes a managed ImageFactory.RegistrySettings value rather than a handle;
            /// ConnectionInfo shares that first parameter type.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr XmlFileSite(ImageFactory.RegistrySettings color);
        }
    }
}
