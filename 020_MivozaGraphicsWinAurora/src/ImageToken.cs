/*
 * Binds managed wrappers to entry points of a native graphics library that is resolved at run time
 * rather than through DllImport. VectorScope.OrderCondition produces a library handle, and it is
 * created lazily. Every private static delegate field is filled during type initialization by
 * GetFunction, which passes that handle and a name from DomainAttribute.OrderCondition to
 * VectorScope.SplitRegistry. Each internal static wrapper passes its arguments unchanged to its
 * delegate and returns the native result as is. The delegate types in NativeDelegates fix the
 * native signatures, all with the cdecl convention, so a wrapper, its field and its delegate type
 * have to change together.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// All members are static, and the only shared state is the library handle and the delegate
    /// fields, all set during type initialization. Every delegate field initializer performs a
    /// native lookup, so the first touch of any member resolves every entry point at once. If one
    /// lookup throws, the runtime raises TypeInitializationException, and the whole class stays
    /// unusable for the rest of the process, not just the wrapper whose lookup failed.
    /// </summary>
    internal class ImageToken
    {
        #region private methods

        /// <summary>
        /// Reading libraryHandle.Value forces the library handle to be created on first use.
        /// VectorScope.SplitRegistry then receives that handle and the name, and its result comes
        /// back typed as TDelegate. The Delegate constraint only ensures TDelegate is a delegate
        /// type. It does not check that the delegate matches the native signature, so a mismatch
        /// shows up only when the wrapper is called.
        /// </summary>
        private static TDelegate GetFunction<TDelegate>(string functionName) where TDelegate : Delegate
        {
            // This line depends on libraryHandle being initialized before any delegate field
            // initializer calls GetFunction. C# runs static field initializers in text order, and
            // libraryHandle is declared above all of them. If it were moved below a delegate
            // field, it would still be null at that point, and type initialization would fail with
            // a NullReferenceException inside.
            return VectorScope.SplitRegistry<TDelegate>(libraryHandle.Value, functionName);
        }

        #endregion

        #region Private const

        private const string LibraryName = "Mivoza.Graphics.Aurora";

        #endregion

        #region private static readonly Lazy<IntPtr> libraryHandle

        /// <summary>
        /// Lazy with a factory and no mode argument uses ExecutionAndPublication. Concurrent first
        /// reads therefore run the factory once and share one handle. If the factory throws, that
        /// exception is cached and rethrown on every later read of Value. The handle is not
        /// compared with IntPtr.Zero here; whatever the factory returns goes on to every lookup.
        /// </summary>
        private static readonly Lazy<IntPtr> libraryHandle = new Lazy<IntPtr>(() => VectorScope.OrderCondition<ImageToken>(DomainAttribute.OrderCondition(3882)));

        #endregion

        #region DeployDrive

        /// <summary>
        /// Like every delegate field below, this one is assigned once in the static initializer and
        /// never reassigned in this class. The number given to DomainAttribute.OrderCondition is
        /// the only per-field input to the name lookup. Each field has its own number, except the
        /// pointer and array pairs that share one, which are noted where they occur.
        /// </summary>
        private static NativeDelegates.DeployDriveDelegate deployDriveFunction = GetFunction<NativeDelegates.DeployDriveDelegate>(DomainAttribute.OrderCondition(1589));

        /// <summary>
        /// Returns the pointer produced by native code for the given surface without inspecting it.
        /// IntPtr.Zero comes back unchecked, so a caller that needs a usable handle has to test it.
        /// </summary>
        internal static IntPtr DeployDrive(IntPtr surface)
        {
            return ImageToken.deployDriveFunction(surface);
        }

        #endregion DeployDrive

        #region FormatToolbar

        private static NativeDelegates.FormatToolbarDelegate formatToolbarFunction = GetFunction<NativeDelegates.FormatToolbarDelegate>(DomainAttribute.OrderCondition(1622));

        /// <summary>
        /// The six doubles go by value in the order m11, m12, m21, m22, tx, ty, the same order
        /// ChangeTeltanex and PrintClient use. Native code sees only their positions, so swapping
        /// two arguments at a call site changes the outcome without any error.
        /// </summary>
        internal static void FormatToolbar(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            ImageToken.formatToolbarFunction(graphics, m11, m12, m21, m22, tx, ty);
        }

        #endregion FormatToolbar

        #region ChangeTeltanex

        private static NativeDelegates.ChangeTeltanexDelegate changeTeltanexFunction = GetFunction<NativeDelegates.ChangeTeltanexDelegate>(DomainAttribute.OrderCondition(1679));

        /// <summary>
        /// Same six-double, by-value shape as FormatToolbar but bound to a different entry. The two
        /// are not interchangeable even though the compiler would accept either call.
        /// </summary>
        internal static void ChangeTeltanex(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            ImageToken.changeTeltanexFunction(graphics, m11, m12, m21, m22, tx, ty);
        }

        #endregion ChangeTeltanex

        #region SaveTemplate

        private static NativeDelegates.SaveTemplateDelegate saveTemplateFunction = GetFunction<NativeDelegates.SaveTemplateDelegate>(DomainAttribute.OrderCondition(1738));

        /// <summary>
        /// Takes only the graphics handle and returns nothing, so any failure on the native side is
        /// not reported back through this wrapper.
        /// </summary>
        internal static void SaveTemplate(IntPtr graphics)
        {
            ImageToken.saveTemplateFunction(graphics);
        }

        #endregion SaveTemplate

        #region RebuildConnection

        private static NativeDelegates.RebuildConnectionDelegate rebuildConnectionFunction = GetFunction<NativeDelegates.RebuildConnectionDelegate>(DomainAttribute.OrderCondition(1773));

        /// <summary>
        /// Channels are passed in r, g, b, a order, whereas UncheckDockingPane and UpdateDirectory
        /// take a, r, g, b. Copying a call between them without reordering puts alpha in the red
        /// slot and shifts every other channel by one.
        /// </summary>
        internal static void RebuildConnection(IntPtr graphics, double r, double g, double b, double a)
        {
            ImageToken.rebuildConnectionFunction(graphics, r, g, b, a);
        }

        #endregion RebuildConnection

        #region GenerateStream

        private static NativeDelegates.GenerateStreamDelegate generateStreamFunction = GetFunction<NativeDelegates.GenerateStreamDelegate>(DomainAttribute.OrderCondition(1804));

        /// <summary>
        /// Returns the native int unchanged and gives it no meaning here. The id is passed as
        /// given, including zero or negative values.
        /// </summary>
        internal static int GenerateStream(IntPtr graphics, int id)
        {
            return ImageToken.generateStreamFunction(graphics, id);
        }

        #endregion GenerateStream

        #region EnableComponent

        private static NativeDelegates.EnableComponentDelegate enableComponentFunction = GetFunction<NativeDelegates.EnableComponentDelegate>(DomainAttribute.OrderCondition(1859));

        /// <summary>
        /// Takes the same graphics handle and id pair as GenerateStream but binds a separate entry
        /// and discards any native result.
        /// </summary>
        internal static void EnableComponent(IntPtr graphics, int id)
        {
            ImageToken.enableComponentFunction(graphics, id);
        }

        #endregion EnableComponent

        #region FindMenu

        private static NativeDelegates.FindMenuDelegate findMenuFunction = GetFunction<NativeDelegates.FindMenuDelegate>(DomainAttribute.OrderCondition(1920));

        /// <summary>
        /// blendMode is a plain int with no range check in this wrapper, so any value, including
        /// one native code does not recognise, reaches the entry unchanged.
        /// </summary>
        internal static void FindMenu(IntPtr graphics, int blendMode)
        {
            ImageToken.findMenuFunction(graphics, blendMode);
        }

        #endregion FindMenu

        #region PrintClient

        private static NativeDelegates.PrintClientDelegate printClientFunction = GetFunction<NativeDelegates.PrintClientDelegate>(DomainAttribute.OrderCondition(1965));

        /// <summary>
        /// The third wrapper with six by-value doubles in m11 to ty order. Only the bound entry
        /// distinguishes it from FormatToolbar and ChangeTeltanex.
        /// </summary>
        internal static void PrintClient(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            ImageToken.printClientFunction(graphics, m11, m12, m21, m22, tx, ty);
        }

        #endregion PrintClient

        #region SearchEditor

        private static NativeDelegates.SearchEditorDelegate searchEditorFunction = GetFunction<NativeDelegates.SearchEditorDelegate>(DomainAttribute.OrderCondition(2004));

        /// <summary>
        /// All six arguments are ref, so the marshaler passes addresses. Whatever native code
        /// stores through them is in the caller's variables after return, and the values they held
        /// before the call are readable by native code. Callers must pass assignable variables, not
        /// constants or properties.
        /// </summary>
        internal static void SearchEditor(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            ImageToken.searchEditorFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        #endregion SearchEditor

        #region ListStub

        private static NativeDelegates.ListStubDelegate listStubFunction = GetFunction<NativeDelegates.ListStubDelegate>(DomainAttribute.OrderCondition(2061));

        /// <summary>
        /// Same ref shape and argument order as SearchEditor but a different entry. After return,
        /// the caller's six variables hold what this entry wrote.
        /// </summary>
        internal static void ListStub(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            ImageToken.listStubFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        #endregion ListStub

        #region IncreaseMethod

        private static NativeDelegates.IncreaseMethodDelegate increaseMethodFunction = GetFunction<NativeDelegates.IncreaseMethodDelegate>(DomainAttribute.OrderCondition(2100));

        /// <summary>
        /// Argument order is graphics, pen, path. InsertPackage takes path before pen, so copying
        /// arguments from one call to the other swaps the two handles.
        /// </summary>
        internal static void IncreaseMethod(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            ImageToken.increaseMethodFunction(graphics, pen, path);
        }

        #endregion IncreaseMethod

        #region CheckCondition

        private static NativeDelegates.CheckConditionDelegate checkConditionFunction = GetFunction<NativeDelegates.CheckConditionDelegate>(DomainAttribute.OrderCondition(2141));

        /// <summary>
        /// fillMode and fullCover are 32-bit ints here, while InsertPackage takes fillMode as a
        /// single byte. Each value must match the width declared by its own delegate.
        /// </summary>
        internal static void CheckCondition(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            ImageToken.checkConditionFunction(graphics, brush, path, fillMode, fullCover);
        }

        #endregion CheckCondition

        #region UnregisterWindow

        private static NativeDelegates.UnregisterWindowDelegate unregisterWindowFunction = GetFunction<NativeDelegates.UnregisterWindowDelegate>(DomainAttribute.OrderCondition(2178));

        /// <summary>
        /// alpha is a double passed without clamping. A value such as 1.5 or -0.2 reaches native
        /// code exactly as given.
        /// </summary>
        internal static void UnregisterWindow(IntPtr graphics, IntPtr pattern, double alpha)
        {
            ImageToken.unregisterWindowFunction(graphics, pattern, alpha);
        }

        #endregion UnregisterWindow

        #region InsertPackage

        private static NativeDelegates.InsertPackageDelegate insertPackageFunction = GetFunction<NativeDelegates.InsertPackageDelegate>(DomainAttribute.OrderCondition(2237));

        /// <summary>
        /// fillMode and isTextPath are single bytes, so a caller holding an int must narrow it
        /// first. In an unchecked context, casting 256 to byte gives 0, which would silently turn a
        /// nonzero flag into zero.
        /// </summary>
        internal static void InsertPackage(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            ImageToken.insertPackageFunction(graphics, path, pen, fillMode, isTextPath);
        }

        #endregion InsertPackage

        #region GenerateXmlFile

        private static NativeDelegates.GenerateXmlFileDelegate generateXmlFileFunction = GetFunction<NativeDelegates.GenerateXmlFileDelegate>(DomainAttribute.OrderCondition(2280));

        /// <summary>
        /// The four coordinates are ints, unlike the doubles that ChangeContext takes. Any rounding
        /// from fractional positions has to happen before this call.
        /// </summary>
        internal static void GenerateXmlFile(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            ImageToken.generateXmlFileFunction(graphics, x1, y1, x2, y2);
        }

        #endregion GenerateXmlFile

        #region FreeDialog

        private static NativeDelegates.FreeDialogDelegate freeDialogFunction = GetFunction<NativeDelegates.FreeDialogDelegate>(DomainAttribute.OrderCondition(2333));

        /// <summary>
        /// softMask is passed as a raw handle; IntPtr.Zero is not filtered out here.
        /// </summary>
        internal static void FreeDialog(IntPtr graphics, IntPtr softMask)
        {
            ImageToken.freeDialogFunction(graphics, softMask);
        }

        #endregion FreeDialog

        #region RemoveGroup

        private static NativeDelegates.RemoveGroupDelegate removeGroupFunction = GetFunction<NativeDelegates.RemoveGroupDelegate>(DomainAttribute.OrderCondition(2376));

        /// <summary>
        /// The four ref ints receive values from native code. After return, the caller's x1, y1,
        /// x2, y2 hold what the entry wrote, and their earlier contents were visible to it.
        /// </summary>
        internal static void RemoveGroup(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            ImageToken.removeGroupFunction(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        #endregion RemoveGroup

        #region ReduceFunction

        private static NativeDelegates.ReduceFunctionDelegate reduceFunctionFunction = GetFunction<NativeDelegates.ReduceFunctionDelegate>(DomainAttribute.OrderCondition(2423));

        /// <summary>
        /// Takes a second surface handle and an integer x, y pair. Neither handle is tested for
        /// zero before the call.
        /// </summary>
        internal static void ReduceFunction(IntPtr graphics, IntPtr surface, int x, int y)
        {
            ImageToken.reduceFunctionFunction(graphics, surface, x, y);
        }

        #endregion ReduceFunction

        #region QuoteDisk

        private static NativeDelegates.QuoteDiskDelegate quoteDiskFunction = GetFunction<NativeDelegates.QuoteDiskDelegate>(DomainAttribute.OrderCondition(2466));

        /// <summary>
        /// This is the managed-array variant. The pixels are marked [In], so they are marshaled for
        /// input only. width, height and stride travel separately, and nothing here checks that the
        /// array holds height rows of stride bytes. stride is a signed int while width and height
        /// are uint, so a negative stride can be passed.
        /// </summary>
        internal static void QuoteDisk(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.quoteDiskFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion QuoteDisk

        #region BuildDisk

        /// <summary>
        /// Passes the same number to DomainAttribute.OrderCondition as QuoteDisk, so both lookups
        /// start from the same input. This variant takes the pixels as a raw pointer instead of an
        /// array, and the memory behind it must stay valid and unmoved for the whole call.
        /// </summary>
        private static NativeDelegates.BuildDiskDelegate buildDiskFunction = GetFunction<NativeDelegates.BuildDiskDelegate>(DomainAttribute.OrderCondition(2466));

        internal static void BuildDisk(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.buildDiskFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion BuildDisk

        #region ShowOutline

        private static NativeDelegates.ShowOutlineDelegate showOutlineFunction = GetFunction<NativeDelegates.ShowOutlineDelegate>(DomainAttribute.OrderCondition(2511));

        /// <summary>
        /// Array variant whose lookup number is shared with ProcessCommand. As with QuoteDisk, the
        /// array length is not compared with height times stride here.
        /// </summary>
        internal static void ShowOutline(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.showOutlineFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion ShowOutline

        #region ProcessCommand

        private static NativeDelegates.ProcessCommandDelegate processCommandFunction = GetFunction<NativeDelegates.ProcessCommandDelegate>(DomainAttribute.OrderCondition(2511));

        /// <summary>
        /// Pointer twin of ShowOutline, built from the same lookup number. The caller owns the
        /// memory behind imageData and must keep it fixed until the call returns.
        /// </summary>
        internal static void ProcessCommand(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.processCommandFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion ProcessCommand

        #region SplitPlugin

        private static NativeDelegates.SplitPluginDelegate splitPluginFunction = GetFunction<NativeDelegates.SplitPluginDelegate>(DomainAttribute.OrderCondition(2556));

        /// <summary>
        /// Array variant paired with RegisterEmulator through a shared lookup number. width, height
        /// and stride are passed unchecked.
        /// </summary>
        internal static void SplitPlugin(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.splitPluginFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion SplitPlugin

        #region RegisterEmulator

        private static NativeDelegates.RegisterEmulatorDelegate registerEmulatorFunction = GetFunction<NativeDelegates.RegisterEmulatorDelegate>(DomainAttribute.OrderCondition(2556));

        /// <summary>
        /// Pointer twin of SplitPlugin. The delegate differs only in taking IntPtr where
        /// SplitPlugin takes an [In] byte array.
        /// </summary>
        internal static void RegisterEmulator(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.registerEmulatorFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion RegisterEmulator

        #region EnableActivity

        private static NativeDelegates.EnableActivityDelegate enableActivityFunction = GetFunction<NativeDelegates.EnableActivityDelegate>(DomainAttribute.OrderCondition(2603));

        /// <summary>
        /// Array variant paired with FormatDialog through a shared lookup number.
        /// </summary>
        internal static void EnableActivity(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.enableActivityFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion EnableActivity

        #region FormatDialog

        private static NativeDelegates.FormatDialogDelegate formatDialogFunction = GetFunction<NativeDelegates.FormatDialogDelegate>(DomainAttribute.OrderCondition(2603));

        /// <summary>
        /// Pointer twin of EnableActivity. The pixels are not copied or pinned by this wrapper; the
        /// caller supplies an address that must stay valid for the call.
        /// </summary>
        internal static void FormatDialog(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.formatDialogFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion FormatDialog

        #region DisableEmulator

        private static NativeDelegates.DisableEmulatorDelegate disableEmulatorFunction = GetFunction<NativeDelegates.DisableEmulatorDelegate>(DomainAttribute.OrderCondition(2666));

        /// <summary>
        /// Array variant paired with UncheckAssembly through a shared lookup number.
        /// </summary>
        internal static void DisableEmulator(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.disableEmulatorFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion DisableEmulator

        #region UncheckAssembly

        private static NativeDelegates.UncheckAssemblyDelegate uncheckAssemblyFunction = GetFunction<NativeDelegates.UncheckAssemblyDelegate>(DomainAttribute.OrderCondition(2666));

        /// <summary>
        /// Pointer twin of DisableEmulator, with the same width, height, stride and alpha
        /// parameters in the same order.
        /// </summary>
        internal static void UncheckAssembly(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.uncheckAssemblyFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion UncheckAssembly

        #region FindGroup

        private static NativeDelegates.FindGroupDelegate findGroupFunction = GetFunction<NativeDelegates.FindGroupDelegate>(DomainAttribute.OrderCondition(2725));

        /// <summary>
        /// Array variant paired with AttachFile through a shared lookup number.
        /// </summary>
        internal static void FindGroup(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.findGroupFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion FindGroup

        #region AttachFile

        private static NativeDelegates.AttachFileDelegate attachFileFunction = GetFunction<NativeDelegates.AttachFileDelegate>(DomainAttribute.OrderCondition(2725));

        /// <summary>
        /// Pointer twin of FindGroup, and the last of the pairs whose only argument difference is
        /// byte[] versus IntPtr.
        /// </summary>
        internal static void AttachFile(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            ImageToken.attachFileFunction(graphics, imageData, width, height, stride, alpha);
        }

        #endregion AttachFile

        #region ExitDomain

        private static NativeDelegates.ExitDomainDelegate exitDomainFunction = GetFunction<NativeDelegates.ExitDomainDelegate>(DomainAttribute.OrderCondition(2772));

        /// <summary>
        /// Adds a palette array and a bits value to the pixel arguments. palette is marked [In],
        /// and its length is not compared with bits or with anything else in this wrapper.
        /// </summary>
        internal static void ExitDomain(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            ImageToken.exitDomainFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        #endregion ExitDomain

        #region NavigateView

        private static NativeDelegates.NavigateViewDelegate navigateViewFunction = GetFunction<NativeDelegates.NavigateViewDelegate>(DomainAttribute.OrderCondition(2772));

        /// <summary>
        /// Pointer twin of ExitDomain through a shared lookup number. Only imageData changes to
        /// IntPtr; palette is still a managed [In] array.
        /// </summary>
        internal static void NavigateView(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            ImageToken.navigateViewFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        #endregion NavigateView

        #region GeneratePackage

        private static NativeDelegates.GeneratePackageDelegate generatePackageFunction = GetFunction<NativeDelegates.GeneratePackageDelegate>(DomainAttribute.OrderCondition(2849));

        /// <summary>
        /// Takes a palette but no bits argument, unlike ExitDomain. Passing arguments positionally
        /// from that call would put bits where alpha belongs.
        /// </summary>
        internal static void GeneratePackage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            ImageToken.generatePackageFunction(graphics, imageData, width, height, stride, palette, alpha);
        }

        #endregion GeneratePackage

        #region SaveDialog

        private static NativeDelegates.SaveDialogDelegate saveDialogFunction = GetFunction<NativeDelegates.SaveDialogDelegate>(DomainAttribute.OrderCondition(2849));

        /// <summary>
        /// Pointer twin of GeneratePackage through a shared lookup number, with palette still
        /// passed as a managed [In] array.
        /// </summary>
        internal static void SaveDialog(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            ImageToken.saveDialogFunction(graphics, imageData, width, height, stride, palette, alpha);
        }

        #endregion SaveDialog

        #region CloneEmulator

        private static NativeDelegates.CloneEmulatorDelegate cloneEmulatorFunction = GetFunction<NativeDelegates.CloneEmulatorDelegate>(DomainAttribute.OrderCondition(2922));

        /// <summary>
        /// The two colors are uint here, unlike argbFill in SaveToolbar, which is int. extend is an
        /// int passed through without a range check.
        /// </summary>
        internal static void CloneEmulator(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            ImageToken.cloneEmulatorFunction(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        #endregion CloneEmulator

        #region IncreaseAction

        private static NativeDelegates.IncreaseActionDelegate increaseActionFunction = GetFunction<NativeDelegates.IncreaseActionDelegate>(DomainAttribute.OrderCondition(2979));

        /// <summary>
        /// Takes a second surface handle and a double alpha, both passed unchanged.
        /// </summary>
        internal static void IncreaseAction(IntPtr graphics, IntPtr surface, double alpha)
        {
            ImageToken.increaseActionFunction(graphics, surface, alpha);
        }

        #endregion IncreaseAction

        #region TestStream

        private static NativeDelegates.TestStreamDelegate testStreamFunction = GetFunction<NativeDelegates.TestStreamDelegate>(DomainAttribute.OrderCondition(3024));

        /// <summary>
        /// color is passed by value as WindowProvider.DockingPaneType, so that type's marshaled
        /// layout must match what the native entry expects. The returned pointer is not tested for
        /// zero.
        /// </summary>
        internal static IntPtr TestStream(WindowProvider.DockingPaneType color)
        {
            return ImageToken.testStreamFunction(color);
        }

        #endregion TestStream

        #region ClonePackage

        private static NativeDelegates.ClonePackageDelegate clonePackageFunction = GetFunction<NativeDelegates.ClonePackageDelegate>(DomainAttribute.OrderCondition(3051));

        /// <summary>
        /// Takes only a brush handle and returns nothing.
        /// </summary>
        internal static void ClonePackage(IntPtr brush)
        {
            ImageToken.clonePackageFunction(brush);
        }

        #endregion ClonePackage

        #region UncheckDockingPane

        private static NativeDelegates.UncheckDockingPaneDelegate uncheckDockingPaneFunction = GetFunction<NativeDelegates.UncheckDockingPaneDelegate>(DomainAttribute.OrderCondition(3080));

        /// <summary>
        /// Channels are passed in a, r, g, b order, the reverse placement of alpha compared with
        /// RebuildConnection.
        /// </summary>
        internal static void UncheckDockingPane(IntPtr brush, double a, double r, double g, double b)
        {
            ImageToken.uncheckDockingPaneFunction(brush, a, r, g, b);
        }

        #endregion UncheckDockingPane

        #region ClearDeployment

        private static NativeDelegates.ClearDeploymentDelegate clearDeploymentFunction = GetFunction<NativeDelegates.ClearDeploymentDelegate>(DomainAttribute.OrderCondition(3111));

        /// <summary>
        /// Passes the brush and the pattern handles in that order; neither is checked here.
        /// </summary>
        internal static void ClearDeployment(IntPtr brush, IntPtr pattern)
        {
            ImageToken.clearDeploymentFunction(brush, pattern);
        }

        #endregion ClearDeployment

        #region DisposeAddin

        private static NativeDelegates.DisposeAddinDelegate disposeAddinFunction = GetFunction<NativeDelegates.DisposeAddinDelegate>(DomainAttribute.OrderCondition(3146));

        /// <summary>
        /// Takes two counts with the same names as the ones CleanTeltanex uses. The returned handle
        /// comes straight from native code, and a zero value is passed back unchecked.
        /// </summary>
        internal static IntPtr DisposeAddin(int operatorCount, int operandCount)
        {
            return ImageToken.disposeAddinFunction(operatorCount, operandCount);
        }

        #endregion DisposeAddin

        #region InsertConfig

        private static NativeDelegates.InsertConfigDelegate insertConfigFunction = GetFunction<NativeDelegates.InsertConfigDelegate>(DomainAttribute.OrderCondition(3171));

        /// <summary>
        /// Takes only a path handle.
        /// </summary>
        internal static void InsertConfig(IntPtr path)
        {
            ImageToken.insertConfigFunction(path);
        }

        #endregion InsertConfig

        #region RegisterMethod

        private static NativeDelegates.RegisterMethodDelegate registerMethodFunction = GetFunction<NativeDelegates.RegisterMethodDelegate>(DomainAttribute.OrderCondition(3198));

        /// <summary>
        /// Same (path, x, y) shape as FreeImage but a different entry, so the compiler cannot catch
        /// a call made to the wrong one.
        /// </summary>
        internal static void RegisterMethod(IntPtr path, double x, double y)
        {
            ImageToken.registerMethodFunction(path, x, y);
        }

        #endregion RegisterMethod

        #region FreeImage

        private static NativeDelegates.FreeImageDelegate freeImageFunction = GetFunction<NativeDelegates.FreeImageDelegate>(DomainAttribute.OrderCondition(3223));

        /// <summary>
        /// Shares RegisterMethod's argument shape; the two differ only in the entry bound by their
        /// lookup numbers.
        /// </summary>
        internal static void FreeImage(IntPtr path, double x, double y)
        {
            ImageToken.freeImageFunction(path, x, y);
        }

        #endregion FreeImage

        #region ChangeContext

        private static NativeDelegates.ChangeContextDelegate changeContextFunction = GetFunction<NativeDelegates.ChangeContextDelegate>(DomainAttribute.OrderCondition(3248));

        /// <summary>
        /// Three coordinate pairs go in x1, y1, x2, y2, x3, y3 order. Reordering them at a call
        /// site goes unnoticed here.
        /// </summary>
        internal static void ChangeContext(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ImageToken.changeContextFunction(path, x1, y1, x2, y2, x3, y3);
        }

        #endregion ChangeContext

        #region LoadAspect

        private static NativeDelegates.LoadAspectDelegate loadAspectFunction = GetFunction<NativeDelegates.LoadAspectDelegate>(DomainAttribute.OrderCondition(3275));

        internal static void LoadAspect(IntPtr path)
        {
            // Takes only a path handle and returns nothing.
            ImageToken.loadAspectFunction(path);
        }

        #endregion LoadAspect

        #region CleanTeltanex

        private static NativeDelegates.CleanTeltanexDelegate cleanTeltanexFunction = GetFunction<NativeDelegates.CleanTeltanexDelegate>(DomainAttribute.OrderCondition(3312));

        /// <summary>
        /// Both arrays are marked [In][Out], so changes native code makes to their elements appear
        /// in the caller's arrays after the call. The counts travel separately from the arrays.
        /// Nothing here ties operatorCount to operators.Length or operandCount to operands.Length,
        /// so callers have to keep each count within its array.
        /// </summary>
        internal static void CleanTeltanex(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
        {
            ImageToken.cleanTeltanexFunction(path, operators, operatorCount, operands, operandCount);
        }

        #endregion CleanTeltanex

        #region SaveToolbar

        private static NativeDelegates.SaveToolbarDelegate saveToolbarFunction = GetFunction<NativeDelegates.SaveToolbarDelegate>(DomainAttribute.OrderCondition(3339));

        /// <summary>
        /// Fourteen arguments go strictly by position: the pattern bitmap, x and y steps, four box
        /// values, six matrix values, then argbFill. argbFill is an int, so an ARGB color held as a
        /// uint such as 0xFF336699 must be converted with an unchecked cast. It then arrives as
        /// -13408615 with the same bits. The returned pointer is not checked.
        /// </summary>
        internal static IntPtr SaveToolbar(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return ImageToken.saveToolbarFunction(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        #endregion SaveToolbar

        #region EnableDeployment

        private static NativeDelegates.EnableDeploymentDelegate enableDeploymentFunction = GetFunction<NativeDelegates.EnableDeploymentDelegate>(DomainAttribute.OrderCondition(3370));

        internal static void EnableDeployment(IntPtr pattern)
        {
            // Takes only a pattern handle.
            ImageToken.enableDeploymentFunction(pattern);
        }

        #endregion EnableDeployment

        #region UpdateCommand

        private static NativeDelegates.UpdateCommandDelegate updateCommandFunction = GetFunction<NativeDelegates.UpdateCommandDelegate>(DomainAttribute.OrderCondition(3403));

        internal static IntPtr UpdateCommand(WindowProvider.DockingPaneType color, double width)
        {
            // Same color type as TestStream plus a double width. The returned pointer is passed
            // back without a zero check.
            return ImageToken.updateCommandFunction(color, width);
        }

        #endregion UpdateCommand

        #region AttachEmulator

        private static NativeDelegates.AttachEmulatorDelegate attachEmulatorFunction = GetFunction<NativeDelegates.AttachEmulatorDelegate>(DomainAttribute.OrderCondition(3426));

        internal static void AttachEmulator(IntPtr pen)
        {
            // Takes only a pen handle.
            ImageToken.attachEmulatorFunction(pen);
        }

        #endregion AttachEmulator

        #region UpdateDirectory

        private static NativeDelegates.UpdateDirectoryDelegate updateDirectoryFunction = GetFunction<NativeDelegates.UpdateDirectoryDelegate>(DomainAttribute.OrderCondition(3451));

        internal static void UpdateDirectory(IntPtr pen, double a, double r, double g, double b)
        {
            // Channels are in a, r, g, b order, matching UncheckDockingPane rather than
            // RebuildConnection.
            ImageToken.updateDirectoryFunction(pen, a, r, g, b);
        }

        #endregion UpdateDirectory

        #region GenerateForm

        private static NativeDelegates.GenerateFormDelegate generateFormFunction = GetFunction<NativeDelegates.GenerateFormDelegate>(DomainAttribute.OrderCondition(3478));

        internal static void GenerateForm(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            // dashPattern carries no [In] or [Out] attribute, and by-value arrays default to input
            // marshaling. dashPatternCount is passed separately and is not compared with
            // dashPattern.Length here. lineCap and lineJoin are ints with no range check, and
            // miterLimit is passed as given.
            ImageToken.generateFormFunction(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        #endregion GenerateForm

        #region OrderProcess

        private static NativeDelegates.OrderProcessDelegate orderProcessFunction = GetFunction<NativeDelegates.OrderProcessDelegate>(DomainAttribute.OrderCondition(3515));

        internal static void OrderProcess(IntPtr pen, IntPtr pattern)
        {
            // Passes the pen and pattern handles in that order; neither is checked for zero.
            ImageToken.orderProcessFunction(pen, pattern);
        }

        #endregion OrderProcess

        #region PrintTextFile

        private static NativeDelegates.PrintTextFileDelegate printTextFileFunction = GetFunction<NativeDelegates.PrintTextFileDelegate>(DomainAttribute.OrderCondition(3546));

        internal static IntPtr PrintTextFile(int x1, int y1, int x2, int y2)
        {
            // Builds its result from four ints alone, with no surface argument, unlike
            // IncreaseActivity and RebuildTeltanex. The pointer returned may be IntPtr.Zero and is
            // not checked.
            return ImageToken.printTextFileFunction(x1, y1, x2, y2);
        }

        #endregion PrintTextFile

        #region IncreaseActivity

        private static NativeDelegates.IncreaseActivityDelegate increaseActivityFunction = GetFunction<NativeDelegates.IncreaseActivityDelegate>(DomainAttribute.OrderCondition(3585));

        internal static IntPtr IncreaseActivity(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            // Takes a surface and four ints and returns the native pointer unchanged.
            return ImageToken.increaseActivityFunction(surface, x1, y1, x2, y2);
        }

        #endregion IncreaseActivity

        #region DisableConnection

        private static NativeDelegates.DisableConnectionDelegate disableConnectionFunction = GetFunction<NativeDelegates.DisableConnectionDelegate>(DomainAttribute.OrderCondition(3646));

        internal static IntPtr DisableConnection(int x1, int y1, int x2, int y2)
        {
            // Same four-int, no-surface shape as PrintTextFile but a different entry.
            return ImageToken.disableConnectionFunction(x1, y1, x2, y2);
        }

        #endregion DisableConnection

        #region RebuildTeltanex

        private static NativeDelegates.RebuildTeltanexDelegate rebuildTeltanexFunction = GetFunction<NativeDelegates.RebuildTeltanexDelegate>(DomainAttribute.OrderCondition(3685));

        internal static IntPtr RebuildTeltanex(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            // Same surface-plus-four-ints shape as IncreaseActivity but a different entry; the
            // result is not checked.
            return ImageToken.rebuildTeltanexFunction(surface, x1, y1, x2, y2);
        }

        #endregion RebuildTeltanex

        #region TestBookmark

        private static NativeDelegates.TestBookmarkDelegate testBookmarkFunction = GetFunction<NativeDelegates.TestBookmarkDelegate>(DomainAttribute.OrderCondition(3738));

        internal static void TestBookmark(IntPtr surface)
        {
            // Takes only a surface handle and returns nothing.
            ImageToken.testBookmarkFunction(surface);
        }

        #endregion TestBookmark

        #region ClearMenuItem

        private static NativeDelegates.ClearMenuItemDelegate clearMenuItemFunction = GetFunction<NativeDelegates.ClearMenuItemDelegate>(DomainAttribute.OrderCondition(3771));

        internal static void ClearMenuItem(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            // Takes a surface and four int coordinates and returns nothing.
            ImageToken.clearMenuItemFunction(surface, x1, y1, x2, y2);
        }

        #endregion ClearMenuItem

        #region ListToolbox

        private static NativeDelegates.ListToolboxDelegate listToolboxFunction = GetFunction<NativeDelegates.ListToolboxDelegate>(DomainAttribute.OrderCondition(3808));

        internal static void ListToolbox(IntPtr surface, [In] [Out] byte[] dest)
        {
            // dest is marked [In][Out], so what native code writes into it is visible in the
            // caller's array after return. The caller allocates and sizes dest, and nothing here
            // checks its length.
            ImageToken.listToolboxFunction(surface, dest);
        }

        #endregion ListToolbox

        #region AttachControl

        private static NativeDelegates.AttachControlDelegate attachControlFunction = GetFunction<NativeDelegates.AttachControlDelegate>(DomainAttribute.OrderCondition(3845));

        internal static void AttachControl(IntPtr surface, [In] byte[] dest)
        {
            // dest is marked [In] only, unlike ListToolbox, so it is declared as input to native
            // code rather than as a buffer to be filled.
            ImageToken.attachControlFunction(surface, dest);
        }

        #endregion AttachControl

        /// <summary>
        /// Holds only delegate types, one per wrapper, each named after its wrapper with a Delegate
        /// suffix. GetFunction is instantiated with each of them. Being private and nested, they
        /// cannot be used outside ImageToken.
        /// </summary>
        private class NativeDelegates
        {
            /// <summary>
            /// Every delegate in this class carries UnmanagedFunctionPointer with Cdecl, so the
            /// marshaler calls the entry with the caller cleaning the stack. On 32-bit processes a
            /// native entry compiled with another convention would unbalance the stack; on x64
            /// there is one convention and the setting has no effect.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DeployDriveDelegate(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormatToolbarDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ChangeTeltanexDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SaveTemplateDelegate(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RebuildConnectionDelegate(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int GenerateStreamDelegate(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EnableComponentDelegate(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FindMenuDelegate(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PrintClientDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The ref doubles are marshaled as pointers to doubles, which is what lets
            /// SearchEditor return six values through its arguments.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SearchEditorDelegate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ListStubDelegate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IncreaseMethodDelegate(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CheckConditionDelegate(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void UnregisterWindowDelegate(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void InsertPackageDelegate(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GenerateXmlFileDelegate(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FreeDialogDelegate(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// The ref ints are marshaled as pointers to 32-bit ints, so native code writes four
            /// values that RemoveGroup hands back to its caller.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RemoveGroupDelegate(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReduceFunctionDelegate(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// The [In] on imageData must appear here as well as on the wrapper. The delegate's
            /// attributes are what the marshaler reads, not the wrapper's.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QuoteDiskDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuildDiskDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ShowOutlineDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessCommandDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SplitPluginDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegisterEmulatorDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EnableActivityDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormatDialogDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DisableEmulatorDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void UncheckAssemblyDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FindGroupDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AttachFileDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ExitDomainDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NavigateViewDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GeneratePackageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SaveDialogDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CloneEmulatorDelegate(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IncreaseActionDelegate(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TestStreamDelegate(WindowProvider.DockingPaneType color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClonePackageDelegate(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void UncheckDockingPaneDelegate(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearDeploymentDelegate(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DisposeAddinDelegate(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void InsertConfigDelegate(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegisterMethodDelegate(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FreeImageDelegate(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ChangeContextDelegate(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LoadAspectDelegate(IntPtr path);

            /// <summary>
            /// [In][Out] on both arrays here is what makes native changes to their elements reach
            /// CleanTeltanex's caller.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CleanTeltanexDelegate(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount);

            /// <summary>
            /// The return type is IntPtr and argbFill is a 32-bit signed int. The parameter order
            /// must match SaveToolbar's call exactly, since all the middle values are doubles and a
            /// swap compiles cleanly.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SaveToolbarDelegate(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EnableDeploymentDelegate(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr UpdateCommandDelegate(WindowProvider.DockingPaneType color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AttachEmulatorDelegate(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void UpdateDirectoryDelegate(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// dashPattern has no marshaling attribute, so it takes the default input direction for
            /// by-value arrays.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GenerateFormDelegate(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OrderProcessDelegate(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PrintTextFileDelegate(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr IncreaseActivityDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DisableConnectionDelegate(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr RebuildTeltanexDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TestBookmarkDelegate(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearMenuItemDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// [In][Out] on dest is what lets ListToolbox return data through the caller's array.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ListToolboxDelegate(IntPtr surface, [In] [Out] byte[] dest);

            /// <summary>
            /// [In] only, matching AttachControl's wrapper parameter.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AttachControlDelegate(IntPtr surface, [In] byte[] dest);
        }
    }
}
