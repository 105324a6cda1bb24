/*
 * Binds a set of unmanaged cdecl functions to managed delegates and exposes each one through a
 * static forwarding method. The first time the class is used, the static constructor gets one
 * IntPtr from ContextSite.BatchBuildDisk. It then fills every delegate field by passing that
 * IntPtr and a name from TemplateContext.BatchBuildDisk to ContextSite.AllocateXmlFile. Each
 * internal method forwards its arguments unchanged to one of those delegates and returns its
 * result, if it has one. The nested VectorDesigner class declares the delegate signatures, and
 * those signatures decide how each argument is marshaled.
 */
using System;
using System.Runtime.InteropServices;
using MivaFen.Wpf;
using SeldaZo;
namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Has no instance members. All state is in static fields that the static constructor sets, and
    /// nothing in the class assigns them again, so after type initialization the delegates stay
    /// fixed for the life of the AppDomain.
    /// </summary>
    internal class MenuItemOptions
    {
        private const string nextPath = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Runs once, before the first access to any static member, so the first call to any
        /// wrapper pays for every lookup below. userDataHeader has to be assigned first because
        /// BatchBuildClient reads userDataHeader.Value, and that first read runs the Lazy factory
        /// inside this constructor. If any lookup throws, the exception escapes as
        /// TypeInitializationException, and every later use of the class throws again instead of
        /// retrying.
        /// </summary>
        static MenuItemOptions()
        {
            // ContextSite.BatchBuildDisk is given MenuItemOptions as its type argument and the
            // result of TemplateContext.BatchBuildDisk(3882). The IntPtr it returns becomes the
            // shared first argument of every AllocateXmlFile call made through BatchBuildClient.
            userDataHeader = new Lazy<IntPtr>(() => ContextSite.BatchBuildDisk<MenuItemOptions>(TemplateContext.BatchBuildDisk(3882)));
            // Each assignment pairs a delegate type from VectorDesigner with a name from
            // TemplateContext.BatchBuildDisk. The type chosen here fixes how the wrapper's
            // arguments are marshaled when the delegate is invoked, so the type and the looked-up
            // function have to agree.
            variableHandle = BatchBuildClient<VectorDesigner.DeviceDesigner>(TemplateContext.BatchBuildDisk(1589));
            categoryAvailable = BatchBuildClient<VectorDesigner.DirectoryEventArgs>(TemplateContext.BatchBuildDisk(1622));
            currentPropStore = BatchBuildClient<VectorDesigner.ReferenceSettings>(TemplateContext.BatchBuildDisk(1679));
            firstContainer = BatchBuildClient<VectorDesigner.ActionHelper>(TemplateContext.BatchBuildDisk(1738));
            activeUserData = BatchBuildClient<VectorDesigner.MenuType>(TemplateContext.BatchBuildDisk(1773));
            versionMap = BatchBuildClient<VectorDesigner.ActivatorAttribute>(TemplateContext.BatchBuildDisk(1804));
            messageMap = BatchBuildClient<VectorDesigner.BitmapContext>(TemplateContext.BatchBuildDisk(1859));
            activeGenerator = BatchBuildClient<VectorDesigner.FormConverter>(TemplateContext.BatchBuildDisk(1920));
            userDataList = BatchBuildClient<VectorDesigner.ClientStack>(TemplateContext.BatchBuildDisk(1965));
            nextLock = BatchBuildClient<VectorDesigner.PartitionDictionary>(TemplateContext.BatchBuildDisk(2004));
            messageLength = BatchBuildClient<VectorDesigner.PathToken>(TemplateContext.BatchBuildDisk(2061));
            containerHeader = BatchBuildClient<VectorDesigner.DriveType>(TemplateContext.BatchBuildDisk(2100));
            versionHeader = BatchBuildClient<VectorDesigner.DiskSite>(TemplateContext.BatchBuildDisk(2141));
            childGenerator = BatchBuildClient<VectorDesigner.TemplateSet>(TemplateContext.BatchBuildDisk(2178));
            propStoreHeader = BatchBuildClient<VectorDesigner.FileAttribute>(TemplateContext.BatchBuildDisk(2237));
            sessionSet = BatchBuildClient<VectorDesigner.BuilderManager>(TemplateContext.BatchBuildDisk(2280));
            handlerList = BatchBuildClient<VectorDesigner.FileContext>(TemplateContext.BatchBuildDisk(2333));
            activeNode = BatchBuildClient<VectorDesigner.GroupFactory>(TemplateContext.BatchBuildDisk(2376));
            childValues = BatchBuildClient<VectorDesigner.StubCollection>(TemplateContext.BatchBuildDisk(2423));
            // valuesID and keywordsEnabled get the same argument, 2466, so both are bound from the
            // same name. One delegate type takes the pixels as a [In] byte[] array and the other
            // as a raw IntPtr. Numbers 2511, 2556, 2603, 2666, 2725, 2772 and 2849 repeat this
            // array/pointer pairing on the lines that follow.
            valuesID = BatchBuildClient<VectorDesigner.PathHelper>(TemplateContext.BatchBuildDisk(2466));
            keywordsEnabled = BatchBuildClient<VectorDesigner.FileStream>(TemplateContext.BatchBuildDisk(2466));
            rootOptions = BatchBuildClient<VectorDesigner.ActivityScope>(TemplateContext.BatchBuildDisk(2511));
            lastManager = BatchBuildClient<VectorDesigner.ResourceSettings>(TemplateContext.BatchBuildDisk(2511));
            queryInstance = BatchBuildClient<VectorDesigner.ActivityEditor>(TemplateContext.BatchBuildDisk(2556));
            cancelCollection = BatchBuildClient<VectorDesigner.EditorDesigner>(TemplateContext.BatchBuildDisk(2556));
            nextCancel = BatchBuildClient<VectorDesigner.QueueEditor>(TemplateContext.BatchBuildDisk(2603));
            messageCache = BatchBuildClient<VectorDesigner.MenuOptions>(TemplateContext.BatchBuildDisk(2603));
            currentLine = BatchBuildClient<VectorDesigner.ContextTable>(TemplateContext.BatchBuildDisk(2666));
            rootName = BatchBuildClient<VectorDesigner.LineCollection>(TemplateContext.BatchBuildDisk(2666));
            reasonInitialized = BatchBuildClient<VectorDesigner.TeltanexFactory>(TemplateContext.BatchBuildDisk(2725));
            messageEnabled = BatchBuildClient<VectorDesigner.ImageType>(TemplateContext.BatchBuildDisk(2725));
            parentManager = BatchBuildClient<VectorDesigner.ProcessResolver>(TemplateContext.BatchBuildDisk(2772));
            colorSet = BatchBuildClient<VectorDesigner.QueueLayout>(TemplateContext.BatchBuildDisk(2772));
            syncObjectCollection = BatchBuildClient<VectorDesigner.TeltanexSettings>(TemplateContext.BatchBuildDisk(2849));
            parentTimer = BatchBuildClient<VectorDesigner.NodeLayout>(TemplateContext.BatchBuildDisk(2849));
            // From here to the end of the constructor, each number is used for only one field.
            namesPosition = BatchBuildClient<VectorDesigner.TreeNodeEditor>(TemplateContext.BatchBuildDisk(2922));
            userDataCount = BatchBuildClient<VectorDesigner.DeploymentInvoker>(TemplateContext.BatchBuildDisk(2979));
            generatorCache = BatchBuildClient<VectorDesigner.DriveSerializer>(TemplateContext.BatchBuildDisk(3024));
            urlToken = BatchBuildClient<VectorDesigner.AssemblyHelper>(TemplateContext.BatchBuildDisk(3051));
            currentOutput = BatchBuildClient<VectorDesigner.TemplateProvider>(TemplateContext.BatchBuildDisk(3080));
            userDataAvailable = BatchBuildClient<VectorDesigner.DialogEditor>(TemplateContext.BatchBuildDisk(3111));
            firstOutput = BatchBuildClient<VectorDesigner.DiskLoader>(TemplateContext.BatchBuildDisk(3146));
            queryDisposed = BatchBuildClient<VectorDesigner.RegistryLayout>(TemplateContext.BatchBuildDisk(3171));
            generatorToken = BatchBuildClient<VectorDesigner.ActionContext>(TemplateContext.BatchBuildDisk(3198));
            lastAddress = BatchBuildClient<VectorDesigner.SelectionInfo>(TemplateContext.BatchBuildDisk(3223));
            propStoreEnabled = BatchBuildClient<VectorDesigner.ResourceContext>(TemplateContext.BatchBuildDisk(3248));
            uriCount = BatchBuildClient<VectorDesigner.NetworkToken>(TemplateContext.BatchBuildDisk(3275));
            activeLog = BatchBuildClient<VectorDesigner.ComponentAttribute>(TemplateContext.BatchBuildDisk(3312));
            childUri = BatchBuildClient<VectorDesigner.ProcessStack>(TemplateContext.BatchBuildDisk(3339));
            nodeInstance = BatchBuildClient<VectorDesigner.ActionEventArgs>(TemplateContext.BatchBuildDisk(3370));
            handlerMap = BatchBuildClient<VectorDesigner.NodeToken>(TemplateContext.BatchBuildDisk(3403));
            previousCancel = BatchBuildClient<VectorDesigner.PackageContext>(TemplateContext.BatchBuildDisk(3426));
            keywordsInstance = BatchBuildClient<VectorDesigner.TemplateToken>(TemplateContext.BatchBuildDisk(3451));
            uriLength = BatchBuildClient<VectorDesigner.FileSettings>(TemplateContext.BatchBuildDisk(3478));
            dataCount = BatchBuildClient<VectorDesigner.PluginHelper>(TemplateContext.BatchBuildDisk(3515));
            currentFilter = BatchBuildClient<VectorDesigner.PluginQueue>(TemplateContext.BatchBuildDisk(3546));
            urlHeader = BatchBuildClient<VectorDesigner.BitmapLoader>(TemplateContext.BatchBuildDisk(3585));
            optionsEnabled = BatchBuildClient<VectorDesigner.QueueSite>(TemplateContext.BatchBuildDisk(3646));
            lineHeader = BatchBuildClient<VectorDesigner.AssistantSerializer>(TemplateContext.BatchBuildDisk(3685));
            urlMap = BatchBuildClient<VectorDesigner.ControlConverter>(TemplateContext.BatchBuildDisk(3738));
            valuesToken = BatchBuildClient<VectorDesigner.FileService>(TemplateContext.BatchBuildDisk(3771));
            rootFilter = BatchBuildClient<VectorDesigner.ProcessList>(TemplateContext.BatchBuildDisk(3808));
            pathList = BatchBuildClient<VectorDesigner.ReferenceType>(TemplateContext.BatchBuildDisk(3845));
        }

        /// <summary>
        /// Lazy wrapper around the IntPtr from ContextSite.BatchBuildDisk. In the default
        /// Lazy&lt;T&gt; mode the factory runs at most once, even under concurrent reads, and a
        /// thrown exception is cached. In practice the factory runs during the static constructor's
        /// first BatchBuildClient call.
        /// </summary>
        static readonly Lazy<IntPtr> userDataHeader;

        /// <summary>
        /// Delegates bound by the static constructor, one per wrapper method below. Each field is
        /// invoked by exactly one wrapper. They are not readonly, but only the static constructor
        /// writes them.
        /// </summary>
        private static VectorDesigner.DeviceDesigner variableHandle;
        private static VectorDesigner.DirectoryEventArgs categoryAvailable;
        private static VectorDesigner.ReferenceSettings currentPropStore;
        private static VectorDesigner.ActionHelper firstContainer;
        private static VectorDesigner.MenuType activeUserData;
        private static VectorDesigner.ActivatorAttribute versionMap;
        private static VectorDesigner.BitmapContext messageMap;
        private static VectorDesigner.FormConverter activeGenerator;
        private static VectorDesigner.ClientStack userDataList;
        private static VectorDesigner.PartitionDictionary nextLock;
        private static VectorDesigner.PathToken messageLength;
        private static VectorDesigner.DriveType containerHeader;
        private static VectorDesigner.DiskSite versionHeader;
        private static VectorDesigner.TemplateSet childGenerator;
        private static VectorDesigner.FileAttribute propStoreHeader;
        private static VectorDesigner.BuilderManager sessionSet;
        private static VectorDesigner.FileContext handlerList;
        private static VectorDesigner.GroupFactory activeNode;
        private static VectorDesigner.StubCollection childValues;
        private static VectorDesigner.PathHelper valuesID;
        private static VectorDesigner.FileStream keywordsEnabled;
        private static VectorDesigner.ActivityScope rootOptions;
        private static VectorDesigner.ResourceSettings lastManager;
        private static VectorDesigner.ActivityEditor queryInstance;
        private static VectorDesigner.EditorDesigner cancelCollection;
        private static VectorDesigner.QueueEditor nextCancel;
        private static VectorDesigner.MenuOptions messageCache;
        private static VectorDesigner.ContextTable currentLine;
        private static VectorDesigner.LineCollection rootName;
        private static VectorDesigner.TeltanexFactory reasonInitialized;
        private static VectorDesigner.ImageType messageEnabled;
        private static VectorDesigner.ProcessResolver parentManager;
        private static VectorDesigner.QueueLayout colorSet;
        private static VectorDesigner.TeltanexSettings syncObjectCollection;
        private static VectorDesigner.NodeLayout parentTimer;
        private static VectorDesigner.TreeNodeEditor namesPosition;
        private static VectorDesigner.DeploymentInvoker userDataCount;
        private static VectorDesigner.DriveSerializer generatorCache;
        private static VectorDesigner.AssemblyHelper urlToken;
        private static VectorDesigner.TemplateProvider currentOutput;
        private static VectorDesigner.DialogEditor userDataAvailable;
        private static VectorDesigner.DiskLoader firstOutput;
        private static VectorDesigner.RegistryLayout queryDisposed;
        private static VectorDesigner.ActionContext generatorToken;
        private static VectorDesigner.SelectionInfo lastAddress;
        private static VectorDesigner.ResourceContext propStoreEnabled;
        private static VectorDesigner.NetworkToken uriCount;
        private static VectorDesigner.ComponentAttribute activeLog;
        private static VectorDesigner.ProcessStack childUri;
        private static VectorDesigner.ActionEventArgs nodeInstance;
        private static VectorDesigner.NodeToken handlerMap;
        private static VectorDesigner.PackageContext previousCancel;
        private static VectorDesigner.TemplateToken keywordsInstance;
        private static VectorDesigner.FileSettings uriLength;
        private static VectorDesigner.PluginHelper dataCount;
        private static VectorDesigner.PluginQueue currentFilter;
        private static VectorDesigner.BitmapLoader urlHeader;
        private static VectorDesigner.QueueSite optionsEnabled;
        private static VectorDesigner.AssistantSerializer lineHeader;
        private static VectorDesigner.ControlConverter urlMap;
        private static VectorDesigner.FileService valuesToken;
        private static VectorDesigner.ProcessList rootFilter;
        private static VectorDesigner.ReferenceType pathList;

        /// <summary>
        /// Reads userDataHeader.Value, which forces the Lazy factory on first use, and passes that
        /// IntPtr with name to ContextSite.AllocateXmlFile to get a TDelegate. The Delegate
        /// constraint limits TDelegate to delegate types, so each call site picks the signature
        /// through the type argument. The result is returned unchanged.
        /// </summary>
        private static TDelegate BatchBuildClient<TDelegate>(string name) where TDelegate : Delegate
        {
            return ContextSite.AllocateXmlFile<TDelegate>(userDataHeader.Value, name);
        }

        /// <summary>
        /// Passes surface to variableHandle and returns the IntPtr it produces. The class keeps no
        /// copy of the result, so the caller must hold on to it for later calls.
        /// </summary>
        internal static IntPtr AttachResource(IntPtr surface)
        {
            return variableHandle(surface);
        }

        /// <summary>
        /// Forwards a graphics handle and six doubles, named for the entries of a 2D affine matrix,
        /// to categoryAvailable. AddOptions and SaveXmlFile take the identical argument list but
        /// call different delegates, so swapping one wrapper for another still compiles yet reaches
        /// a different function.
        /// </summary>
        internal static void DisposePartition(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            categoryAvailable(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Same shape as DisposePartition. The doubles go by value, so nothing the callee does to
        /// them reaches the caller; ExitPath is the ref form.
        /// </summary>
        internal static void AddOptions(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            currentPropStore(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Takes only the graphics handle, and nothing beyond it is marshaled.
        /// </summary>
        internal static void DisableEditor(IntPtr graphics)
        {
            firstContainer(graphics);
        }

        /// <summary>
        /// The order here is r, g, b, a, whereas ResolvePartition and CloneActivator put a first.
        /// Arguments are positional, so each caller must follow the order of the wrapper it uses.
        /// </summary>
        internal static void ResolveDatabase(IntPtr graphics, double r, double g, double b, double a)
        {
            activeUserData(graphics, r, g, b, a);
        }

        /// <summary>
        /// Returns versionMap's int unchanged. BuildSymbol takes the same graphics and id pair but
        /// returns nothing.
        /// </summary>
        internal static int RemoveEmulator(IntPtr graphics, int id)
        {
            return versionMap(graphics, id);
        }

        /// <summary>
        /// Same arguments as RemoveEmulator, but the call goes through messageMap and any result is
        /// discarded by the delegate's void signature.
        /// </summary>
        internal static void BuildSymbol(IntPtr graphics, int id)
        {
            messageMap(graphics, id);
        }

        /// <summary>
        /// blendMode is a plain int, and no enum or range applies here, so any value is passed
        /// through as is.
        /// </summary>
        internal static void ResolveStream(IntPtr graphics, int blendMode)
        {
            activeGenerator(graphics, blendMode);
        }

        /// <summary>
        /// The third by-value matrix wrapper, bound through userDataList.
        /// </summary>
        internal static void SaveXmlFile(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            userDataList(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// All six matrix values are ref, so the marshaller passes pointers to the caller's
        /// doubles. Whatever the callee writes there is visible in the caller's variables after
        /// return. C# requires ref arguments to be definitely assigned, so callers must initialize
        /// all six first.
        /// </summary>
        internal static void ExitPath(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            nextLock(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same ref signature as ExitPath, but bound through messageLength, which is a separate
        /// lookup.
        /// </summary>
        internal static void QuoteEditor(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            messageLength(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Argument order is graphics, pen, path. DeployContext takes path before pen, so the two
        /// handles must be swapped when moving a call between these wrappers.
        /// </summary>
        internal static void ProcessDevice(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            containerHeader(graphics, pen, path);
        }

        /// <summary>
        /// fillMode and fullCover are four-byte ints here, while DeployContext passes its fillMode
        /// as a single byte. The delegate type decides that width.
        /// </summary>
        internal static void CopyConnection(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            versionHeader(graphics, brush, path, fillMode, fullCover);
        }

        /// <summary>
        /// Passes a pattern handle together with an alpha double to childGenerator.
        /// </summary>
        internal static void ResolveSelection(IntPtr graphics, IntPtr pattern, double alpha)
        {
            childGenerator(graphics, pattern, alpha);
        }

        /// <summary>
        /// fillMode and isTextPath travel as one-byte values, matching the byte parameters of the
        /// FileAttribute delegate. A wider value has to be narrowed by the caller before the call.
        /// </summary>
        internal static void DeployContext(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            propStoreHeader(graphics, path, pen, fillMode, isTextPath);
        }

        /// <summary>
        /// Integer corner coordinates are passed by value; GenerateProcess is the ref counterpart
        /// with the same four names.
        /// </summary>
        internal static void PrintDeployment(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            sessionSet(graphics, x1, y1, x2, y2);
        }

        /// <summary>
        /// Forwards a softMask handle along with the graphics handle.
        /// </summary>
        internal static void AllocateContext(IntPtr graphics, IntPtr softMask)
        {
            handlerList(graphics, softMask);
        }

        /// <summary>
        /// x1, y1, x2 and y2 are ref ints, so values written by the callee land in the caller's
        /// variables. Like ExitPath, every variable must be assigned before the call.
        /// </summary>
        internal static void GenerateProcess(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            activeNode(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        /// <summary>
        /// Passes two handles, graphics and surface, plus integer x and y.
        /// </summary>
        internal static void ExitProject(IntPtr graphics, IntPtr surface, int x, int y)
        {
            childValues(graphics, surface, x, y);
        }

        /// <summary>
        /// imageData is an [In] byte[]. A null array is marshaled as a null pointer, and [In]
        /// declares no copy back, so the callee's writes are not promised to reach the array.
        /// PrintMemory takes the same pixels as an IntPtr instead.
        /// </summary>
        internal static void SortVector(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            valuesID(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2466 pair. The marshaller neither pins nor copies what imageData
        /// points to, so that memory must stay valid for the whole call.
        /// </summary>
        internal static void PrintMemory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            keywordsEnabled(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form of the pair bound through 2511; RemoveSelection is the pointer form.
        /// </summary>
        internal static void ConnectQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            rootOptions(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2511 pair. width and height are uint while stride is a signed int,
        /// so the stride is passed with its sign intact.
        /// </summary>
        internal static void RemoveSelection(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            lastManager(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form of the pair bound through 2556; CloseFile is the pointer form.
        /// </summary>
        internal static void EditMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            queryInstance(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2556 pair, with the same lifetime rule as PrintMemory.
        /// </summary>
        internal static void CloseFile(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            cancelCollection(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form of the pair bound through 2603; DisconnectActivator is the pointer form.
        /// </summary>
        internal static void ViewQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            nextCancel(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2603 pair.
        /// </summary>
        internal static void DisconnectActivator(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            messageCache(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form of the pair bound through 2666; ReplaceWindow is the pointer form.
        /// </summary>
        internal static void ClearGroup(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            currentLine(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2666 pair.
        /// </summary>
        internal static void ReplaceWindow(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            rootName(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form of the pair bound through 2725; SaveAddin is the pointer form.
        /// </summary>
        internal static void EnableFile(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            reasonInitialized(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of the 2725 pair.
        /// </summary>
        internal static void SaveAddin(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            messageEnabled(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Adds a palette array and a bits count between stride and alpha, and both arrays are
        /// [In]. It shares its lookup, 2772, with RebuildBookmark.
        /// </summary>
        internal static void DeployRegistry(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            parentManager(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// The pixels here are an IntPtr, but palette stays a managed [In] byte[]. Only imageData
        /// changes form within the 2772 pair.
        /// </summary>
        internal static void RebuildBookmark(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            colorSet(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Like DeployRegistry without the bits argument. It shares 2849 with GenerateTemplate,
        /// which takes the pixels as an IntPtr.
        /// </summary>
        internal static void BatchBuildMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            syncObjectCollection(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Pointer form of the 2849 pair; palette is still passed as an array.
        /// </summary>
        internal static void GenerateTemplate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            parentTimer(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Passes two points as doubles, two colors as uint and extend as an int. The uint colors
        /// keep their 32 bits unchanged, since no conversion happens here.
        /// </summary>
        internal static void UnregisterReference(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            namesPosition(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        /// <summary>
        /// Passes a second handle, surface, together with an alpha double.
        /// </summary>
        internal static void CloseTemplate(IntPtr graphics, IntPtr surface, double alpha)
        {
            userDataCount(graphics, surface, alpha);
        }

        /// <summary>
        /// color is a DriveSite.DomainManager passed by value, as the DriveSerializer delegate
        /// declares. The IntPtr result is returned unchanged and not stored.
        /// </summary>
        internal static IntPtr ProcessProcess(DriveSite.DomainManager color)
        {
            return generatorCache(color);
        }

        /// <summary>
        /// Takes only the brush handle.
        /// </summary>
        internal static void HideAssembly(IntPtr brush)
        {
            urlToken(brush);
        }

        /// <summary>
        /// Colour order is a, r, g, b, the same as CloneActivator and unlike ResolveDatabase.
        /// </summary>
        internal static void ResolvePartition(IntPtr brush, double a, double r, double g, double b)
        {
            currentOutput(brush, a, r, g, b);
        }

        /// <summary>
        /// Forwards a brush handle and a pattern handle to userDataAvailable.
        /// </summary>
        internal static void RemoveFunction(IntPtr brush, IntPtr pattern)
        {
            userDataAvailable(brush, pattern);
        }

        /// <summary>
        /// Takes two int counts and returns an IntPtr. ExitEditor takes counts with the same names
        /// alongside its arrays.
        /// </summary>
        internal static IntPtr ExtractActivity(int operatorCount, int operandCount)
        {
            return firstOutput(operatorCount, operandCount);
        }

        /// <summary>
        /// Takes only the path handle.
        /// </summary>
        internal static void ViewTemplate(IntPtr path)
        {
            queryDisposed(path);
        }

        /// <summary>
        /// Same (path, x, y) signature as InsertAssembly but bound through a different name, so
        /// only the wrapper chosen decides which function runs.
        /// </summary>
        internal static void FormatTreeNode(IntPtr path, double x, double y)
        {
            generatorToken(path, x, y);
        }

        /// <summary>
        /// Second (path, x, y) wrapper, bound through lastAddress.
        /// </summary>
        internal static void InsertAssembly(IntPtr path, double x, double y)
        {
            lastAddress(path, x, y);
        }

        /// <summary>
        /// Three points as six doubles, in x1, y1, x2, y2, x3, y3 order.
        /// </summary>
        internal static void PublishClient(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            propStoreEnabled(path, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Takes only the path handle and forwards it to uriCount.
        /// </summary>
        internal static void ToggleReference(IntPtr path)
        {
            uriCount(path);
        }

        /// <summary>
        /// operators and operands are [In, Out], so after the call the arrays hold whatever the
        /// callee left in them. operatorCount and operandCount are passed as given, and nothing
        /// here compares them with the arrays' lengths.
        /// </summary>
        internal static void ExitEditor(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount)
        {
            activeLog(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Fourteen positional arguments: the pattern bitmap handle, the x and y steps, four bbox
        /// values, six matrix values, and an int fill. The IntPtr result is returned unchanged.
        /// </summary>
        internal static IntPtr ShowMenuItem(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return childUri(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        /// <summary>
        /// Takes only the pattern handle.
        /// </summary>
        internal static void SaveDevice(IntPtr pattern)
        {
            nodeInstance(pattern);
        }

        /// <summary>
        /// Like ProcessProcess, but with a width double after color; the IntPtr result is returned
        /// and not kept.
        /// </summary>
        internal static IntPtr Register(DriveSite.DomainManager color, double width)
        {
            return handlerMap(color, width);
        }

        /// <summary>
        /// Takes only the pen handle.
        /// </summary>
        internal static void RegisterTeltanex(IntPtr pen)
        {
            previousCancel(pen);
        }

        /// <summary>
        /// Colour order is a, r, g, b, matching ResolvePartition but applied to a pen handle.
        /// </summary>
        internal static void CloneActivator(IntPtr pen, double a, double r, double g, double b)
        {
            keywordsInstance(pen, a, r, g, b);
        }

        /// <summary>
        /// dashPattern has no [In] or [Out], so it gets default by-value array marshaling.
        /// dashPatternCount is passed separately and is not checked against dashPattern.Length
        /// here. lineCap and lineJoin are plain ints.
        /// </summary>
        internal static void AddAssistant(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            uriLength(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        /// <summary>
        /// Forwards a pen handle and a pattern handle to dataCount.
        /// </summary>
        internal static void TestPane(IntPtr pen, IntPtr pattern)
        {
            dataCount(pen, pattern);
        }

        /// <summary>
        /// Four ints in, IntPtr out, with no handle argument. ViewActivity has the identical
        /// signature but calls optionsEnabled.
        /// </summary>
        internal static IntPtr ExitAssembly(int x1, int y1, int x2, int y2)
        {
            return currentFilter(x1, y1, x2, y2);
        }

        /// <summary>
        /// Like ExitAssembly with a leading surface handle. PublishTreeNode has the identical
        /// signature but a different delegate.
        /// </summary>
        internal static IntPtr SearchComponent(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return urlHeader(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Second handle-free four-int wrapper; its result comes from optionsEnabled.
        /// </summary>
        internal static IntPtr ViewActivity(int x1, int y1, int x2, int y2)
        {
            return optionsEnabled(x1, y1, x2, y2);
        }

        /// <summary>
        /// Second surface-plus-rectangle wrapper returning IntPtr, bound through lineHeader.
        /// </summary>
        internal static IntPtr PublishTreeNode(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return lineHeader(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Takes only the surface handle.
        /// </summary>
        internal static void ShowPackage(IntPtr surface)
        {
            urlMap(surface);
        }

        /// <summary>
        /// Same surface and rectangle arguments as SearchComponent, but it returns nothing.
        /// </summary>
        internal static void CheckMenuItem(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            valuesToken(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest is [In, Out], so the callee's writes reach the array. The caller must allocate
        /// dest, and its size is not checked here.
        /// </summary>
        internal static void SearchOptions(IntPtr surface, [In, Out] byte[] dest)
        {
            rootFilter(surface, dest);
        }

        /// <summary>
        /// dest is declared [In] only, so unlike SearchOptions no copy back is requested.
        /// </summary>
        internal static void CloseDirectory(IntPtr surface, [In] byte[] dest)
        {
            pathList(surface, dest);
        }

        /// <summary>
        /// Private holder for the delegate types. UnmanagedFunctionPointer with
        /// CallingConvention.Cdecl tells the marshaller that each function uses cdecl, where the
        /// caller cleans the stack. Each parameter list fixes how its wrapper's arguments are
        /// marshaled, so editing a type changes that call.
        /// </summary>
        private class VectorDesigner
        {
            /// <summary>
            /// IntPtr-returning types such as this one hand back the unmanaged return value as an
            /// IntPtr, with no conversion.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DeviceDesigner(IntPtr surface);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryEventArgs(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceSettings(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionHelper(IntPtr graphics);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuType(IntPtr graphics, double r, double g, double b, double a);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int ActivatorAttribute(IntPtr graphics, int id);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapContext(IntPtr graphics, int id);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormConverter(IntPtr graphics, int blendMode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientStack(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            /// <summary>
            /// The ref double parameters here and in PathToken are marshaled as pointers to the
            /// caller's doubles.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionDictionary(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathToken(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveType(IntPtr graphics, IntPtr pen, IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskSite(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateSet(IntPtr graphics, IntPtr pattern, double alpha);
            /// <summary>
            /// The byte parameters are one byte wide on the unmanaged side, unlike the int fillMode
            /// in DiskSite.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileAttribute(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderManager(IntPtr graphics, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileContext(IntPtr graphics, IntPtr softMask);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupFactory(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubCollection(IntPtr graphics, IntPtr surface, int x, int y);
            /// <summary>
            /// From PathHelper through NodeLayout, the types come in pairs that differ only in
            /// imageData: the first of each pair takes [In] byte[] and the second takes IntPtr.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathHelper(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileStream(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityScope(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ResourceSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityEditor(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueEditor(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineCollection(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexFactory(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageType(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessResolver(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueLayout(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeLayout(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeEditor(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentInvoker(IntPtr graphics, IntPtr surface, double alpha);
            /// <summary>
            /// How DriveSite.DomainManager is laid out for the call depends on that type's own
            /// definition.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DriveSerializer(DriveSite.DomainManager color);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyHelper(IntPtr brush);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateProvider(IntPtr brush, double a, double r, double g, double b);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogEditor(IntPtr brush, IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DiskLoader(int operatorCount, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryLayout(IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionContext(IntPtr path, double x, double y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionInfo(IntPtr path, double x, double y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ResourceContext(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkToken(IntPtr path);
            /// <summary>
            /// The [In, Out] arrays make the callee's element changes visible to the caller.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentAttribute(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ProcessStack(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionEventArgs(IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr NodeToken(DriveSite.DomainManager color, double width);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageContext(IntPtr pen);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateToken(IntPtr pen, double a, double r, double g, double b);
            /// <summary>
            /// The double[] here carries no direction attribute, unlike the other array parameters.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileSettings(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginHelper(IntPtr pen, IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PluginQueue(int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr BitmapLoader(IntPtr surface, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr QueueSite(int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssistantSerializer(IntPtr surface, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlConverter(IntPtr surface);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileService(IntPtr surface, int x1, int y1, int x2, int y2);
            /// <summary>
            /// ProcessList marks dest [In, Out], while ReferenceType below marks it [In] only.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessList(IntPtr surface, [In, Out] byte[] dest);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceType(IntPtr surface, [In] byte[] dest);
        }
    }
}
