/*
 * Binds a set of native drawing entry points to managed delegates and exposes each one through a
 * thin internal static wrapper. A single handle is computed lazily from QueueInfo.SplitClient.
 * SaveXmlFile hands that handle, together with a symbol name produced by FormSettings.SplitClient,
 * to QueueInfo.ToggleDialog, which returns each typed delegate. Every delegate field is filled
 * while the class's static fields initialize, so all lookups happen together on first use of the
 * class. A failure there surfaces as a TypeInitializationException on that use and on every later
 * use. The wrappers add no checks: arguments go to the native function positionally, and native
 * handles travel as nint with nothing here tracking or freeing them.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;

    using System.Runtime.InteropServices;


    /// <summary>
    /// All members are static and the class holds no instance state. The delegate fields are the
    /// only shared state. In the code shown, each is assigned only by its initializer and is then
    /// read by its wrapper.
    /// </summary>
    internal class DeviceService
    {
        private const string activeReason = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// This is the handle that every symbol lookup is resolved against. A Lazy&lt;T&gt; built
        /// from a delegate defaults to thread-safe execution and publication, so the factory runs
        /// at most once even under concurrent first access. If the factory throws, the exception is
        /// cached and rethrown on each later read of Value. This field must stay above every
        /// delegate field: static initializers run in textual order, and a delegate declared
        /// earlier would find this field still null.
        /// </summary>
        private static readonly Lazy<nint> reasonPosition = new Lazy<nint>(delegate ()
        {
            // The type argument DeviceService and the result of FormSettings.SplitClient(3882) are
            // the only inputs. The returned nint is stored as is and reused for every later
            // lookup.
            return QueueInfo.SplitClient<DeviceService>(FormSettings.SplitClient(3882));
        });

        /// <summary>
        /// Turns a symbol name into a callable delegate of the requested type by passing the shared
        /// handle and the name to QueueInfo.ToggleDialog. The constraint limits TDelegate to
        /// delegate types. Nothing in this method compares the delegate's signature with the native
        /// function, so a mismatch shows only when the delegate is invoked.
        /// </summary>
        private static TDelegate SaveXmlFile<TDelegate>(string symbolName) where TDelegate : Delegate
        {
            // Reading reasonPosition.Value is what forces the lazy handle. Because every field
            // initializer below passes through here, the first one to run triggers it.
            return QueueInfo.ToggleDialog<TDelegate>(reasonPosition.Value, symbolName);
        }


        /// <summary>
        /// The Cdecl setting tells the interop marshaller that the native function uses the C
        /// calling convention, where the caller removes the arguments. Every delegate in this class
        /// carries the same attribute, and a wrong convention corrupts the stack on 32-bit x86.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint DatabaseDesigner(nint surface);

        /// <summary>
        /// Like every delegate field below, this is assigned when the type initializes, not on the
        /// first call to its wrapper. The number passed to FormSettings.SplitClient selects the
        /// symbol name and must stay paired with this delegate's signature.
        /// </summary>
        static DatabaseDesigner activeUri = SaveXmlFile<DatabaseDesigner>(FormSettings.SplitClient(1589));

        /// <summary>
        /// Passes one native pointer and returns the native result unchanged. The parameter
        /// activeReason shadows the const of the same name, so inside every wrapper activeReason
        /// means the first argument.
        /// </summary>
        internal static nint OrderBuilder(nint activeReason)
        {
            // activeUri is not a parameter here, so the bare name reaches the static delegate
            // field.
            return activeUri(activeReason);
        }


        /// <summary>
        /// The six doubles are passed in the m11, m12, m21, m22, tx, ty order this delegate
        /// declares.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AssistantHelper(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        static AssistantHelper previousManager = SaveXmlFile<AssistantHelper>(FormSettings.SplitClient(1622));

        /// <summary>
        /// Several parameter names match static field names, which is why the body reaches the
        /// field through DeviceService. Arguments map positionally, so SortMenuItem(g, 1, 0, 0, 1,
        /// 10, 20) gives m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 10 and ty = 20.
        /// </summary>
        internal static void SortMenuItem(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition)
        {
            // Without the DeviceService prefix, previousManager would bind to the double parameter
            // and the call would not compile.
            DeviceService.previousManager(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }


        /// <summary>
        /// This has the same shape as AssistantHelper and MenuItemTable but is requested with a
        /// different symbol argument. Swapping SortMenuItem, AttachComponent and InsertOutline
        /// still compiles, yet each reaches a different native function.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void NodeCollection(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        static NodeCollection syncObjectCount = SaveXmlFile<NodeCollection>(FormSettings.SplitClient(1679));

        internal static void AttachComponent(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition)
        {
            DeviceService.syncObjectCount(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }


        /// <summary>
        /// This takes only the graphics pointer and returns nothing, so BuildNode has no result or
        /// status to pass back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ViewTree(nint graphics);

        static ViewTree nodeHandle = SaveXmlFile<ViewTree>(FormSettings.SplitClient(1738));

        internal static void BuildNode(nint activeReason)
        {
            // nodeHandle is not a parameter of BuildNode, so the field needs no qualification.
            nodeHandle(activeReason);
        }


        /// <summary>
        /// The doubles go in r, g, b, a order, unlike ActionCollection and ConnectionDesigner
        /// further down, which put a first. For example, ExitTeltanex(g, 1, 0, 0, 0.5) gives r = 1
        /// and a = 0.5, while AddLine with the same numbers gives a = 1 and b = 0.5.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DriveHelper(nint graphics, double r, double g, double b, double a);

        static DriveHelper namesPosition = SaveXmlFile<DriveHelper>(FormSettings.SplitClient(1773));

        internal static void ExitTeltanex(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount)
        {
            DeviceService.namesPosition(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// This returns an int for the given id, and DeleteSymbol passes it back unchanged.
        /// ControlSet below takes the same arguments but returns nothing.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SolutionTree(nint graphics, int id);

        static SolutionTree containerID = SaveXmlFile<SolutionTree>(FormSettings.SplitClient(1804));

        internal static int DeleteSymbol(nint activeReason, int reasonPosition)
        {
            return DeviceService.containerID(activeReason, reasonPosition);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ControlSet(nint graphics, int id);

        static ControlSet pathHandle = SaveXmlFile<ControlSet>(FormSettings.SplitClient(1859));

        internal static void DeployProject(nint activeReason, int reasonPosition)
        {
            DeviceService.pathHandle(activeReason, reasonPosition);
        }


        /// <summary>
        /// blendMode travels as a plain int, and DisconnectOutline passes any value through without
        /// a range check.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void Disk(nint graphics, int blendMode);

        static Disk currentId = SaveXmlFile<Disk>(FormSettings.SplitClient(1920));

        internal static void DisconnectOutline(nint activeReason, int reasonPosition)
        {
            DeviceService.currentId(activeReason, reasonPosition);
        }


        /// <summary>
        /// This is the third delegate with the graphics-plus-six-doubles shape. InsertOutline uses
        /// the same argument mapping as SortMenuItem.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MenuItemTable(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        static MenuItemTable lastData = SaveXmlFile<MenuItemTable>(FormSettings.SplitClient(1965));

        internal static void InsertOutline(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition)
        {
            DeviceService.lastData(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }


        /// <summary>
        /// Each ref double is marshaled as a pointer to the caller's variable, so the native
        /// function can read and overwrite all six values. Results land in the caller's variables
        /// in m11, m12, m21, m22, tx, ty order. The caller must therefore pass assignable
        /// variables, not constants.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ClientEditor(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        static ClientEditor activeNames = SaveXmlFile<ClientEditor>(FormSettings.SplitClient(2004));

        internal static void FindStore(nint activeReason, ref double reasonPosition, ref double activeUri, ref double previousManager, ref double syncObjectCount, ref double nodeHandle, ref double namesPosition)
        {
            DeviceService.activeNames(activeReason, ref reasonPosition, ref activeUri, ref previousManager, ref syncObjectCount, ref nodeHandle, ref namesPosition);
        }


        /// <summary>
        /// This has the same shape as ClientEditor with a different symbol argument. RebuildNode
        /// and FindStore differ only in which native function they reach.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TeltanexCollection(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        static TeltanexCollection lastVersion = SaveXmlFile<TeltanexCollection>(FormSettings.SplitClient(2061));

        internal static void RebuildNode(nint activeReason, ref double reasonPosition, ref double activeUri, ref double previousManager, ref double syncObjectCount, ref double nodeHandle, ref double namesPosition)
        {
            DeviceService.lastVersion(activeReason, ref reasonPosition, ref activeUri, ref previousManager, ref syncObjectCount, ref nodeHandle, ref namesPosition);
        }


        /// <summary>
        /// Three native pointers go in graphics, pen, path order. IncreaseDisk's second argument
        /// lands in pen and its third in path.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void QueueService(nint graphics, nint pen, nint path);

        static QueueService containerCache = SaveXmlFile<QueueService>(FormSettings.SplitClient(2100));

        internal static void IncreaseDisk(nint activeReason, nint reasonPosition, nint activeUri)
        {
            DeviceService.containerCache(activeReason, reasonPosition, activeUri);
        }


        /// <summary>
        /// fillMode and fullCover travel as ints. CopyToolbar passes previousManager as fillMode
        /// and syncObjectCount as fullCover.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DomainService(nint graphics, nint brush, nint path, int fillMode, int fullCover);

        static DomainService colorHandle = SaveXmlFile<DomainService>(FormSettings.SplitClient(2141));

        internal static void CopyToolbar(nint activeReason, nint reasonPosition, nint activeUri, int previousManager, int syncObjectCount)
        {
            DeviceService.colorHandle(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// The double lands in alpha, and nothing here clamps it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void File(nint graphics, nint pattern, double alpha);

        static File containerList = SaveXmlFile<File>(FormSettings.SplitClient(2178));

        internal static void EnableComponent(nint activeReason, nint reasonPosition, double activeUri)
        {
            DeviceService.containerList(activeReason, reasonPosition, activeUri);
        }


        /// <summary>
        /// fillMode and isTextPath are passed as single bytes. The pointers go path before pen, the
        /// reverse of QueueService, so AllocateForm's second argument is the path.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ControlAttribute(nint graphics, nint path, nint pen, byte fillMode, byte isTextPath);

        static ControlAttribute lastNode = SaveXmlFile<ControlAttribute>(FormSettings.SplitClient(2237));

        internal static void AllocateForm(nint activeReason, nint reasonPosition, nint activeUri, byte previousManager, byte syncObjectCount)
        {
            DeviceService.lastNode(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// Four ints go in x1, y1, x2, y2 order. ActivityTable below uses the same order but takes
        /// the ints by ref.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ActionType(nint graphics, int x1, int y1, int x2, int y2);

        static ActionType nextCaption = SaveXmlFile<ActionType>(FormSettings.SplitClient(2280));

        internal static void PublishSymbol(nint activeReason, int reasonPosition, int activeUri, int previousManager, int syncObjectCount)
        {
            DeviceService.nextCaption(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TeltanexScope(nint graphics, nint softMask);

        static TeltanexScope userDataID = SaveXmlFile<TeltanexScope>(FormSettings.SplitClient(2333));

        internal static void RegisterCommand(nint activeReason, nint reasonPosition)
        {
            DeviceService.userDataID(activeReason, reasonPosition);
        }


        /// <summary>
        /// The four ref ints are marshaled as pointers, so UncheckActivator delivers its results
        /// through the caller's variables rather than through a return value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ActivityTable(nint graphics, ref int x1, ref int y1, ref int x2, ref int y2);

        static ActivityTable syncObjectCollection = SaveXmlFile<ActivityTable>(FormSettings.SplitClient(2376));

        internal static void UncheckActivator(nint activeReason, ref int reasonPosition, ref int activeUri, ref int previousManager, ref int syncObjectCount)
        {
            DeviceService.syncObjectCollection(activeReason, ref reasonPosition, ref activeUri, ref previousManager, ref syncObjectCount);
        }


        /// <summary>
        /// After graphics, this takes a second native pointer named surface and an integer x, y
        /// pair.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ConfigSettings(nint graphics, nint surface, int x, int y);

        static ConfigSettings firstId = SaveXmlFile<ConfigSettings>(FormSettings.SplitClient(2423));

        internal static void OpenResource(nint activeReason, nint reasonPosition, int activeUri, int previousManager)
        {
            DeviceService.firstId(activeReason, reasonPosition, activeUri, previousManager);
        }


        /// <summary>
        /// This is the managed-array half of a pair: ProjectStack and StreamEventArgs are requested
        /// with the same symbol argument, one taking the pixels as a byte array and the other as a
        /// raw pointer. For the array form, the marshaller passes the address of the array's data
        /// for the length of the call, and [In] declares it input only. No array length is sent,
        /// and nothing checks it against the rows described. For example, stride 400 and height 50
        /// describe 20,000 bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ProjectStack(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static ProjectStack timerInitialized = SaveXmlFile<ProjectStack>(FormSettings.SplitClient(2466));

        /// <summary>
        /// This is the pointer half of the pair. Because imageData is a raw nint, no copy or pin
        /// happens here. The memory it points to belongs to the caller, who must keep it valid
        /// until the call returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void StreamEventArgs(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static StreamEventArgs namesLength = SaveXmlFile<StreamEventArgs>(FormSettings.SplitClient(2466));

        /// <summary>
        /// FormatForm and RegisterDatabase are the two entry points onto that shared symbol
        /// argument. Choose between them by whether the pixels sit in a managed array or in native
        /// memory. In both, the arguments map in order to graphics, imageData, width, height,
        /// stride and alpha.
        /// </summary>
        internal static void FormatForm(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.timerInitialized(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }

        internal static void RegisterDatabase(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.namesLength(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        /// <summary>
        /// This is another array/pointer pair sharing one symbol argument, as are the pairs down to
        /// DockingPaneLayout. Within each pair the width, height, stride and alpha layout is
        /// identical.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AddinDesigner(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static AddinDesigner previousNames = SaveXmlFile<AddinDesigner>(FormSettings.SplitClient(2511));

        /// <summary>
        /// This uses the same mapping as FormatForm. QuoteNetwork is the array form and ListBuilder
        /// below is the pointer form.
        /// </summary>
        internal static void QuoteNetwork(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.previousNames(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ContextStack(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static ContextStack childOutput = SaveXmlFile<ContextStack>(FormSettings.SplitClient(2511));

        internal static void ListBuilder(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.childOutput(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MethodSet(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static MethodSet captionMap = SaveXmlFile<MethodSet>(FormSettings.SplitClient(2556));

        /// <summary>
        /// SearchResource takes the array and FreeTreeNode the pointer for the next shared symbol
        /// argument. Argument order is unchanged.
        /// </summary>
        internal static void SearchResource(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.captionMap(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DeploymentConverter(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static DeploymentConverter rootUrl = SaveXmlFile<DeploymentConverter>(FormSettings.SplitClient(2556));

        internal static void FreeTreeNode(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.rootUrl(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AddinSite(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static AddinSite previousData = SaveXmlFile<AddinSite>(FormSettings.SplitClient(2603));

        /// <summary>
        /// CleanActivator takes the array and ExtractDatabase the pointer, again over one shared
        /// symbol argument.
        /// </summary>
        internal static void CleanActivator(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.previousData(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AssistantStream(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static AssistantStream rootCancel = SaveXmlFile<AssistantStream>(FormSettings.SplitClient(2603));

        internal static void ExtractDatabase(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.rootCancel(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AssistantSerializer(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static AssistantSerializer currentHandler = SaveXmlFile<AssistantSerializer>(FormSettings.SplitClient(2666));

        /// <summary>
        /// AttachStub takes the array and BatchBuildReference the pointer over their shared symbol
        /// argument.
        /// </summary>
        internal static void AttachStub(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.currentHandler(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void EmulatorQueue(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static EmulatorQueue keywordsDisposed = SaveXmlFile<EmulatorQueue>(FormSettings.SplitClient(2666));

        internal static void BatchBuildReference(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.keywordsDisposed(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PartitionService(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        static PartitionService parentCaption = SaveXmlFile<PartitionService>(FormSettings.SplitClient(2725));

        /// <summary>
        /// DeployOptions takes the array and OpenProject the pointer over their shared symbol
        /// argument.
        /// </summary>
        internal static void DeployOptions(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.parentCaption(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SymbolEditor(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        static SymbolEditor dataInitialized = SaveXmlFile<SymbolEditor>(FormSettings.SplitClient(2725));

        internal static void OpenProject(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, double nodeHandle)
        {
            DeviceService.dataInitialized(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle);
        }


        /// <summary>
        /// This pair inserts a palette array and a bits count between stride and alpha. The palette
        /// is a managed [In] array in both variants, even in DomainTree where the pixels are a raw
        /// pointer. Only the palette's address is passed, and nothing checks its length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PackageCollection(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        static PackageCollection lastLog = SaveXmlFile<PackageCollection>(FormSettings.SplitClient(2772));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DomainTree(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        static DomainTree captionCache = SaveXmlFile<DomainTree>(FormSettings.SplitClient(2772));

        internal static void ChangeAddin(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, [In] byte[] nodeHandle, uint namesPosition, double containerID)
        {
            DeviceService.lastLog(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition, containerID);
        }

        /// <summary>
        /// Mapping: reasonPosition is the pixel pointer, nodeHandle the palette, namesPosition the
        /// bits count and containerID the alpha.
        /// </summary>
        internal static void DeployAssembly(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, [In] byte[] nodeHandle, uint namesPosition, double containerID)
        {
            DeviceService.captionCache(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition, containerID);
        }






        /// <summary>
        /// This is the same as the previous pair without the bits count, so the palette sits
        /// directly before alpha. The native side again receives only the palette's address, with
        /// no length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MemoryInfo(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        static MemoryInfo sessionAvailable = SaveXmlFile<MemoryInfo>(FormSettings.SplitClient(2849));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DockingPaneLayout(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        static DockingPaneLayout optionsDisposed = SaveXmlFile<DockingPaneLayout>(FormSettings.SplitClient(2849));

        internal static void ShowRegistry(nint activeReason, [In] byte[] reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, [In] byte[] nodeHandle, double namesPosition)
        {
            DeviceService.sessionAvailable(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }

        internal static void BuildProcess(nint activeReason, nint reasonPosition, uint activeUri, uint previousManager, int syncObjectCount, [In] byte[] nodeHandle, double namesPosition)
        {
            DeviceService.optionsDisposed(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }



        /// <summary>
        /// The two points go as doubles, the two colors as uint, and extend last as an int.
        /// BuildView maps nodeHandle to startColor, namesPosition to endColor and containerID to
        /// extend.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DriveQueue(nint graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

        static DriveQueue handlerHeader = SaveXmlFile<DriveQueue>(FormSettings.SplitClient(2922));

        internal static void BuildView(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, uint nodeHandle, uint namesPosition, int containerID)
        {
            DeviceService.handlerHeader(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition, containerID);
        }


        /// <summary>
        /// This passes the graphics pointer, a second pointer named surface and an alpha value, in
        /// that order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PageContext(nint graphics, nint surface, double alpha);

        static PageContext containerLength = SaveXmlFile<PageContext>(FormSettings.SplitClient(2979));

        internal static void OpenTextFile(nint activeReason, nint reasonPosition, double activeUri)
        {
            DeviceService.containerLength(activeReason, reasonPosition, activeUri);
        }


        /// <summary>
        /// Returns a native handle built from a ComponentCollection.ViewSerializer value. How that
        /// value crosses the boundary depends on that type's own definition.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint DialogCollection(ComponentCollection.ViewSerializer color);

        static DialogCollection syncObjectHeader = SaveXmlFile<DialogCollection>(FormSettings.SplitClient(3024));

        /// <summary>
        /// The returned nint comes back unchanged, and a zero result is not turned into an
        /// exception here.
        /// </summary>
        internal static nint AddDrive(ComponentCollection.ViewSerializer activeReason)
        {
            return DeviceService.syncObjectHeader(activeReason);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DatabaseCollection(nint brush);

        static DatabaseCollection optionsList = SaveXmlFile<DatabaseCollection>(FormSettings.SplitClient(3051));

        internal static void ViewAddin(nint activeReason)
        {
            DeviceService.optionsList(activeReason);
        }


        /// <summary>
        /// Here a comes first, so AddLine's arguments map to brush, a, r, g and b.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ActionCollection(nint brush, double a, double r, double g, double b);

        static ActionCollection namesID = SaveXmlFile<ActionCollection>(FormSettings.SplitClient(3080));

        internal static void AddLine(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount)
        {
            DeviceService.namesID(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// Two native pointers go in brush, pattern order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DatabaseDictionary(nint brush, nint pattern);

        static DatabaseDictionary valuesSet = SaveXmlFile<DatabaseDictionary>(FormSettings.SplitClient(3111));

        internal static void DisposeDeployment(nint activeReason, nint reasonPosition)
        {
            DeviceService.valuesSet(activeReason, reasonPosition);
        }


        /// <summary>
        /// The two ints go in operatorCount, operandCount order, and NavigatePane returns the
        /// resulting native handle unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint SolutionProvider(int operatorCount, int operandCount);

        static SolutionProvider lockEnabled = SaveXmlFile<SolutionProvider>(FormSettings.SplitClient(3146));

        internal static nint NavigatePane(int activeReason, int reasonPosition)
        {
            return DeviceService.lockEnabled(activeReason, reasonPosition);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SelectionStream(nint path);

        static SelectionStream currentName = SaveXmlFile<SelectionStream>(FormSettings.SplitClient(3171));

        internal static void DisposePane(nint activeReason)
        {
            DeviceService.currentName(activeReason);
        }


        /// <summary>
        /// VectorProvider and OutlineTree below have the identical path, x, y shape but different
        /// symbol arguments. FormatMenuItem and SelectMemory are therefore interchangeable at
        /// compile time and differ only in the native function they reach.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void VectorProvider(nint path, double x, double y);

        static VectorProvider handlerInitialized = SaveXmlFile<VectorProvider>(FormSettings.SplitClient(3198));

        internal static void FormatMenuItem(nint activeReason, double reasonPosition, double activeUri)
        {
            DeviceService.handlerInitialized(activeReason, reasonPosition, activeUri);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void OutlineTree(nint path, double x, double y);

        static OutlineTree currentSyncObject = SaveXmlFile<OutlineTree>(FormSettings.SplitClient(3223));

        internal static void SelectMemory(nint activeReason, double reasonPosition, double activeUri)
        {
            DeviceService.currentSyncObject(activeReason, reasonPosition, activeUri);
        }


        /// <summary>
        /// Three x, y pairs go in order. FreeComponent maps reasonPosition and activeUri to x1 and
        /// y1, previousManager and syncObjectCount to x2 and y2, and nodeHandle and namesPosition
        /// to x3 and y3.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ResourceSerializer(nint path, double x1, double y1, double x2, double y2, double x3, double y3);

        static ResourceSerializer previousLine = SaveXmlFile<ResourceSerializer>(FormSettings.SplitClient(3248));

        internal static void FreeComponent(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition)
        {
            DeviceService.previousLine(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ClientProvider(nint path);

        static ClientProvider versionPosition = SaveXmlFile<ClientProvider>(FormSettings.SplitClient(3275));

        internal static void SearchImage(nint activeReason)
        {
            DeviceService.versionPosition(activeReason);
        }


        /// <summary>
        /// [In, Out] declares both arrays as passed to and back from the native side. Each count
        /// travels separately from its array, and the native side sees only the addresses. Nothing
        /// here checks the counts against the arrays' lengths.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void BitmapInfo(nint path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount);

        static BitmapInfo previousVariable = SaveXmlFile<BitmapInfo>(FormSettings.SplitClient(3312));

        internal static void InsertServer(nint activeReason, [In] [Out] byte[] reasonPosition, int activeUri, [In] [Out] double[] previousManager, int syncObjectCount)
        {
            DeviceService.previousVariable(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// The fourteen arguments go in the declared order: patternBitmap, xStep and yStep, the
        /// four bbox values, the six matrix values, then argbFill. OpenOutline passes them straight
        /// through, so two swapped doubles still compile. The native handle is returned unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint StreamConverter(nint patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

        static StreamConverter queryID = SaveXmlFile<StreamConverter>(FormSettings.SplitClient(3339));

        internal static nint OpenOutline(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition, double containerID, double pathHandle, double currentId, double lastData, double activeNames, double lastVersion, int containerCache)
        {
            return DeviceService.queryID(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition, containerID, pathHandle, currentId, lastData, activeNames, lastVersion, containerCache);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ComponentStream(nint pattern);

        static ComponentStream childWrapper = SaveXmlFile<ComponentStream>(FormSettings.SplitClient(3370));

        internal static void ToggleDrive(nint activeReason)
        {
            DeviceService.childWrapper(activeReason);
        }


        /// <summary>
        /// This takes the same ViewSerializer value as DialogCollection plus a width double.
        /// UnregisterActivity returns the native handle unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint DirectoryList(ComponentCollection.ViewSerializer color, double width);

        static DirectoryList versionHandle = SaveXmlFile<DirectoryList>(FormSettings.SplitClient(3403));

        internal static nint UnregisterActivity(ComponentCollection.ViewSerializer activeReason, double reasonPosition)
        {
            return DeviceService.versionHandle(activeReason, reasonPosition);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void NetworkStack(nint pen);

        static NetworkStack lastPropStore = SaveXmlFile<NetworkStack>(FormSettings.SplitClient(3426));

        internal static void DisposeForm(nint activeReason)
        {
            DeviceService.lastPropStore(activeReason);
        }


        /// <summary>
        /// The doubles follow pen in a, r, g, b order, the same order as ActionCollection.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ConnectionDesigner(nint pen, double a, double r, double g, double b);

        static ConnectionDesigner generatorCollection = SaveXmlFile<ConnectionDesigner>(FormSettings.SplitClient(3451));

        internal static void RemoveReference(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount)
        {
            DeviceService.generatorCollection(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// Mapping: containerID is the dash array, pathHandle its count, currentId the lineCap,
        /// lastData the lineJoin and activeNames the miterLimit. With no direction attribute, the
        /// array takes the default in direction, and its length is not sent. For a pattern of {4,
        /// 2}, the array goes together with a count of 2.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DeploymentSerializer(nint pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

        static DeploymentSerializer dataPosition = SaveXmlFile<DeploymentSerializer>(FormSettings.SplitClient(3478));

        internal static void ProcessDeployment(nint activeReason, double reasonPosition, double activeUri, double previousManager, double syncObjectCount, double nodeHandle, double namesPosition, double[] containerID, int pathHandle, int currentId, int lastData, double activeNames)
        {
            DeviceService.dataPosition(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount, nodeHandle, namesPosition, containerID, pathHandle, currentId, lastData, activeNames);
        }


        /// <summary>
        /// Two native pointers go in pen, pattern order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ActivityInvoker(nint pen, nint pattern);

        static ActivityInvoker activeLine = SaveXmlFile<ActivityInvoker>(FormSettings.SplitClient(3515));

        internal static void Resolve(nint activeReason, nint reasonPosition)
        {
            DeviceService.activeLine(activeReason, reasonPosition);
        }


        /// <summary>
        /// This takes four ints and returns a handle. ActivatorLayout has the same shape with a
        /// different symbol argument, so DeployDirectory and OrderTemplate differ only in the
        /// native function they reach.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint MenuInvoker(int x1, int y1, int x2, int y2);

        static MenuInvoker rootData = SaveXmlFile<MenuInvoker>(FormSettings.SplitClient(3546));

        internal static nint DeployDirectory(int activeReason, int reasonPosition, int activeUri, int previousManager)
        {
            return DeviceService.rootData(activeReason, reasonPosition, activeUri, previousManager);
        }


        /// <summary>
        /// This takes a surface pointer plus four ints and returns a handle. IconStream matches it
        /// with a different symbol argument, pairing QuoteTeltanex with Increase in the same way.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint QueueDesigner(nint surface, int x1, int y1, int x2, int y2);

        static QueueDesigner propStoreToken = SaveXmlFile<QueueDesigner>(FormSettings.SplitClient(3585));

        internal static nint QuoteTeltanex(nint activeReason, int reasonPosition, int activeUri, int previousManager, int syncObjectCount)
        {
            return DeviceService.propStoreToken(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint ActivatorLayout(int x1, int y1, int x2, int y2);

        static ActivatorLayout rootContainer = SaveXmlFile<ActivatorLayout>(FormSettings.SplitClient(3646));

        internal static nint OrderTemplate(int activeReason, int reasonPosition, int activeUri, int previousManager)
        {
            return DeviceService.rootContainer(activeReason, reasonPosition, activeUri, previousManager);
        }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate nint IconStream(nint surface, int x1, int y1, int x2, int y2);

        static IconStream previousReason = SaveXmlFile<IconStream>(FormSettings.SplitClient(3685));

        internal static nint Increase(nint activeReason, int reasonPosition, int activeUri, int previousManager, int syncObjectCount)
        {
            return DeviceService.previousReason(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// This takes only the surface pointer and returns nothing.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void NodeDesigner(nint surface);

        static NodeDesigner keywordsCollection = SaveXmlFile<NodeDesigner>(FormSettings.SplitClient(3738));

        internal static void EnableView(nint activeReason)
        {
            DeviceService.keywordsCollection(activeReason);
        }


        /// <summary>
        /// It has the same inputs as QueueDesigner and IconStream but returns no handle, so
        /// BatchBuildStub reports nothing back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PartitionToken(nint surface, int x1, int y1, int x2, int y2);

        static PartitionToken lineLength = SaveXmlFile<PartitionToken>(FormSettings.SplitClient(3771));

        internal static void BatchBuildStub(nint activeReason, int reasonPosition, int activeUri, int previousManager, int syncObjectCount)
        {
            DeviceService.lineLength(activeReason, reasonPosition, activeUri, previousManager, syncObjectCount);
        }


        /// <summary>
        /// dest is marked [In, Out] and is sent with no length, so the native side sees only an
        /// address. Nothing here checks that the array is large enough for the surface.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void FileConverter(nint surface, [In] [Out] byte[] dest);

        static FileConverter timerID = SaveXmlFile<FileConverter>(FormSettings.SplitClient(3808));

        internal static void CopySelection(nint activeReason, [In] [Out] byte[] reasonPosition)
        {
            DeviceService.timerID(activeReason, reasonPosition);
        }


        /// <summary>
        /// This differs from FileConverter only in marking dest as [In]. BatchBuildStore declares
        /// the buffer as input to the native side rather than as a place for results.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void FunctionScope(nint surface, [In] byte[] dest);

        static FunctionScope userDataHandle = SaveXmlFile<FunctionScope>(FormSettings.SplitClient(3845));

        internal static void BatchBuildStore(nint activeReason, [In] byte[] reasonPosition)
        {
            DeviceService.userDataHandle(activeReason, reasonPosition);
        }
    }
}
