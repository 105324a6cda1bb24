/*
 * Exposes a set of native drawing calls, covering graphics contexts, paths, pens, brushes,
 * patterns, surfaces and raw image data, as static C# methods. A lazily created library handle
 * comes from FunctionDesigner.RebuildConfig. Each static delegate field resolves one exported
 * function from that handle, by a name that Plugin.RebuildConfig returns for a number. The
 * delegate fields are filled by the type's static initializers, which run before any wrapper reads
 * a field. Every wrapper method forwards its arguments unchanged to exactly one delegate and
 * returns that delegate's result when it has one.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Most wrappers take a native handle as their first argument, named activeCancel, and pass it
    /// as the delegate's first parameter. The exceptions are ConnectRegistry, DetachNetwork and
    /// PrintGroup, whose first argument is an int. UpdateOptions and FormatOptions take a
    /// ViewDictionary.DeviceEditor instead.
    /// </summary>
    internal class ToolbarDesigner
    {
        /// <summary>
        /// Inside every method that has a parameter called activeCancel, that parameter hides this
        /// constant, so the name refers to the argument there and not to this string.
        /// </summary>
        const string activeCancel = "Mivoza.Graphics.Aurora";
        /// <summary>
        /// The handle is created the first time Value is read, which happens in the first
        /// CopyAspect call made by the field initializers below. It must stay declared above those
        /// fields. Static initializers run in textual order, and a Lazy that is still null at that
        /// point would make CopyAspect throw a NullReferenceException. The default Lazy mode lets
        /// the factory run only once, even when several threads race.
        /// </summary>
        static readonly Lazy<nint> optionsHandle = new Lazy<nint>(static () => FunctionDesigner.RebuildConfig<ToolbarDesigner>(Plugin.RebuildConfig(3882)));
        /// <summary>
        /// Each field below binds one native export. The number picks the export name through
        /// Plugin.RebuildConfig, and the delegate type fixes the signature and the Cdecl convention
        /// used to call it. If any one of them fails to resolve, the exception surfaces as a
        /// TypeInitializationException on the first use of this class, and no wrapper is usable
        /// afterwards.
        /// </summary>
        static NodeSet.DockingPaneEventArgs handlerToken = CopyAspect<NodeSet.DockingPaneEventArgs>(Plugin.RebuildConfig(1589));
        static NodeSet.ReferenceAttribute dataCount = CopyAspect<NodeSet.ReferenceAttribute>(Plugin.RebuildConfig(1622));
        static NodeSet.AssistantList managerDisposed = CopyAspect<NodeSet.AssistantList>(Plugin.RebuildConfig(1679));
        static NodeSet.TemplateContext currentGenerator = CopyAspect<NodeSet.TemplateContext>(Plugin.RebuildConfig(1738));
        static NodeSet.WindowSet rootKeywords = CopyAspect<NodeSet.WindowSet>(Plugin.RebuildConfig(1773));
        static NodeSet.ImageSite uriInstance = CopyAspect<NodeSet.ImageSite>(Plugin.RebuildConfig(1804));
        static NodeSet.TemplateQueue lineLength = CopyAspect<NodeSet.TemplateQueue>(Plugin.RebuildConfig(1859));
        static NodeSet.ContextOptions parentFilter = CopyAspect<NodeSet.ContextOptions>(Plugin.RebuildConfig(1920));
        static NodeSet.ConfigInfo propStoreHandle = CopyAspect<NodeSet.ConfigInfo>(Plugin.RebuildConfig(1965));
        static NodeSet.MenuItemFactory childUserData = CopyAspect<NodeSet.MenuItemFactory>(Plugin.RebuildConfig(2004));
        static NodeSet.FormEditor childId = CopyAspect<NodeSet.FormEditor>(Plugin.RebuildConfig(2061));
        static NodeSet.FunctionFactory colorMap = CopyAspect<NodeSet.FunctionFactory>(Plugin.RebuildConfig(2100));
        static NodeSet.ProjectSerializer rootPath = CopyAspect<NodeSet.ProjectSerializer>(Plugin.RebuildConfig(2141));
        static NodeSet.PathService reasonAvailable = CopyAspect<NodeSet.PathService>(Plugin.RebuildConfig(2178));
        static NodeSet.DialogCollection uriSet = CopyAspect<NodeSet.DialogCollection>(Plugin.RebuildConfig(2237));
        static NodeSet.ConnectionDesigner containerMap = CopyAspect<NodeSet.ConnectionDesigner>(Plugin.RebuildConfig(2280));
        static NodeSet.AddinEditor propStoreToken = CopyAspect<NodeSet.AddinEditor>(Plugin.RebuildConfig(2333));
        static NodeSet.FileType reasonEnabled = CopyAspect<NodeSet.FileType>(Plugin.RebuildConfig(2376));
        static NodeSet.Dialog rootData = CopyAspect<NodeSet.Dialog>(Plugin.RebuildConfig(2423));
        static NodeSet.PluginType nextLock = CopyAspect<NodeSet.PluginType>(Plugin.RebuildConfig(2466));
        /// <summary>
        /// Uses the same number as nextLock, so both fields reach the same export. nextLock
        /// marshals the image data from a managed byte[], while this field takes a pointer to
        /// memory that already exists.
        /// </summary>
        static NodeSet.DomainList lastOutput = CopyAspect<NodeSet.DomainList>(Plugin.RebuildConfig(2466));
        static NodeSet.DeploymentFactory childOutput = CopyAspect<NodeSet.DeploymentFactory>(Plugin.RebuildConfig(2511));
        /// <summary>
        /// Binds the same export as childOutput (number 2511), but takes the pixel data as a
        /// pointer instead of a byte[].
        /// </summary>
        static NodeSet.ConnectionManager messageCount = CopyAspect<NodeSet.ConnectionManager>(Plugin.RebuildConfig(2511));
        static NodeSet.VectorInfo lastReason = CopyAspect<NodeSet.VectorInfo>(Plugin.RebuildConfig(2556));
        /// <summary>
        /// Binds the same export as lastReason (number 2556), in the pointer form.
        /// </summary>
        static NodeSet.DirectoryType currentHandler = CopyAspect<NodeSet.DirectoryType>(Plugin.RebuildConfig(2556));
        static NodeSet.FileLoader fontLength = CopyAspect<NodeSet.FileLoader>(Plugin.RebuildConfig(2603));
        /// <summary>
        /// Binds the same export as fontLength (number 2603), in the pointer form.
        /// </summary>
        static NodeSet.XmlFileSettings wrapperAvailable = CopyAspect<NodeSet.XmlFileSettings>(Plugin.RebuildConfig(2603));
        static NodeSet.DockingPaneCollection generatorInstance = CopyAspect<NodeSet.DockingPaneCollection>(Plugin.RebuildConfig(2666));
        /// <summary>
        /// Binds the same export as generatorInstance (number 2666), in the pointer form.
        /// </summary>
        static NodeSet.MenuSite uriCollection = CopyAspect<NodeSet.MenuSite>(Plugin.RebuildConfig(2666));
        static NodeSet.PageSerializer valuesInstance = CopyAspect<NodeSet.PageSerializer>(Plugin.RebuildConfig(2725));
        /// <summary>
        /// Binds the same export as valuesInstance (number 2725), in the pointer form.
        /// </summary>
        static NodeSet.SelectionStack childManager = CopyAspect<NodeSet.SelectionStack>(Plugin.RebuildConfig(2725));
        static NodeSet.ImageType previousLock = CopyAspect<NodeSet.ImageType>(Plugin.RebuildConfig(2772));
        /// <summary>
        /// Binds the same export as previousLock (number 2772). Only the image data becomes a
        /// pointer; the palette stays a byte[] in both forms.
        /// </summary>
        static NodeSet.EmulatorInfo nextCaption = CopyAspect<NodeSet.EmulatorInfo>(Plugin.RebuildConfig(2772));
        static NodeSet.PathEditor namePosition = CopyAspect<NodeSet.PathEditor>(Plugin.RebuildConfig(2849));
        /// <summary>
        /// Binds the same export as namePosition (number 2849). The image data is a pointer here,
        /// while the palette is still marshaled from a byte[].
        /// </summary>
        static NodeSet.StubStream optionsInstance = CopyAspect<NodeSet.StubStream>(Plugin.RebuildConfig(2849));
        static NodeSet.DriveSerializer childOptions = CopyAspect<NodeSet.DriveSerializer>(Plugin.RebuildConfig(2922));
        static NodeSet.ReferenceLoader wrapperHandle = CopyAspect<NodeSet.ReferenceLoader>(Plugin.RebuildConfig(2979));
        static NodeSet.QueueContext managerPosition = CopyAspect<NodeSet.QueueContext>(Plugin.RebuildConfig(3024));
        static NodeSet.EmulatorToken lockHandle = CopyAspect<NodeSet.EmulatorToken>(Plugin.RebuildConfig(3051));
        static NodeSet.DirectoryLoader handlerEnabled = CopyAspect<NodeSet.DirectoryLoader>(Plugin.RebuildConfig(3080));
        static NodeSet.BitmapLayout windowHandle = CopyAspect<NodeSet.BitmapLayout>(Plugin.RebuildConfig(3111));
        static NodeSet.MenuItemCollection activeOptions = CopyAspect<NodeSet.MenuItemCollection>(Plugin.RebuildConfig(3146));
        static NodeSet.DirectoryStack reasonHandle = CopyAspect<NodeSet.DirectoryStack>(Plugin.RebuildConfig(3171));
        static NodeSet.NetworkLoader namesCache = CopyAspect<NodeSet.NetworkLoader>(Plugin.RebuildConfig(3198));
        static NodeSet.LineSettings previousOutput = CopyAspect<NodeSet.LineSettings>(Plugin.RebuildConfig(3223));
        static NodeSet.ServerSettings queryCount = CopyAspect<NodeSet.ServerSettings>(Plugin.RebuildConfig(3248));
        static NodeSet.VectorInvoker dataEnabled = CopyAspect<NodeSet.VectorInvoker>(Plugin.RebuildConfig(3275));
        static NodeSet.DialogInfo cancelHandle = CopyAspect<NodeSet.DialogInfo>(Plugin.RebuildConfig(3312));
        static NodeSet.AssemblyDictionary filterEnabled = CopyAspect<NodeSet.AssemblyDictionary>(Plugin.RebuildConfig(3339));
        static NodeSet.BookmarkTree lastWindow = CopyAspect<NodeSet.BookmarkTree>(Plugin.RebuildConfig(3370));
        static NodeSet.StubResolver parentUri = CopyAspect<NodeSet.StubResolver>(Plugin.RebuildConfig(3403));
        static NodeSet.MenuEditor categoryInitialized = CopyAspect<NodeSet.MenuEditor>(Plugin.RebuildConfig(3426));
        static NodeSet.XmlFileLayout lockPosition = CopyAspect<NodeSet.XmlFileLayout>(Plugin.RebuildConfig(3451));
        static NodeSet.SymbolStream lastCategory = CopyAspect<NodeSet.SymbolStream>(Plugin.RebuildConfig(3478));
        static NodeSet.EmulatorSite wrapperCache = CopyAspect<NodeSet.EmulatorSite>(Plugin.RebuildConfig(3515));
        static NodeSet.TextFileLoader activeId = CopyAspect<NodeSet.TextFileLoader>(Plugin.RebuildConfig(3546));
        static NodeSet.DialogSerializer uriList = CopyAspect<NodeSet.DialogSerializer>(Plugin.RebuildConfig(3585));
        static NodeSet.ServerLoader lineDisposed = CopyAspect<NodeSet.ServerLoader>(Plugin.RebuildConfig(3646));
        static NodeSet.FileCollection uriMap = CopyAspect<NodeSet.FileCollection>(Plugin.RebuildConfig(3685));
        static NodeSet.ProjectFactory categoryCollection = CopyAspect<NodeSet.ProjectFactory>(Plugin.RebuildConfig(3738));
        static NodeSet.StubDictionary captionList = CopyAspect<NodeSet.StubDictionary>(Plugin.RebuildConfig(3771));
        static NodeSet.PartitionOptions outputMap = CopyAspect<NodeSet.PartitionOptions>(Plugin.RebuildConfig(3808));
        static NodeSet.IconStack handlerHandle = CopyAspect<NodeSet.IconStack>(Plugin.RebuildConfig(3845));

        /// <summary>
        /// Looks up the export called name in the shared library handle and returns it typed as
        /// TDelegate. The constraint allows only delegate types. Reading optionsHandle.Value here
        /// creates the handle, so the first field initializer to run bears that cost.
        /// </summary>
        private static TDelegate CopyAspect<TDelegate>(string name) where TDelegate : Delegate
        {
            return FunctionDesigner.DeleteBookmark<TDelegate>(optionsHandle.Value, name);
        }

        /// <summary>
        /// Passes a surface handle to the bound export and returns the handle that comes back.
        /// IntPtr and nint name the same type, so no conversion takes place.
        /// </summary>
        internal static IntPtr CleanDialog(nint activeCancel)
        {
            return handlerToken(activeCancel);
        }

        /// <summary>
        /// The parameters here share names with static fields and hide them, so the call must be
        /// qualified with ToolbarDesigner. Without the qualifier, dataCount would name the double
        /// argument and the line would not compile. The six doubles fill m11, m12, m21, m22, tx and
        /// ty in order. For example, 1, 0, 0, 1, 10, 20 gives m11 = 1, m22 = 1, tx = 10 and ty =
        /// 20.
        /// </summary>
        internal static void NavigateForm(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords)
        {
            ToolbarDesigner.dataCount(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// Needs the ToolbarDesigner qualifier for the same reason as NavigateForm, because the
        /// parameter managerDisposed hides the field. It has the same shape as NavigateForm but
        /// binds a different export (number 1679 rather than 1622). Swapping the two fields would
        /// still compile.
        /// </summary>
        internal static void DisposeFile(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords)
        {
            ToolbarDesigner.managerDisposed(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// Passes only the graphics handle to its export; nothing comes back.
        /// </summary>
        internal static void OrderComponent(nint activeCancel)
        {
            currentGenerator(activeCancel);
        }

        /// <summary>
        /// The four doubles go to the delegate in the order r, g, b, a. This graphics-level setter
        /// puts alpha last, while the brush and pen color setters (DisposeSelection and
        /// ShowMenuItem) take alpha first.
        /// </summary>
        internal static void FindAddin(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed)
        {
            rootKeywords(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Returns the integer the export produces for the graphics handle and id. No
        /// interpretation of that value happens here.
        /// </summary>
        internal static int InsertStub(nint activeCancel, int optionsHandle)
        {
            return uriInstance(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Forwards the id to its own export, which has no result, unlike InsertStub's export.
        /// </summary>
        internal static void JoinIcon(nint activeCancel, int optionsHandle)
        {
            lineLength(activeCancel, optionsHandle);
        }

        /// <summary>
        /// The int goes to the delegate's blendMode parameter as given; no range check is made
        /// here.
        /// </summary>
        internal static void DisconnectTeltanex(nint activeCancel, int optionsHandle)
        {
            parentFilter(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Has the same signature as NavigateForm and DisposeFile but reaches a third export
        /// (number 1965). The six doubles again map to m11 through ty.
        /// </summary>
        internal static void ExtractStore(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords)
        {
            propStoreHandle(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// Each value is passed by reference, so whatever the export writes into m11 through ty is
        /// visible in the caller's variables after the call returns. The caller must therefore
        /// supply assignable variables.
        /// </summary>
        internal static void CloseAspect(nint activeCancel, ref double optionsHandle, ref double handlerToken, ref double dataCount, ref double managerDisposed, ref double currentGenerator, ref double rootKeywords)
        {
            childUserData(activeCancel, ref optionsHandle, ref handlerToken, ref dataCount, ref managerDisposed, ref currentGenerator, ref rootKeywords);
        }

        /// <summary>
        /// Has the same by-reference contract as CloseAspect but is bound to a different export
        /// (number 2061 rather than 2004).
        /// </summary>
        internal static void GenerateRegistry(nint activeCancel, ref double optionsHandle, ref double handlerToken, ref double dataCount, ref double managerDisposed, ref double currentGenerator, ref double rootKeywords)
        {
            childId(activeCancel, ref optionsHandle, ref handlerToken, ref dataCount, ref managerDisposed, ref currentGenerator, ref rootKeywords);
        }

        /// <summary>
        /// The order of the arguments matters. The second argument becomes the delegate's pen and
        /// the third its path. Both are plain nint, so passing them swapped compiles and sends the
        /// wrong handles.
        /// </summary>
        internal static void ViewComponent(nint activeCancel, nint optionsHandle, nint handlerToken)
        {
            colorMap(activeCancel, optionsHandle, handlerToken);
        }

        /// <summary>
        /// Arguments map to graphics, brush, path, fillMode and fullCover, in that order. The two
        /// ints pass through unvalidated.
        /// </summary>
        internal static void RemoveWindow(nint activeCancel, nint optionsHandle, nint handlerToken, int dataCount, int managerDisposed)
        {
            rootPath(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Forwards a graphics handle, a pattern handle and an alpha value.
        /// </summary>
        internal static void DeployImage(nint activeCancel, nint optionsHandle, double handlerToken)
        {
            reasonAvailable(activeCancel, optionsHandle, handlerToken);
        }

        /// <summary>
        /// fillMode and isTextPath are declared as byte, not bool. The caller's byte values reach
        /// the export as they are, with no bool marshaling conversion.
        /// </summary>
        internal static void RegisterComponent(nint activeCancel, nint optionsHandle, nint handlerToken, byte dataCount, byte managerDisposed)
        {
            uriSet(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Forwards four integer coordinates as x1, y1, x2, y2 along with the graphics handle.
        /// </summary>
        internal static void InsertMenuItem(nint activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            containerMap(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Passes the graphics handle and a soft mask handle, in that order.
        /// </summary>
        internal static void CloneDeployment(nint activeCancel, nint optionsHandle)
        {
            propStoreToken(activeCancel, optionsHandle);
        }

        /// <summary>
        /// The export writes back through all four refs, so the caller reads x1, y1, x2 and y2 from
        /// its own variables after the call.
        /// </summary>
        internal static void ClearCommand(nint activeCancel, ref int optionsHandle, ref int handlerToken, ref int dataCount, ref int managerDisposed)
        {
            reasonEnabled(activeCancel, ref optionsHandle, ref handlerToken, ref dataCount, ref managerDisposed);
        }

        /// <summary>
        /// Forwards the graphics and surface handles with an integer x, y position.
        /// </summary>
        internal static void UnregisterAssembly(nint activeCancel, nint optionsHandle, int handlerToken, int dataCount)
        {
            rootData(activeCancel, optionsHandle, handlerToken, dataCount);
        }

        /// <summary>
        /// The byte[] carries only the [In] attribute. width, height and stride are forwarded
        /// without being compared to optionsHandle.Length, so the caller is responsible for keeping
        /// them consistent with the array.
        /// </summary>
        internal static void CleanCommand(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            nextLock(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer form of CleanCommand. No pinning or copying happens here, so the memory must
        /// stay valid and fixed for the whole call.
        /// </summary>
        internal static void PrintPath(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            lastOutput(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// A byte[] variant reaching export 2511; ConnectStub is its pointer twin.
        /// </summary>
        internal static void BuildDialog(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            childOutput(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer twin of BuildDialog. The caller owns the pixel memory.
        /// </summary>
        internal static void ConnectStub(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            messageCount(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// A byte[] variant reaching export 2556; TestFile is its pointer twin.
        /// </summary>
        internal static void SearchServer(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            lastReason(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer twin of SearchServer.
        /// </summary>
        internal static void TestFile(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            currentHandler(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// A byte[] variant reaching export 2603; DeleteActivator is its pointer twin.
        /// </summary>
        internal static void ViewOptions(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            fontLength(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer twin of ViewOptions.
        /// </summary>
        internal static void DeleteActivator(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            wrapperAvailable(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// A byte[] variant reaching export 2666; SplitToolbox is its pointer twin.
        /// </summary>
        internal static void AddComponent(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            generatorInstance(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer twin of AddComponent.
        /// </summary>
        internal static void SplitToolbox(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            uriCollection(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// A byte[] variant reaching export 2725; CopyAssembly is its pointer twin.
        /// </summary>
        internal static void IncreaseDevice(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            valuesInstance(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// The pointer twin of IncreaseDevice.
        /// </summary>
        internal static void CopyAssembly(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, double currentGenerator)
        {
            childManager(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        /// <summary>
        /// Passes two arrays, the image data and then the palette, followed by the bits value and
        /// alpha. Both arrays are [In] only, and no lengths are checked here.
        /// </summary>
        internal static void AttachMenu(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, [In] byte[] currentGenerator, uint rootKeywords, double uriInstance)
        {
            previousLock(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance);
        }

        /// <summary>
        /// Same export as AttachMenu (number 2772). The image data arrives as a pointer, while the
        /// palette is still marshaled from a managed byte[].
        /// </summary>
        internal static void IncreaseOptions(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, [In] byte[] currentGenerator, uint rootKeywords, double uriInstance)
        {
            nextCaption(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance);
        }

        /// <summary>
        /// Like AttachMenu, but with no bits argument; the double after the palette is the
        /// delegate's alpha.
        /// </summary>
        internal static void ExtractControl(nint activeCancel, [In] byte[] optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, [In] byte[] currentGenerator, double rootKeywords)
        {
            namePosition(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// The pointer form of ExtractControl. The palette remains a managed array.
        /// </summary>
        internal static void RegisterForm(nint activeCancel, nint optionsHandle, uint handlerToken, uint dataCount, int managerDisposed, [In] byte[] currentGenerator, double rootKeywords)
        {
            optionsInstance(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// The four doubles are the start and end points (x1, y1, x2, y2). The two uints become
        /// startColor and endColor, and the last int is the delegate's extend value.
        /// </summary>
        internal static void TestSymbol(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, uint currentGenerator, uint rootKeywords, int uriInstance)
        {
            childOptions(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance);
        }

        /// <summary>
        /// Forwards a graphics handle, a surface handle and an alpha value.
        /// </summary>
        internal static void ResolveRegistry(nint activeCancel, nint optionsHandle, double handlerToken)
        {
            wrapperHandle(activeCancel, optionsHandle, handlerToken);
        }

        /// <summary>
        /// The argument is marshaled according to the layout of ViewDictionary.DeviceEditor and
        /// passed as the delegate's color parameter. The returned handle comes back unchanged.
        /// </summary>
        internal static IntPtr UpdateOptions(ViewDictionary.DeviceEditor activeCancel)
        {
            return managerPosition(activeCancel);
        }

        /// <summary>
        /// Passes a single brush handle to its export.
        /// </summary>
        internal static void DisposeDockingPane(nint activeCancel)
        {
            lockHandle(activeCancel);
        }

        /// <summary>
        /// The brush color setter takes alpha first, as a, r, g, b, which differs from FindAddin's
        /// r, g, b, a order.
        /// </summary>
        internal static void DisposeSelection(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed)
        {
            handlerEnabled(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Forwards a brush handle followed by a pattern handle.
        /// </summary>
        internal static void SortComponent(nint activeCancel, nint optionsHandle)
        {
            windowHandle(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Both ints are passed directly as operatorCount and operandCount. No graphics handle is
        /// involved, and the export's result is returned.
        /// </summary>
        internal static IntPtr ConnectRegistry(int activeCancel, int optionsHandle)
        {
            return activeOptions(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Passes only a path handle.
        /// </summary>
        internal static void ListNode(nint activeCancel)
        {
            reasonHandle(activeCancel);
        }

        /// <summary>
        /// Forwards a path handle and one point. CopyLine has the identical signature but binds
        /// export 3223 instead of 3198.
        /// </summary>
        internal static void InsertBitmap(nint activeCancel, double optionsHandle, double handlerToken)
        {
            namesCache(activeCancel, optionsHandle, handlerToken);
        }

        /// <summary>
        /// Same shape as InsertBitmap but bound to a separate export, so the two are not
        /// interchangeable even though they compile either way.
        /// </summary>
        internal static void CopyLine(nint activeCancel, double optionsHandle, double handlerToken)
        {
            previousOutput(activeCancel, optionsHandle, handlerToken);
        }

        /// <summary>
        /// The six doubles form three points, (x1, y1), (x2, y2) and (x3, y3), passed in that order
        /// after the path handle.
        /// </summary>
        internal static void FindDomain(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords)
        {
            queryCount(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords);
        }

        /// <summary>
        /// Passes only a path handle to its export.
        /// </summary>
        internal static void ClearControl(nint activeCancel)
        {
            dataEnabled(activeCancel);
        }

        /// <summary>
        /// Both arrays are [In, Out], so the export's changes to the operators and operands are
        /// copied back to the caller. operatorCount and operandCount are forwarded as given and
        /// never compared to the array lengths. For example, a count of 4 with a 3-element array is
        /// passed through unchanged.
        /// </summary>
        internal static void FormatStore(nint activeCancel, [In, Out] byte[] optionsHandle, int handlerToken, [In, Out] double[] dataCount, int managerDisposed)
        {
            cancelHandle(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Thirteen values follow the handle in this order: xStep, yStep, then the bounding box as
        /// bboxLlx, bboxLly, bboxUrx, bboxUry. Next come the matrix parts m11, m12, m21, m22, tx,
        /// ty, and last the int argbFill. The export's handle is returned.
        /// </summary>
        internal static IntPtr ViewAddin(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords, double uriInstance, double lineLength, double parentFilter, double propStoreHandle, double childUserData, double childId, int colorMap)
        {
            return filterEnabled(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance, lineLength, parentFilter, propStoreHandle, childUserData, childId, colorMap);
        }

        /// <summary>
        /// Passes a single pattern handle.
        /// </summary>
        internal static void CopyDirectory(nint activeCancel)
        {
            lastWindow(activeCancel);
        }

        /// <summary>
        /// Like UpdateOptions, but with an extra double that becomes the delegate's width.
        /// </summary>
        internal static IntPtr FormatOptions(ViewDictionary.DeviceEditor activeCancel, double optionsHandle)
        {
            return parentUri(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Passes a single pen handle.
        /// </summary>
        internal static void ToggleStream(nint activeCancel)
        {
            categoryInitialized(activeCancel);
        }

        /// <summary>
        /// The pen color setter takes alpha first, as a, r, g, b, matching DisposeSelection's brush
        /// setter.
        /// </summary>
        internal static void ShowMenuItem(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed)
        {
            lockPosition(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// The arguments map to the color as a, r, g, b, then width and dashOffset. After those
        /// come the dashPattern array with its count, then lineCap, lineJoin and miterLimit. The
        /// count is not derived from the array's length, so the two must be kept in step by the
        /// caller.
        /// </summary>
        internal static void DisconnectComponent(nint activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords, double[] uriInstance, int lineLength, int parentFilter, int propStoreHandle, double childUserData)
        {
            lastCategory(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance, lineLength, parentFilter, propStoreHandle, childUserData);
        }

        /// <summary>
        /// Forwards a pen handle and a pattern handle.
        /// </summary>
        internal static void FindAssistant(nint activeCancel, nint optionsHandle)
        {
            wrapperCache(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Four ints map to x1, y1, x2, y2, and the export's handle is returned. PrintGroup has the
        /// same shape but reaches export 3646 instead of 3546.
        /// </summary>
        internal static IntPtr DetachNetwork(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
        {
            return activeId(activeCancel, optionsHandle, handlerToken, dataCount);
        }

        /// <summary>
        /// Takes a surface and a rectangle given as x1, y1, x2, y2 and returns a handle.
        /// PublishAddin matches this signature but binds export 3685.
        /// </summary>
        internal static IntPtr JoinAction(nint activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            return uriList(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Forwards four coordinates to a different export than DetachNetwork, although the
        /// signatures match.
        /// </summary>
        internal static IntPtr PrintGroup(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
        {
            return lineDisposed(activeCancel, optionsHandle, handlerToken, dataCount);
        }

        /// <summary>
        /// Same signature as JoinAction, but bound to its own export.
        /// </summary>
        internal static IntPtr PublishAddin(nint activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            return uriMap(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// Passes only a surface handle.
        /// </summary>
        internal static void TogglePackage(nint activeCancel)
        {
            categoryCollection(activeCancel);
        }

        /// <summary>
        /// Takes a surface and a rectangle like JoinAction, but its export returns nothing.
        /// </summary>
        internal static void FreeMethod(nint activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            captionList(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
        }

        /// <summary>
        /// The [In, Out] attribute makes the export's writes into the array visible to the caller
        /// after the call. The array length is not checked here.
        /// </summary>
        internal static void UpdateToolbar(nint activeCancel, [In, Out] byte[] optionsHandle)
        {
            outputMap(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Uses the same surface-and-array shape as UpdateToolbar, but the array is marked [In]
        /// only, and the call binds export 3845 rather than 3808.
        /// </summary>
        internal static void DisableCondition(nint activeCancel, [In] byte[] optionsHandle)
        {
            handlerHandle(activeCancel, optionsHandle);
        }

        /// <summary>
        /// Holds one delegate type per native signature. Each type is marked Cdecl, so the
        /// marshaler calls the export with the C calling convention, under which the caller clears
        /// the arguments from the stack.
        /// </summary>
        sealed class NodeSet
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinEditor(nint graphics, nint softMask);

            /// <summary>
            /// This is the only delegate with fourteen parameters. Its argument order must match
            /// ViewAddin's forwarding exactly, because most of the arguments are doubles and a
            /// misordering would still compile.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint AssemblyDictionary(nint patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantList(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapLayout(nint brush, nint pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BookmarkTree(nint pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConfigInfo(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionDesigner(nint graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionManager(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextOptions(nint graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentFactory(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Dialog(nint graphics, nint surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogCollection(nint graphics, nint path, nint pen, byte fillMode, byte isTextPath);

            /// <summary>
            /// The [In, Out] attributes on both arrays are what let FormatStore's caller see values
            /// the export changes.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogInfo(nint path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint DialogSerializer(nint surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryLoader(nint brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryStack(nint path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryType(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneCollection(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint DockingPaneEventArgs(nint surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainList(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveSerializer(nint graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorInfo(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorSite(nint pen, nint pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorToken(nint brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint FileCollection(nint surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileLoader(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileType(nint graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormEditor(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionFactory(nint graphics, nint pen, nint path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconStack(nint surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int ImageSite(nint graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageType(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineSettings(nint path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuEditor(nint pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint MenuItemCollection(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemFactory(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuSite(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkLoader(nint path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageSerializer(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionOptions(nint surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathEditor(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathService(nint graphics, nint pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginType(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectFactory(nint surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectSerializer(nint graphics, nint brush, nint path, int fillMode, int fullCover);

            /// <summary>
            /// Takes the DeviceEditor by value. How it is laid out for the native side depends on
            /// that type's own definition.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint QueueContext(ViewDictionary.DeviceEditor color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceAttribute(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceLoader(nint graphics, nint surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionStack(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint ServerLoader(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerSettings(nint path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubDictionary(nint surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint StubResolver(ViewDictionary.DeviceEditor color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubStream(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            /// <summary>
            /// dashPattern has no direction attribute, so the default for arrays applies and it is
            /// marshaled in only.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolStream(nint pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateContext(nint graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateQueue(nint graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate nint TextFileLoader(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorInfo(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorInvoker(nint path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowSet(nint graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileLayout(nint pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void XmlFileSettings(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);

        }
    }
}
