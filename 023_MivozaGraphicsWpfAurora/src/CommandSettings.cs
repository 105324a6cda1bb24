/*
 * Binds a set of native cdecl functions to managed delegates and exposes each through a static
 * wrapper of the same name. The static constructor first sets up a lazily created module handle.
 * It then calls GetFunction once per delegate type; the first call forces that handle to be
 * produced, and each call looks up one entry by the string TemplateFactory.DeleteMenu returns for
 * a number. The delegates stay in static fields, so every later wrapper call reuses them and hands
 * its arguments straight to native code without checks or conversions. Most calls take opaque
 * IntPtr handles, and several wrappers return IntPtr values of their own.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
  /// <summary>
  /// All members are static: the only state is the module handle and the delegate table, filled
  /// once during type initialization and then shared by every caller.
  /// </summary>
  internal class CommandSettings
  {
    private const string ModuleName = "Mivoza.Graphics.Aurora";

    #region Native methods

    /// <summary>
    /// One delegate type per native entry point. UnmanagedFunctionPointer with Cdecl makes the
    /// marshaler call the bound function with the C calling convention, in which the caller cleans
    /// the stack. Each signature must match the native one exactly, because a wrong parameter type,
    /// order or count is not detected here and corrupts the call instead of raising an error.
    /// </summary>
    private class NativeMethods
    {
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr DetachBookmark(IntPtr surface);

      /// <summary>
      /// FreeOutline, DisposeStub and CloseSolution share one shape: a graphics handle plus six
      /// doubles named like the fields of a 2D affine matrix, passed by value in m11, m12, m21,
      /// m22, tx, ty order.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void FreeOutline(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void DisposeStub(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void HideMemory(IntPtr graphics);

      /// <summary>
      /// Color components arrive in r, g, b, a order here, while ConnectStream and CopyPage take a,
      /// r, g, b; swapping the orders compiles fine and silently changes the color.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void DeleteToolbar(IntPtr graphics, double r, double g, double b, double a);

      /// <summary>
      /// Takes an int id and returns an int; HideQueue takes the same pair but returns nothing.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate int FreeTextFile(IntPtr graphics, int id);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void HideQueue(IntPtr graphics, int id);

      /// <summary>
      /// blendMode crosses as a plain int, so any managed enum passed to it must be cast and must
      /// use the same numbering as the native side.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void LoadDisk(IntPtr graphics, int blendMode);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void CloseSolution(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

      /// <summary>
      /// The ref doubles pass addresses, so the native function can write six values back into the
      /// caller's variables; JoinToolbar has the same shape.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReduceTemplate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void JoinToolbar(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

      /// <summary>
      /// Takes pen before path, while PrintActivity takes path before pen; both are IntPtr, so a
      /// swapped order still compiles.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void AttachStore(IntPtr graphics, IntPtr pen, IntPtr path);

      /// <summary>
      /// fillMode and fullCover are ints here, whereas PrintActivity passes its flags as single
      /// bytes.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RebuildBuilder(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReduceNode(IntPtr graphics, IntPtr pattern, double alpha);

      /// <summary>
      /// fillMode and isTextPath are one-byte values, so a managed bool must be turned into 0 or 1
      /// before the call.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void PrintActivity(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RegisterMethod(IntPtr graphics, int x1, int y1, int x2, int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void OrderImage(IntPtr graphics, IntPtr softMask);

      /// <summary>
      /// The four ref ints are written back through their addresses, the integer counterpart of the
      /// ref matrix delegates above.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void SaveFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RemoveProcess(IntPtr graphics, IntPtr surface, int x, int y);

      /// <summary>
      /// First of five pairs, running through ReducePath, whose members differ only in how pixel
      /// data travels: the byte[] form marshals a managed array, the IntPtr form passes memory the
      /// caller already owns, which must stay valid for the length of the call. If rows hold 4
      /// bytes per pixel, a width of 100 gives a stride of 400, and the buffer then needs at least
      /// 400 times height bytes.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void NavigateNetwork(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      /// <summary>
      /// IntPtr counterpart of NavigateNetwork; the static constructor binds both from the same
      /// DeleteMenu argument.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void DeployMethod(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ChangeMemory(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void CloneConfig(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void SearchReference(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void DetachSymbol(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void TestProject(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void PublishDrive(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ExitAspect(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void QuoteContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ProcessTemplate(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReducePath(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

      /// <summary>
      /// This pair adds a palette array and a bit count ahead of alpha; the UpdateAddin pair below
      /// drops the bit count and keeps the palette.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void AttachMethod(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ExtractWindow(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

      /// <summary>
      /// Same layout as AttachMethod without the uint bits argument, so the two cannot share a
      /// native function even though both take a palette.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void UpdateAddin(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReduceControl(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

      /// <summary>
      /// Colors come as packed uint values rather than separate doubles, and extend is a plain int.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ConnectSymbol(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void DisposePane(IntPtr graphics, IntPtr surface, double alpha);

      /// <summary>
      /// Queue.ActivatorLayout is passed by value, so its managed layout must match what the native
      /// side expects; the call returns a new IntPtr.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr ToggleLine(Queue.ActivatorLayout color);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void SearchLine(IntPtr brush);

      /// <summary>
      /// Channel order is a, r, g, b, the same as CopyPage.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ConnectStream(IntPtr brush, double a, double r, double g, double b);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RebuildOptions(IntPtr brush, IntPtr pattern);

      /// <summary>
      /// Takes two counts and returns an IntPtr; the same pair of counts appears again in ShowPath.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr CheckClient(int operatorCount, int operandCount);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RegisterMemory(IntPtr path);

      /// <summary>
      /// ReduceProcess and CloneLine share the same path-plus-point shape, and RebuildVector takes
      /// three such points.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReduceProcess(IntPtr path, double x, double y);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void CloneLine(IntPtr path, double x, double y);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RebuildVector(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void HideNetwork(IntPtr path);

      /// <summary>
      /// Both arrays are marked In and Out, so values the native side writes are visible in the
      /// caller's arrays. The counts are passed separately, so each array must hold at least that
      /// many elements; the marshaler does not compare them.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ShowPath(IntPtr path, [In][Out]byte[] operators, int operatorCount, [In][Out]double[] operands, int operandCount);

      /// <summary>
      /// Fourteen arguments in a fixed order: a bitmap handle, two step values, four bounding-box
      /// values, six matrix values and an int fill; every one is a double except the first and the
      /// last.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr EditDockingPane(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void RemoveAddin(IntPtr pattern);

      /// <summary>
      /// Takes the same color type as ToggleLine plus a width and returns a new IntPtr.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr SplitRegistry(Queue.ActivatorLayout color, double width);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void BuildEditor(IntPtr pen);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void CopyPage(IntPtr pen, double a, double r, double g, double b);

      /// <summary>
      /// dashPattern has no direction attribute and is paired with dashPatternCount, which must not
      /// exceed the array's length.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void AddAssembly(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ReplaceQueue(IntPtr pen, IntPtr pattern);

      /// <summary>
      /// GenerateFunction and UncheckAssembly take only four ints, while FormatPath and ChangeDisk
      /// take the same four after a surface handle; all four return IntPtr.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr GenerateFunction(int x1, int y1, int x2, int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr FormatPath(IntPtr surface, int x1, int y1, int x2, int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr UncheckAssembly(int x1, int y1, int x2, int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate IntPtr ChangeDisk(IntPtr surface, int x1, int y1, int x2, int y2);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void FormatMethod(IntPtr surface);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void EnableWindow(IntPtr surface, int x1, int y1, int x2, int y2);

      /// <summary>
      /// dest is In and Out, so the native side can fill the caller's array; CloseStub below takes
      /// the same shape but marks dest as In only.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void ProcessContext(IntPtr surface, [In][Out]byte[] dest);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      internal delegate void CloseStub(IntPtr surface, [In]byte[] dest);
    }

    #endregion

    #region Class data

    /// <summary>
    /// Module handle used by every lookup. The factory does not run at construction; it runs the
    /// first time Value is read, which is the first GetFunction call in the static constructor.
    /// </summary>
    private static readonly Lazy<IntPtr> _hModuleClassSettings;

    /// <summary>
    /// First of the delegate fields. Each is private and assigned only in the static constructor,
    /// then read by the wrapper of the same name; keeping them in static fields means each delegate
    /// is created once and reused on every call.
    /// </summary>
    private static NativeMethods.DetachBookmark _DetachBookmark;

    private static NativeMethods.FreeOutline _FreeOutline;

    private static NativeMethods.DisposeStub _DisposeStub;

    private static NativeMethods.HideMemory _HideMemory;

    private static NativeMethods.DeleteToolbar _DeleteToolbar;

    private static NativeMethods.FreeTextFile _FreeTextFile;

    private static NativeMethods.HideQueue _HideQueue;

    private static NativeMethods.LoadDisk _LoadDisk;

    private static NativeMethods.CloseSolution _CloseSolution;

    private static NativeMethods.ReduceTemplate _ReduceTemplate;

    private static NativeMethods.JoinToolbar _JoinToolbar;

    private static NativeMethods.AttachStore _AttachStore;

    private static NativeMethods.RebuildBuilder _RebuildBuilder;

    private static NativeMethods.ReduceNode _ReduceNode;

    private static NativeMethods.PrintActivity _PrintActivity;

    private static NativeMethods.RegisterMethod _RegisterMethod;

    private static NativeMethods.OrderImage _OrderImage;

    private static NativeMethods.SaveFunction _SaveFunction;

    private static NativeMethods.RemoveProcess _RemoveProcess;

    private static NativeMethods.NavigateNetwork _NavigateNetwork;

    /// <summary>
    /// Holds the IntPtr-buffer variant bound from the same DeleteMenu argument as _NavigateNetwork;
    /// the four fields that follow form two more such pairs.
    /// </summary>
    private static NativeMethods.DeployMethod _DeployMethod;

    private static NativeMethods.ChangeMemory _ChangeMemory;

    private static NativeMethods.CloneConfig _CloneConfig;

    private static NativeMethods.SearchReference _SearchReference;

    private static NativeMethods.DetachSymbol _DetachSymbol;

    private static NativeMethods.TestProject _TestProject;

    private static NativeMethods.PublishDrive _PublishDrive;

    private static NativeMethods.ExitAspect _ExitAspect;

    private static NativeMethods.QuoteContext _QuoteContext;

    private static NativeMethods.ProcessTemplate _ProcessTemplate;

    private static NativeMethods.ReducePath _ReducePath;

    private static NativeMethods.AttachMethod _AttachMethod;

    private static NativeMethods.ExtractWindow _ExtractWindow;

    private static NativeMethods.UpdateAddin _UpdateAddin;

    private static NativeMethods.ReduceControl _ReduceControl;

    private static NativeMethods.ConnectSymbol _ConnectSymbol;

    private static NativeMethods.DisposePane _DisposePane;

    private static NativeMethods.ToggleLine _ToggleLine;

    private static NativeMethods.SearchLine _SearchLine;

    private static NativeMethods.ConnectStream _ConnectStream;

    private static NativeMethods.RebuildOptions _RebuildOptions;

    private static NativeMethods.CheckClient _CheckClient;

    private static NativeMethods.RegisterMemory _RegisterMemory;

    private static NativeMethods.ReduceProcess _ReduceProcess;

    private static NativeMethods.CloneLine _CloneLine;

    private static NativeMethods.RebuildVector _RebuildVector;

    private static NativeMethods.HideNetwork _HideNetwork;

    /// <summary>
    /// Backs ShowPath, the only path call whose arrays are marshaled in both directions.
    /// </summary>
    private static NativeMethods.ShowPath _ShowPath;

    private static NativeMethods.EditDockingPane _EditDockingPane;

    private static NativeMethods.RemoveAddin _RemoveAddin;

    private static NativeMethods.SplitRegistry _SplitRegistry;

    private static NativeMethods.BuildEditor _BuildEditor;

    private static NativeMethods.CopyPage _CopyPage;

    private static NativeMethods.AddAssembly _AddAssembly;

    private static NativeMethods.ReplaceQueue _ReplaceQueue;

    private static NativeMethods.GenerateFunction _GenerateFunction;

    private static NativeMethods.FormatPath _FormatPath;

    private static NativeMethods.UncheckAssembly _UncheckAssembly;

    private static NativeMethods.ChangeDisk _ChangeDisk;

    private static NativeMethods.FormatMethod _FormatMethod;

    private static NativeMethods.EnableWindow _EnableWindow;

    private static NativeMethods.ProcessContext _ProcessContext;

    /// <summary>
    /// Last field filled by the static constructor; the field list and the constructor list have
    /// the same order.
    /// </summary>
    private static NativeMethods.CloseStub _CloseStub;

    #endregion

    /// <summary>
    /// The runtime runs this once, before the first use of the class. If any step throws, the type
    /// fails to initialize and every later use of the class throws TypeInitializationException, so
    /// one failing lookup disables all wrappers.
    /// </summary>
    static CommandSettings()
    {
      // Must stay the first statement: GetFunction reads _hModuleClassSettings.Value, and moving
      // any GetFunction call above this line would dereference a null field. With the default
      // thread-safety mode, Lazy runs the factory at most once and also caches an exception thrown
      // by it.
      _hModuleClassSettings = new Lazy<IntPtr>(() => BitmapToken.DeleteMenu<CommandSettings>(TemplateFactory.DeleteMenu(3882)));
      // This first lookup forces the Lazy factory to run, so the module handle is obtained here,
      // during type initialization, rather than on a later call.
      _DetachBookmark = GetFunction<NativeMethods.DetachBookmark>(TemplateFactory.DeleteMenu(1589));
      _FreeOutline = GetFunction<NativeMethods.FreeOutline>(TemplateFactory.DeleteMenu(1622));
      _DisposeStub = GetFunction<NativeMethods.DisposeStub>(TemplateFactory.DeleteMenu(1679));
      _HideMemory = GetFunction<NativeMethods.HideMemory>(TemplateFactory.DeleteMenu(1738));
      _DeleteToolbar = GetFunction<NativeMethods.DeleteToolbar>(TemplateFactory.DeleteMenu(1773));
      _FreeTextFile = GetFunction<NativeMethods.FreeTextFile>(TemplateFactory.DeleteMenu(1804));
      _HideQueue = GetFunction<NativeMethods.HideQueue>(TemplateFactory.DeleteMenu(1859));
      _LoadDisk = GetFunction<NativeMethods.LoadDisk>(TemplateFactory.DeleteMenu(1920));
      _CloseSolution = GetFunction<NativeMethods.CloseSolution>(TemplateFactory.DeleteMenu(1965));
      _ReduceTemplate = GetFunction<NativeMethods.ReduceTemplate>(TemplateFactory.DeleteMenu(2004));
      _JoinToolbar = GetFunction<NativeMethods.JoinToolbar>(TemplateFactory.DeleteMenu(2061));
      _AttachStore = GetFunction<NativeMethods.AttachStore>(TemplateFactory.DeleteMenu(2100));
      _RebuildBuilder = GetFunction<NativeMethods.RebuildBuilder>(TemplateFactory.DeleteMenu(2141));
      _ReduceNode = GetFunction<NativeMethods.ReduceNode>(TemplateFactory.DeleteMenu(2178));
      _PrintActivity = GetFunction<NativeMethods.PrintActivity>(TemplateFactory.DeleteMenu(2237));
      _RegisterMethod = GetFunction<NativeMethods.RegisterMethod>(TemplateFactory.DeleteMenu(2280));
      _OrderImage = GetFunction<NativeMethods.OrderImage>(TemplateFactory.DeleteMenu(2333));
      _SaveFunction = GetFunction<NativeMethods.SaveFunction>(TemplateFactory.DeleteMenu(2376));
      _RemoveProcess = GetFunction<NativeMethods.RemoveProcess>(TemplateFactory.DeleteMenu(2423));
      // Here and in the next fifteen lines, consecutive fields are bound from the same DeleteMenu
      // argument in pairs such as 2466 and 2466, one with a byte[] buffer and one with an IntPtr
      // buffer.
      _NavigateNetwork = GetFunction<NativeMethods.NavigateNetwork>(TemplateFactory.DeleteMenu(2466));
      _DeployMethod = GetFunction<NativeMethods.DeployMethod>(TemplateFactory.DeleteMenu(2466));
      _ChangeMemory = GetFunction<NativeMethods.ChangeMemory>(TemplateFactory.DeleteMenu(2511));
      _CloneConfig = GetFunction<NativeMethods.CloneConfig>(TemplateFactory.DeleteMenu(2511));
      _SearchReference = GetFunction<NativeMethods.SearchReference>(TemplateFactory.DeleteMenu(2556));
      _DetachSymbol = GetFunction<NativeMethods.DetachSymbol>(TemplateFactory.DeleteMenu(2556));
      _TestProject = GetFunction<NativeMethods.TestProject>(TemplateFactory.DeleteMenu(2603));
      _PublishDrive = GetFunction<NativeMethods.PublishDrive>(TemplateFactory.DeleteMenu(2603));
      _ExitAspect = GetFunction<NativeMethods.ExitAspect>(TemplateFactory.DeleteMenu(2666));
      _QuoteContext = GetFunction<NativeMethods.QuoteContext>(TemplateFactory.DeleteMenu(2666));
      _ProcessTemplate = GetFunction<NativeMethods.ProcessTemplate>(TemplateFactory.DeleteMenu(2725));
      _ReducePath = GetFunction<NativeMethods.ReducePath>(TemplateFactory.DeleteMenu(2725));
      // The palette pairs follow the same pairing: AttachMethod with ExtractWindow, and
      // UpdateAddin with ReduceControl.
      _AttachMethod = GetFunction<NativeMethods.AttachMethod>(TemplateFactory.DeleteMenu(2772));
      _ExtractWindow = GetFunction<NativeMethods.ExtractWindow>(TemplateFactory.DeleteMenu(2772));
      _UpdateAddin = GetFunction<NativeMethods.UpdateAddin>(TemplateFactory.DeleteMenu(2849));
      _ReduceControl = GetFunction<NativeMethods.ReduceControl>(TemplateFactory.DeleteMenu(2849));
      // From here on each DeleteMenu argument is used once, and the arguments keep increasing down
      // to the last lookup.
      _ConnectSymbol = GetFunction<NativeMethods.ConnectSymbol>(TemplateFactory.DeleteMenu(2922));
      _DisposePane = GetFunction<NativeMethods.DisposePane>(TemplateFactory.DeleteMenu(2979));
      _ToggleLine = GetFunction<NativeMethods.ToggleLine>(TemplateFactory.DeleteMenu(3024));
      _SearchLine = GetFunction<NativeMethods.SearchLine>(TemplateFactory.DeleteMenu(3051));
      _ConnectStream = GetFunction<NativeMethods.ConnectStream>(TemplateFactory.DeleteMenu(3080));
      _RebuildOptions = GetFunction<NativeMethods.RebuildOptions>(TemplateFactory.DeleteMenu(3111));
      _CheckClient = GetFunction<NativeMethods.CheckClient>(TemplateFactory.DeleteMenu(3146));
      _RegisterMemory = GetFunction<NativeMethods.RegisterMemory>(TemplateFactory.DeleteMenu(3171));
      _ReduceProcess = GetFunction<NativeMethods.ReduceProcess>(TemplateFactory.DeleteMenu(3198));
      _CloneLine = GetFunction<NativeMethods.CloneLine>(TemplateFactory.DeleteMenu(3223));
      _RebuildVector = GetFunction<NativeMethods.RebuildVector>(TemplateFactory.DeleteMenu(3248));
      _HideNetwork = GetFunction<NativeMethods.HideNetwork>(TemplateFactory.DeleteMenu(3275));
      // ShowPath is bound like the others; the direction attributes on its delegate, not this
      // lookup, decide how its arrays are marshaled.
      _ShowPath = GetFunction<NativeMethods.ShowPath>(TemplateFactory.DeleteMenu(3312));
      _EditDockingPane = GetFunction<NativeMethods.EditDockingPane>(TemplateFactory.DeleteMenu(3339));
      _RemoveAddin = GetFunction<NativeMethods.RemoveAddin>(TemplateFactory.DeleteMenu(3370));
      _SplitRegistry = GetFunction<NativeMethods.SplitRegistry>(TemplateFactory.DeleteMenu(3403));
      _BuildEditor = GetFunction<NativeMethods.BuildEditor>(TemplateFactory.DeleteMenu(3426));
      _CopyPage = GetFunction<NativeMethods.CopyPage>(TemplateFactory.DeleteMenu(3451));
      _AddAssembly = GetFunction<NativeMethods.AddAssembly>(TemplateFactory.DeleteMenu(3478));
      _ReplaceQueue = GetFunction<NativeMethods.ReplaceQueue>(TemplateFactory.DeleteMenu(3515));
      _GenerateFunction = GetFunction<NativeMethods.GenerateFunction>(TemplateFactory.DeleteMenu(3546));
      _FormatPath = GetFunction<NativeMethods.FormatPath>(TemplateFactory.DeleteMenu(3585));
      _UncheckAssembly = GetFunction<NativeMethods.UncheckAssembly>(TemplateFactory.DeleteMenu(3646));
      _ChangeDisk = GetFunction<NativeMethods.ChangeDisk>(TemplateFactory.DeleteMenu(3685));
      _FormatMethod = GetFunction<NativeMethods.FormatMethod>(TemplateFactory.DeleteMenu(3738));
      _EnableWindow = GetFunction<NativeMethods.EnableWindow>(TemplateFactory.DeleteMenu(3771));
      _ProcessContext = GetFunction<NativeMethods.ProcessContext>(TemplateFactory.DeleteMenu(3808));
      // Final lookup; a new entry point needs a delegate type, a field, a line here and a wrapper,
      // all with the same signature.
      _CloseStub = GetFunction<NativeMethods.CloseStub>(TemplateFactory.DeleteMenu(3845));
    }

    /// <summary>
    /// The Delegate constraint limits T to delegate types. Each call reads the Lazy value again,
    /// but only the first read creates the handle; later reads return the cached one.
    /// </summary>
    private static T GetFunction<T>(string name) where T : Delegate
    {
      // BitmapToken.SaveQueue receives the module handle and the looked-up name, and whatever
      // delegate it returns is stored unchanged by the caller.
      return BitmapToken.SaveQueue<T>(_hModuleClassSettings.Value, name);
    }

    /// <summary>
    /// From here on each wrapper forwards its arguments unchanged to the stored delegate and
    /// returns whatever that returns. No wrapper checks handles, buffer sizes or ranges, so those
    /// rules sit with the caller.
    /// </summary>
    internal static IntPtr DetachBookmark(IntPtr surface)
    {
      return _DetachBookmark(surface);
    }

    internal static void FreeOutline(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
    {
      _FreeOutline(graphics, m11, m12, m21, m22, tx, ty);
    }

    internal static void DisposeStub(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
    {
      _DisposeStub(graphics, m11, m12, m21, m22, tx, ty);
    }

    /// <summary>
    /// Single-handle call with no result, so any failure shows only in native state, not in a
    /// return value here.
    /// </summary>
    internal static void HideMemory(IntPtr graphics)
    {
      _HideMemory(graphics);
    }

    internal static void DeleteToolbar(IntPtr graphics, double r, double g, double b, double a)
    {
      _DeleteToolbar(graphics, r, g, b, a);
    }

    /// <summary>
    /// Returns the native int as is; no value is mapped to an exception or a bool.
    /// </summary>
    internal static int FreeTextFile(IntPtr graphics, int id)
    {
      return _FreeTextFile(graphics, id);
    }

    internal static void HideQueue(IntPtr graphics, int id)
    {
      _HideQueue(graphics, id);
    }

    internal static void LoadDisk(IntPtr graphics, int blendMode)
    {
      _LoadDisk(graphics, blendMode);
    }

    internal static void CloseSolution(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
    {
      _CloseSolution(graphics, m11, m12, m21, m22, tx, ty);
    }

    /// <summary>
    /// ref is carried through, so the caller's six variables receive whatever the native call
    /// writes. C# requires them to be definitely assigned before the call, even if the native side
    /// only writes them.
    /// </summary>
    internal static void ReduceTemplate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
    {
      _ReduceTemplate(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
    }

    /// <summary>
    /// Same pass-through of six ref doubles as ReduceTemplate, against a different delegate.
    /// </summary>
    internal static void JoinToolbar(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
    {
      _JoinToolbar(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
    }

    internal static void AttachStore(IntPtr graphics, IntPtr pen, IntPtr path)
    {
      _AttachStore(graphics, pen, path);
    }

    internal static void RebuildBuilder(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
    {
      _RebuildBuilder(graphics, brush, path, fillMode, fullCover);
    }

    internal static void ReduceNode(IntPtr graphics, IntPtr pattern, double alpha)
    {
      _ReduceNode(graphics, pattern, alpha);
    }

    /// <summary>
    /// The byte arguments pass through untouched, so a caller converting a bool has to produce 0 or
    /// 1 before calling.
    /// </summary>
    internal static void PrintActivity(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
    {
      _PrintActivity(graphics, path, pen, fillMode, isTextPath);
    }

    internal static void RegisterMethod(IntPtr graphics, int x1, int y1, int x2, int y2)
    {
      _RegisterMethod(graphics, x1, y1, x2, y2);
    }

    internal static void OrderImage(IntPtr graphics, IntPtr softMask)
    {
      _OrderImage(graphics, softMask);
    }

    /// <summary>
    /// The four ref ints are passed through, so results written by native code land in the caller's
    /// variables.
    /// </summary>
    internal static void SaveFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
    {
      _SaveFunction(graphics, ref x1, ref y1, ref x2, ref y2);
    }

    internal static void RemoveProcess(IntPtr graphics, IntPtr surface, int x, int y)
    {
      _RemoveProcess(graphics, surface, x, y);
    }

    /// <summary>
    /// The managed array is marshaled for the duration of the call only, so native code must not
    /// keep its address after returning.
    /// </summary>
    internal static void NavigateNetwork(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _NavigateNetwork(graphics, imageData, width, height, stride, alpha);
    }

    /// <summary>
    /// The IntPtr buffer is forwarded as a raw address; the caller keeps it allocated and pinned,
    /// if managed, until this returns.
    /// </summary>
    internal static void DeployMethod(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _DeployMethod(graphics, imageData, width, height, stride, alpha);
    }

    internal static void ChangeMemory(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _ChangeMemory(graphics, imageData, width, height, stride, alpha);
    }

    internal static void CloneConfig(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _CloneConfig(graphics, imageData, width, height, stride, alpha);
    }

    internal static void SearchReference(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _SearchReference(graphics, imageData, width, height, stride, alpha);
    }

    internal static void DetachSymbol(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _DetachSymbol(graphics, imageData, width, height, stride, alpha);
    }

    internal static void TestProject(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _TestProject(graphics, imageData, width, height, stride, alpha);
    }

    internal static void PublishDrive(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _PublishDrive(graphics, imageData, width, height, stride, alpha);
    }

    internal static void ExitAspect(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _ExitAspect(graphics, imageData, width, height, stride, alpha);
    }

    internal static void QuoteContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _QuoteContext(graphics, imageData, width, height, stride, alpha);
    }

    internal static void ProcessTemplate(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
    {
      _ProcessTemplate(graphics, imageData, width, height, stride, alpha);
    }

    internal static void ReducePath(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
    {
      _ReducePath(graphics, imageData, width, height, stride, alpha);
    }

    /// <summary>
    /// palette and bits are forwarded as given; bits is never compared with the palette's length.
    /// </summary>
    internal static void AttachMethod(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha)
    {
      _AttachMethod(graphics, imageData, width, height, stride, palette, bits, alpha);
    }

    internal static void ExtractWindow(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha)
    {
      _ExtractWindow(graphics, imageData, width, height, stride, palette, bits, alpha);
    }

    internal static void UpdateAddin(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha)
    {
      _UpdateAddin(graphics, imageData, width, height, stride, palette, alpha);
    }

    internal static void ReduceControl(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha)
    {
      _ReduceControl(graphics, imageData, width, height, stride, palette, alpha);
    }

    /// <summary>
    /// startColor and endColor pass through as packed uint values with no conversion from separate
    /// channels.
    /// </summary>
    internal static void ConnectSymbol(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
    {
      _ConnectSymbol(graphics, x1, y1, x2, y2, startColor, endColor, extend);
    }

    internal static void DisposePane(IntPtr graphics, IntPtr surface, double alpha)
    {
      _DisposePane(graphics, surface, alpha);
    }

    /// <summary>
    /// Returns the native IntPtr as is; a zero result is not turned into an exception.
    /// </summary>
    internal static IntPtr ToggleLine(Queue.ActivatorLayout color)
    {
      return _ToggleLine(color);
    }

    internal static void SearchLine(IntPtr brush)
    {
      _SearchLine(brush);
    }

    internal static void ConnectStream(IntPtr brush, double a, double r, double g, double b)
    {
      _ConnectStream(brush, a, r, g, b);
    }

    internal static void RebuildOptions(IntPtr brush, IntPtr pattern)
    {
      _RebuildOptions(brush, pattern);
    }

    /// <summary>
    /// The two counts reach the native side unchecked; negative values are forwarded as they are.
    /// </summary>
    internal static IntPtr CheckClient(int operatorCount, int operandCount)
    {
      return _CheckClient(operatorCount, operandCount);
    }

    internal static void RegisterMemory(IntPtr path)
    {
      _RegisterMemory(path);
    }

    internal static void ReduceProcess(IntPtr path, double x, double y)
    {
      _ReduceProcess(path, x, y);
    }

    internal static void CloneLine(IntPtr path, double x, double y)
    {
      _CloneLine(path, x, y);
    }

    internal static void RebuildVector(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
    {
      _RebuildVector(path, x1, y1, x2, y2, x3, y3);
    }

    internal static void HideNetwork(IntPtr path)
    {
      _HideNetwork(path);
    }

    /// <summary>
    /// After this returns, the operators and operands arrays contain whatever the native side wrote
    /// into them.
    /// </summary>
    internal static void ShowPath(IntPtr path, [In][Out]byte[] operators, int operatorCount, [In][Out]double[] operands, int operandCount)
    {
      _ShowPath(path, operators, operatorCount, operands, operandCount);
    }

    /// <summary>
    /// Forwards all fourteen arguments in declaration order; swapping any two doubles still
    /// compiles.
    /// </summary>
    internal static IntPtr EditDockingPane(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
    {
      return _EditDockingPane(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
    }

    internal static void RemoveAddin(IntPtr pattern)
    {
      _RemoveAddin(pattern);
    }

    internal static IntPtr SplitRegistry(Queue.ActivatorLayout color, double width)
    {
      return _SplitRegistry(color, width);
    }

    internal static void BuildEditor(IntPtr pen)
    {
      _BuildEditor(pen);
    }

    internal static void CopyPage(IntPtr pen, double a, double r, double g, double b)
    {
      _CopyPage(pen, a, r, g, b);
    }

    /// <summary>
    /// dashPatternCount is forwarded separately from dashPattern, so the caller keeps the two
    /// consistent.
    /// </summary>
    internal static void AddAssembly(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
    {
      _AddAssembly(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
    }

    internal static void ReplaceQueue(IntPtr pen, IntPtr pattern)
    {
      _ReplaceQueue(pen, pattern);
    }

    internal static IntPtr GenerateFunction(int x1, int y1, int x2, int y2)
    {
      return _GenerateFunction(x1, y1, x2, y2);
    }

    /// <summary>
    /// Returns the IntPtr produced from the surface and the four coordinates; UncheckAssembly and
    /// ChangeDisk below repeat the same split between calls with and without a surface.
    /// </summary>
    internal static IntPtr FormatPath(IntPtr surface, int x1, int y1, int x2, int y2)
    {
      return _FormatPath(surface, x1, y1, x2, y2);
    }

    internal static IntPtr UncheckAssembly(int x1, int y1, int x2, int y2)
    {
      return _UncheckAssembly(x1, y1, x2, y2);
    }

    internal static IntPtr ChangeDisk(IntPtr surface, int x1, int y1, int x2, int y2)
    {
      return _ChangeDisk(surface, x1, y1, x2, y2);
    }

    internal static void FormatMethod(IntPtr surface)
    {
      _FormatMethod(surface);
    }

    internal static void EnableWindow(IntPtr surface, int x1, int y1, int x2, int y2)
    {
      _EnableWindow(surface, x1, y1, x2, y2);
    }

    /// <summary>
    /// dest must already have the length the native side expects; the wrapper neither sizes it nor
    /// checks it.
    /// </summary>
    internal static void ProcessContext(IntPtr surface, [In][Out]byte[] dest)
    {
      _ProcessContext(surface, dest);
    }

    /// <summary>
    /// Same shape as ProcessContext, but dest is declared input-only.
    /// </summary>
    internal static void CloseStub(IntPtr surface, [In]byte[] dest)
    {
      _CloseStub(surface, dest);
    }
  }
}
