/*
 * Forwards calls to native functions through static delegates with the Cdecl calling convention.
 * DialogDesigner.CopyFunction produces one IntPtr handle, lazily. SplitProcess pairs that handle
 * with a name from TemplateScope.CopyFunction and asks DialogDesigner.EnableControl for a delegate
 * of the requested type. Every delegate field is a static initializer, so the first use of any
 * member binds all of them in declaration order. If any binding throws, type initialization fails
 * and every member of the class becomes unusable. The wrappers reuse the same generic parameter
 * names, so the matching EditorSettings delegate's parameter names show what each argument means.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Has only static members. Each field is paired with the internal wrapper that follows it, and
    /// that wrapper passes its arguments through unchanged, so all marshaling comes from the
    /// delegate type's signature.
    /// </summary>
    class AddinSerializer
    {
        const string previousName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// The handle that SplitProcess uses for every lookup. Static field initializers run in
        /// textual order, so this field must stay above every field that calls SplitProcess. If it
        /// moved lower, SplitProcess would read Value on a null field and the type initializer
        /// would throw. Lazy's default thread-safe mode runs the factory at most once, even when
        /// several threads touch the class at the same moment.
        /// </summary>
        static readonly System.Lazy<IntPtr> nextLog = new System.Lazy<IntPtr>(() => DialogDesigner.CopyFunction<AddinSerializer>(TemplateScope.CopyFunction(3882)));

        /// <summary>
        /// The first binding. All the fields below follow the same pattern: a
        /// TemplateScope.CopyFunction key goes through SplitProcess, and the result is stored once
        /// for the life of the process.
        /// </summary>
        static EditorSettings.EmulatorResolver versionList = SplitProcess<EditorSettings.EmulatorResolver>(TemplateScope.CopyFunction(1589));
        /// <summary>
        /// Returns the pointer produced for the given surface. An IntPtr.Zero result is handed back
        /// as it is, with no check in this class.
        /// </summary>
        internal static IntPtr CloneConfig(IntPtr previousName)
        {
            return versionList(previousName);
        }

        /// <summary>
        /// Bound under key 1622. CloneDeployment and JoinTextFile share this exact signature but
        /// use keys 1679 and 1965, so the compiler cannot catch a mix-up between the three.
        /// </summary>
        static EditorSettings.BookmarkLoader lockAvailable = SplitProcess<EditorSettings.BookmarkLoader>(TemplateScope.CopyFunction(1622));
        /// <summary>
        /// Argument order follows BookmarkLoader: nextLog is m11, versionList m12, lockAvailable
        /// m21, lockInstance m22, rootValues tx and outputLength ty.
        /// </summary>
        internal static void CopySelection(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength)
        {
            AddinSerializer.lockAvailable(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        static EditorSettings.GroupOptions lockInstance = SplitProcess<EditorSettings.GroupOptions>(TemplateScope.CopyFunction(1679));
        /// <summary>
        /// Same six-value layout as CopySelection (m11, m12, m21, m22, tx, ty), but it calls the
        /// entry bound under 1679.
        /// </summary>
        internal static void CloneDeployment(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength)
        {
            AddinSerializer.lockInstance(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        static EditorSettings.TextFileService rootValues = SplitProcess<EditorSettings.TextFileService>(TemplateScope.CopyFunction(1738));
        /// <summary>
        /// Passes only the graphics pointer and gets nothing back.
        /// </summary>
        internal static void DeleteTreeNode(IntPtr previousName)
        {
            rootValues(previousName);
        }

        static EditorSettings.TextFileProvider outputLength = SplitProcess<EditorSettings.TextFileProvider>(TemplateScope.CopyFunction(1773));
        /// <summary>
        /// Colour channels go in r, g, b, a order: nextLog is r and lockInstance is a. CloseDisk
        /// and SplitAspect put a first, so reusing one call site's argument order for another
        /// shifts every channel by one.
        /// </summary>
        internal static void TestFile(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance)
        {
            outputLength(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.TreeNodeSerializer wrapperMap = SplitProcess<EditorSettings.TreeNodeSerializer>(TemplateScope.CopyFunction(1804));
        /// <summary>
        /// Sends the graphics pointer and an int id, and returns the native int result untouched.
        /// This class gives that value no meaning.
        /// </summary>
        internal static int FreeStore(IntPtr previousName, int nextLog)
        {
            return wrapperMap(previousName, nextLog);
        }

        static EditorSettings.TemplateLoader outputDisposed = SplitProcess<EditorSettings.TemplateLoader>(TemplateScope.CopyFunction(1859));
        /// <summary>
        /// Same graphics-and-id inputs as FreeStore, but it returns nothing and is bound to a
        /// different key (1859).
        /// </summary>
        internal static void IncreaseMemory(IntPtr previousName, int nextLog)
        {
            outputDisposed(previousName, nextLog);
        }

        static EditorSettings.PartitionManager fontCollection = SplitProcess<EditorSettings.PartitionManager>(TemplateScope.CopyFunction(1920));
        /// <summary>
        /// The blendMode int goes through as it is, with no range check here.
        /// </summary>
        internal static void ProcessContext(IntPtr previousName, int nextLog)
        {
            fontCollection(previousName, nextLog);
        }

        static EditorSettings.FormSerializer queryInitialized = SplitProcess<EditorSettings.FormSerializer>(TemplateScope.CopyFunction(1965));
        /// <summary>
        /// A third function with the graphics-plus-six-matrix-values shape, bound under key 1965.
        /// </summary>
        internal static void JoinTextFile(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength)
        {
            queryInitialized(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        static EditorSettings.SelectionProvider keywordsSet = SplitProcess<EditorSettings.SelectionProvider>(TemplateScope.CopyFunction(2004));
        /// <summary>
        /// All six values are ref parameters, so the caller's variables are sent in and the values
        /// stored on the native side are copied back after the call. The caller must pass six
        /// assignable double variables; literals are not allowed.
        /// </summary>
        internal static void RemoveComponent(IntPtr previousName, ref double nextLog, ref double versionList, ref double lockAvailable, ref double lockInstance, ref double rootValues, ref double outputLength)
        {
            keywordsSet(previousName, ref nextLog, ref versionList, ref lockAvailable, ref lockInstance, ref rootValues, ref outputLength);
        }

        static EditorSettings.ImageCollection colorEnabled = SplitProcess<EditorSettings.ImageCollection>(TemplateScope.CopyFunction(2061));
        /// <summary>
        /// Same ref layout as RemoveComponent, bound under key 2061 instead of 2004.
        /// </summary>
        internal static void ReplaceSelection(IntPtr previousName, ref double nextLog, ref double versionList, ref double lockAvailable, ref double lockInstance, ref double rootValues, ref double outputLength)
        {
            colorEnabled(previousName, ref nextLog, ref versionList, ref lockAvailable, ref lockInstance, ref rootValues, ref outputLength);
        }

        static EditorSettings.SelectionEditor currentNode = SplitProcess<EditorSettings.SelectionEditor>(TemplateScope.CopyFunction(2100));
        /// <summary>
        /// The order is graphics, pen, path. RebuildConfig takes path before pen, so swapping the
        /// two pointers between these call sites would pass the wrong object type.
        /// </summary>
        internal static void EnableForm(IntPtr previousName, IntPtr nextLog, IntPtr versionList)
        {
            currentNode(previousName, nextLog, versionList);
        }

        static EditorSettings.DialogEditor idList = SplitProcess<EditorSettings.DialogEditor>(TemplateScope.CopyFunction(2141));
        /// <summary>
        /// Passes brush and path pointers, then fillMode and fullCover as plain ints.
        /// </summary>
        internal static void RemoveOutline(IntPtr previousName, IntPtr nextLog, IntPtr versionList, int lockAvailable, int lockInstance)
        {
            idList(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.ServerStack fontMap = SplitProcess<EditorSettings.ServerStack>(TemplateScope.CopyFunction(2178));
        /// <summary>
        /// Passes graphics, a pattern pointer and an alpha double. ProcessPath has the same shape
        /// but takes a surface pointer instead of the pattern.
        /// </summary>
        internal static void BuildEditor(IntPtr previousName, IntPtr nextLog, double versionList)
        {
            fontMap(previousName, nextLog, versionList);
        }

        static EditorSettings.BookmarkEditor userDataDisposed = SplitProcess<EditorSettings.BookmarkEditor>(TemplateScope.CopyFunction(2237));
        /// <summary>
        /// Unlike most wrappers here, fillMode and isTextPath travel as bytes, so a bool must be
        /// converted by the caller before the call.
        /// </summary>
        internal static void RebuildConfig(IntPtr previousName, IntPtr nextLog, IntPtr versionList, byte lockAvailable, byte lockInstance)
        {
            userDataDisposed(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.PartitionConverter nextPath = SplitProcess<EditorSettings.PartitionConverter>(TemplateScope.CopyFunction(2280));
        /// <summary>
        /// Four ints named x1, y1, x2, y2 on the delegate go by value after the graphics pointer.
        /// </summary>
        internal static void RebuildGroup(IntPtr previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
        {
            nextPath(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.DomainEditor childWrapper = SplitProcess<EditorSettings.DomainEditor>(TemplateScope.CopyFunction(2333));
        /// <summary>
        /// Forwards graphics and softMask pointers.
        /// </summary>
        internal static void CleanQueue(IntPtr previousName, IntPtr nextLog)
        {
            childWrapper(previousName, nextLog);
        }

        static EditorSettings.PathLayout managerSet = SplitProcess<EditorSettings.PathLayout>(TemplateScope.CopyFunction(2376));
        /// <summary>
        /// The four coordinates are ref ints, so the values the native call stores land back in the
        /// caller's variables.
        /// </summary>
        internal static void AddWindow(IntPtr previousName, ref int nextLog, ref int versionList, ref int lockAvailable, ref int lockInstance)
        {
            managerSet(previousName, ref nextLog, ref versionList, ref lockAvailable, ref lockInstance);
        }

        static EditorSettings.DiskEditor addressSet = SplitProcess<EditorSettings.DiskEditor>(TemplateScope.CopyFunction(2423));
        /// <summary>
        /// Passes a surface pointer followed by an int x and y.
        /// </summary>
        internal static void UnregisterDrive(IntPtr previousName, IntPtr nextLog, int versionList, int lockAvailable)
        {
            addressSet(previousName, nextLog, versionList, lockAvailable);
        }

        /// <summary>
        /// This key (2466) is also used for fontAvailable below. The two fields give one function a
        /// managed byte[] form here and a raw IntPtr form for FreeServer.
        /// </summary>
        static EditorSettings.ActivatorSite parentCancel = SplitProcess<EditorSettings.ActivatorSite>(TemplateScope.CopyFunction(2466));
        /// <summary>
        /// The [In] byte[] is marshaled only into the call. width and height are uint and stride is
        /// a signed int, in the order imageData, width, height, stride, alpha.
        /// </summary>
        internal static void SplitAssistant(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            parentCancel(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        static EditorSettings.FormCollection fontAvailable = SplitProcess<EditorSettings.FormCollection>(TemplateScope.CopyFunction(2466));
        /// <summary>
        /// The IntPtr variant of SplitAssistant, for image data that already sits in memory the
        /// caller manages. The pointer must remain valid for the whole call, because nothing here
        /// pins or copies it.
        /// </summary>
        internal static void FreeServer(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            fontAvailable(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// As with 2466, this key produces two delegates: EditorQueue with a byte[] buffer and
        /// BitmapQueue with an IntPtr buffer.
        /// </summary>
        static EditorSettings.EditorQueue firstOptions = SplitProcess<EditorSettings.EditorQueue>(TemplateScope.CopyFunction(2511));
        static EditorSettings.BitmapQueue valuesPosition = SplitProcess<EditorSettings.BitmapQueue>(TemplateScope.CopyFunction(2511));
        /// <summary>
        /// Byte[] variant; arguments map as nextLog imageData, versionList width, lockAvailable
        /// height, lockInstance stride, rootValues alpha.
        /// </summary>
        internal static void ProcessResource(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            firstOptions(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// IntPtr variant of ProcessResource, calling through valuesPosition.
        /// </summary>
        internal static void TestOutline(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            valuesPosition(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Another byte[]/IntPtr pair, both bound under key 2556.
        /// </summary>
        static EditorSettings.Database querySet = SplitProcess<EditorSettings.Database>(TemplateScope.CopyFunction(2556));
        static EditorSettings.MemoryTable handlerEnabled = SplitProcess<EditorSettings.MemoryTable>(TemplateScope.CopyFunction(2556));
        /// <summary>
        /// Passes the byte[] image data to querySet.
        /// </summary>
        internal static void DeleteIcon(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            querySet(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Passes the IntPtr image data to handlerEnabled.
        /// </summary>
        internal static void CheckComponent(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            handlerEnabled(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Pair bound under key 2603: ActivityInfo takes a byte[] and MenuSettings an IntPtr.
        /// </summary>
        static EditorSettings.ActivityInfo idHandle = SplitProcess<EditorSettings.ActivityInfo>(TemplateScope.CopyFunction(2603));
        static EditorSettings.MenuSettings nodeMap = SplitProcess<EditorSettings.MenuSettings>(TemplateScope.CopyFunction(2603));
        /// <summary>
        /// Byte[] form of the 2603 entry.
        /// </summary>
        internal static void BatchBuildSymbol(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            idHandle(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// IntPtr form of the 2603 entry.
        /// </summary>
        internal static void OrderProcess(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            nodeMap(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Pair bound under key 2666, with the same byte[]/IntPtr split.
        /// </summary>
        static EditorSettings.StoreStream windowHandle = SplitProcess<EditorSettings.StoreStream>(TemplateScope.CopyFunction(2666));
        static EditorSettings.SymbolFactory colorToken = SplitProcess<EditorSettings.SymbolFactory>(TemplateScope.CopyFunction(2666));
        /// <summary>
        /// Byte[] form of the 2666 entry.
        /// </summary>
        internal static void ProcessSymbol(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            windowHandle(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// IntPtr form of the 2666 entry.
        /// </summary>
        internal static void BatchBuildActivator(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            colorToken(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Pair bound under key 2725.
        /// </summary>
        static EditorSettings.DeploymentProvider nodeLength = SplitProcess<EditorSettings.DeploymentProvider>(TemplateScope.CopyFunction(2725));
        static EditorSettings.ConnectionInvoker pathInstance = SplitProcess<EditorSettings.ConnectionInvoker>(TemplateScope.CopyFunction(2725));
        /// <summary>
        /// Byte[] form of the 2725 entry.
        /// </summary>
        internal static void ReplaceClient(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            nodeLength(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// IntPtr form of the 2725 entry.
        /// </summary>
        internal static void BatchBuildPartition(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, double rootValues)
        {
            pathInstance(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues);
        }

        /// <summary>
        /// Pair bound under key 2772. Both forms add a palette byte[] and a bits uint after stride.
        /// </summary>
        static EditorSettings.FileService urlEnabled = SplitProcess<EditorSettings.FileService>(TemplateScope.CopyFunction(2772));
        static EditorSettings.AddinManager previousWrapper = SplitProcess<EditorSettings.AddinManager>(TemplateScope.CopyFunction(2772));
        /// <summary>
        /// Argument order is image data, width, height, stride, then rootValues as palette,
        /// outputLength as bits and wrapperMap as alpha. The palette is [In], so it is only
        /// marshaled toward the native side.
        /// </summary>
        internal static void NavigateReference(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, [In] byte[] rootValues, uint outputLength, double wrapperMap)
        {
            urlEnabled(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap);
        }

        /// <summary>
        /// IntPtr-image form of NavigateReference. The palette stays a managed byte[].
        /// </summary>
        internal static void FreeTeltanex(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, [In] byte[] rootValues, uint outputLength, double wrapperMap)
        {
            previousWrapper(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap);
        }

        /// <summary>
        /// Pair bound under key 2849. Its palette layout has no bits argument, so alpha comes
        /// straight after the palette.
        /// </summary>
        static EditorSettings.GroupSettings rootLock = SplitProcess<EditorSettings.GroupSettings>(TemplateScope.CopyFunction(2849));
        static EditorSettings.WindowManager lastUri = SplitProcess<EditorSettings.WindowManager>(TemplateScope.CopyFunction(2849));
        /// <summary>
        /// Byte[] image form: rootValues is the palette and outputLength is alpha.
        /// </summary>
        internal static void ViewDeployment(IntPtr previousName, [In] byte[] nextLog, uint versionList, uint lockAvailable, int lockInstance, [In] byte[] rootValues, double outputLength)
        {
            rootLock(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        /// <summary>
        /// IntPtr image form of ViewDeployment, with the same palette and alpha positions.
        /// </summary>
        internal static void UnregisterGroup(IntPtr previousName, IntPtr nextLog, uint versionList, uint lockAvailable, int lockInstance, [In] byte[] rootValues, double outputLength)
        {
            lastUri(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        static EditorSettings.ActivatorQueue captionLength = SplitProcess<EditorSettings.ActivatorQueue>(TemplateScope.CopyFunction(2922));
        /// <summary>
        /// Follows ActivatorQueue: four doubles x1, y1, x2, y2, then rootValues as startColor,
        /// outputLength as endColor (both uint) and wrapperMap as the int extend.
        /// </summary>
        internal static void JoinGroup(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, uint rootValues, uint outputLength, int wrapperMap)
        {
            captionLength(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap);
        }

        static EditorSettings.ToolbarDictionary rootQuery = SplitProcess<EditorSettings.ToolbarDictionary>(TemplateScope.CopyFunction(2979));
        /// <summary>
        /// Passes graphics, a surface pointer and alpha.
        /// </summary>
        internal static void ProcessPath(IntPtr previousName, IntPtr nextLog, double versionList)
        {
            rootQuery(previousName, nextLog, versionList);
        }

        static EditorSettings.ImageInfo parentWrapper = SplitProcess<EditorSettings.ImageInfo>(TemplateScope.CopyFunction(3024));
        /// <summary>
        /// Sends a MenuStream.PaneTable value, marshaled by that type's own layout, and returns the
        /// resulting pointer unchanged.
        /// </summary>
        internal static IntPtr UncheckGroup(MenuStream.PaneTable previousName)
        {
            return parentWrapper(previousName);
        }

        static EditorSettings.ConditionEventArgs currentKeywords = SplitProcess<EditorSettings.ConditionEventArgs>(TemplateScope.CopyFunction(3051));
        /// <summary>
        /// Takes a single brush pointer.
        /// </summary>
        internal static void ReplaceAddin(IntPtr previousName)
        {
            currentKeywords(previousName);
        }

        static EditorSettings.AssemblyHelper dataID = SplitProcess<EditorSettings.AssemblyHelper>(TemplateScope.CopyFunction(3080));
        /// <summary>
        /// Brush colour goes in a, r, g, b order (nextLog is a). This is the reverse of TestFile's
        /// r, g, b, a.
        /// </summary>
        internal static void CloseDisk(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance)
        {
            dataID(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.ControlList currentNames = SplitProcess<EditorSettings.ControlList>(TemplateScope.CopyFunction(3111));
        /// <summary>
        /// Forwards a brush pointer and a pattern pointer.
        /// </summary>
        internal static void SearchWindow(IntPtr previousName, IntPtr nextLog)
        {
            currentNames(previousName, nextLog);
        }

        static EditorSettings.PathEventArgs versionLength = SplitProcess<EditorSettings.PathEventArgs>(TemplateScope.CopyFunction(3146));
        /// <summary>
        /// Takes no handle, only operatorCount then operandCount, and returns a pointer.
        /// </summary>
        internal static IntPtr InsertSymbol(int previousName, int nextLog)
        {
            return versionLength(previousName, nextLog);
        }

        static EditorSettings.RegistryContext generatorHandle = SplitProcess<EditorSettings.RegistryContext>(TemplateScope.CopyFunction(3171));
        /// <summary>
        /// Takes only a path pointer. ProcessRegistry has the same shape but is bound to a
        /// different key (3275 instead of 3171).
        /// </summary>
        internal static void ToggleQueue(IntPtr previousName)
        {
            generatorHandle(previousName);
        }

        static EditorSettings.DiskDictionary versionCache = SplitProcess<EditorSettings.DiskDictionary>(TemplateScope.CopyFunction(3198));
        /// <summary>
        /// Passes a path and one x, y point. CopyProject has the identical signature under key
        /// 3223, so which one is called depends only on the field each wrapper uses.
        /// </summary>
        internal static void ClearRegistry(IntPtr previousName, double nextLog, double versionList)
        {
            versionCache(previousName, nextLog, versionList);
        }

        static EditorSettings.PaneService parentPath = SplitProcess<EditorSettings.PaneService>(TemplateScope.CopyFunction(3223));
        /// <summary>
        /// Same path-plus-point signature as ClearRegistry, calling the entry bound under 3223.
        /// </summary>
        internal static void CopyProject(IntPtr previousName, double nextLog, double versionList)
        {
            parentPath(previousName, nextLog, versionList);
        }

        static EditorSettings.AspectType timerID = SplitProcess<EditorSettings.AspectType>(TemplateScope.CopyFunction(3248));
        /// <summary>
        /// Passes a path and three points in order: x1, y1, x2, y2, x3, y3.
        /// </summary>
        internal static void ViewTemplate(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength)
        {
            timerID(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength);
        }

        static EditorSettings.SymbolTable userDataHandle = SplitProcess<EditorSettings.SymbolTable>(TemplateScope.CopyFunction(3275));
        /// <summary>
        /// Path-only call bound under 3275.
        /// </summary>
        internal static void ProcessRegistry(IntPtr previousName)
        {
            userDataHandle(previousName);
        }

        static EditorSettings.SelectionLayout urlHandle = SplitProcess<EditorSettings.SelectionLayout>(TemplateScope.CopyFunction(3312));
        /// <summary>
        /// Both arrays are [In, Out], so any element changed on the native side is copied back into
        /// the caller's arrays. The counts travel separately and are not checked against the array
        /// lengths here.
        /// </summary>
        internal static void OrderStream(IntPtr previousName, [In, Out] byte[] nextLog, int versionList, [In, Out] double[] lockAvailable, int lockInstance)
        {
            urlHandle(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.FunctionConverter wrapperHandle = SplitProcess<EditorSettings.FunctionConverter>(TemplateScope.CopyFunction(3339));
        /// <summary>
        /// Maps to FunctionConverter: previousName is patternBitmap, nextLog and versionList are
        /// xStep and yStep, and lockAvailable to outputLength are the bounding box. wrapperMap
        /// through colorEnabled are matrixM11 to matrixTy, and currentNode is argbFill. The
        /// returned pointer is passed back as it is.
        /// </summary>
        internal static IntPtr SearchNetwork(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength, double wrapperMap, double outputDisposed, double fontCollection, double queryInitialized, double keywordsSet, double colorEnabled, int currentNode)
        {
            return wrapperHandle(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap, outputDisposed, fontCollection, queryInitialized, keywordsSet, colorEnabled, currentNode);
        }

        static EditorSettings.DeviceInfo fontSet = SplitProcess<EditorSettings.DeviceInfo>(TemplateScope.CopyFunction(3370));
        /// <summary>
        /// Takes a single pattern pointer.
        /// </summary>
        internal static void RebuildDevice(IntPtr previousName)
        {
            fontSet(previousName);
        }

        static EditorSettings.PageList filterToken = SplitProcess<EditorSettings.PageList>(TemplateScope.CopyFunction(3403));
        /// <summary>
        /// Sends a PaneTable colour and a width double and returns the resulting pointer.
        /// </summary>
        internal static IntPtr SaveTemplate(MenuStream.PaneTable previousName, double nextLog)
        {
            return filterToken(previousName, nextLog);
        }

        static EditorSettings.BookmarkSite sessionMap = SplitProcess<EditorSettings.BookmarkSite>(TemplateScope.CopyFunction(3426));
        /// <summary>
        /// Takes a single pen pointer.
        /// </summary>
        internal static void OrderAction(IntPtr previousName)
        {
            sessionMap(previousName);
        }

        static EditorSettings.WindowResolver namesHandle = SplitProcess<EditorSettings.WindowResolver>(TemplateScope.CopyFunction(3451));
        /// <summary>
        /// Pen colour goes in a, r, g, b order, the same as CloseDisk.
        /// </summary>
        internal static void SplitAspect(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance)
        {
            namesHandle(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.ImageEditor timerSet = SplitProcess<EditorSettings.ImageEditor>(TemplateScope.CopyFunction(3478));
        /// <summary>
        /// Maps to ImageEditor: nextLog to lockInstance are a, r, g, b, and rootValues is width.
        /// outputLength is dashOffset, wrapperMap is the dash array and outputDisposed its count.
        /// fontCollection and queryInitialized are lineCap and lineJoin, and keywordsSet is
        /// miterLimit. The count is not compared with the array's length.
        /// </summary>
        internal static void ResolveTeltanex(IntPtr previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength, double[] wrapperMap, int outputDisposed, int fontCollection, int queryInitialized, double keywordsSet)
        {
            timerSet(previousName, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap, outputDisposed, fontCollection, queryInitialized, keywordsSet);
        }

        static EditorSettings.AssistantLoader lockSet = SplitProcess<EditorSettings.AssistantLoader>(TemplateScope.CopyFunction(3515));
        /// <summary>
        /// Forwards a pen pointer and a pattern pointer.
        /// </summary>
        internal static void UnregisterDockingPane(IntPtr previousName, IntPtr nextLog)
        {
            lockSet(previousName, nextLog);
        }

        static EditorSettings.FormList cancelCount = SplitProcess<EditorSettings.FormList>(TemplateScope.CopyFunction(3546));
        /// <summary>
        /// Four ints only, no handle, returning a pointer. ExtractNode has the same signature under
        /// key 3646.
        /// </summary>
        internal static IntPtr ReplaceSolution(int previousName, int nextLog, int versionList, int lockAvailable)
        {
            return cancelCount(previousName, nextLog, versionList, lockAvailable);
        }

        static EditorSettings.NetworkFactory versionSet = SplitProcess<EditorSettings.NetworkFactory>(TemplateScope.CopyFunction(3585));
        /// <summary>
        /// Surface plus four ints, returning a pointer. SelectEditor shares this signature under
        /// key 3685.
        /// </summary>
        internal static IntPtr ResolvePath(IntPtr previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
        {
            return versionSet(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.Client previousKeywords = SplitProcess<EditorSettings.Client>(TemplateScope.CopyFunction(3646));
        /// <summary>
        /// Same inputs as ReplaceSolution, calling the entry bound under 3646.
        /// </summary>
        internal static IntPtr ExtractNode(int previousName, int nextLog, int versionList, int lockAvailable)
        {
            return previousKeywords(previousName, nextLog, versionList, lockAvailable);
        }

        static EditorSettings.ActionCollection activeName = SplitProcess<EditorSettings.ActionCollection>(TemplateScope.CopyFunction(3685));
        /// <summary>
        /// Same inputs as ResolvePath, calling the entry bound under 3685.
        /// </summary>
        internal static IntPtr SelectEditor(IntPtr previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
        {
            return activeName(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.BitmapList currentLog = SplitProcess<EditorSettings.BitmapList>(TemplateScope.CopyFunction(3738));
        /// <summary>
        /// Takes a single surface pointer.
        /// </summary>
        internal static void BatchBuildPath(IntPtr previousName)
        {
            currentLog(previousName);
        }

        static EditorSettings.ViewSet generatorLength = SplitProcess<EditorSettings.ViewSet>(TemplateScope.CopyFunction(3771));
        /// <summary>
        /// Surface plus four ints with no return value, unlike the pointer-returning ResolvePath
        /// and SelectEditor.
        /// </summary>
        internal static void ClearTreeNode(IntPtr previousName, int nextLog, int versionList, int lockAvailable, int lockInstance)
        {
            generatorLength(previousName, nextLog, versionList, lockAvailable, lockInstance);
        }

        static EditorSettings.MenuItemFactory wrapperSet = SplitProcess<EditorSettings.MenuItemFactory>(TemplateScope.CopyFunction(3808));
        /// <summary>
        /// The dest array is [In, Out], so data the native side writes is copied back into the
        /// caller's array after the call.
        /// </summary>
        internal static void EnableCondition(IntPtr previousName, [In, Out] byte[] nextLog)
        {
            wrapperSet(previousName, nextLog);
        }

        static EditorSettings.SolutionType timerHandle = SplitProcess<EditorSettings.SolutionType>(TemplateScope.CopyFunction(3845));
        /// <summary>
        /// The dest array is marked [In] only, unlike EnableCondition's [In, Out].
        /// </summary>
        internal static void RebuildView(IntPtr previousName, [In] byte[] nextLog)
        {
            timerHandle(previousName, nextLog);
        }
        /// <summary>
        /// Every field initializer above comes through here. The first call forces nextLog.Value,
        /// and each call passes that same handle with the given name to
        /// DialogDesigner.EnableControl. The Delegate constraint restricts TResult to delegate
        /// types, such as those in EditorSettings.
        /// </summary>
        static TResult SplitProcess<TResult>(string functionName) where TResult : System.Delegate
        {
            return DialogDesigner.EnableControl<TResult>(nextLog.Value, functionName);
        }

        /// <summary>
        /// Holds the delegate types that fix each native signature. The class is nested with
        /// default private access, so these types are visible only inside AddinSerializer.
        /// </summary>
        class EditorSettings
        {
            /// <summary>
            /// UnmanagedFunctionPointer with Cdecl tells the marshaler that the caller cleans the
            /// stack. Every delegate in this class carries the same attribute.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr EmulatorResolver(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkLoader(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupOptions(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileService(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileProvider(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int TreeNodeSerializer(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateLoader(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionManager(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormSerializer(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The ref doubles let the native side write back all six values named m11 to ty.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionProvider(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageCollection(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionEditor(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogEditor(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerStack(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkEditor(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionConverter(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainEditor(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathLayout(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskEditor(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// Passing image data as an [In] byte[] marshals the managed buffer into the call. The
            /// matching IntPtr delegates take memory the caller already holds.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormCollection(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryTable(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Database(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentProvider(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionInvoker(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// This is the only image layout that carries both a palette array and a bits count.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorQueue(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarDictionary(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ImageInfo(MenuStream.PaneTable color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionEventArgs(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyHelper(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlList(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PathEventArgs(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryContext(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskDictionary(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneService(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectType(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolTable(IntPtr path);

            /// <summary>
            /// Both arrays are [In, Out] so that native changes reach the managed arrays after the
            /// call returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionLayout(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            /// <summary>
            /// Fourteen parameters: a bitmap pointer, two steps, four bounding-box values, six
            /// matrix values, and an int fill named argbFill.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr FunctionConverter(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceInfo(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PageList(MenuStream.PaneTable color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkSite(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowResolver(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// dashPattern has no direction attribute, and its element count travels separately as
            /// dashPatternCount.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageEditor(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantLoader(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr FormList(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr NetworkFactory(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr Client(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ActionCollection(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapList(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewSet(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemFactory(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionType(IntPtr surface, [In] byte[] dest);

        }
    }

}
