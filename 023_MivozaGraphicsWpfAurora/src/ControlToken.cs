/*
 * Binds a set of native drawing functions to typed managed delegates and exposes each one through
 * an internal static wrapper. On first use of the class, the static constructor gets one shared
 * IntPtr from LineFactory. For every field, it then asks DialogLoader.TestPartition for an
 * entry-point name and has LineFactory.ConnectOptions turn that name and the shared IntPtr into a
 * cdecl delegate declared in the nested OptionsQueue class. Each internal method hands its
 * arguments, in the same order, to one of those delegates and returns the result, with no checks
 * or conversion in between. All bindings are made together, so if any lookup throws, the type
 * initializer fails and every later access to the class fails with it.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds no instance state: every member is static, and callers use the class only through its
    /// internal wrappers.
    /// </summary>
    internal class ControlToken
    {
        private const string urlList = "Mivoza.Graphics.Aurora";
        /// <summary>
        /// Shared native IntPtr used for every lookup. Lazy defers the LineFactory call until
        /// SelectPane first reads Value, and with Lazy's default thread-safety mode the factory
        /// runs at most once.
        /// </summary>
        private static readonly Lazy<IntPtr> colorHeader;
        /// <summary>
        /// One delegate per native entry point, all assigned by the static constructor. They are
        /// declared nullable, but nothing in the class assigns null after construction.
        /// </summary>
        private static OptionsQueue.DomainToken? propStoreAvailable;
        private static OptionsQueue.BuilderDesigner? nodeCount;
        private static OptionsQueue.DeviceSerializer? activeVersion;
        private static OptionsQueue.ClientLoader? keywordsCache;
        private static OptionsQueue.PluginTree? keywordsPosition;
        private static OptionsQueue.BookmarkSite? currentWrapper;
        private static OptionsQueue.ImageManager? lastId;
        private static OptionsQueue.NodeEventArgs? lastPath;
        private static OptionsQueue.DomainSerializer? firstData;
        private static OptionsQueue.BuilderSite? filterCollection;
        private static OptionsQueue.OutlineManager? messageInstance;
        private static OptionsQueue.RegistrySite? currentCategory;
        private static OptionsQueue.CommandEditor? variableCount;
        private static OptionsQueue.FileStream? optionsInitialized;
        private static OptionsQueue.ViewInvoker? outputAvailable;
        private static OptionsQueue.DeviceService? optionsToken;
        private static OptionsQueue.EmulatorFactory? captionCount;
        private static OptionsQueue.TeltanexList? activeNode;
        private static OptionsQueue.PaneType? captionHandle;
        private static OptionsQueue.DiskQueue? uriInstance;
        private static OptionsQueue.DatabaseStack? dataAvailable;
        private static OptionsQueue.NetworkSerializer? namesToken;
        private static OptionsQueue.TemplateTree? valuesCache;
        private static OptionsQueue.SelectionStream? propStoreCache;
        private static OptionsQueue.ServerOptions? firstUrl;
        private static OptionsQueue.StoreOptions? wrapperList;
        private static OptionsQueue.QueueTree? syncObjectHandle;
        private static OptionsQueue.XmlFileContext? childQuery;
        private static OptionsQueue.ImageList? parentReason;
        private static OptionsQueue.RegistryType? timerEnabled;
        private static OptionsQueue.EmulatorStack? valuesEnabled;
        private static OptionsQueue.FunctionTable? syncObject;
        private static OptionsQueue.ComponentManager? uriHandle;
        private static OptionsQueue.IconInfo? optionsCollection;
        private static OptionsQueue.ActionQueue? namesCollection;
        private static OptionsQueue.ConditionStream? nextWindow;
        private static OptionsQueue.StubEditor? cancelInitialized;
        private static OptionsQueue.PaneStack? rootOptions;
        private static OptionsQueue.VectorOptions? currentCancel;
        private static OptionsQueue.ImageLayout? outputCount;
        private static OptionsQueue.ActionHelper? managerCollection;
        private static OptionsQueue.FormResolver? optionsHandle;
        private static OptionsQueue.ReferenceTable? timerToken;
        private static OptionsQueue.NodeList? namesHeader;
        private static OptionsQueue.ActivityCollection? colorSet;
        private static OptionsQueue.ServerType? nameLength;
        private static OptionsQueue.ConditionList? keywordsCollection;
        private static OptionsQueue.CommandLoader? versionAvailable;
        private static OptionsQueue.Resource? activePath;
        private static OptionsQueue.TreeNodeContext? fontList;
        private static OptionsQueue.AssistantToken? variableToken;
        private static OptionsQueue.WindowInfo? currentId;
        private static OptionsQueue.DirectoryManager? generatorSet;
        private static OptionsQueue.TreeNodeSet? lineMap;
        private static OptionsQueue.RegistryLayout? propStoreSet;
        private static OptionsQueue.WindowEventArgs? namesEnabled;
        private static OptionsQueue.TeltanexOptions? propStoreID;
        private static OptionsQueue.FormLayout? firstSession;
        private static OptionsQueue.StreamHelper? filterInstance;
        private static OptionsQueue.MemoryType? urlCount;
        private static OptionsQueue.StreamCollection? parentCategory;
        private static OptionsQueue.SolutionSet? urlSet;
        private static OptionsQueue.OutlineEditor? currentUri;

        /// <summary>
        /// Runs once, before the first access to any static member. colorHeader must be assigned
        /// before the first SelectPane call, because SelectPane reads colorHeader.Value; moving
        /// that assignment lower would make the first lookup throw NullReferenceException inside
        /// the type initializer.
        /// </summary>
        static ControlToken()
        {
            // Key 3882 goes to DialogLoader.TestPartition, and its result goes to
            // LineFactory.TestPartition with ControlToken as the type argument. Both calls sit
            // inside the lambda, so neither runs until Value is first read.
            colorHeader = new Lazy<IntPtr>(() => LineFactory.TestPartition<ControlToken>(DialogLoader.TestPartition(3882)));
            // Each following assignment pairs a delegate type with the name TestPartition returns
            // for a key. The delegate type fixes the native signature, so key and type must stay
            // matched when these assignments are edited or reordered.
            propStoreAvailable = SelectPane<OptionsQueue.DomainToken>(DialogLoader.TestPartition(1589));
            nodeCount = SelectPane<OptionsQueue.BuilderDesigner>(DialogLoader.TestPartition(1622));
            activeVersion = SelectPane<OptionsQueue.DeviceSerializer>(DialogLoader.TestPartition(1679));
            keywordsCache = SelectPane<OptionsQueue.ClientLoader>(DialogLoader.TestPartition(1738));
            keywordsPosition = SelectPane<OptionsQueue.PluginTree>(DialogLoader.TestPartition(1773));
            currentWrapper = SelectPane<OptionsQueue.BookmarkSite>(DialogLoader.TestPartition(1804));
            lastId = SelectPane<OptionsQueue.ImageManager>(DialogLoader.TestPartition(1859));
            lastPath = SelectPane<OptionsQueue.NodeEventArgs>(DialogLoader.TestPartition(1920));
            firstData = SelectPane<OptionsQueue.DomainSerializer>(DialogLoader.TestPartition(1965));
            filterCollection = SelectPane<OptionsQueue.BuilderSite>(DialogLoader.TestPartition(2004));
            messageInstance = SelectPane<OptionsQueue.OutlineManager>(DialogLoader.TestPartition(2061));
            currentCategory = SelectPane<OptionsQueue.RegistrySite>(DialogLoader.TestPartition(2100));
            variableCount = SelectPane<OptionsQueue.CommandEditor>(DialogLoader.TestPartition(2141));
            optionsInitialized = SelectPane<OptionsQueue.FileStream>(DialogLoader.TestPartition(2178));
            outputAvailable = SelectPane<OptionsQueue.ViewInvoker>(DialogLoader.TestPartition(2237));
            optionsToken = SelectPane<OptionsQueue.DeviceService>(DialogLoader.TestPartition(2280));
            captionCount = SelectPane<OptionsQueue.EmulatorFactory>(DialogLoader.TestPartition(2333));
            activeNode = SelectPane<OptionsQueue.TeltanexList>(DialogLoader.TestPartition(2376));
            captionHandle = SelectPane<OptionsQueue.PaneType>(DialogLoader.TestPartition(2423));
            // Key 2466 is also used for dataAvailable in the next assignment, so both delegates
            // look up the name for the same key. DiskQueue takes the pixels as a managed byte[]
            // and DatabaseStack as an IntPtr, letting callers pass either an array or a raw
            // pointer.
            uriInstance = SelectPane<OptionsQueue.DiskQueue>(DialogLoader.TestPartition(2466));
            dataAvailable = SelectPane<OptionsQueue.DatabaseStack>(DialogLoader.TestPartition(2466));
            // Keys 2511, 2556, 2603, 2666, 2725, 2772 and 2849 are also each used twice in a row,
            // again splitting one key into a byte[] binding and an IntPtr binding.
            namesToken = SelectPane<OptionsQueue.NetworkSerializer>(DialogLoader.TestPartition(2511));
            valuesCache = SelectPane<OptionsQueue.TemplateTree>(DialogLoader.TestPartition(2511));
            propStoreCache = SelectPane<OptionsQueue.SelectionStream>(DialogLoader.TestPartition(2556));
            firstUrl = SelectPane<OptionsQueue.ServerOptions>(DialogLoader.TestPartition(2556));
            wrapperList = SelectPane<OptionsQueue.StoreOptions>(DialogLoader.TestPartition(2603));
            syncObjectHandle = SelectPane<OptionsQueue.QueueTree>(DialogLoader.TestPartition(2603));
            childQuery = SelectPane<OptionsQueue.XmlFileContext>(DialogLoader.TestPartition(2666));
            parentReason = SelectPane<OptionsQueue.ImageList>(DialogLoader.TestPartition(2666));
            timerEnabled = SelectPane<OptionsQueue.RegistryType>(DialogLoader.TestPartition(2725));
            valuesEnabled = SelectPane<OptionsQueue.EmulatorStack>(DialogLoader.TestPartition(2725));
            // From key 2772 on, the pairs also carry a palette array, and for 2772 a bits count as
            // well. In both members of a pair the palette stays a byte[]; only imageData changes
            // type.
            syncObject = SelectPane<OptionsQueue.FunctionTable>(DialogLoader.TestPartition(2772));
            uriHandle = SelectPane<OptionsQueue.ComponentManager>(DialogLoader.TestPartition(2772));
            optionsCollection = SelectPane<OptionsQueue.IconInfo>(DialogLoader.TestPartition(2849));
            namesCollection = SelectPane<OptionsQueue.ActionQueue>(DialogLoader.TestPartition(2849));
            nextWindow = SelectPane<OptionsQueue.ConditionStream>(DialogLoader.TestPartition(2922));
            cancelInitialized = SelectPane<OptionsQueue.StubEditor>(DialogLoader.TestPartition(2979));
            rootOptions = SelectPane<OptionsQueue.PaneStack>(DialogLoader.TestPartition(3024));
            currentCancel = SelectPane<OptionsQueue.VectorOptions>(DialogLoader.TestPartition(3051));
            outputCount = SelectPane<OptionsQueue.ImageLayout>(DialogLoader.TestPartition(3080));
            managerCollection = SelectPane<OptionsQueue.ActionHelper>(DialogLoader.TestPartition(3111));
            optionsHandle = SelectPane<OptionsQueue.FormResolver>(DialogLoader.TestPartition(3146));
            timerToken = SelectPane<OptionsQueue.ReferenceTable>(DialogLoader.TestPartition(3171));
            namesHeader = SelectPane<OptionsQueue.NodeList>(DialogLoader.TestPartition(3198));
            colorSet = SelectPane<OptionsQueue.ActivityCollection>(DialogLoader.TestPartition(3223));
            nameLength = SelectPane<OptionsQueue.ServerType>(DialogLoader.TestPartition(3248));
            keywordsCollection = SelectPane<OptionsQueue.ConditionList>(DialogLoader.TestPartition(3275));
            versionAvailable = SelectPane<OptionsQueue.CommandLoader>(DialogLoader.TestPartition(3312));
            activePath = SelectPane<OptionsQueue.Resource>(DialogLoader.TestPartition(3339));
            fontList = SelectPane<OptionsQueue.TreeNodeContext>(DialogLoader.TestPartition(3370));
            variableToken = SelectPane<OptionsQueue.AssistantToken>(DialogLoader.TestPartition(3403));
            currentId = SelectPane<OptionsQueue.WindowInfo>(DialogLoader.TestPartition(3426));
            generatorSet = SelectPane<OptionsQueue.DirectoryManager>(DialogLoader.TestPartition(3451));
            lineMap = SelectPane<OptionsQueue.TreeNodeSet>(DialogLoader.TestPartition(3478));
            propStoreSet = SelectPane<OptionsQueue.RegistryLayout>(DialogLoader.TestPartition(3515));
            namesEnabled = SelectPane<OptionsQueue.WindowEventArgs>(DialogLoader.TestPartition(3546));
            propStoreID = SelectPane<OptionsQueue.TeltanexOptions>(DialogLoader.TestPartition(3585));
            firstSession = SelectPane<OptionsQueue.FormLayout>(DialogLoader.TestPartition(3646));
            filterInstance = SelectPane<OptionsQueue.StreamHelper>(DialogLoader.TestPartition(3685));
            urlCount = SelectPane<OptionsQueue.MemoryType>(DialogLoader.TestPartition(3738));
            parentCategory = SelectPane<OptionsQueue.StreamCollection>(DialogLoader.TestPartition(3771));
            urlSet = SelectPane<OptionsQueue.SolutionSet>(DialogLoader.TestPartition(3808));
            currentUri = SelectPane<OptionsQueue.OutlineEditor>(DialogLoader.TestPartition(3845));
        }

        /// <summary>
        /// Turns an entry-point name into a delegate of type TDelegate using the shared IntPtr, and
        /// reading colorHeader.Value here forces the lazy lookup on the first call. The ! only
        /// silences the nullable warning for the string? that TestPartition returns; a null name
        /// still reaches ConnectOptions unchanged.
        /// </summary>
        private static TDelegate SelectPane<TDelegate>(string? entryPoint) where TDelegate : Delegate
        {
            return LineFactory.ConnectOptions<TDelegate>(colorHeader.Value, entryPoint!);
        }

        /// <summary>
        /// Returns whatever IntPtr the native function gives for the single handle, which
        /// DomainToken names surface. No null or zero check is made on the argument or on the
        /// result.
        /// </summary>
        internal static IntPtr DeployDomain(IntPtr urlList)
        {
            return propStoreAvailable!(urlList);
        }

        /// <summary>
        /// The parameters hide the static fields of the same names, so the delegate field is
        /// reached as ControlToken.nodeCount; unqualified, nodeCount would be the double argument.
        /// The six doubles arrive, in order, as m11, m12, m21, m22, tx and ty of BuilderDesigner.
        /// </summary>
        internal static void RebuildLine(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition)
        {
            ControlToken.nodeCount!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// Has the same shape as RebuildLine but is bound to DeviceSerializer under another key.
        /// Here activeVersion is the hidden name, so again the class prefix selects the delegate
        /// field rather than the double argument.
        /// </summary>
        internal static void OpenXmlFile(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition)
        {
            ControlToken.activeVersion!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// Passes only the handle, which ClientLoader names graphics. The delegate returns nothing,
        /// so this wrapper cannot report a native failure.
        /// </summary>
        internal static void ResolveDomain(IntPtr urlList)
        {
            keywordsCache!(urlList);
        }

        /// <summary>
        /// The four doubles reach PluginTree as r, g, b, a in that order, whereas SaveCommand and
        /// InsertOutline send a, r, g, b. With the values 0.2, 0.4, 0.6, 0.8, this method sends r =
        /// 0.2, while SaveCommand sends a = 0.2, so callers must follow each wrapper's own order.
        /// </summary>
        internal static void ShowPath(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion)
        {
            keywordsPosition!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// This is the only wrapper that returns an int, and the value comes straight back from
        /// BookmarkSite, which takes the graphics handle and an id.
        /// </summary>
        internal static int SortDevice(IntPtr urlList, int colorHeader)
        {
            return currentWrapper!(urlList, colorHeader);
        }

        /// <summary>
        /// ImageManager takes the same graphics and id pair as the delegate behind SortDevice, but
        /// returns nothing.
        /// </summary>
        internal static void ResolveLine(IntPtr urlList, int colorHeader)
        {
            lastId!(urlList, colorHeader);
        }

        /// <summary>
        /// The int reaches NodeEventArgs as blendMode, and no range check is made before the call.
        /// </summary>
        internal static void BuildActivity(IntPtr urlList, int colorHeader)
        {
            lastPath!(urlList, colorHeader);
        }

        /// <summary>
        /// This is the third six-double binding after RebuildLine and OpenXmlFile. DomainSerializer
        /// has the identical m11 to ty signature, so only the key chosen in the static constructor
        /// tells these three apart.
        /// </summary>
        internal static void SaveResource(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition)
        {
            firstData!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// All six doubles are passed by ref, so the native side can overwrite them and the caller
        /// sees the new values in its own variables afterwards. As C# requires for ref, each
        /// argument must be definitely assigned before the call.
        /// </summary>
        internal static void OrderTextFile(IntPtr urlList, ref double colorHeader, ref double propStoreAvailable, ref double nodeCount, ref double activeVersion, ref double keywordsCache, ref double keywordsPosition)
        {
            filterCollection!(urlList, ref colorHeader, ref propStoreAvailable, ref nodeCount, ref activeVersion, ref keywordsCache, ref keywordsPosition);
        }

        /// <summary>
        /// Same ref signature as OrderTextFile, bound through OutlineManager under another key, so
        /// the caller's six variables can again be changed by the call.
        /// </summary>
        internal static void ClearTemplate(IntPtr urlList, ref double colorHeader, ref double propStoreAvailable, ref double nodeCount, ref double activeVersion, ref double keywordsCache, ref double keywordsPosition)
        {
            messageInstance!(urlList, ref colorHeader, ref propStoreAvailable, ref nodeCount, ref activeVersion, ref keywordsCache, ref keywordsPosition);
        }

        /// <summary>
        /// Forwards three handles, in the order RegistrySite names them: graphics, pen, path.
        /// </summary>
        internal static void ChangeMenuItem(IntPtr urlList, IntPtr colorHeader, IntPtr propStoreAvailable)
        {
            currentCategory!(urlList, colorHeader, propStoreAvailable);
        }

        /// <summary>
        /// The handles go to CommandEditor as graphics, brush and path, and the two ints as
        /// fillMode and fullCover.
        /// </summary>
        internal static void FormatTemplate(IntPtr urlList, IntPtr colorHeader, IntPtr propStoreAvailable, int nodeCount, int activeVersion)
        {
            variableCount!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// OptionsQueue.FileStream here is the nested delegate, not System.IO.FileStream; the
        /// OptionsQueue prefix keeps the two apart. Its arguments are the graphics handle, a
        /// pattern handle and a double named alpha.
        /// </summary>
        internal static void OrderPackage(IntPtr urlList, IntPtr colorHeader, double propStoreAvailable)
        {
            optionsInitialized!(urlList, colorHeader, propStoreAvailable);
        }

        /// <summary>
        /// Takes fillMode and isTextPath as byte to match ViewInvoker, unlike FormatTemplate, whose
        /// fillMode is an int. Callers narrow their values before calling.
        /// </summary>
        internal static void PrintOptions(IntPtr urlList, IntPtr colorHeader, IntPtr propStoreAvailable, byte nodeCount, byte activeVersion)
        {
            outputAvailable!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// Four ints go to DeviceService as x1, y1, x2, y2, and the corners are not reordered or
        /// checked.
        /// </summary>
        internal static void DetachFile(IntPtr urlList, int colorHeader, int propStoreAvailable, int nodeCount, int activeVersion)
        {
            optionsToken!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// Passes the graphics handle and a second handle that EmulatorFactory names softMask.
        /// </summary>
        internal static void DisposeXmlFile(IntPtr urlList, IntPtr colorHeader)
        {
            captionCount!(urlList, colorHeader);
        }

        /// <summary>
        /// The ref ints let the native side write four values back, which the caller then reads
        /// from its own variables as x1, y1, x2 and y2.
        /// </summary>
        internal static void GenerateQueue(IntPtr urlList, ref int colorHeader, ref int propStoreAvailable, ref int nodeCount, ref int activeVersion)
        {
            activeNode!(urlList, ref colorHeader, ref propStoreAvailable, ref nodeCount, ref activeVersion);
        }

        /// <summary>
        /// Forwards a graphics handle, a surface handle and the integer x and y that PaneType
        /// declares.
        /// </summary>
        internal static void CopyCommand(IntPtr urlList, IntPtr colorHeader, int propStoreAvailable, int nodeCount)
        {
            captionHandle!(urlList, colorHeader, propStoreAvailable, nodeCount);
        }

        /// <summary>
        /// The byte[] member of the key 2466 pair: the array is passed as an [In] managed array,
        /// while SearchAction expects a pointer the caller already holds. Nothing compares the
        /// array length with stride and height; with stride 400 and height 50, a buffer shorter
        /// than 20,000 bytes is not caught here.
        /// </summary>
        internal static void DetachWindow(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            uriInstance!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2466 pair. No pinning or allocation happens here, so the
        /// memory behind colorHeader is entirely the caller's to keep valid for the duration of the
        /// call.
        /// </summary>
        internal static void SearchAction(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            dataAvailable!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The byte[] member of the key 2511 pair, with the same unchecked relation between array
        /// length, stride and height as DetachWindow.
        /// </summary>
        internal static void EditTeltanex(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            namesToken!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2511 pair, forwarding width, height, stride and alpha
        /// unchanged to TemplateTree.
        /// </summary>
        internal static void UncheckBuilder(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            valuesCache!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The byte[] member of the key 2556 pair, bound through SelectionStream.
        /// </summary>
        internal static void AttachCommand(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            propStoreCache!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2556 pair, bound through ServerOptions.
        /// </summary>
        internal static void DetachClient(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            firstUrl!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The byte[] member of the key 2603 pair, bound through StoreOptions.
        /// </summary>
        internal static void NavigateAction(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            wrapperList!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2603 pair, bound through QueueTree.
        /// </summary>
        internal static void FreeControl(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            syncObjectHandle!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The byte[] member of the key 2666 pair, bound through XmlFileContext.
        /// </summary>
        internal static void PublishPane(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            childQuery!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2666 pair, bound through ImageList.
        /// </summary>
        internal static void HideDatabase(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            parentReason!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The byte[] member of the key 2725 pair, bound through RegistryType.
        /// </summary>
        internal static void HideCommand(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            timerEnabled!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// The IntPtr member of the key 2725 pair, bound through EmulatorStack.
        /// </summary>
        internal static void GenerateRegistry(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, double keywordsCache)
        {
            valuesEnabled!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache);
        }

        /// <summary>
        /// Adds a palette array and a bits count between the pixel data and alpha. Both arrays are
        /// passed as [In], and neither length is checked against width, height, stride or bits.
        /// </summary>
        internal static void DeleteDirectory(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, [In] byte[] keywordsCache, uint keywordsPosition, double currentWrapper)
        {
            syncObject!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition, currentWrapper);
        }

        /// <summary>
        /// The IntPtr member of the key 2772 pair; the palette stays a managed byte[] even though
        /// the pixels arrive as a pointer.
        /// </summary>
        internal static void Unregister(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, [In] byte[] keywordsCache, uint keywordsPosition, double currentWrapper)
        {
            uriHandle!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition, currentWrapper);
        }

        /// <summary>
        /// The byte[] member of the key 2849 pair, which carries a palette but, unlike key 2772, no
        /// bits count.
        /// </summary>
        internal static void ClosePane(IntPtr urlList, [In] byte[] colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, [In] byte[] keywordsCache, double keywordsPosition)
        {
            optionsCollection!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// The IntPtr member of the key 2849 pair, bound through ActionQueue with the palette still
        /// passed as an array.
        /// </summary>
        internal static void AllocateForm(IntPtr urlList, IntPtr colorHeader, uint propStoreAvailable, uint nodeCount, int activeVersion, [In] byte[] keywordsCache, double keywordsPosition)
        {
            namesCollection!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// ConditionStream reads the four doubles as x1, y1, x2, y2, the two uints as startColor
        /// and endColor, and the final int as extend.
        /// </summary>
        internal static void EnableContext(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, uint keywordsCache, uint keywordsPosition, int currentWrapper)
        {
            nextWindow!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition, currentWrapper);
        }

        /// <summary>
        /// Forwards graphics, surface and alpha in StubEditor's order.
        /// </summary>
        internal static void ReplaceClient(IntPtr urlList, IntPtr colorHeader, double propStoreAvailable)
        {
            cancelInitialized!(urlList, colorHeader, propStoreAvailable);
        }

        /// <summary>
        /// Along with ReplaceMenuItem, this is one of only two wrappers that take a
        /// DirectoryQueue.EmulatorOptions value instead of a handle. PaneStack names it color and
        /// returns an IntPtr, which comes back unchecked.
        /// </summary>
        internal static IntPtr BuildImage(DirectoryQueue.EmulatorOptions urlList)
        {
            return rootOptions!(urlList);
        }

        /// <summary>
        /// VectorOptions takes a single brush handle and returns nothing.
        /// </summary>
        internal static void ShowComponent(IntPtr urlList)
        {
            currentCancel!(urlList);
        }

        /// <summary>
        /// Uses the a, r, g, b order that ImageLayout declares, with the brush handle first;
        /// ShowPath uses the opposite order, r, g, b, a.
        /// </summary>
        internal static void SaveCommand(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion)
        {
            outputCount!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// Forwards a brush handle and a pattern handle to ActionHelper.
        /// </summary>
        internal static void ShowTemplate(IntPtr urlList, IntPtr colorHeader)
        {
            managerCollection!(urlList, colorHeader);
        }

        /// <summary>
        /// Takes no handle: the two ints go to FormResolver as operatorCount and operandCount, and
        /// the returned IntPtr is passed back untouched.
        /// </summary>
        internal static IntPtr ListCondition(int urlList, int colorHeader)
        {
            return optionsHandle!(urlList, colorHeader);
        }

        /// <summary>
        /// ReferenceTable takes one path handle.
        /// </summary>
        internal static void NavigateRegistry(IntPtr urlList)
        {
            timerToken!(urlList);
        }

        /// <summary>
        /// Forwards a path handle and an x, y pair to NodeList.
        /// </summary>
        internal static void ReplaceDomain(IntPtr urlList, double colorHeader, double propStoreAvailable)
        {
            namesHeader!(urlList, colorHeader, propStoreAvailable);
        }

        /// <summary>
        /// ActivityCollection has the same path, x, y signature as NodeList behind ReplaceDomain,
        /// so only its key sets the two apart.
        /// </summary>
        internal static void AddReference(IntPtr urlList, double colorHeader, double propStoreAvailable)
        {
            colorSet!(urlList, colorHeader, propStoreAvailable);
        }

        /// <summary>
        /// ServerType receives the path and six doubles as x1, y1, x2, y2, x3, y3, three coordinate
        /// pairs in sequence.
        /// </summary>
        internal static void UncheckMethod(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition)
        {
            nameLength!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition);
        }

        /// <summary>
        /// ConditionList takes one path handle.
        /// </summary>
        internal static void RebuildControl(IntPtr urlList)
        {
            keywordsCollection!(urlList);
        }

        /// <summary>
        /// Both arrays are [In, Out] and are paired with separate counts. Nothing ties
        /// propStoreAvailable to colorHeader.Length or activeVersion to nodeCount.Length, so with
        /// three operators and six operands the caller must pass 3 and 6 itself.
        /// </summary>
        internal static void ConnectOutline(IntPtr urlList, [In, Out] byte[] colorHeader, int propStoreAvailable, [In, Out] double[] nodeCount, int activeVersion)
        {
            versionAvailable!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// The fourteen arguments map by position onto Resource: patternBitmap, xStep, yStep, the
        /// four bbox values, the six matrix values, and argbFill last as an int.
        /// </summary>
        internal static IntPtr FormatDrive(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition, double currentWrapper, double lastId, double lastPath, double firstData, double filterCollection, double messageInstance, int currentCategory)
        {
            return activePath!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition, currentWrapper, lastId, lastPath, firstData, filterCollection, messageInstance, currentCategory);
        }

        /// <summary>
        /// TreeNodeContext takes one pattern handle.
        /// </summary>
        internal static void DetachStream(IntPtr urlList)
        {
            fontList!(urlList);
        }

        /// <summary>
        /// Uses the same color struct as BuildImage, plus a width double, and returns
        /// AssistantToken's IntPtr unchanged.
        /// </summary>
        internal static IntPtr ReplaceMenuItem(DirectoryQueue.EmulatorOptions urlList, double colorHeader)
        {
            return variableToken!(urlList, colorHeader);
        }

        /// <summary>
        /// WindowInfo takes one pen handle.
        /// </summary>
        internal static void FindAssembly(IntPtr urlList)
        {
            currentId!(urlList);
        }

        /// <summary>
        /// DirectoryManager receives the pen followed by a, r, g, b, the same channel order as
        /// SaveCommand.
        /// </summary>
        internal static void InsertOutline(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion)
        {
            generatorSet!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// TreeNodeSet receives the pen, then a, r, g, b, width and dashOffset, then the
        /// dashPattern array with its count in lastId, then lineCap, lineJoin and miterLimit. The
        /// count is passed separately and is not compared with currentWrapper.Length.
        /// </summary>
        internal static void OpenActivity(IntPtr urlList, double colorHeader, double propStoreAvailable, double nodeCount, double activeVersion, double keywordsCache, double keywordsPosition, double[] currentWrapper, int lastId, int lastPath, int firstData, double filterCollection)
        {
            lineMap!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion, keywordsCache, keywordsPosition, currentWrapper, lastId, lastPath, firstData, filterCollection);
        }

        /// <summary>
        /// RegistryLayout takes a pen handle and a pattern handle.
        /// </summary>
        internal static void CloseDatabase(IntPtr urlList, IntPtr colorHeader)
        {
            propStoreSet!(urlList, colorHeader);
        }

        /// <summary>
        /// Needs no handle: WindowEventArgs gets four ints as x1, y1, x2, y2 and returns an IntPtr.
        /// ViewSelection has the identical signature under another key.
        /// </summary>
        internal static IntPtr CleanAddin(int urlList, int colorHeader, int propStoreAvailable, int nodeCount)
        {
            return namesEnabled!(urlList, colorHeader, propStoreAvailable, nodeCount);
        }

        /// <summary>
        /// TeltanexOptions takes a surface handle and four ints and returns an IntPtr; ResolveForm
        /// has the same shape through StreamHelper.
        /// </summary>
        internal static IntPtr QuoteAssembly(IntPtr urlList, int colorHeader, int propStoreAvailable, int nodeCount, int activeVersion)
        {
            return propStoreID!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// FormLayout has the same four-int signature as CleanAddin's delegate; only the key behind
        /// each tells them apart.
        /// </summary>
        internal static IntPtr ViewSelection(int urlList, int colorHeader, int propStoreAvailable, int nodeCount)
        {
            return firstSession!(urlList, colorHeader, propStoreAvailable, nodeCount);
        }

        /// <summary>
        /// Same surface-plus-four-ints shape as QuoteAssembly, bound through StreamHelper instead.
        /// </summary>
        internal static IntPtr ResolveForm(IntPtr urlList, int colorHeader, int propStoreAvailable, int nodeCount, int activeVersion)
        {
            return filterInstance!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// MemoryType takes one surface handle and returns nothing.
        /// </summary>
        internal static void SplitEmulator(IntPtr urlList)
        {
            urlCount!(urlList);
        }

        /// <summary>
        /// StreamCollection takes the same arguments as StreamHelper but returns nothing.
        /// </summary>
        internal static void CleanDirectory(IntPtr urlList, int colorHeader, int propStoreAvailable, int nodeCount, int activeVersion)
        {
            parentCategory!(urlList, colorHeader, propStoreAvailable, nodeCount, activeVersion);
        }

        /// <summary>
        /// The destination array is [In, Out] and no length goes with it, so the caller must
        /// allocate it at whatever size the native side writes.
        /// </summary>
        internal static void TestNetwork(IntPtr urlList, [In, Out] byte[] colorHeader)
        {
            urlSet!(urlList, colorHeader);
        }

        /// <summary>
        /// Has the same surface and dest shape as TestNetwork, but the array here is declared [In]
        /// only.
        /// </summary>
        internal static void ExitFunction(IntPtr urlList, [In] byte[] colorHeader)
        {
            currentUri!(urlList, colorHeader);
        }

        /// <summary>
        /// Declares the native signatures, one delegate type per field of the outer class.
        /// UnmanagedFunctionPointer with Cdecl makes each call use the C calling convention. A
        /// declaration that does not match its native function is not detected by the runtime, so
        /// argument types and order here must track the native side exactly.
        /// </summary>
        private class OptionsQueue
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionHelper(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityCollection(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssistantToken(DirectoryQueue.EmulatorOptions color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int BookmarkSite(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderDesigner(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The by-ref twin of BuilderDesigner: the six values are read back after the call
            /// instead of only being sent.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderSite(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientLoader(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandEditor(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            /// <summary>
            /// The two arrays each travel with an explicit count, operatorCount and operandCount,
            /// rather than relying on their lengths.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandLoader(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionList(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionStream(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceSerializer(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceService(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryManager(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainSerializer(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DomainToken(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorFactory(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileStream(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr FormLayout(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr FormResolver(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageLayout(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageList(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageManager(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryType(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeEventArgs(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeList(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineEditor(IntPtr surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineManager(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PaneStack(DirectoryQueue.EmulatorOptions color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneType(IntPtr graphics, IntPtr surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexList(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TeltanexOptions(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// Declares the channels as r, g, b, a, whereas ImageLayout and DirectoryManager
            /// declare a, r, g, b.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginTree(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceTable(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryLayout(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistrySite(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// The only delegate with fourteen parameters, ending in an int argbFill after thirteen
            /// doubles.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr Resource(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerType(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionSet(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamCollection(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr StreamHelper(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubEditor(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeContext(IntPtr pattern);

            /// <summary>
            /// The dashPattern array carries no marshalling attribute and travels with a separate
            /// dashPatternCount.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeSet(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorOptions(IntPtr brush);

            /// <summary>
            /// Declares fillMode and isTextPath as byte, while CommandEditor uses int for its
            /// fillMode.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewInvoker(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr WindowEventArgs(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowInfo(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        }
    }
}
