/*
 * Loads a native drawing library at run time and exposes its exports as static methods for the
 * rest of the assembly. When the class is first touched, its static initializers get one library
 * handle through ToolbarInvoker.EnableVector. They then look up each export, field by field, by
 * the name MethodConverter.EnableVector returns for a number, and turn it into a typed delegate
 * through ToolbarInvoker.LoadDeployment. Every internal method passes its arguments unchanged to
 * one of those delegates and returns the delegate's result, if there is one. The delegate types
 * nested in PathAttribute set the argument layout and the Cdecl calling convention used for each
 * call.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds no state per instance or per call: every member shown is static. The graphics,
    /// surface, path, brush, pen and pattern handles are plain IntPtr values that callers get from
    /// earlier calls and pass back in.
    /// </summary>
    internal class BookmarkSettings
    {
        private const string activeVersion = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Library handle shared by every lookup below. It must stay declared above the delegate
        /// fields: static field initializers run in textual order, so a lookup placed before it
        /// would read currentUri while it is still null and throw. Lazy's default thread-safe mode
        /// runs the factory at most once, and the first SplitDeployment call is what triggers it.
        /// </summary>
        private static readonly Lazy<IntPtr> currentUri = new Lazy<IntPtr>(() => ToolbarInvoker.EnableVector<BookmarkSettings>(MethodConverter.EnableVector(3882)));

        /// <summary>
        /// Each field from here down is resolved eagerly during type initialization, so using any
        /// member of the class performs every lookup at once. If any lookup throws, the runtime
        /// wraps the error in TypeInitializationException, and the class stays unusable for the
        /// rest of the process. Each number is an opaque key passed to MethodConverter.EnableVector
        /// to get the export name.
        /// </summary>
        private static BookmarkSettings.PathAttribute.OutlineProvider valuesLength = SplitDeployment<BookmarkSettings.PathAttribute.OutlineProvider>(MethodConverter.EnableVector(1589));

        /// <summary>
        /// Target of IncreaseImage: six doubles in m11, m12, m21, m22, tx, ty order. All six have
        /// the same type, so the compiler cannot catch swapped arguments, and the export receives
        /// them strictly by position.
        /// </summary>
        private static BookmarkSettings.PathAttribute.ComponentCollection rootLine = SplitDeployment<BookmarkSettings.PathAttribute.ComponentCollection>(MethodConverter.EnableVector(1622));

        /// <summary>
        /// Same six-double shape as rootLine but a different lookup key, reached through
        /// OrderToolbox.
        /// </summary>
        private static BookmarkSettings.PathAttribute.AddinFactory addressDisposed = SplitDeployment<BookmarkSettings.PathAttribute.AddinFactory>(MethodConverter.EnableVector(1679));

        private static BookmarkSettings.PathAttribute.DockingPaneService childKeywords = SplitDeployment<BookmarkSettings.PathAttribute.DockingPaneService>(MethodConverter.EnableVector(1738));

        /// <summary>
        /// Color components arrive here as r, g, b, a, while the brush and pen setters further down
        /// take a, r, g, b. Callers must follow each method's own order, because the doubles are
        /// not told apart by type.
        /// </summary>
        private static BookmarkSettings.PathAttribute.CommandResolver uriLength = SplitDeployment<BookmarkSettings.PathAttribute.CommandResolver>(MethodConverter.EnableVector(1773));

        /// <summary>
        /// The only graphics-handle export here that returns a value: an int derived from the
        /// handle and an id, which ResolveDomain passes back as is.
        /// </summary>
        private static BookmarkSettings.PathAttribute.AspectService nextVersion = SplitDeployment<BookmarkSettings.PathAttribute.AspectService>(MethodConverter.EnableVector(1804));

        private static BookmarkSettings.PathAttribute.MemoryList outputHeader = SplitDeployment<BookmarkSettings.PathAttribute.MemoryList>(MethodConverter.EnableVector(1859));

        /// <summary>
        /// blendMode crosses as a plain int, so any enum a caller uses must be cast, and its
        /// numeric values must match the ones the export expects.
        /// </summary>
        private static BookmarkSettings.PathAttribute.BuilderContext namesInstance = SplitDeployment<BookmarkSettings.PathAttribute.BuilderContext>(MethodConverter.EnableVector(1920));

        private static BookmarkSettings.PathAttribute.XmlFileAttribute firstVariable = SplitDeployment<BookmarkSettings.PathAttribute.XmlFileAttribute>(MethodConverter.EnableVector(1965));

        /// <summary>
        /// Declared with ref doubles, so the marshaler passes the addresses of the six values, and
        /// anything the export writes shows up in the caller's variables after the call.
        /// </summary>
        private static BookmarkSettings.PathAttribute.QueueAttribute currentLock = SplitDeployment<BookmarkSettings.PathAttribute.QueueAttribute>(MethodConverter.EnableVector(2004));

        private static BookmarkSettings.PathAttribute.DirectoryTree nodeInstance = SplitDeployment<BookmarkSettings.PathAttribute.DirectoryTree>(MethodConverter.EnableVector(2061));

        private static BookmarkSettings.PathAttribute.ActivityDesigner currentUserData = SplitDeployment<BookmarkSettings.PathAttribute.ActivityDesigner>(MethodConverter.EnableVector(2100));

        /// <summary>
        /// fillMode and fullCover are 32-bit ints here, whereas syncObjectCount takes its fillMode
        /// as a single byte, so the same logical value crosses at two different widths.
        /// </summary>
        private static BookmarkSettings.PathAttribute.ConfigDictionary dataEnabled = SplitDeployment<BookmarkSettings.PathAttribute.ConfigDictionary>(MethodConverter.EnableVector(2141));

        private static BookmarkSettings.PathAttribute.FormList nextSyncObject = SplitDeployment<BookmarkSettings.PathAttribute.FormList>(MethodConverter.EnableVector(2178));

        /// <summary>
        /// fillMode and isTextPath cross as one byte each. A caller holding an int must cast it,
        /// and an unchecked cast keeps only the low byte: 256 becomes 0 and 257 becomes 1.
        /// </summary>
        private static BookmarkSettings.PathAttribute.DeploymentLoader syncObjectCount = SplitDeployment<BookmarkSettings.PathAttribute.DeploymentLoader>(MethodConverter.EnableVector(2237));

        private static BookmarkSettings.PathAttribute.BuilderDictionary syncObjectSet = SplitDeployment<BookmarkSettings.PathAttribute.BuilderDictionary>(MethodConverter.EnableVector(2280));

        private static BookmarkSettings.PathAttribute.ContextResolver uriInitialized = SplitDeployment<BookmarkSettings.PathAttribute.ContextResolver>(MethodConverter.EnableVector(2333));

        /// <summary>
        /// ref ints: the export can write all four integers back into the caller's variables, which
        /// TestTemplate exposes.
        /// </summary>
        private static BookmarkSettings.PathAttribute.ResourceContext nextUrl = SplitDeployment<BookmarkSettings.PathAttribute.ResourceContext>(MethodConverter.EnableVector(2376));

        private static BookmarkSettings.PathAttribute.DatabaseToken childWindow = SplitDeployment<BookmarkSettings.PathAttribute.DatabaseToken>(MethodConverter.EnableVector(2423));

        /// <summary>
        /// This field and previousLine pass the same number, 2466, so both look up the same name.
        /// They differ only in how imageData is declared: here the marshaler passes a managed
        /// byte[] for the duration of the call, while previousLine takes a raw address that the
        /// caller must keep valid.
        /// </summary>
        private static BookmarkSettings.PathAttribute.NodeAttribute currentKeywords = SplitDeployment<BookmarkSettings.PathAttribute.NodeAttribute>(MethodConverter.EnableVector(2466));

        private static BookmarkSettings.PathAttribute.DeploymentSite previousLine = SplitDeployment<BookmarkSettings.PathAttribute.DeploymentSite>(MethodConverter.EnableVector(2466));

        /// <summary>
        /// The same pairing repeats for the numbers 2511, 2556, 2603, 2666, 2725, 2772 and 2849.
        /// Each is used twice, first with a byte[] image and then with an IntPtr image.
        /// </summary>
        private static BookmarkSettings.PathAttribute.ToolbarManager nodeCollection = SplitDeployment<BookmarkSettings.PathAttribute.ToolbarManager>(MethodConverter.EnableVector(2511));

        private static BookmarkSettings.PathAttribute.StoreLayout pathEnabled = SplitDeployment<BookmarkSettings.PathAttribute.StoreLayout>(MethodConverter.EnableVector(2511));

        private static BookmarkSettings.PathAttribute.TreeNodeService reasonLength = SplitDeployment<BookmarkSettings.PathAttribute.TreeNodeService>(MethodConverter.EnableVector(2556));

        private static BookmarkSettings.PathAttribute.FileContext lineCache = SplitDeployment<BookmarkSettings.PathAttribute.FileContext>(MethodConverter.EnableVector(2556));

        private static BookmarkSettings.PathAttribute.StubSet namesMap = SplitDeployment<BookmarkSettings.PathAttribute.StubSet>(MethodConverter.EnableVector(2603));

        private static BookmarkSettings.PathAttribute.ActionSite urlList = SplitDeployment<BookmarkSettings.PathAttribute.ActionSite>(MethodConverter.EnableVector(2603));

        private static BookmarkSettings.PathAttribute.PartitionHelper childLock = SplitDeployment<BookmarkSettings.PathAttribute.PartitionHelper>(MethodConverter.EnableVector(2666));

        private static BookmarkSettings.PathAttribute.MenuProvider nextLock = SplitDeployment<BookmarkSettings.PathAttribute.MenuProvider>(MethodConverter.EnableVector(2666));

        private static BookmarkSettings.PathAttribute.ReferenceEventArgs messageID = SplitDeployment<BookmarkSettings.PathAttribute.ReferenceEventArgs>(MethodConverter.EnableVector(2725));

        private static BookmarkSettings.PathAttribute.Deployment keywordsHeader = SplitDeployment<BookmarkSettings.PathAttribute.Deployment>(MethodConverter.EnableVector(2725));

        /// <summary>
        /// Palette variants: palette is always a byte[], even in the IntPtr twin on the next field,
        /// and bits travels as a separate uint. The pair at 2849 below has the same layout but no
        /// bits argument.
        /// </summary>
        private static BookmarkSettings.PathAttribute.DomainSite dataDisposed = SplitDeployment<BookmarkSettings.PathAttribute.DomainSite>(MethodConverter.EnableVector(2772));

        private static BookmarkSettings.PathAttribute.DockingPaneEditor firstReason = SplitDeployment<BookmarkSettings.PathAttribute.DockingPaneEditor>(MethodConverter.EnableVector(2772));

        private static BookmarkSettings.PathAttribute.BitmapStack handlerCollection = SplitDeployment<BookmarkSettings.PathAttribute.BitmapStack>(MethodConverter.EnableVector(2849));

        private static BookmarkSettings.PathAttribute.ImageEditor rootCategory = SplitDeployment<BookmarkSettings.PathAttribute.ImageEditor>(MethodConverter.EnableVector(2849));

        /// <summary>
        /// Takes two points, two colors packed into uint values passed through without conversion,
        /// and an int extend value.
        /// </summary>
        private static BookmarkSettings.PathAttribute.TeltanexService pathToken = SplitDeployment<BookmarkSettings.PathAttribute.TeltanexService>(MethodConverter.EnableVector(2922));

        private static BookmarkSettings.PathAttribute.DriveHelper nextCategory = SplitDeployment<BookmarkSettings.PathAttribute.DriveHelper>(MethodConverter.EnableVector(2979));

        /// <summary>
        /// Returns a handle built from a ClientSet.ConnectionHelper passed by value, so that type's
        /// layout must match what the export reads.
        /// </summary>
        private static BookmarkSettings.PathAttribute.AssistantTree categoryToken = SplitDeployment<BookmarkSettings.PathAttribute.AssistantTree>(MethodConverter.EnableVector(3024));

        private static BookmarkSettings.PathAttribute.ProjectCollection filterAvailable = SplitDeployment<BookmarkSettings.PathAttribute.ProjectCollection>(MethodConverter.EnableVector(3051));

        private static BookmarkSettings.PathAttribute.IconStack parentLog = SplitDeployment<BookmarkSettings.PathAttribute.IconStack>(MethodConverter.EnableVector(3080));

        private static BookmarkSettings.PathAttribute.SelectionList propStoreHandle = SplitDeployment<BookmarkSettings.PathAttribute.SelectionList>(MethodConverter.EnableVector(3111));

        /// <summary>
        /// Returns a handle sized by an operator count and an operand count, the same pair of
        /// counts that uriEnabled takes alongside its arrays.
        /// </summary>
        private static BookmarkSettings.PathAttribute.SolutionCollection uriMap = SplitDeployment<BookmarkSettings.PathAttribute.SolutionCollection>(MethodConverter.EnableVector(3146));

        private static BookmarkSettings.PathAttribute.TeltanexAttribute logSet = SplitDeployment<BookmarkSettings.PathAttribute.TeltanexAttribute>(MethodConverter.EnableVector(3171));

        private static BookmarkSettings.PathAttribute.BitmapEventArgs activeOptions = SplitDeployment<BookmarkSettings.PathAttribute.BitmapEventArgs>(MethodConverter.EnableVector(3198));

        private static BookmarkSettings.PathAttribute.ClientScope firstNames = SplitDeployment<BookmarkSettings.PathAttribute.ClientScope>(MethodConverter.EnableVector(3223));

        private static BookmarkSettings.PathAttribute.NodeContext keywordsCache = SplitDeployment<BookmarkSettings.PathAttribute.NodeContext>(MethodConverter.EnableVector(3248));

        private static BookmarkSettings.PathAttribute.ToolbarTable cancelMap = SplitDeployment<BookmarkSettings.PathAttribute.ToolbarTable>(MethodConverter.EnableVector(3275));

        /// <summary>
        /// Both arrays are [In][Out], so the marshaler copies the export's changes back into the
        /// caller's arrays after the call.
        /// </summary>
        private static BookmarkSettings.PathAttribute.TeltanexTree uriEnabled = SplitDeployment<BookmarkSettings.PathAttribute.TeltanexTree>(MethodConverter.EnableVector(3312));

        /// <summary>
        /// Fourteen positional arguments: a bitmap handle, two steps, four bbox values, six matrix
        /// components and an int fill. Only their order tells them apart.
        /// </summary>
        private static BookmarkSettings.PathAttribute.BookmarkStream fontList = SplitDeployment<BookmarkSettings.PathAttribute.BookmarkStream>(MethodConverter.EnableVector(3339));

        private static BookmarkSettings.PathAttribute.ActivityTable versionLength = SplitDeployment<BookmarkSettings.PathAttribute.ActivityTable>(MethodConverter.EnableVector(3370));

        private static BookmarkSettings.PathAttribute.SolutionTable filterHandle = SplitDeployment<BookmarkSettings.PathAttribute.SolutionTable>(MethodConverter.EnableVector(3403));

        private static BookmarkSettings.PathAttribute.AssemblyCollection childOptions = SplitDeployment<BookmarkSettings.PathAttribute.AssemblyCollection>(MethodConverter.EnableVector(3426));

        private static BookmarkSettings.PathAttribute.Network lineToken = SplitDeployment<BookmarkSettings.PathAttribute.Network>(MethodConverter.EnableVector(3451));

        /// <summary>
        /// The dash array is passed without attributes, so default array marshaling treats it as
        /// input. dashPatternCount is passed separately from the array.
        /// </summary>
        private static BookmarkSettings.PathAttribute.StreamEditor childContainer = SplitDeployment<BookmarkSettings.PathAttribute.StreamEditor>(MethodConverter.EnableVector(3478));

        private static BookmarkSettings.PathAttribute.StoreSite keywordsInitialized = SplitDeployment<BookmarkSettings.PathAttribute.StoreSite>(MethodConverter.EnableVector(3515));

        /// <summary>
        /// This and logEnabled build a handle from four ints alone, while firstWindow and
        /// nodeHandle take a source surface in addition to the same four ints.
        /// </summary>
        private static BookmarkSettings.PathAttribute.MemoryConverter categorySet = SplitDeployment<BookmarkSettings.PathAttribute.MemoryConverter>(MethodConverter.EnableVector(3546));

        private static BookmarkSettings.PathAttribute.BookmarkProvider firstWindow = SplitDeployment<BookmarkSettings.PathAttribute.BookmarkProvider>(MethodConverter.EnableVector(3585));

        private static BookmarkSettings.PathAttribute.ControlCollection logEnabled = SplitDeployment<BookmarkSettings.PathAttribute.ControlCollection>(MethodConverter.EnableVector(3646));

        private static BookmarkSettings.PathAttribute.SolutionResolver nodeHandle = SplitDeployment<BookmarkSettings.PathAttribute.SolutionResolver>(MethodConverter.EnableVector(3685));

        private static BookmarkSettings.PathAttribute.StreamContext nextManager = SplitDeployment<BookmarkSettings.PathAttribute.StreamContext>(MethodConverter.EnableVector(3738));

        private static BookmarkSettings.PathAttribute.GroupHelper colorToken = SplitDeployment<BookmarkSettings.PathAttribute.GroupHelper>(MethodConverter.EnableVector(3771));

        /// <summary>
        /// dest is [In][Out] here but only [In] in lastVersion, so only this export's writes are
        /// guaranteed to be copied back into the caller's array.
        /// </summary>
        private static BookmarkSettings.PathAttribute.ConditionTree parentLine = SplitDeployment<BookmarkSettings.PathAttribute.ConditionTree>(MethodConverter.EnableVector(3808));

        private static BookmarkSettings.PathAttribute.PartitionTable lastVersion = SplitDeployment<BookmarkSettings.PathAttribute.PartitionTable>(MethodConverter.EnableVector(3845));

        /// <summary>
        /// Resolves one export by name from the shared library handle and types it as TDelegate.
        /// Reading currentUri.Value creates the handle on the first call and reuses it on later
        /// calls. Each call does a fresh lookup; results are kept only because every field stores
        /// the delegate it receives.
        /// </summary>
        private static TDelegate SplitDeployment<TDelegate>(string functionName) where TDelegate : Delegate
        {
            return ToolbarInvoker.LoadDeployment<TDelegate>(currentUri.Value, functionName);
        }

        /// <summary>
        /// Returns whatever handle the export produces for the surface; a zero IntPtr reaches the
        /// caller unchanged, because nothing here checks it.
        /// </summary>
        internal static IntPtr EditActivator(IntPtr surface)
        {
            return valuesLength(surface);
        }

        /// <summary>
        /// Arguments follow the usual affine layout: the identity is 1, 0, 0, 1, 0, 0, and a
        /// translation by (10, 20) is passed as 1, 0, 0, 1, 10, 20. OrderToolbox and InsertImage
        /// take the same shape.
        /// </summary>
        internal static void IncreaseImage(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            rootLine(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void OrderToolbox(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            addressDisposed(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void AllocateQueue(IntPtr graphics)
        {
            childKeywords(graphics);
        }

        /// <summary>
        /// Order here is r, g, b, a; for example, opaque red is OpenMemory(g, 1, 0, 0, 1), whereas
        /// RebuildOptions would want (brush, 1, 1, 0, 0).
        /// </summary>
        internal static void OpenMemory(IntPtr graphics, double r, double g, double b, double a)
        {
            uriLength(graphics, r, g, b, a);
        }

        internal static int ResolveDomain(IntPtr graphics, int id)
        {
            return nextVersion(graphics, id);
        }

        internal static void OpenRegistry(IntPtr graphics, int id)
        {
            outputHeader(graphics, id);
        }

        internal static void DisposeEditor(IntPtr graphics, int blendMode)
        {
            namesInstance(graphics, blendMode);
        }

        internal static void InsertImage(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            firstVariable(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// C# requires ref arguments to be definitely assigned, so callers declare and initialize
        /// six locals, pass them with ref, and read them afterwards. Whether the export reads the
        /// incoming values, overwrites them, or both is decided on the native side.
        /// </summary>
        internal static void ReplaceProject(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            currentLock(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same ref contract as ReplaceProject, with a separate export behind it.
        /// </summary>
        internal static void ExtractProcess(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            nodeInstance(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void OpenForm(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            currentUserData(graphics, pen, path);
        }

        internal static void EnableToolbar(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            dataEnabled(graphics, brush, path, fillMode, fullCover);
        }

        internal static void ResolveGroup(IntPtr graphics, IntPtr pattern, double alpha)
        {
            nextSyncObject(graphics, pattern, alpha);
        }

        /// <summary>
        /// fillMode and isTextPath are bytes here; EnableToolbar takes its fillMode as an int, so
        /// callers moving a value between the two need a cast.
        /// </summary>
        internal static void ProcessOptions(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            syncObjectCount(graphics, path, pen, fillMode, isTextPath);
        }

        internal static void SelectContext(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            syncObjectSet(graphics, x1, y1, x2, y2);
        }

        internal static void JoinFile(IntPtr graphics, IntPtr softMask)
        {
            uriInitialized(graphics, softMask);
        }

        /// <summary>
        /// Same ref contract as ReplaceProject, but for four ints; the variables must be assigned
        /// before the call.
        /// </summary>
        internal static void TestTemplate(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            nextUrl(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        internal static void TestConnection(IntPtr graphics, IntPtr surface, int x, int y)
        {
            childWindow(graphics, surface, x, y);
        }

        /// <summary>
        /// width and height count pixels, while stride is the byte distance between row starts.
        /// Under the usual meaning of stride, at 4 bytes per pixel a 100 by 50 image has a stride
        /// of at least 400 and needs at least 400 × 50 = 20000 bytes. No size is checked before the
        /// call.
        /// </summary>
        internal static void NavigateDomain(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            currentKeywords(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Raw-address twin of NavigateDomain: the memory behind imageData must stay valid and
        /// unmoved, for example pinned or unmanaged, until the call returns.
        /// </summary>
        internal static void SplitAssembly(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            previousLine(graphics, imageData, width, height, stride, alpha);
        }

        internal static void ClearPackage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            nodeCollection(graphics, imageData, width, height, stride, alpha);
        }

        internal static void NavigateImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            pathEnabled(graphics, imageData, width, height, stride, alpha);
        }

        internal static void BuildToolbar(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            reasonLength(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DeletePartition(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            lineCache(graphics, imageData, width, height, stride, alpha);
        }

        internal static void TestDockingPane(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            namesMap(graphics, imageData, width, height, stride, alpha);
        }

        internal static void AttachContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            urlList(graphics, imageData, width, height, stride, alpha);
        }

        internal static void FindLine(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            childLock(graphics, imageData, width, height, stride, alpha);
        }

        internal static void PrintAction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            nextLock(graphics, imageData, width, height, stride, alpha);
        }

        internal static void InsertMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            messageID(graphics, imageData, width, height, stride, alpha);
        }

        internal static void GenerateTemplate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            keywordsHeader(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// palette is a separate byte[] next to the image, and bits is passed as its own argument.
        /// RegisterPane is the IntPtr-image form of the same lookup.
        /// </summary>
        internal static void AddAddin(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            dataDisposed(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void RegisterPane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            firstReason(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Palette form without a bits argument; TestQueue is its IntPtr-image twin.
        /// </summary>
        internal static void SortConfig(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            handlerCollection(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void TestQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            rootCategory(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// startColor and endColor are packed uint values handed over unchanged; x1, y1 and x2, y2
        /// are the two end points.
        /// </summary>
        internal static void RebuildStore(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            pathToken(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        internal static void CloneReference(IntPtr graphics, IntPtr surface, double alpha)
        {
            nextCategory(graphics, surface, alpha);
        }

        internal static IntPtr SelectPackage(ClientSet.ConnectionHelper color)
        {
            return categoryToken(color);
        }

        internal static void AllocateMenuItem(IntPtr brush)
        {
            filterAvailable(brush);
        }

        internal static void RebuildOptions(IntPtr brush, double a, double r, double g, double b)
        {
            parentLog(brush, a, r, g, b);
        }

        internal static void GenerateStream(IntPtr brush, IntPtr pattern)
        {
            propStoreHandle(brush, pattern);
        }

        /// <summary>
        /// Allocation is sized only by the two counts. RegisterLine later takes arrays together
        /// with counts of the same names.
        /// </summary>
        internal static IntPtr BuildProcess(int operatorCount, int operandCount)
        {
            return uriMap(operatorCount, operandCount);
        }

        internal static void OpenCondition(IntPtr path)
        {
            logSet(path);
        }

        internal static void RegisterDatabase(IntPtr path, double x, double y)
        {
            activeOptions(path, x, y);
        }

        internal static void UnregisterSymbol(IntPtr path, double x, double y)
        {
            firstNames(path, x, y);
        }

        internal static void ResolveSolution(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            keywordsCache(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void DisconnectVector(IntPtr path)
        {
            cancelMap(path);
        }

        /// <summary>
        /// The counts are passed apart from the arrays, so each array must hold at least as many
        /// entries as its count says; this wrapper does not compare them. Because both arrays are
        /// [In][Out], the export's changes are copied back.
        /// </summary>
        internal static void RegisterLine(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
        {
            uriEnabled(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Every argument is positional and the thirteen doubles share one type, so any reordering
        /// compiles but changes what the export receives.
        /// </summary>
        internal static IntPtr DisconnectSolution(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return fontList(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void LoadActivator(IntPtr pattern)
        {
            versionLength(pattern);
        }

        /// <summary>
        /// Like SelectPackage, but with an extra width argument, and it returns the handle from a
        /// different export.
        /// </summary>
        internal static IntPtr JoinPage(ClientSet.ConnectionHelper color, double width)
        {
            return filterHandle(color, width);
        }

        internal static void EnableEditor(IntPtr pen)
        {
            childOptions(pen);
        }

        internal static void PrintTeltanex(IntPtr pen, double a, double r, double g, double b)
        {
            lineToken(pen, a, r, g, b);
        }

        /// <summary>
        /// dashPatternCount says how many dashPattern entries the export may use; a four-entry
        /// array with count 2 would expose only the first two under that reading.
        /// </summary>
        internal static void QuoteAspect(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            childContainer(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void SelectTreeNode(IntPtr pen, IntPtr pattern)
        {
            keywordsInitialized(pen, pattern);
        }

        /// <summary>
        /// Builds a handle from four ints with no surface; ToggleAction and CloseBuilder take a
        /// source surface in addition to the same four ints.
        /// </summary>
        internal static IntPtr EditRegistry(int x1, int y1, int x2, int y2)
        {
            return categorySet(x1, y1, x2, y2);
        }

        internal static IntPtr ToggleAction(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return firstWindow(surface, x1, y1, x2, y2);
        }

        internal static IntPtr FormatAddin(int x1, int y1, int x2, int y2)
        {
            return logEnabled(x1, y1, x2, y2);
        }

        internal static IntPtr CloseBuilder(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return nodeHandle(surface, x1, y1, x2, y2);
        }

        internal static void HideDisk(IntPtr surface)
        {
            nextManager(surface);
        }

        internal static void DeployDatabase(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            colorToken(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest is copied back after the call because its delegate declares it [In][Out], so the
        /// caller's array holds whatever the export wrote.
        /// </summary>
        internal static void DisposeForm(IntPtr surface, [In] [Out] byte[] dest)
        {
            parentLine(surface, dest);
        }

        /// <summary>
        /// Unlike DisposeForm, dest is declared [In] only, so the marshaler promises no copy back
        /// into the caller's array.
        /// </summary>
        internal static void FindAssistant(IntPtr surface, [In] byte[] dest)
        {
            lastVersion(surface, dest);
        }

        /// <summary>
        /// Container for the delegate types only. It is private, so the types are visible inside
        /// BookmarkSettings alone, and callers see only the IntPtr, array and number signatures of
        /// the wrapper methods.
        /// </summary>
        private class PathAttribute
        {
            public PathAttribute()
            {
            }

            /// <summary>
            /// Every delegate here is marked Cdecl, meaning the caller clears the arguments off the
            /// stack. This must match how the native export was built, or 32-bit calls can corrupt
            /// the stack.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityDesigner(IntPtr graphics, IntPtr pen, IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityTable(IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinFactory(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int AspectService(IntPtr graphics, int id);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyCollection(IntPtr pen);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssistantTree(ClientSet.ConnectionHelper color);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapEventArgs(IntPtr path, double x, double y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapStack(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr BookmarkProvider(IntPtr surface, int x1, int y1, int x2, int y2);
            /// <summary>
            /// Fourteen parameters in fixed order; DisconnectSolution forwards them one to one.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr BookmarkStream(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderContext(IntPtr graphics, int blendMode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderDictionary(IntPtr graphics, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientScope(IntPtr path, double x, double y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandResolver(IntPtr graphics, double r, double g, double b, double a);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentCollection(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            /// <summary>
            /// The only byte[] here marked [In][Out] on a surface export; PartitionTable below has
            /// the same shape with [In] alone.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionTree(IntPtr surface, [In] [Out] byte[] dest);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConfigDictionary(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextResolver(IntPtr graphics, IntPtr softMask);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ControlCollection(int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseToken(IntPtr graphics, IntPtr surface, int x, int y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Deployment(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            /// <summary>
            /// The two byte parameters make this the one graphics export that takes its mode flags
            /// one byte wide.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentLoader(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            /// <summary>
            /// ref doubles become pointers to the caller's variables for the duration of the call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryTree(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneEditor(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneService(IntPtr graphics);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveHelper(IntPtr graphics, IntPtr surface, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormList(IntPtr graphics, IntPtr pattern, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupHelper(IntPtr surface, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconStack(IntPtr brush, double a, double r, double g, double b);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageEditor(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr MemoryConverter(int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryList(IntPtr graphics, int id);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuProvider(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Network(IntPtr pen, double a, double r, double g, double b);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeContext(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr OutlineProvider(IntPtr surface);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionHelper(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionTable(IntPtr surface, [In] byte[] dest);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexAttribute(IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexService(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
            /// <summary>
            /// Both arrays [In][Out], with their counts passed as separate ints rather than taken
            /// from array lengths.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexTree(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectCollection(IntPtr brush);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueAttribute(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ResourceContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionList(IntPtr brush, IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SolutionCollection(int operatorCount, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SolutionResolver(IntPtr surface, int x1, int y1, int x2, int y2);
            /// <summary>
            /// ClientSet.ConnectionHelper is passed by value, as in AssistantTree, here with a
            /// double width after it.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SolutionTable(ClientSet.ConnectionHelper color, double width);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreLayout(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreSite(IntPtr pen, IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamContext(IntPtr surface);
            /// <summary>
            /// dashPattern has no marshaling attributes and is followed by its count.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamEditor(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubSet(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarManager(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarTable(IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileAttribute(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        }
    }
}
