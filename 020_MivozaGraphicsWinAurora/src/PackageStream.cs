/*
 * Binds a set of native drawing entry points and exposes each one through a static wrapper that
 * forwards its arguments unchanged. The first time the class is used, its static initializer runs
 * the field initializers in order. optionsInitialized produces a handle, and every delegate field
 * then passes that handle, with a string from TreeNodeTable.CloseCondition, to
 * EditorOptions.NavigateView to get a cdecl delegate of the matching OptionsSettings type. After
 * that, each internal method makes one call through one of those delegates and adds no checks,
 * conversions or error handling of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class PackageStream
    {
        private const string queryEnabled = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// This field must stay above every delegate field. Static initializers run in textual
        /// order, and ClearCondition reads optionsInitialized.Value, so moving this line lower
        /// would make the first delegate initializer dereference a null field. With Lazy's default
        /// thread-safety mode the factory runs at most once. If the factory throws, the exception
        /// is cached and rethrown on every later read of Value.
        /// </summary>
        private static readonly Lazy<IntPtr> optionsInitialized = new Lazy<IntPtr>(() => EditorOptions.CloseCondition<PackageStream>(TreeNodeTable.CloseCondition(3882)));
        /// <summary>
        /// Every delegate field below is resolved during type initialization, not when its wrapper
        /// is first called. The first use of any member runs all of these lookups. If one of them
        /// throws, the type initializer fails and every later access to PackageStream throws
        /// TypeInitializationException. The generic argument must be the OptionsSettings type whose
        /// signature matches the native entry, because nothing checks that match.
        /// </summary>
        private static OptionsSettings.BitmapStream windowHandle = ClearCondition<OptionsSettings.BitmapStream>(TreeNodeTable.CloseCondition(1589));
        private static OptionsSettings.BookmarkType lockLength = ClearCondition<OptionsSettings.BookmarkType>(TreeNodeTable.CloseCondition(1622));
        private static OptionsSettings.LineContext filterAvailable = ClearCondition<OptionsSettings.LineContext>(TreeNodeTable.CloseCondition(1679));
        private static OptionsSettings.AssemblyInfo generatorToken = ClearCondition<OptionsSettings.AssemblyInfo>(TreeNodeTable.CloseCondition(1738));
        private static OptionsSettings.MethodProvider nodePosition = ClearCondition<OptionsSettings.MethodProvider>(TreeNodeTable.CloseCondition(1773));
        private static OptionsSettings.ActionStack filterMap = ClearCondition<OptionsSettings.ActionStack>(TreeNodeTable.CloseCondition(1804));
        private static OptionsSettings.DirectoryDictionary previousManager = ClearCondition<OptionsSettings.DirectoryDictionary>(TreeNodeTable.CloseCondition(1859));
        private static OptionsSettings.ReferenceStack parentVariable = ClearCondition<OptionsSettings.ReferenceStack>(TreeNodeTable.CloseCondition(1920));
        private static OptionsSettings.EmulatorTree addressToken = ClearCondition<OptionsSettings.EmulatorTree>(TreeNodeTable.CloseCondition(1965));
        private static OptionsSettings.MenuTree handler = ClearCondition<OptionsSettings.MenuTree>(TreeNodeTable.CloseCondition(2004));
        private static OptionsSettings.DeviceList messageCollection = ClearCondition<OptionsSettings.DeviceList>(TreeNodeTable.CloseCondition(2061));
        private static OptionsSettings.ConnectionCollection activeLine = ClearCondition<OptionsSettings.ConnectionCollection>(TreeNodeTable.CloseCondition(2100));
        private static OptionsSettings.PageQueue childLine = ClearCondition<OptionsSettings.PageQueue>(TreeNodeTable.CloseCondition(2141));
        private static OptionsSettings.ImageList nodeID = ClearCondition<OptionsSettings.ImageList>(TreeNodeTable.CloseCondition(2178));
        private static OptionsSettings.ComponentSettings rootVersion = ClearCondition<OptionsSettings.ComponentSettings>(TreeNodeTable.CloseCondition(2237));
        private static OptionsSettings.AssistantType cancelInstance = ClearCondition<OptionsSettings.AssistantType>(TreeNodeTable.CloseCondition(2280));
        private static OptionsSettings.ViewList activeAddress = ClearCondition<OptionsSettings.ViewList>(TreeNodeTable.CloseCondition(2333));
        private static OptionsSettings.ClientList cancelID = ClearCondition<OptionsSettings.ClientList>(TreeNodeTable.CloseCondition(2376));
        private static OptionsSettings.TreeNodeStack lockSet = ClearCondition<OptionsSettings.TreeNodeStack>(TreeNodeTable.CloseCondition(2423));
        private static OptionsSettings.NetworkProvider handlerLength = ClearCondition<OptionsSettings.NetworkProvider>(TreeNodeTable.CloseCondition(2466));
        private static OptionsSettings.DatabaseDesigner reasonCount = ClearCondition<OptionsSettings.DatabaseDesigner>(TreeNodeTable.CloseCondition(2466));
        private static OptionsSettings.AddinAttribute containerLength = ClearCondition<OptionsSettings.AddinAttribute>(TreeNodeTable.CloseCondition(2511));
        private static OptionsSettings.AspectSite nextNode = ClearCondition<OptionsSettings.AspectSite>(TreeNodeTable.CloseCondition(2511));
        private static OptionsSettings.ComponentSite dataInstance = ClearCondition<OptionsSettings.ComponentSite>(TreeNodeTable.CloseCondition(2556));
        private static OptionsSettings.DialogList pathEnabled = ClearCondition<OptionsSettings.DialogList>(TreeNodeTable.CloseCondition(2556));
        private static OptionsSettings.DirectoryCollection uriLength = ClearCondition<OptionsSettings.DirectoryCollection>(TreeNodeTable.CloseCondition(2603));
        private static OptionsSettings.GroupConverter lastId = ClearCondition<OptionsSettings.GroupConverter>(TreeNodeTable.CloseCondition(2603));
        private static OptionsSettings.DiskTree nextGenerator = ClearCondition<OptionsSettings.DiskTree>(TreeNodeTable.CloseCondition(2666));
        private static OptionsSettings.ActivatorDictionary pathAvailable = ClearCondition<OptionsSettings.ActivatorDictionary>(TreeNodeTable.CloseCondition(2666));
        private static OptionsSettings.PartitionHelper namesSet = ClearCondition<OptionsSettings.PartitionHelper>(TreeNodeTable.CloseCondition(2725));
        private static OptionsSettings.AspectService uri = ClearCondition<OptionsSettings.AspectService>(TreeNodeTable.CloseCondition(2725));
        /// <summary>
        /// These two pairs also carry a palette, which is a managed byte[] in all four delegate
        /// types, even when imageData is an IntPtr. Only the first pair adds the uint bits
        /// parameter.
        /// </summary>
        private static OptionsSettings.SolutionService parentTimer = ClearCondition<OptionsSettings.SolutionService>(TreeNodeTable.CloseCondition(2772));
        private static OptionsSettings.DirectoryOptions logMap = ClearCondition<OptionsSettings.DirectoryOptions>(TreeNodeTable.CloseCondition(2772));
        private static OptionsSettings.TreeNodeSite currentColor = ClearCondition<OptionsSettings.TreeNodeSite>(TreeNodeTable.CloseCondition(2849));
        private static OptionsSettings.DirectoryDesigner sessionLength = ClearCondition<OptionsSettings.DirectoryDesigner>(TreeNodeTable.CloseCondition(2849));
        private static OptionsSettings.FileService rootData = ClearCondition<OptionsSettings.FileService>(TreeNodeTable.CloseCondition(2922));
        private static OptionsSettings.QueueCollection childReason = ClearCondition<OptionsSettings.QueueCollection>(TreeNodeTable.CloseCondition(2979));
        private static OptionsSettings.TreeNodeStream currentWrapper = ClearCondition<OptionsSettings.TreeNodeStream>(TreeNodeTable.CloseCondition(3024));
        private static OptionsSettings.ToolboxInvoker wrapperPosition = ClearCondition<OptionsSettings.ToolboxInvoker>(TreeNodeTable.CloseCondition(3051));
        private static OptionsSettings.XmlFileManager categoryCollection = ClearCondition<OptionsSettings.XmlFileManager>(TreeNodeTable.CloseCondition(3080));
        private static OptionsSettings.TextFileOptions parentColor = ClearCondition<OptionsSettings.TextFileOptions>(TreeNodeTable.CloseCondition(3111));
        private static OptionsSettings.ActionEventArgs nextTimer = ClearCondition<OptionsSettings.ActionEventArgs>(TreeNodeTable.CloseCondition(3146));
        private static OptionsSettings.ServerSite wrapperMap = ClearCondition<OptionsSettings.ServerSite>(TreeNodeTable.CloseCondition(3171));
        private static OptionsSettings.SolutionLayout userDataID = ClearCondition<OptionsSettings.SolutionLayout>(TreeNodeTable.CloseCondition(3198));
        private static OptionsSettings.PathToken propStoreID = ClearCondition<OptionsSettings.PathToken>(TreeNodeTable.CloseCondition(3223));
        private static OptionsSettings.SymbolQueue userDataEnabled = ClearCondition<OptionsSettings.SymbolQueue>(TreeNodeTable.CloseCondition(3248));
        private static OptionsSettings.AspectList nextName = ClearCondition<OptionsSettings.AspectList>(TreeNodeTable.CloseCondition(3275));
        private static OptionsSettings.DeploymentDictionary parentContainer = ClearCondition<OptionsSettings.DeploymentDictionary>(TreeNodeTable.CloseCondition(3312));
        private static OptionsSettings.ProjectList messageEnabled = ClearCondition<OptionsSettings.ProjectList>(TreeNodeTable.CloseCondition(3339));
        private static OptionsSettings.StreamFactory logPosition = ClearCondition<OptionsSettings.StreamFactory>(TreeNodeTable.CloseCondition(3370));
        private static OptionsSettings.ConditionProvider handlerInstance = ClearCondition<OptionsSettings.ConditionProvider>(TreeNodeTable.CloseCondition(3403));
        private static OptionsSettings.ConditionHelper wrapperLength = ClearCondition<OptionsSettings.ConditionHelper>(TreeNodeTable.CloseCondition(3426));
        private static OptionsSettings.OptionsContext variableDisposed = ClearCondition<OptionsSettings.OptionsContext>(TreeNodeTable.CloseCondition(3451));
        private static OptionsSettings.DatabaseProvider idLength = ClearCondition<OptionsSettings.DatabaseProvider>(TreeNodeTable.CloseCondition(3478));
        private static OptionsSettings.WindowStream userDataCollection = ClearCondition<OptionsSettings.WindowStream>(TreeNodeTable.CloseCondition(3515));
        private static OptionsSettings.ServerService rootManager = ClearCondition<OptionsSettings.ServerService>(TreeNodeTable.CloseCondition(3546));
        private static OptionsSettings.AssemblyCollection propStorePosition = ClearCondition<OptionsSettings.AssemblyCollection>(TreeNodeTable.CloseCondition(3585));
        private static OptionsSettings.WindowLoader logCollection = ClearCondition<OptionsSettings.WindowLoader>(TreeNodeTable.CloseCondition(3646));
        private static OptionsSettings.VectorSerializer pathToken = ClearCondition<OptionsSettings.VectorSerializer>(TreeNodeTable.CloseCondition(3685));
        private static OptionsSettings.DialogSet messageHandle = ClearCondition<OptionsSettings.DialogSet>(TreeNodeTable.CloseCondition(3738));
        private static OptionsSettings.DeploymentConverter managerHandle = ClearCondition<OptionsSettings.DeploymentConverter>(TreeNodeTable.CloseCondition(3771));
        private static OptionsSettings.MenuConverter windowMap = ClearCondition<OptionsSettings.MenuConverter>(TreeNodeTable.CloseCondition(3808));
        private static OptionsSettings.ToolboxScope managerLength = ClearCondition<OptionsSettings.ToolboxScope>(TreeNodeTable.CloseCondition(3845));

        /// <summary>
        /// Resolves one delegate by handing the shared handle and a name to
        /// EditorOptions.NavigateView. The first call here is what reads optionsInitialized.Value
        /// for the first time, which happens while the windowHandle field is being initialized. The
        /// Delegate constraint only guarantees that TDelegate is some delegate type. A type
        /// argument whose signature differs from the native one still compiles and fails or
        /// misbehaves only when it is invoked.
        /// </summary>
        private static TDelegate ClearCondition<TDelegate>(string functionName) where TDelegate : Delegate
        {
            return EditorOptions.NavigateView<TDelegate>(optionsInitialized.Value, functionName);
        }

        /// <summary>
        /// Returns the IntPtr from windowHandle exactly as the native side produced it. No
        /// comparison with IntPtr.Zero happens here, so any test of the result belongs to the
        /// caller.
        /// </summary>
        internal static IntPtr ListVector(IntPtr surface)
        {            
            return windowHandle(surface);
        }

        /// <summary>
        /// Sends six doubles positionally in the order m11, m12, m21, m22, tx, ty. Swapping m12 and
        /// m21 compiles and simply sends different values. For example, an identity matrix with tx
        /// = 10 and ty = 5 is passed as (1, 0, 0, 1, 10, 5).
        /// </summary>
        internal static void SplitProject(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            lockLength(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Has the same parameter list and order as SplitProject but calls a separate entry
        /// (filterAvailable). Identical signatures do not make the two interchangeable.
        /// </summary>
        internal static void UncheckDatabase(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            filterAvailable(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Takes only the graphics handle. Like every wrapper here, it passes the handle on without
        /// testing it for IntPtr.Zero.
        /// </summary>
        internal static void RemoveStream(IntPtr graphics)
        {
            generatorToken(graphics);
        }

        /// <summary>
        /// Color components go in r, g, b, a order here, while BuildStream and DetachResource take
        /// a, r, g, b. All four are plain doubles, so mixing up the order compiles and sends
        /// different values.
        /// </summary>
        internal static void GenerateGroup(IntPtr graphics, double r, double g, double b, double a)
        {
            nodePosition(graphics, r, g, b, a);
        }

        /// <summary>
        /// This is the only wrapper that returns an int. The value from filterMap is returned as
        /// is, and its meaning is not interpreted here.
        /// </summary>
        internal static int SearchResource(IntPtr graphics, int id)
        {
            return filterMap(graphics, id);
        }

        /// <summary>
        /// Passes id through unchanged with no range check.
        /// </summary>
        internal static void RebuildControl(IntPtr graphics, int id)
        {
            previousManager(graphics, id);
        }

        /// <summary>
        /// blendMode goes through as a raw int. No enum or range check limits which values reach
        /// the native side.
        /// </summary>
        internal static void ReplaceActivator(IntPtr graphics, int blendMode)
        {
            parentVariable(graphics, blendMode);
        }

        /// <summary>
        /// A third entry with the same six-double signature as SplitProject and UncheckDatabase. It
        /// is reached through addressToken, and the values are not transformed before the call.
        /// </summary>
        internal static void IncreaseMenuItem(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            addressToken(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Each ref double is marshaled as a pointer to the caller's variable, so the native side
        /// can read and overwrite all six. After the call, the caller's variables hold whatever was
        /// written. C# requires every variable passed by ref to be definitely assigned, so all six
        /// need values before the call.
        /// </summary>
        internal static void IncreaseDrive(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            handler(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same by-reference signature as IncreaseDrive, but it calls a different entry
        /// (messageCollection). The six values still come back through the caller's variables.
        /// </summary>
        internal static void ConnectReference(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            messageCollection(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// The pen handle comes before the path handle here. All handles are IntPtr, so passing
        /// them in the wrong order compiles without complaint.
        /// </summary>
        internal static void DetachDisk(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            activeLine(graphics, pen, path);
        }

        /// <summary>
        /// fillMode and fullCover go through as ints without validation. DisconnectPackage passes
        /// its fillMode as a byte instead.
        /// </summary>
        internal static void RebuildFile(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            childLine(graphics, brush, path, fillMode, fullCover);
        }

        /// <summary>
        /// Passes a pattern handle with an alpha value. The alpha is not clamped to any range
        /// before the call.
        /// </summary>
        internal static void EnablePath(IntPtr graphics, IntPtr pattern, double alpha)
        {
            nodeID(graphics, pattern, alpha);
        }

        /// <summary>
        /// Here path comes before pen, the reverse of DetachDisk. fillMode and isTextPath are
        /// single bytes, so a caller holding ints must narrow them. Values above 255 do not fit.
        /// </summary>
        internal static void DisconnectPackage(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            rootVersion(graphics, path, pen, fillMode, isTextPath);
        }

        /// <summary>
        /// The four ints go by value, so the native side cannot change the caller's copies.
        /// ReplaceContext is the form that passes them by reference.
        /// </summary>
        internal static void DetachConfig(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            cancelInstance(graphics, x1, y1, x2, y2);
        }

        /// <summary>
        /// Passes a softMask handle alongside the graphics handle, unchecked, through
        /// activeAddress.
        /// </summary>
        internal static void RegisterIcon(IntPtr graphics, IntPtr softMask)
        {
            activeAddress(graphics, softMask);
        }

        /// <summary>
        /// Each ref int is marshaled as a pointer, so the native side can write new values for x1,
        /// y1, x2 and y2 back into the caller's variables.
        /// </summary>
        internal static void ReplaceContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            cancelID(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        /// <summary>
        /// Combines a graphics handle, a surface handle and an integer x, y. Unlike the double
        /// coordinates used for paths, these are whole numbers.
        /// </summary>
        internal static void FindServer(IntPtr graphics, IntPtr surface, int x, int y)
        {
            lockSet(graphics, surface, x, y);
        }

        /// <summary>
        /// imageData is marshaled as a pointer to the first element with no length attached, so
        /// width, height and stride are the only description of the buffer the native side
        /// receives. Nothing here compares the array's length with those values. stride is a signed
        /// int, while width and height are unsigned.
        /// </summary>
        internal static void ProcessImage(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            handlerLength(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// The IntPtr form of ProcessImage, sharing its CloseCondition argument. The caller owns
        /// the memory and must keep it valid and in place for the whole call, because no pinning or
        /// copying happens here.
        /// </summary>
        internal static void HidePackage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            reasonCount(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form of the containerLength and nextNode pair. As in ProcessImage, no array
        /// length goes with the pointer.
        /// </summary>
        internal static void DisconnectAddin(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            containerLength(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// IntPtr form of the pair that DisconnectAddin opens, so the caller must supply memory
        /// that stays valid during the call.
        /// </summary>
        internal static void DisconnectTextFile(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            nextNode(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form of the dataInstance and pathEnabled pair. The [In] marking limits marshaling
        /// of the array to the inbound direction.
        /// </summary>
        internal static void ExitAction(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            dataInstance(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// IntPtr form matching ExitAction. width, height, stride and alpha pass through untouched.
        /// </summary>
        internal static void IncreaseIcon(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            pathEnabled(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form of the uriLength and lastId pair. No length accompanies the array pointer.
        /// </summary>
        internal static void ExtractDisk(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            uriLength(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// IntPtr form matching ExtractDisk, with the same shared CloseCondition argument.
        /// </summary>
        internal static void LoadSolution(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            lastId(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form of the nextGenerator and pathAvailable pair. As elsewhere, the array's size
        /// is never compared with stride or height.
        /// </summary>
        internal static void LoadPath(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            nextGenerator(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// IntPtr form matching LoadPath. The memory must stay valid for the duration of the call.
        /// </summary>
        internal static void UnregisterDockingPane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            pathAvailable(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form of the namesSet and uri pair, with the same unchecked width, height and
        /// stride.
        /// </summary>
        internal static void AddStream(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            namesSet(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// IntPtr form matching AddStream. This is the last of the six plain image pairs before the
        /// palette variants.
        /// </summary>
        internal static void DetachContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            uri(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Both imageData and palette cross as pointers with no lengths. bits is passed through as
        /// given, and nothing here relates it to the palette's size.
        /// </summary>
        internal static void UncheckTeltanex(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, [In()] byte[] palette, uint bits, double alpha)
        {
            parentTimer(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Only imageData switches to IntPtr here. palette stays a managed byte[] that the
        /// marshaler passes inbound.
        /// </summary>
        internal static void ReduceOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In()] byte[] palette, uint bits, double alpha)
        {
            logMap(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Like UncheckTeltanex but without bits, so only the palette pointer describes the color
        /// table to the native side.
        /// </summary>
        internal static void EnableAddin(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, [In()] byte[] palette, double alpha)
        {
            currentColor(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// IntPtr-image form matching EnableAddin. As in ReduceOptions, the palette is still a
        /// byte[].
        /// </summary>
        internal static void QuoteWindow(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In()] byte[] palette, double alpha)
        {
            sessionLength(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Coordinates are doubles here, unlike the int rectangles elsewhere. startColor and
        /// endColor go through as packed uint values, and extend as an int, with no unpacking or
        /// range check.
        /// </summary>
        internal static void RebuildVector(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            rootData(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        /// <summary>
        /// Passes a surface handle and alpha together. The alpha is not clamped before the call.
        /// </summary>
        internal static void ShowMethod(IntPtr graphics, IntPtr surface, double alpha)
        {
            childReason(graphics, surface, alpha);
        }

        /// <summary>
        /// color is passed by value as an EmulatorAttribute.FormInfo, so the marshaler copies it
        /// using that type's declared layout. The returned IntPtr comes back unchanged.
        /// </summary>
        internal static IntPtr CheckProject(EmulatorAttribute.FormInfo color)
        {
            return currentWrapper(color);
        }

        /// <summary>
        /// Passes only a brush handle, unchecked.
        /// </summary>
        internal static void LoadControl(IntPtr brush)
        {
            wrapperPosition(brush);
        }

        /// <summary>
        /// Color components go in a, r, g, b order here, the reverse alpha position from
        /// GenerateGroup.
        /// </summary>
        internal static void BuildStream(IntPtr brush, double a, double r, double g, double b)
        {
            categoryCollection(brush, a, r, g, b);
        }

        /// <summary>
        /// Pairs a brush with a pattern handle. Both are IntPtr, so swapping them compiles.
        /// </summary>
        internal static void IncreaseStub(IntPtr brush, IntPtr pattern)
        {
            parentColor(brush, pattern);
        }

        /// <summary>
        /// Takes two counts and returns a handle. The same two names appear as array counts in
        /// SaveView, but nothing here links them.
        /// </summary>
        internal static IntPtr DeployNetwork(int operatorCount, int operandCount)
        {
            return nextTimer(operatorCount, operandCount);
        }

        /// <summary>
        /// Passes only a path handle through wrapperMap.
        /// </summary>
        internal static void HideQueue(IntPtr path)
        {
            wrapperMap(path);
        }

        /// <summary>
        /// Same (path, x, y) signature as DetachReference but a separate entry, so the two cannot
        /// stand in for each other.
        /// </summary>
        internal static void ShowAspect(IntPtr path, double x, double y)
        {
            userDataID(path, x, y);
        }

        /// <summary>
        /// Counterpart of ShowAspect, reaching propStoreID with the same three arguments.
        /// </summary>
        internal static void DetachReference(IntPtr path, double x, double y)
        {
            propStoreID(path, x, y);
        }

        /// <summary>
        /// Sends three points as six doubles in x1, y1, x2, y2, x3, y3 order, all positional.
        /// </summary>
        internal static void CloseToolbox(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            userDataEnabled(path, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Passes only a path handle through nextName.
        /// </summary>
        internal static void SavePlugin(IntPtr path)
        {
            nextName(path);
        }

        /// <summary>
        /// [In, Out] on operators and operands tells the marshaler to carry the native side's
        /// writes back into both arrays. The counts travel separately, and nothing here compares
        /// them with the arrays' lengths.
        /// </summary>
        internal static void SaveView(IntPtr path, [In(), Out()] byte[] operators, int operatorCount, [In(), Out()] double[] operands, int operandCount)
        {
            parentContainer(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Fourteen positional arguments go in this order: the bitmap handle, xStep and yStep, four
        /// bbox values, six matrix values in the same m11 to ty order as SplitProject, and
        /// argbFill. Any two neighbouring doubles swapped still compile.
        /// </summary>
        internal static IntPtr RebuildTemplate(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11,
                        double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return messageEnabled(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11,
                        matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        /// <summary>
        /// Passes only a pattern handle through logPosition.
        /// </summary>
        internal static void AddImage(IntPtr pattern)
        {
            logPosition(pattern);
        }

        /// <summary>
        /// Like CheckProject, it copies color by value, and it adds a width. The returned handle is
        /// not checked.
        /// </summary>
        internal static IntPtr DeleteSelection(EmulatorAttribute.FormInfo color, double width)
        {
            return handlerInstance(color, width);
        }

        /// <summary>
        /// Passes only a pen handle through wrapperLength.
        /// </summary>
        internal static void GenerateDockingPane(IntPtr pen)
        {
            wrapperLength(pen);
        }

        /// <summary>
        /// Same a, r, g, b order as BuildStream, but it applies to a pen handle.
        /// </summary>
        internal static void DetachResource(IntPtr pen, double a, double r, double g, double b)
        {
            variableDisposed(pen, a, r, g, b);
        }

        /// <summary>
        /// dashPattern carries no [In] or [Out] attribute, and for an array of doubles the default
        /// is inbound marshaling. dashPatternCount travels separately and is not compared with the
        /// array's length. A null array marshals as a null pointer.
        /// </summary>
        internal static void HidePath(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, 
                        double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            idLength(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        /// <summary>
        /// Pairs a pen with a pattern handle, passed in that order.
        /// </summary>
        internal static void ViewAddin(IntPtr pen, IntPtr pattern)
        {
            userDataCollection(pen, pattern);
        }

        /// <summary>
        /// Takes no handle, only four ints, and returns an IntPtr. DeployVector has the identical
        /// signature but a different entry.
        /// </summary>
        internal static IntPtr SelectDockingPane(int x1, int y1, int x2, int y2)
        {
            return rootManager(x1, y1, x2, y2);
        }

        /// <summary>
        /// Same surface-plus-rectangle signature as ExitDirectory but a separate entry. The
        /// returned handle passes through unchanged.
        /// </summary>
        internal static IntPtr DetachEmulator(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return propStorePosition(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Mirrors SelectDockingPane's parameters, calling logCollection instead of rootManager.
        /// </summary>
        internal static IntPtr DeployVector(int x1, int y1, int x2, int y2)
        {
            return logCollection(x1, y1, x2, y2);
        }

        /// <summary>
        /// Counterpart of DetachEmulator, reaching pathToken with the same five arguments.
        /// </summary>
        internal static IntPtr ExitDirectory(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return pathToken(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Passes only a surface handle through messageHandle.
        /// </summary>
        internal static void CopyComponent(IntPtr surface)
        {
            messageHandle(surface);
        }

        /// <summary>
        /// Sends a surface handle and four ints by value and returns nothing.
        /// </summary>
        internal static void UncheckTextFile(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            managerHandle(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// [In, Out] lets native writes into dest come back into the managed array. No length is
        /// passed, so dest's size is the caller's responsibility.
        /// </summary>
        internal static void SplitAddin(IntPtr surface, [In(), Out()] byte[] dest)
        {
            windowMap(surface, dest);
        }

        /// <summary>
        /// Same shape as SplitAddin, but dest is marked [In] only, and it calls a separate entry.
        /// </summary>
        internal static void JoinConnection(IntPtr surface, [In()] byte[] dest)
        {
            managerLength(surface, dest);
        }

        /// <summary>
        /// Holds the delegate types that the fields above are declared with, sorted by name rather
        /// than in field order. Each carries UnmanagedFunctionPointer with CallingConvention.Cdecl.
        /// Every signature must match the native one in parameter count, width and order, because a
        /// mismatch is not detected and garbles the arguments.
        /// </summary>
        private class OptionsSettings
        {
            /// <summary>
            /// Both parameters are ints and the result is an IntPtr. The wrapper DeployNetwork
            /// returns it unchanged.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ActionEventArgs(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int ActionStack(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorDictionary(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinAttribute(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectList(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssemblyCollection(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyInfo(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantType(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr BitmapStream(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkType(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The ref ints make this the by-reference rectangle form. The native side receives
            /// four pointers instead of four values.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientList(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            /// <summary>
            /// fillMode and isTextPath are declared as byte, so each crosses as a single byte.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentSettings(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentSite(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionHelper(IntPtr pen);

            /// <summary>
            /// The color parameter is a by-value struct of type EmulatorAttribute.FormInfo,
            /// followed by a double width.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ConditionProvider(EmulatorAttribute.FormInfo color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionCollection(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// dashPattern has no marshaling attribute, unlike the image buffers in other types
            /// here. Its count is a separate int.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseProvider(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, 
                            double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentConverter(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// Both arrays are [In, Out], and each is followed by its own count. This is the only
            /// type here with two arrays marshaled in both directions.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentDictionary(IntPtr path, [In(), Out()] byte[] operators, int operatorCount, [In(), Out()] double[] operands, int operandCount);

            /// <summary>
            /// Six ref doubles, so each crosses as a pointer that the native side may write
            /// through.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceList(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogList(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogSet(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryCollection(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In()] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryDictionary(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In()] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskTree(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorTree(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileService(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupConverter(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageList(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineContext(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// dest is [In, Out], which differs from ToolboxScope's [In]-only dest of the same
            /// shape.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuConverter(IntPtr surface, [In(), Out()] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuTree(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MethodProvider(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkProvider(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OptionsContext(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageQueue(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionHelper(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathToken(IntPtr path, double x, double y);

            /// <summary>
            /// The longest signature in this class, at fourteen parameters. It mirrors
            /// RebuildTemplate exactly.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ProjectList(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11,
                            double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueCollection(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceStack(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ServerService(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerSite(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionLayout(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionService(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, [In()] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamFactory(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolQueue(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileOptions(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolboxInvoker(IntPtr brush);

            /// <summary>
            /// dest is declared [In] only, so under this declaration the marshaler treats it as
            /// input.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolboxScope(IntPtr surface, [In()] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeSite(IntPtr graphics, [In()] byte[] imageData, uint width, uint height, int stride, [In()] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeStack(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// Takes a by-value color struct and returns an IntPtr. It differs from
            /// ConditionProvider only in having no width parameter.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TreeNodeStream(EmulatorAttribute.FormInfo color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr VectorSerializer(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewList(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr WindowLoader(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowStream(IntPtr pen, IntPtr pattern);

            /// <summary>
            /// Parameter order is brush, then a, r, g, b, matching OptionsContext's order for pens.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileManager(IntPtr brush, double a, double r, double g, double b);
        }
    }
}
