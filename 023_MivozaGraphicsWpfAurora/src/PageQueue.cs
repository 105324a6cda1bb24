/*
 * Binds a native graphics library at run time and exposes its entry points as internal static
 * methods that pass raw handles, numbers and arrays. The library handle is created lazily through
 * ServerTable.ViewDomain. Each entry point is resolved once, during type initialization, by
 * passing a name from XmlFileList.ViewDomain to ServerTable.ExtractIcon, which returns a typed
 * delegate kept in a static readonly field. Each wrapper method forwards its arguments unchanged
 * to one of these delegates and returns the native result without checking it. The nested delegate
 * types fix the cdecl convention, the parameter order and the marshalling direction for each
 * native function.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Holds no instance state; everything is static and is set up together the first time any
	/// member is touched, so a failure while resolving any one entry point makes every member
	/// unusable for the rest of the process.
	/// </summary>
	internal class PageQueue
	{
		const string libraryName = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Holds the native library handle, created by the factory on the first read of Value.
		/// Static field initializers run in textual order, so this field must stay above every
		/// function field; moved below them, it would still be null when LoadFunction reads it. A
		/// Lazy built from a factory uses thread-safe execution-and-publication mode by default, so
		/// concurrent first readers share a single load, and an exception thrown by the factory is
		/// cached and rethrown on later reads.
		/// </summary>
		static readonly System.Lazy<nint> library = new System.Lazy<nint>(() => ServerTable.ViewDomain<PageQueue>(XmlFileList.ViewDomain(3882)));

		/// <summary>
		/// This initializer is the first to read library.Value, so the library is loaded during
		/// type initialization, not on the first real call. An exception from the load or from a
		/// lookup reaches callers wrapped in a TypeInitializationException.
		/// </summary>
		static readonly CopyAspectFunction copyAspectFunction = LoadFunction<CopyAspectFunction>(XmlFileList.ViewDomain(1589));
		static readonly FindLineFunction findLineFunction = LoadFunction<FindLineFunction>(XmlFileList.ViewDomain(1622));
		static readonly OpenPluginFunction openPluginFunction = LoadFunction<OpenPluginFunction>(XmlFileList.ViewDomain(1679));
		static readonly SelectFunction selectFunction = LoadFunction<SelectFunction>(XmlFileList.ViewDomain(1738));
		static readonly ListMemoryFunction listMemoryFunction = LoadFunction<ListMemoryFunction>(XmlFileList.ViewDomain(1773));
		static readonly CheckXmlFileFunction checkXmlFileFunction = LoadFunction<CheckXmlFileFunction>(XmlFileList.ViewDomain(1804));
		static readonly CloneSymbolFunction cloneSymbolFunction = LoadFunction<CloneSymbolFunction>(XmlFileList.ViewDomain(1859));
		static readonly ProcessDriveFunction processDriveFunction = LoadFunction<ProcessDriveFunction>(XmlFileList.ViewDomain(1920));
		static readonly DeleteAssemblyFunction deleteAssemblyFunction = LoadFunction<DeleteAssemblyFunction>(XmlFileList.ViewDomain(1965));
		static readonly CloneTemplateFunction cloneTemplateFunction = LoadFunction<CloneTemplateFunction>(XmlFileList.ViewDomain(2004));
		static readonly TogglePaneFunction togglePaneFunction = LoadFunction<TogglePaneFunction>(XmlFileList.ViewDomain(2061));
		static readonly DisableAspectFunction disableAspectFunction = LoadFunction<DisableAspectFunction>(XmlFileList.ViewDomain(2100));
		static readonly AddQueueFunction addQueueFunction = LoadFunction<AddQueueFunction>(XmlFileList.ViewDomain(2141));
		static readonly DisconnectToolbarFunction disconnectToolbarFunction = LoadFunction<DisconnectToolbarFunction>(XmlFileList.ViewDomain(2178));
		static readonly ExtractComponentFunction extractComponentFunction = LoadFunction<ExtractComponentFunction>(XmlFileList.ViewDomain(2237));
		static readonly RebuildResourceFunction rebuildResourceFunction = LoadFunction<RebuildResourceFunction>(XmlFileList.ViewDomain(2280));
		static readonly CheckOutlineFunction checkOutlineFunction = LoadFunction<CheckOutlineFunction>(XmlFileList.ViewDomain(2333));
		static readonly ResolvePathFunction resolvePathFunction = LoadFunction<ResolvePathFunction>(XmlFileList.ViewDomain(2376));
		static readonly RebuildAddinFunction rebuildAddinFunction = LoadFunction<RebuildAddinFunction>(XmlFileList.ViewDomain(2423));
		static readonly DeployFunction deployFunction = LoadFunction<DeployFunction>(XmlFileList.ViewDomain(2466));
		/// <summary>
		/// Receives the same name argument as deployFunction. The delegate types differ only in
		/// taking image data as a managed byte array or as an nint address. This same-name pairing,
		/// array form first and address form second, occurs for eight consecutive pairs, ending
		/// with processConditionFunction and quoteSolutionFunction.
		/// </summary>
		static readonly IncreaseViewFunction increaseViewFunction = LoadFunction<IncreaseViewFunction>(XmlFileList.ViewDomain(2466));
		static readonly GenerateEmulatorFunction generateEmulatorFunction = LoadFunction<GenerateEmulatorFunction>(XmlFileList.ViewDomain(2511));
		static readonly ResolveResourceFunction resolveResourceFunction = LoadFunction<ResolveResourceFunction>(XmlFileList.ViewDomain(2511));
		static readonly ListDomainFunction listDomainFunction = LoadFunction<ListDomainFunction>(XmlFileList.ViewDomain(2556));
		static readonly AttachDeviceFunction attachDeviceFunction = LoadFunction<AttachDeviceFunction>(XmlFileList.ViewDomain(2556));
		static readonly SortDriveFunction sortDriveFunction = LoadFunction<SortDriveFunction>(XmlFileList.ViewDomain(2603));
		static readonly InsertXmlFileFunction insertXmlFileFunction = LoadFunction<InsertXmlFileFunction>(XmlFileList.ViewDomain(2603));
		static readonly DetachEditorFunction detachEditorFunction = LoadFunction<DetachEditorFunction>(XmlFileList.ViewDomain(2666));
		static readonly FreeToolbarFunction freeToolbarFunction = LoadFunction<FreeToolbarFunction>(XmlFileList.ViewDomain(2666));
		static readonly CheckAspectFunction checkAspectFunction = LoadFunction<CheckAspectFunction>(XmlFileList.ViewDomain(2725));
		static readonly OrderProcessFunction orderProcessFunction = LoadFunction<OrderProcessFunction>(XmlFileList.ViewDomain(2725));
		static readonly EnableImageFunction enableImageFunction = LoadFunction<EnableImageFunction>(XmlFileList.ViewDomain(2772));
		static readonly InsertNodeFunction insertNodeFunction = LoadFunction<InsertNodeFunction>(XmlFileList.ViewDomain(2772));
		static readonly ProcessConditionFunction processConditionFunction = LoadFunction<ProcessConditionFunction>(XmlFileList.ViewDomain(2849));
		static readonly QuoteSolutionFunction quoteSolutionFunction = LoadFunction<QuoteSolutionFunction>(XmlFileList.ViewDomain(2849));
		static readonly RegisterIconFunction registerIconFunction = LoadFunction<RegisterIconFunction>(XmlFileList.ViewDomain(2922));
		static readonly ProcessActivityFunction processActivityFunction = LoadFunction<ProcessActivityFunction>(XmlFileList.ViewDomain(2979));
		static readonly OpenDeploymentFunction openDeploymentFunction = LoadFunction<OpenDeploymentFunction>(XmlFileList.ViewDomain(3024));
		static readonly CloneDockingPaneFunction cloneDockingPaneFunction = LoadFunction<CloneDockingPaneFunction>(XmlFileList.ViewDomain(3051));
		static readonly ReplaceConfigFunction replaceConfigFunction = LoadFunction<ReplaceConfigFunction>(XmlFileList.ViewDomain(3080));
		static readonly ToggleCommandFunction toggleCommandFunction = LoadFunction<ToggleCommandFunction>(XmlFileList.ViewDomain(3111));
		static readonly UncheckDomainFunction uncheckDomainFunction = LoadFunction<UncheckDomainFunction>(XmlFileList.ViewDomain(3146));
		static readonly ShowMemoryFunction showMemoryFunction = LoadFunction<ShowMemoryFunction>(XmlFileList.ViewDomain(3171));
		static readonly DisconnectServerFunction disconnectServerFunction = LoadFunction<DisconnectServerFunction>(XmlFileList.ViewDomain(3198));
		static readonly BuildToolbarFunction buildToolbarFunction = LoadFunction<BuildToolbarFunction>(XmlFileList.ViewDomain(3223));
		static readonly DisablePluginFunction disablePluginFunction = LoadFunction<DisablePluginFunction>(XmlFileList.ViewDomain(3248));
		static readonly JoinConditionFunction joinConditionFunction = LoadFunction<JoinConditionFunction>(XmlFileList.ViewDomain(3275));
		static readonly ReduceWindowFunction reduceWindowFunction = LoadFunction<ReduceWindowFunction>(XmlFileList.ViewDomain(3312));
		static readonly HideNetworkFunction hideNetworkFunction = LoadFunction<HideNetworkFunction>(XmlFileList.ViewDomain(3339));
		static readonly JoinNodeFunction joinNodeFunction = LoadFunction<JoinNodeFunction>(XmlFileList.ViewDomain(3370));
		static readonly SortPaneFunction sortPaneFunction = LoadFunction<SortPaneFunction>(XmlFileList.ViewDomain(3403));
		static readonly ChangeConfigFunction changeConfigFunction = LoadFunction<ChangeConfigFunction>(XmlFileList.ViewDomain(3426));
		static readonly IncreaseEmulatorFunction increaseEmulatorFunction = LoadFunction<IncreaseEmulatorFunction>(XmlFileList.ViewDomain(3451));
		static readonly ReduceSymbolFunction reduceSymbolFunction = LoadFunction<ReduceSymbolFunction>(XmlFileList.ViewDomain(3478));
		static readonly FindDomainFunction findDomainFunction = LoadFunction<FindDomainFunction>(XmlFileList.ViewDomain(3515));
		static readonly OrderCommandFunction orderCommandFunction = LoadFunction<OrderCommandFunction>(XmlFileList.ViewDomain(3546));
		static readonly DetachResourceFunction detachResourceFunction = LoadFunction<DetachResourceFunction>(XmlFileList.ViewDomain(3585));
		static readonly OpenStubFunction openStubFunction = LoadFunction<OpenStubFunction>(XmlFileList.ViewDomain(3646));
		static readonly CloseStoreFunction closeStoreFunction = LoadFunction<CloseStoreFunction>(XmlFileList.ViewDomain(3685));
		static readonly EditTemplateFunction editTemplateFunction = LoadFunction<EditTemplateFunction>(XmlFileList.ViewDomain(3738));
		static readonly ListDeploymentFunction listDeploymentFunction = LoadFunction<ListDeploymentFunction>(XmlFileList.ViewDomain(3771));
		static readonly ListDialogFunction listDialogFunction = LoadFunction<ListDialogFunction>(XmlFileList.ViewDomain(3808));
		static readonly JoinIconFunction joinIconFunction = LoadFunction<JoinIconFunction>(XmlFileList.ViewDomain(3845));

		/// <summary>
		/// Reads library.Value, which loads the library if needed, and asks ServerTable.ExtractIcon
		/// for the entry point with the given name as a delegate of type T. The Delegate constraint
		/// rejects non-delegate type arguments at compile time.
		/// </summary>
		static T LoadFunction<T>(string name) where T : System.Delegate
		{
			return ServerTable.ExtractIcon<T>(library.Value, name);
		}

		/// <summary>
		/// Returns the native nint result as is; a zero value is not turned into an exception here,
		/// so callers must test it themselves.
		/// </summary>
		internal static nint CopyAspect(nint surface)
		{
			return copyAspectFunction(surface);
		}

		/// <summary>
		/// The six matrix values go to the native side by value, in the order m11, m12, m21, m22,
		/// tx, ty. All six are doubles, so swapping two arguments still compiles and only shows up
		/// in the output.
		/// </summary>
		internal static void FindLine(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			findLineFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Same parameter list and order as FindLine, but bound to a separate entry point.
		/// </summary>
		internal static void OpenPlugin(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			openPluginFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void Select(nint graphics)
		{
			selectFunction(graphics);
		}

		/// <summary>
		/// Takes the colour as r, g, b, a. ReplaceConfig and IncreaseEmulator take a, r, g, b
		/// instead, so the argument order has to be checked separately for each wrapper.
		/// </summary>
		internal static void ListMemory(nint graphics, double r, double g, double b, double a)
		{
			listMemoryFunction(graphics, r, g, b, a);
		}

		/// <summary>
		/// Returns the native int result unchanged; any meaning of particular values is decided on
		/// the native side.
		/// </summary>
		internal static int CheckXmlFile(nint graphics, int id)
		{
			return checkXmlFileFunction(graphics, id);
		}

		internal static void CloneSymbol(nint graphics, int id)
		{
			cloneSymbolFunction(graphics, id);
		}

		internal static void ProcessDrive(nint graphics, int blendMode)
		{
			processDriveFunction(graphics, blendMode);
		}

		internal static void DeleteAssembly(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			deleteAssemblyFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Each of the six matrix components is passed by reference, so the native function can
		/// write into the caller's variables. The caller must pass assignable locals or fields, and
		/// the values after the call are whatever the native code left in them.
		/// </summary>
		internal static void CloneTemplate(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			cloneTemplateFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Same by-reference matrix signature as CloneTemplate, bound to a different entry point.
		/// </summary>
		internal static void TogglePane(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			togglePaneFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void DisableAspect(nint graphics, nint pen, nint path)
		{
			disableAspectFunction(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are passed as plain 32-bit ints; no range check happens before
		/// the native call.
		/// </summary>
		internal static void AddQueue(nint graphics, nint brush, nint path, int fillMode, int fullCover)
		{
			addQueueFunction(graphics, brush, path, fillMode, fullCover);
		}

		internal static void DisconnectToolbar(nint graphics, nint pattern, double alpha)
		{
			disconnectToolbarFunction(graphics, pattern, alpha);
		}

		/// <summary>
		/// fillMode and isTextPath are declared as byte here and in the delegate, so each reaches
		/// the native side as a one-byte value, not as a 32-bit int.
		/// </summary>
		internal static void ExtractComponent(nint graphics, nint path, nint pen, byte fillMode, byte isTextPath)
		{
			extractComponentFunction(graphics, path, pen, fillMode, isTextPath);
		}

		/// <summary>
		/// The four corner coordinates are integers, unlike the double coordinates used by the path
		/// methods further down.
		/// </summary>
		internal static void RebuildResource(nint graphics, int x1, int y1, int x2, int y2)
		{
			rebuildResourceFunction(graphics, x1, y1, x2, y2);
		}

		internal static void CheckOutline(nint graphics, nint softMask)
		{
			checkOutlineFunction(graphics, softMask);
		}

		/// <summary>
		/// Passes the four ints by reference, so after the call x1, y1, x2 and y2 hold the values
		/// the native function wrote.
		/// </summary>
		internal static void ResolvePath(nint graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			resolvePathFunction(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void RebuildAddin(nint graphics, nint surface, int x, int y)
		{
			rebuildAddinFunction(graphics, surface, x, y);
		}

		/// <summary>
		/// [In] marks imageData as input to the native call. Nothing here compares width, height or
		/// stride with imageData.Length, so any sizing rule is left entirely to the caller.
		/// </summary>
		internal static void Deploy(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			deployFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based counterpart of Deploy. The native side receives only the number, so the
		/// memory it points to must stay valid and unmoved until the call returns.
		/// </summary>
		internal static void IncreaseView(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			increaseViewFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array member of the second same-name pair; the parameter list matches Deploy.
		/// </summary>
		internal static void GenerateEmulator(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			generateEmulatorFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based partner of GenerateEmulator, with the same lifetime rule for imageData as
		/// IncreaseView.
		/// </summary>
		internal static void ResolveResource(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			resolveResourceFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array member of the third same-name pair.
		/// </summary>
		internal static void ListDomain(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			listDomainFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based partner of ListDomain.
		/// </summary>
		internal static void AttachDevice(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			attachDeviceFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array member of the fourth same-name pair.
		/// </summary>
		internal static void SortDrive(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			sortDriveFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based partner of SortDrive.
		/// </summary>
		internal static void InsertXmlFile(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			insertXmlFileFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array member of the fifth same-name pair.
		/// </summary>
		internal static void DetachEditor(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			detachEditorFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based partner of DetachEditor.
		/// </summary>
		internal static void FreeToolbar(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			freeToolbarFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array member of the sixth same-name pair.
		/// </summary>
		internal static void CheckAspect(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			checkAspectFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Address-based partner of CheckAspect.
		/// </summary>
		internal static void OrderProcess(nint graphics, nint imageData, uint width, uint height, int stride, double alpha)
		{
			orderProcessFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Adds a palette array and a bits value between stride and alpha. Both arrays are marked
		/// [In], and neither array length is checked against the other arguments.
		/// </summary>
		internal static void EnableImage(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			enableImageFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Address-based partner of EnableImage: imageData is a raw address, while palette is still
		/// a managed array.
		/// </summary>
		internal static void InsertNode(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			insertNodeFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Like EnableImage but without the bits argument, so palette is followed directly by
		/// alpha.
		/// </summary>
		internal static void ProcessCondition(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			processConditionFunction(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Address-based partner of ProcessCondition; only imageData changes form, and palette
		/// stays a managed array.
		/// </summary>
		internal static void QuoteSolution(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			quoteSolutionFunction(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// The two colours travel as packed uint values and extend as an int. No unpacking or
		/// validation happens on this side.
		/// </summary>
		internal static void RegisterIcon(nint graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			registerIconFunction(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		/// <summary>
		/// Takes a second handle, surface, next to graphics, together with a double alpha.
		/// </summary>
		internal static void ProcessActivity(nint graphics, nint surface, double alpha)
		{
			processActivityFunction(graphics, surface, alpha);
		}

		/// <summary>
		/// Passes the BitmapTable.ConnectionService value with the marshalling its declaration
		/// defines and returns the native nint result unchecked.
		/// </summary>
		internal static nint OpenDeployment(BitmapTable.ConnectionService color)
		{
			return openDeploymentFunction(color);
		}

		internal static void CloneDockingPane(nint brush)
		{
			cloneDockingPaneFunction(brush);
		}

		/// <summary>
		/// Colour order here is a, r, g, b, the reverse placement of alpha compared with
		/// ListMemory.
		/// </summary>
		internal static void ReplaceConfig(nint brush, double a, double r, double g, double b)
		{
			replaceConfigFunction(brush, a, r, g, b);
		}

		internal static void ToggleCommand(nint brush, nint pattern)
		{
			toggleCommandFunction(brush, pattern);
		}

		/// <summary>
		/// Takes only two counts and returns an nint from the native side; no handle argument is
		/// involved.
		/// </summary>
		internal static nint UncheckDomain(int operatorCount, int operandCount)
		{
			return uncheckDomainFunction(operatorCount, operandCount);
		}

		internal static void ShowMemory(nint path)
		{
			showMemoryFunction(path);
		}

		/// <summary>
		/// x and y are doubles, so the path methods work in floating-point coordinates, unlike the
		/// integer rectangle methods.
		/// </summary>
		internal static void DisconnectServer(nint path, double x, double y)
		{
			disconnectServerFunction(path, x, y);
		}

		/// <summary>
		/// Same parameter list as DisconnectServer, bound to a different entry point.
		/// </summary>
		internal static void BuildToolbar(nint path, double x, double y)
		{
			buildToolbarFunction(path, x, y);
		}

		/// <summary>
		/// Takes three coordinate pairs after the path handle, in the order x1, y1, x2, y2, x3, y3.
		/// </summary>
		internal static void DisablePlugin(nint path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			disablePluginFunction(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void JoinCondition(nint path)
		{
			joinConditionFunction(path);
		}

		/// <summary>
		/// Both arrays are [In][Out], so values the native code writes into them are visible in the
		/// caller's arrays after return. The native side sees only pointers and the two counts, so
		/// operatorCount and operandCount must not exceed the lengths of their arrays.
		/// </summary>
		internal static void ReduceWindow(nint path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
		{
			reduceWindowFunction(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// Takes fourteen arguments after the bitmap handle: two step values, a box given as
		/// lower-left and upper-right corners, six matrix components and a packed fill colour as an
		/// int. Thirteen of them are doubles, so any reordering still compiles and only changes the
		/// native result.
		/// </summary>
		internal static nint HideNetwork(nint patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return hideNetworkFunction(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		internal static void JoinNode(nint pattern)
		{
			joinNodeFunction(pattern);
		}

		/// <summary>
		/// Combines a colour value with a double width and returns the native nint result
		/// unchecked.
		/// </summary>
		internal static nint SortPane(BitmapTable.ConnectionService color, double width)
		{
			return sortPaneFunction(color, width);
		}

		internal static void ChangeConfig(nint pen)
		{
			changeConfigFunction(pen);
		}

		/// <summary>
		/// Colour order is a, r, g, b, matching ReplaceConfig and not ListMemory.
		/// </summary>
		internal static void IncreaseEmulator(nint pen, double a, double r, double g, double b)
		{
			increaseEmulatorFunction(pen, a, r, g, b);
		}

		/// <summary>
		/// Sends colour, width, a dash offset, a dash array with its count, then cap, join and
		/// miter limit. The native side receives the dash array as a pointer and relies on
		/// dashPatternCount, so the count must not exceed dashPattern.Length.
		/// </summary>
		internal static void ReduceSymbol(nint pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			reduceSymbolFunction(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void FindDomain(nint pen, nint pattern)
		{
			findDomainFunction(pen, pattern);
		}

		/// <summary>
		/// Builds from an integer rectangle alone, with no source surface, and returns the native
		/// nint result as is.
		/// </summary>
		internal static nint OrderCommand(int x1, int y1, int x2, int y2)
		{
			return orderCommandFunction(x1, y1, x2, y2);
		}

		/// <summary>
		/// Like OrderCommand but also takes a source surface handle ahead of the rectangle.
		/// </summary>
		internal static nint DetachResource(nint surface, int x1, int y1, int x2, int y2)
		{
			return detachResourceFunction(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Same integer-rectangle signature as OrderCommand, bound to a separate entry point.
		/// </summary>
		internal static nint OpenStub(int x1, int y1, int x2, int y2)
		{
			return openStubFunction(x1, y1, x2, y2);
		}

		/// <summary>
		/// Same surface-plus-rectangle signature as DetachResource, bound to a separate entry
		/// point.
		/// </summary>
		internal static nint CloseStore(nint surface, int x1, int y1, int x2, int y2)
		{
			return closeStoreFunction(surface, x1, y1, x2, y2);
		}

		internal static void EditTemplate(nint surface)
		{
			editTemplateFunction(surface);
		}

		/// <summary>
		/// Takes a surface and an integer rectangle and returns nothing, so any effect is on the
		/// native object behind surface.
		/// </summary>
		internal static void ListDeployment(nint surface, int x1, int y1, int x2, int y2)
		{
			listDeploymentFunction(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// dest is [In][Out], so bytes the native function writes into it are visible to the caller
		/// after return. The array is not sized here, so the caller must allocate it large enough
		/// beforehand.
		/// </summary>
		internal static void ListDialog(nint surface, [In] [Out] byte[] dest)
		{
			listDialogFunction(surface, dest);
		}

		/// <summary>
		/// Same shape as ListDialog, but dest is marked [In] only.
		/// </summary>
		internal static void JoinIcon(nint surface, [In] byte[] dest)
		{
			joinIconFunction(surface, dest);
		}

		/// <summary>
		/// Every delegate below carries the cdecl convention, so the marshaller calls the native
		/// export with caller cleanup. Each signature has to match its native export exactly,
		/// because the marshaller relies on it to lay out the arguments.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint CopyAspectFunction(nint surface);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void FindLineFunction(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void OpenPluginFunction(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void SelectFunction(nint graphics);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ListMemoryFunction(nint graphics, double r, double g, double b, double a);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate int CheckXmlFileFunction(nint graphics, int id);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void CloneSymbolFunction(nint graphics, int id);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ProcessDriveFunction(nint graphics, int blendMode);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DeleteAssemblyFunction(nint graphics, double m11, double m12, double m21, double m22, double tx, double ty);
		/// <summary>
		/// The ref parameters are marshalled as pointers to the caller's doubles, which allows the
		/// native code to write results back.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void CloneTemplateFunction(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void TogglePaneFunction(nint graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DisableAspectFunction(nint graphics, nint pen, nint path);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void AddQueueFunction(nint graphics, nint brush, nint path, int fillMode, int fullCover);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DisconnectToolbarFunction(nint graphics, nint pattern, double alpha);
		/// <summary>
		/// The byte parameters fix the native argument width at one byte each.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ExtractComponentFunction(nint graphics, nint path, nint pen, byte fillMode, byte isTextPath);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void RebuildResourceFunction(nint graphics, int x1, int y1, int x2, int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void CheckOutlineFunction(nint graphics, nint softMask);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ResolvePathFunction(nint graphics, ref int x1, ref int y1, ref int x2, ref int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void RebuildAddinFunction(nint graphics, nint surface, int x, int y);
		/// <summary>
		/// Array form of the first same-name pair; its partner below takes nint in the same
		/// position.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DeployFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void IncreaseViewFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void GenerateEmulatorFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ResolveResourceFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ListDomainFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void AttachDeviceFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void SortDriveFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void InsertXmlFileFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DetachEditorFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void FreeToolbarFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void CheckAspectFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void OrderProcessFunction(nint graphics, nint imageData, uint width, uint height, int stride, double alpha);
		/// <summary>
		/// Both palette and imageData are marked [In], while bits is an unsigned 32-bit value.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void EnableImageFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void InsertNodeFunction(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ProcessConditionFunction(nint graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void QuoteSolutionFunction(nint graphics, nint imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void RegisterIconFunction(nint graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ProcessActivityFunction(nint graphics, nint surface, double alpha);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint OpenDeploymentFunction(BitmapTable.ConnectionService color);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void CloneDockingPaneFunction(nint brush);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ReplaceConfigFunction(nint brush, double a, double r, double g, double b);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ToggleCommandFunction(nint brush, nint pattern);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint UncheckDomainFunction(int operatorCount, int operandCount);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ShowMemoryFunction(nint path);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DisconnectServerFunction(nint path, double x, double y);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void BuildToolbarFunction(nint path, double x, double y);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void DisablePluginFunction(nint path, double x1, double y1, double x2, double y2, double x3, double y3);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void JoinConditionFunction(nint path);
		/// <summary>
		/// The [In][Out] attributes on both arrays are what make native writes to them show up back
		/// in managed code.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ReduceWindowFunction(nint path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount);
		/// <summary>
		/// Argument order here is the only thing that binds each double to its native meaning, and
		/// the wrapper above must keep exactly the same order.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint HideNetworkFunction(nint patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void JoinNodeFunction(nint pattern);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint SortPaneFunction(BitmapTable.ConnectionService color, double width);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ChangeConfigFunction(nint pen);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void IncreaseEmulatorFunction(nint pen, double a, double r, double g, double b);
		/// <summary>
		/// dashPattern has no direction attribute, so it uses the default marshalling for an array
		/// of doubles.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ReduceSymbolFunction(nint pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void FindDomainFunction(nint pen, nint pattern);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint OrderCommandFunction(int x1, int y1, int x2, int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint DetachResourceFunction(nint surface, int x1, int y1, int x2, int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint OpenStubFunction(int x1, int y1, int x2, int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate nint CloseStoreFunction(nint surface, int x1, int y1, int x2, int y2);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void EditTemplateFunction(nint surface);
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ListDeploymentFunction(nint surface, int x1, int y1, int x2, int y2);
		/// <summary>
		/// [In][Out] on dest lets data written by the native function appear in the managed array
		/// after the call.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void ListDialogFunction(nint surface, [In] [Out] byte[] dest);
		/// <summary>
		/// dest is marked [In] only.
		/// </summary>
		[UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
		internal delegate void JoinIconFunction(nint surface, [In] byte[] dest);
	}
}
