/*
 * Binds a set of native functions to managed delegates and exposes each one as an internal static
 * method that forwards its arguments unchanged. A library handle is created lazily through
 * DatabaseFactory.ConnectStream. The static constructor then fills every delegate field by passing
 * that handle and a name from ControlSerializer.ConnectStream through GetFunction to
 * DatabaseFactory.OrderProject. The runtime runs that constructor once, before any static member
 * is used, so each wrapper can call its field directly; if binding throws, every later use of the
 * class fails with a TypeInitializationException. Handles for graphics, surfaces, brushes, pens,
 * paths and patterns travel as raw IntPtr values, so their lifetime and ownership stay with the
 * caller and the native side.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Every member shown here is static and there is no instance state, so callers use the class
	/// as PaneEditor.Method(...) and never need an instance.
	/// </summary>
	internal class PaneEditor
	{
		const string NativeLibraryName = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Lazy&lt;IntPtr&gt; built from a factory alone is thread-safe and runs the factory at
		/// most once; if the factory throws, that exception is cached and rethrown on each later
		/// Value read. The first GetFunction call in the static constructor reads Value, so the
		/// handle is in practice obtained during type initialization.
		/// </summary>
		static readonly Lazy<IntPtr> libraryHandle = new Lazy<IntPtr>(() => DatabaseFactory.ConnectStream<PaneEditor>(ControlSerializer.ConnectStream(3882)));
		/// <summary>
		/// Each field from here down holds the delegate the static constructor binds to one native
		/// export. It is written only there and afterwards only read, by the wrapper with the
		/// matching name. Adding an export therefore takes four edits: a delegate type in
		/// NativeFunctions, a field here, an assignment in the constructor and a wrapper method.
		/// </summary>
		static NativeFunctions.ExtractSymbolFunction extractSymbolFunction;
		static NativeFunctions.DisconnectContextFunction disconnectContextFunction;
		static NativeFunctions.DisableDeviceFunction disableDeviceFunction;
		static NativeFunctions.ToggleActivatorFunction toggleActivatorFunction;
		static NativeFunctions.FindClientFunction findClientFunction;
		static NativeFunctions.TogglePackageFunction togglePackageFunction;
		static NativeFunctions.AllocateBuilderFunction allocateBuilderFunction;
		static NativeFunctions.PrintAspectFunction printAspectFunction;
		static NativeFunctions.OrderWindowFunction orderWindowFunction;
		static NativeFunctions.CloseIconFunction closeIconFunction;
		static NativeFunctions.ReduceNodeFunction reduceNodeFunction;
		static NativeFunctions.DetachMenuFunction detachMenuFunction;
		static NativeFunctions.TogglePageFunction togglePageFunction;
		static NativeFunctions.PublishEditorFunction publishEditorFunction;
		static NativeFunctions.OpenTextFileFunction openTextFileFunction;
		static NativeFunctions.LoadBitmapFunction loadBitmapFunction;
		static NativeFunctions.JoinPageFunction joinPageFunction;
		static NativeFunctions.AllocateVectorFunction allocateVectorFunction;
		static NativeFunctions.ClearNodeFunction clearNodeFunction;
		static NativeFunctions.CleanProcessFunction cleanProcessFunction;
		static NativeFunctions.PrintViewFunction printViewFunction;
		static NativeFunctions.AddDiskFunction addDiskFunction;
		static NativeFunctions.PublishConditionFunction publishConditionFunction;
		static NativeFunctions.PublishDockingPaneFunction publishDockingPaneFunction;
		static NativeFunctions.UnregisterPaneFunction unregisterPaneFunction;
		static NativeFunctions.OpenEmulatorFunction openEmulatorFunction;
		static NativeFunctions.AllocateDomainFunction allocateDomainFunction;
		static NativeFunctions.UnregisterSolutionFunction unregisterSolutionFunction;
		static NativeFunctions.DeleteAspectFunction deleteAspectFunction;
		static NativeFunctions.DisconnectActivatorFunction disconnectActivatorFunction;
		static NativeFunctions.ProcessFormFunction processFormFunction;
		static NativeFunctions.BatchBuildAssistantFunction batchBuildAssistantFunction;
		static NativeFunctions.GenerateSolutionFunction generateSolutionFunction;
		static NativeFunctions.AddCommandFunction addCommandFunction;
		static NativeFunctions.DisposeToolboxFunction disposeToolboxFunction;
		static NativeFunctions.ShowPageFunction showPageFunction;
		static NativeFunctions.FindPathFunction findPathFunction;
		static NativeFunctions.CloneTextFileFunction cloneTextFileFunction;
		static NativeFunctions.ShowWindowFunction showWindowFunction;
		static NativeFunctions.EnableDriveFunction enableDriveFunction;
		static NativeFunctions.DeployEmulatorFunction deployEmulatorFunction;
		static NativeFunctions.CopyStubFunction copyStubFunction;
		static NativeFunctions.FormatPluginFunction formatPluginFunction;
		static NativeFunctions.ProcessEmulatorFunction processEmulatorFunction;
		static NativeFunctions.QuoteQueueFunction quoteQueueFunction;
		static NativeFunctions.CloneProcessFunction cloneProcessFunction;
		static NativeFunctions.FindOptionsFunction findOptionsFunction;
		static NativeFunctions.GenerateConnectionFunction generateConnectionFunction;
		static NativeFunctions.SelectBitmapFunction selectBitmapFunction;
		static NativeFunctions.SortAspectFunction sortAspectFunction;
		static NativeFunctions.SplitIconFunction splitIconFunction;
		static NativeFunctions.ConnectOutlineFunction connectOutlineFunction;
		static NativeFunctions.IncreaseComponentFunction increaseComponentFunction;
		static NativeFunctions.ClearClientFunction clearClientFunction;
		static NativeFunctions.OpenPartitionFunction openPartitionFunction;
		static NativeFunctions.LoadMenuItemFunction loadMenuItemFunction;
		static NativeFunctions.SaveToolboxFunction saveToolboxFunction;
		static NativeFunctions.RemoveOutlineFunction removeOutlineFunction;
		static NativeFunctions.DetachMemoryFunction detachMemoryFunction;
		static NativeFunctions.LoadActivatorFunction loadActivatorFunction;
		static NativeFunctions.ViewIconFunction viewIconFunction;
		static NativeFunctions.ChangeConnectionFunction changeConnectionFunction;
		static NativeFunctions.SearchTeltanexFunction searchTeltanexFunction;

		/// <summary>
		/// Runs exactly once per AppDomain, before the first access to any static member of
		/// PaneEditor, and binds the fields one after another in source order. If any GetFunction
		/// call throws, the rest are never assigned and the type is left permanently unusable.
		/// </summary>
		static PaneEditor()
		{
			// This first call reads libraryHandle.Value and so triggers the library lookup; every
			// later call reuses the same cached handle.
			extractSymbolFunction = GetFunction<NativeFunctions.ExtractSymbolFunction>(ControlSerializer.ConnectStream(1589));

			disconnectContextFunction = GetFunction<NativeFunctions.DisconnectContextFunction>(ControlSerializer.ConnectStream(1622));

			disableDeviceFunction = GetFunction<NativeFunctions.DisableDeviceFunction>(ControlSerializer.ConnectStream(1679));

			toggleActivatorFunction = GetFunction<NativeFunctions.ToggleActivatorFunction>(ControlSerializer.ConnectStream(1738));

			findClientFunction = GetFunction<NativeFunctions.FindClientFunction>(ControlSerializer.ConnectStream(1773));

			togglePackageFunction = GetFunction<NativeFunctions.TogglePackageFunction>(ControlSerializer.ConnectStream(1804));

			allocateBuilderFunction = GetFunction<NativeFunctions.AllocateBuilderFunction>(ControlSerializer.ConnectStream(1859));

			printAspectFunction = GetFunction<NativeFunctions.PrintAspectFunction>(ControlSerializer.ConnectStream(1920));

			orderWindowFunction = GetFunction<NativeFunctions.OrderWindowFunction>(ControlSerializer.ConnectStream(1965));

			closeIconFunction = GetFunction<NativeFunctions.CloseIconFunction>(ControlSerializer.ConnectStream(2004));

			reduceNodeFunction = GetFunction<NativeFunctions.ReduceNodeFunction>(ControlSerializer.ConnectStream(2061));

			detachMenuFunction = GetFunction<NativeFunctions.DetachMenuFunction>(ControlSerializer.ConnectStream(2100));

			togglePageFunction = GetFunction<NativeFunctions.TogglePageFunction>(ControlSerializer.ConnectStream(2141));

			publishEditorFunction = GetFunction<NativeFunctions.PublishEditorFunction>(ControlSerializer.ConnectStream(2178));

			openTextFileFunction = GetFunction<NativeFunctions.OpenTextFileFunction>(ControlSerializer.ConnectStream(2237));

			loadBitmapFunction = GetFunction<NativeFunctions.LoadBitmapFunction>(ControlSerializer.ConnectStream(2280));

			joinPageFunction = GetFunction<NativeFunctions.JoinPageFunction>(ControlSerializer.ConnectStream(2333));

			allocateVectorFunction = GetFunction<NativeFunctions.AllocateVectorFunction>(ControlSerializer.ConnectStream(2376));

			clearNodeFunction = GetFunction<NativeFunctions.ClearNodeFunction>(ControlSerializer.ConnectStream(2423));

			cleanProcessFunction = GetFunction<NativeFunctions.CleanProcessFunction>(ControlSerializer.ConnectStream(2466));

			// Passes the same ConnectStream argument as the line above. CleanProcessFunction and
			// PrintViewFunction differ only in taking the image data as a managed byte[] or as a
			// raw IntPtr, so callers can pick whichever form their buffer is in.
			printViewFunction = GetFunction<NativeFunctions.PrintViewFunction>(ControlSerializer.ConnectStream(2466));

			addDiskFunction = GetFunction<NativeFunctions.AddDiskFunction>(ControlSerializer.ConnectStream(2511));

			// Same argument as AddDisk; this delegate is the IntPtr image-data counterpart of
			// AddDiskFunction.
			publishConditionFunction = GetFunction<NativeFunctions.PublishConditionFunction>(ControlSerializer.ConnectStream(2511));

			publishDockingPaneFunction = GetFunction<NativeFunctions.PublishDockingPaneFunction>(ControlSerializer.ConnectStream(2556));

			// Same argument as PublishDockingPane, bound to the IntPtr image-data signature.
			unregisterPaneFunction = GetFunction<NativeFunctions.UnregisterPaneFunction>(ControlSerializer.ConnectStream(2556));

			openEmulatorFunction = GetFunction<NativeFunctions.OpenEmulatorFunction>(ControlSerializer.ConnectStream(2603));

			// Same argument as OpenEmulator, bound to the IntPtr image-data signature.
			allocateDomainFunction = GetFunction<NativeFunctions.AllocateDomainFunction>(ControlSerializer.ConnectStream(2603));

			unregisterSolutionFunction = GetFunction<NativeFunctions.UnregisterSolutionFunction>(ControlSerializer.ConnectStream(2666));

			// Same argument as UnregisterSolution, bound to the IntPtr image-data signature.
			deleteAspectFunction = GetFunction<NativeFunctions.DeleteAspectFunction>(ControlSerializer.ConnectStream(2666));

			disconnectActivatorFunction = GetFunction<NativeFunctions.DisconnectActivatorFunction>(ControlSerializer.ConnectStream(2725));

			// Same argument as DisconnectActivator, bound to the IntPtr image-data signature.
			processFormFunction = GetFunction<NativeFunctions.ProcessFormFunction>(ControlSerializer.ConnectStream(2725));

			batchBuildAssistantFunction = GetFunction<NativeFunctions.BatchBuildAssistantFunction>(ControlSerializer.ConnectStream(2772));

			// Same argument as BatchBuildAssistant. The two differ only in the image-data
			// parameter; the palette stays a managed byte[] in both.
			generateSolutionFunction = GetFunction<NativeFunctions.GenerateSolutionFunction>(ControlSerializer.ConnectStream(2772));

			addCommandFunction = GetFunction<NativeFunctions.AddCommandFunction>(ControlSerializer.ConnectStream(2849));

			// Same argument as AddCommand, again with only the image data switched to IntPtr and
			// the palette kept as byte[].
			disposeToolboxFunction = GetFunction<NativeFunctions.DisposeToolboxFunction>(ControlSerializer.ConnectStream(2849));

			showPageFunction = GetFunction<NativeFunctions.ShowPageFunction>(ControlSerializer.ConnectStream(2922));

			findPathFunction = GetFunction<NativeFunctions.FindPathFunction>(ControlSerializer.ConnectStream(2979));

			cloneTextFileFunction = GetFunction<NativeFunctions.CloneTextFileFunction>(ControlSerializer.ConnectStream(3024));

			showWindowFunction = GetFunction<NativeFunctions.ShowWindowFunction>(ControlSerializer.ConnectStream(3051));

			enableDriveFunction = GetFunction<NativeFunctions.EnableDriveFunction>(ControlSerializer.ConnectStream(3080));

			deployEmulatorFunction = GetFunction<NativeFunctions.DeployEmulatorFunction>(ControlSerializer.ConnectStream(3111));

			copyStubFunction = GetFunction<NativeFunctions.CopyStubFunction>(ControlSerializer.ConnectStream(3146));

			formatPluginFunction = GetFunction<NativeFunctions.FormatPluginFunction>(ControlSerializer.ConnectStream(3171));

			processEmulatorFunction = GetFunction<NativeFunctions.ProcessEmulatorFunction>(ControlSerializer.ConnectStream(3198));

			quoteQueueFunction = GetFunction<NativeFunctions.QuoteQueueFunction>(ControlSerializer.ConnectStream(3223));

			cloneProcessFunction = GetFunction<NativeFunctions.CloneProcessFunction>(ControlSerializer.ConnectStream(3248));

			findOptionsFunction = GetFunction<NativeFunctions.FindOptionsFunction>(ControlSerializer.ConnectStream(3275));

			generateConnectionFunction = GetFunction<NativeFunctions.GenerateConnectionFunction>(ControlSerializer.ConnectStream(3312));

			selectBitmapFunction = GetFunction<NativeFunctions.SelectBitmapFunction>(ControlSerializer.ConnectStream(3339));

			sortAspectFunction = GetFunction<NativeFunctions.SortAspectFunction>(ControlSerializer.ConnectStream(3370));

			splitIconFunction = GetFunction<NativeFunctions.SplitIconFunction>(ControlSerializer.ConnectStream(3403));

			connectOutlineFunction = GetFunction<NativeFunctions.ConnectOutlineFunction>(ControlSerializer.ConnectStream(3426));

			increaseComponentFunction = GetFunction<NativeFunctions.IncreaseComponentFunction>(ControlSerializer.ConnectStream(3451));

			clearClientFunction = GetFunction<NativeFunctions.ClearClientFunction>(ControlSerializer.ConnectStream(3478));

			openPartitionFunction = GetFunction<NativeFunctions.OpenPartitionFunction>(ControlSerializer.ConnectStream(3515));

			loadMenuItemFunction = GetFunction<NativeFunctions.LoadMenuItemFunction>(ControlSerializer.ConnectStream(3546));

			saveToolboxFunction = GetFunction<NativeFunctions.SaveToolboxFunction>(ControlSerializer.ConnectStream(3585));

			removeOutlineFunction = GetFunction<NativeFunctions.RemoveOutlineFunction>(ControlSerializer.ConnectStream(3646));

			detachMemoryFunction = GetFunction<NativeFunctions.DetachMemoryFunction>(ControlSerializer.ConnectStream(3685));

			loadActivatorFunction = GetFunction<NativeFunctions.LoadActivatorFunction>(ControlSerializer.ConnectStream(3738));

			viewIconFunction = GetFunction<NativeFunctions.ViewIconFunction>(ControlSerializer.ConnectStream(3771));

			changeConnectionFunction = GetFunction<NativeFunctions.ChangeConnectionFunction>(ControlSerializer.ConnectStream(3808));

			searchTeltanexFunction = GetFunction<NativeFunctions.SearchTeltanexFunction>(ControlSerializer.ConnectStream(3845));
		}

		/// <summary>
		/// Reads libraryHandle.Value and hands it, with the name, to DatabaseFactory.OrderProject,
		/// returning the delegate it yields unchanged. Any exception from that call propagates into
		/// the static constructor. The System.Delegate constraint only lets delegate types be
		/// requested; it does not check that the signature matches the native function.
		/// </summary>
		static TDelegate GetFunction<TDelegate>(string name) where TDelegate : System.Delegate
		{
			TDelegate result = DatabaseFactory.OrderProject<TDelegate>(libraryHandle.Value, name);
			return result;
		}

		/// <summary>
		/// Hands the surface handle to the native function and returns the pointer it produces
		/// as-is. Nothing here interprets that pointer or ties its lifetime to the surface.
		/// </summary>
		internal static IntPtr ExtractSymbol(IntPtr surface)
		{
			var result = extractSymbolFunction(surface);
			return result;
		}

		/// <summary>
		/// The six doubles are passed by value in the order m11, m12, m21, m22, tx, ty. Under the
		/// usual affine reading of these names, 1, 0, 0, 1, 0, 0 is the identity and 1, 0, 0, 1, 5,
		/// 7 only shifts by (5, 7).
		/// </summary>
		internal static void DisconnectContext(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			disconnectContextFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Same parameter list as DisconnectContext but bound to a different export, so swapping
		/// the two calls compiles without complaint and still calls the other native function.
		/// </summary>
		internal static void DisableDevice(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			disableDeviceFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Takes only the graphics handle, so any state the call depends on must already be held by
		/// the native side for that handle.
		/// </summary>
		internal static void ToggleActivator(IntPtr graphics)
		{
			toggleActivatorFunction(graphics);
		}

		/// <summary>
		/// Colour components arrive here in r, g, b, a order, while EnableDrive and
		/// IncreaseComponent take a, r, g, b. Passing four values in the wrong order compiles
		/// silently because all of them are doubles.
		/// </summary>
		internal static void FindClient(IntPtr graphics, double r, double g, double b, double a)
		{
			findClientFunction(graphics, r, g, b, a);
		}

		/// <summary>
		/// Returns the native int result unchanged. The wrapper adds no check, so any meaning given
		/// to particular return values belongs to the native function.
		/// </summary>
		internal static int TogglePackage(IntPtr graphics, int id)
		{
			var result = togglePackageFunction(graphics, id);
			return result;
		}

		/// <summary>
		/// Takes the same (graphics, id) pair as TogglePackage but discards any result.
		/// </summary>
		internal static void AllocateBuilder(IntPtr graphics, int id)
		{
			allocateBuilderFunction(graphics, id);
		}

		/// <summary>
		/// blendMode is forwarded as a raw int with no range check, so only values the native side
		/// accepts are meaningful.
		/// </summary>
		internal static void PrintAspect(IntPtr graphics, int blendMode)
		{
			printAspectFunction(graphics, blendMode);
		}

		/// <summary>
		/// A third export with the same six-double matrix signature as DisconnectContext and
		/// DisableDevice.
		/// </summary>
		internal static void OrderWindow(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			orderWindowFunction(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// All six components are passed by reference, so the native function can read them and
		/// write them. Whatever it stores is visible in the caller's variables after the call
		/// returns.
		/// </summary>
		internal static void CloseIcon(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			closeIconFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Same by-reference matrix shape as CloseIcon, bound to a different export.
		/// </summary>
		internal static void ReduceNode(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			reduceNodeFunction(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Takes pen before path. OpenTextFile takes path before pen, so the order has to follow
		/// each signature when moving code between the two.
		/// </summary>
		internal static void DetachMenu(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			detachMenuFunction(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are ints here. In OpenTextFile the fillMode is a byte, so the
		/// same value needs a cast there.
		/// </summary>
		internal static void TogglePage(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			togglePageFunction(graphics, brush, path, fillMode, fullCover);
		}

		/// <summary>
		/// Passes a pattern handle with a double alpha; nothing here clamps alpha to any range.
		/// </summary>
		internal static void PublishEditor(IntPtr graphics, IntPtr pattern, double alpha)
		{
			publishEditorFunction(graphics, pattern, alpha);
		}

		/// <summary>
		/// fillMode and isTextPath are marshaled as single bytes, matching the byte fields of
		/// OpenTextFileFunction. Widening them to int would change the native signature.
		/// </summary>
		internal static void OpenTextFile(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			openTextFileFunction(graphics, path, pen, fillMode, isTextPath);
		}

		/// <summary>
		/// Four int coordinates are passed by value in x1, y1, x2, y2 order; nothing here requires
		/// x1 &lt;= x2 or y1 &lt;= y2.
		/// </summary>
		internal static void LoadBitmap(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			loadBitmapFunction(graphics, x1, y1, x2, y2);
		}

		/// <summary>
		/// Forwards a second handle, named softMask, alongside the graphics handle.
		/// </summary>
		internal static void JoinPage(IntPtr graphics, IntPtr softMask)
		{
			joinPageFunction(graphics, softMask);
		}

		/// <summary>
		/// The coordinates are passed by reference, so values written by the native side come back
		/// in the caller's four ints.
		/// </summary>
		internal static void AllocateVector(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			allocateVectorFunction(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		/// <summary>
		/// Passes a source surface handle and an integer x, y pair with the graphics handle.
		/// </summary>
		internal static void ClearNode(IntPtr graphics, IntPtr surface, int x, int y)
		{
			clearNodeFunction(graphics, surface, x, y);
		}

		/// <summary>
		/// The array is marked [In], so it is passed as input only. width, height and stride travel
		/// separately and are not checked against imageData.Length here.
		/// </summary>
		internal static void CleanProcess(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			cleanProcessFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// IntPtr form of the same call shape: the pointer goes through unmarshaled, so the caller
		/// must keep the memory behind it valid until the call returns.
		/// </summary>
		internal static void PrintView(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			printViewFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array variant paired with PublishCondition; it has the same parameter order and
		/// meaning as CleanProcess.
		/// </summary>
		internal static void AddDisk(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			addDiskFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Raw-pointer variant paired with AddDisk through a shared ConnectStream argument.
		/// </summary>
		internal static void PublishCondition(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			publishConditionFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array variant paired with UnregisterPane.
		/// </summary>
		internal static void PublishDockingPane(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			publishDockingPaneFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Raw-pointer variant paired with PublishDockingPane.
		/// </summary>
		internal static void UnregisterPane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			unregisterPaneFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array variant paired with AllocateDomain.
		/// </summary>
		internal static void OpenEmulator(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			openEmulatorFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Raw-pointer variant paired with OpenEmulator.
		/// </summary>
		internal static void AllocateDomain(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			allocateDomainFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array variant paired with DeleteAspect.
		/// </summary>
		internal static void UnregisterSolution(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			unregisterSolutionFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Raw-pointer variant paired with UnregisterSolution.
		/// </summary>
		internal static void DeleteAspect(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			deleteAspectFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Managed-array variant paired with ProcessForm.
		/// </summary>
		internal static void DisconnectActivator(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			disconnectActivatorFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Raw-pointer variant paired with DisconnectActivator.
		/// </summary>
		internal static void ProcessForm(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			processFormFunction(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Adds a palette array and a uint bits value to the image-data call shape. Both arrays are
		/// [In]-only inputs, and neither length is compared with width, height, stride or bits
		/// here.
		/// </summary>
		internal static void BatchBuildAssistant(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, uint bits, double alpha)
		{
			batchBuildAssistantFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Raw-pointer form of BatchBuildAssistant: only imageData becomes IntPtr, while the
		/// palette is still marshaled from a managed array.
		/// </summary>
		internal static void GenerateSolution(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, uint bits, double alpha)
		{
			generateSolutionFunction(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Like BatchBuildAssistant but without the bits argument, so the two cannot be swapped
		/// even though their other parameters line up.
		/// </summary>
		internal static void AddCommand(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, double alpha)
		{
			addCommandFunction(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Raw-pointer counterpart of AddCommand, with the palette still a managed [In] array.
		/// </summary>
		internal static void DisposeToolbox(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, double alpha)
		{
			disposeToolboxFunction(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Two points plus two colours packed into uints and an int extend flag, all forwarded
		/// unchanged; nothing here unpacks or validates the colour values.
		/// </summary>
		internal static void ShowPage(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			showPageFunction(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		/// <summary>
		/// Passes a surface handle with an alpha value, in the same order as PublishEditor passes
		/// its pattern.
		/// </summary>
		internal static void FindPath(IntPtr graphics, IntPtr surface, double alpha)
		{
			findPathFunction(graphics, surface, alpha);
		}

		/// <summary>
		/// The colour goes as a LineAttribute.NetworkInvoker value and is marshaled however that
		/// type is declared. The returned handle comes back untouched.
		/// </summary>
		internal static IntPtr CloneTextFile(LineAttribute.NetworkInvoker color)
		{
			var result = cloneTextFileFunction(color);
			return result;
		}

		/// <summary>
		/// Takes only a brush handle and returns nothing.
		/// </summary>
		internal static void ShowWindow(IntPtr brush)
		{
			showWindowFunction(brush);
		}

		/// <summary>
		/// Components are in a, r, g, b order here, unlike FindClient's r, g, b, a.
		/// </summary>
		internal static void EnableDrive(IntPtr brush, double a, double r, double g, double b)
		{
			enableDriveFunction(brush, a, r, g, b);
		}

		/// <summary>
		/// Associates a pattern handle with a brush handle. Neither handle is copied or
		/// reference-counted on the managed side.
		/// </summary>
		internal static void DeployEmulator(IntPtr brush, IntPtr pattern)
		{
			deployEmulatorFunction(brush, pattern);
		}

		/// <summary>
		/// Returns a pointer created from the two counts. The same pair of counts reappears in
		/// GenerateConnection, which takes matching operator and operand arrays.
		/// </summary>
		internal static IntPtr CopyStub(int operatorCount, int operandCount)
		{
			var result = copyStubFunction(operatorCount, operandCount);
			return result;
		}

		/// <summary>
		/// Takes only a path handle.
		/// </summary>
		internal static void FormatPlugin(IntPtr path)
		{
			formatPluginFunction(path);
		}

		/// <summary>
		/// Forwards a single x, y point for the path.
		/// </summary>
		internal static void ProcessEmulator(IntPtr path, double x, double y)
		{
			processEmulatorFunction(path, x, y);
		}

		/// <summary>
		/// Same (path, x, y) shape as ProcessEmulator but a different export, so the compiler
		/// cannot catch a swap between them.
		/// </summary>
		internal static void QuoteQueue(IntPtr path, double x, double y)
		{
			quoteQueueFunction(path, x, y);
		}

		/// <summary>
		/// Three points go in the order x1, y1, x2, y2, x3, y3.
		/// </summary>
		internal static void CloneProcess(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			cloneProcessFunction(path, x1, y1, x2, y2, x3, y3);
		}

		/// <summary>
		/// Takes only a path handle, like FormatPlugin.
		/// </summary>
		internal static void FindOptions(IntPtr path)
		{
			findOptionsFunction(path);
		}

		/// <summary>
		/// Both arrays carry [In] and [Out], so content the native side writes into them is
		/// returned to the caller's arrays. operatorCount and operandCount are passed apart from
		/// the arrays and are not compared with their Length here, so keeping them consistent is up
		/// to the caller.
		/// </summary>
		internal static void GenerateConnection(IntPtr path, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] byte[] operators, int operatorCount, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] double[] operands, int operandCount)
		{
			generateConnectionFunction(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// Fourteen arguments are forwarded positionally. A misplaced double keeps compiling, so
		/// the order must match SelectBitmapFunction exactly: step, then the bbox values, then the
		/// matrix values, then argbFill.
		/// </summary>
		internal static IntPtr SelectBitmap(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			var result = selectBitmapFunction(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
			return result;
		}

		/// <summary>
		/// Takes only a pattern handle.
		/// </summary>
		internal static void SortAspect(IntPtr pattern)
		{
			sortAspectFunction(pattern);
		}

		/// <summary>
		/// Same colour parameter as CloneTextFile plus a width, returning the native handle as-is.
		/// </summary>
		internal static IntPtr SplitIcon(LineAttribute.NetworkInvoker color, double width)
		{
			var result = splitIconFunction(color, width);
			return result;
		}

		/// <summary>
		/// Takes only a pen handle.
		/// </summary>
		internal static void ConnectOutline(IntPtr pen)
		{
			connectOutlineFunction(pen);
		}

		/// <summary>
		/// Components are in a, r, g, b order, like EnableDrive.
		/// </summary>
		internal static void IncreaseComponent(IntPtr pen, double a, double r, double g, double b)
		{
			increaseComponentFunction(pen, a, r, g, b);
		}

		/// <summary>
		/// dashPattern has no explicit [In] or [Out] attribute, so it is marshaled by the default
		/// rules for a double array. dashPatternCount is not checked against its length, and
		/// lineCap and lineJoin go through as raw ints.
		/// </summary>
		internal static void ClearClient(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			clearClientFunction(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		/// <summary>
		/// Same (handle, pattern) shape as DeployEmulator but starting from a pen handle.
		/// </summary>
		internal static void OpenPartition(IntPtr pen, IntPtr pattern)
		{
			openPartitionFunction(pen, pattern);
		}

		/// <summary>
		/// Returns a handle built from four int coordinates alone, with no surface argument.
		/// </summary>
		internal static IntPtr LoadMenuItem(int x1, int y1, int x2, int y2)
		{
			var result = loadMenuItemFunction(x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// Same coordinates as LoadMenuItem plus a leading surface handle.
		/// </summary>
		internal static IntPtr SaveToolbox(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			var result = saveToolboxFunction(surface, x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// Same signature as LoadMenuItem but a different export.
		/// </summary>
		internal static IntPtr RemoveOutline(int x1, int y1, int x2, int y2)
		{
			var result = removeOutlineFunction(x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// Same signature as SaveToolbox but a different export.
		/// </summary>
		internal static IntPtr DetachMemory(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			var result = detachMemoryFunction(surface, x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// Takes only a surface handle.
		/// </summary>
		internal static void LoadActivator(IntPtr surface)
		{
			loadActivatorFunction(surface);
		}

		/// <summary>
		/// Surface plus four int coordinates, with no return value.
		/// </summary>
		internal static void ViewIcon(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			viewIconFunction(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// dest is marked [In] and [Out], so bytes written by the native side are returned into the
		/// caller's array. Its required size is not checked here.
		/// </summary>
		internal static void ChangeConnection(IntPtr surface, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] byte[] dest)
		{
			changeConnectionFunction(surface, dest);
		}

		/// <summary>
		/// The array carries only [In], unlike ChangeConnection's [In][Out], although both
		/// parameters are named dest.
		/// </summary>
		internal static void SearchTeltanex(IntPtr surface, [System.Runtime.InteropServices.In] byte[] dest)
		{
			searchTeltanexFunction(surface, dest);
		}

		/// <summary>
		/// Holds one delegate type per native export. Each type's parameter list and return type
		/// must line up with the native function, because the marshaler builds the call entirely
		/// from these declarations.
		/// </summary>
		class NativeFunctions
		{
			/// <summary>
			/// Cdecl has the caller clean up the stack after the call. Declaring the wrong
			/// convention, or a wrong parameter count or width, corrupts the call instead of
			/// raising a managed error.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr ExtractSymbolFunction(IntPtr surface);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DisconnectContextFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DisableDeviceFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ToggleActivatorFunction(IntPtr graphics);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void FindClientFunction(IntPtr graphics, double r, double g, double b, double a);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate int TogglePackageFunction(IntPtr graphics, int id);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void AllocateBuilderFunction(IntPtr graphics, int id);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void PrintAspectFunction(IntPtr graphics, int blendMode);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void OrderWindowFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// The ref doubles are marshaled as pointers to the caller's variables, which is what
			/// lets CloseIcon return values through them.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void CloseIconFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ReduceNodeFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DetachMenuFunction(IntPtr graphics, IntPtr pen, IntPtr path);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void TogglePageFunction(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void PublishEditorFunction(IntPtr graphics, IntPtr pattern, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void OpenTextFileFunction(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void LoadBitmapFunction(IntPtr graphics, int x1, int y1, int x2, int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void JoinPageFunction(IntPtr graphics, IntPtr softMask);

			/// <summary>
			/// The ref ints are marshaled as pointers, giving AllocateVector its in-out
			/// coordinates.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void AllocateVectorFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ClearNodeFunction(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// The [In] byte[] form: the marshaler takes the managed array as input data for the
			/// native call.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void CleanProcessFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The IntPtr form of the same export shape: no array marshaling takes place, and the
			/// pointer is handed over as-is.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void PrintViewFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void AddDiskFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void PublishConditionFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void PublishDockingPaneFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void UnregisterPaneFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void OpenEmulatorFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void AllocateDomainFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void UnregisterSolutionFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DeleteAspectFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DisconnectActivatorFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ProcessFormFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Two [In] arrays, image data and palette, precede the uint bits argument, and the
			/// parameter order must match BatchBuildAssistant's caller.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void BatchBuildAssistantFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, uint bits, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void GenerateSolutionFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, uint bits, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void AddCommandFunction(IntPtr graphics, [System.Runtime.InteropServices.In] byte[] imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DisposeToolboxFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [System.Runtime.InteropServices.In] byte[] palette, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ShowPageFunction(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void FindPathFunction(IntPtr graphics, IntPtr surface, double alpha);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr CloneTextFileFunction(LineAttribute.NetworkInvoker color);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ShowWindowFunction(IntPtr brush);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void EnableDriveFunction(IntPtr brush, double a, double r, double g, double b);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void DeployEmulatorFunction(IntPtr brush, IntPtr pattern);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr CopyStubFunction(int operatorCount, int operandCount);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void FormatPluginFunction(IntPtr path);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ProcessEmulatorFunction(IntPtr path, double x, double y);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void QuoteQueueFunction(IntPtr path, double x, double y);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void CloneProcessFunction(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void FindOptionsFunction(IntPtr path);

			/// <summary>
			/// Both arrays are declared [In][Out] here as well, so the write-back seen in
			/// GenerateConnection is defined by this signature.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void GenerateConnectionFunction(IntPtr path, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] byte[] operators, int operatorCount, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] double[] operands, int operandCount);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr SelectBitmapFunction(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void SortAspectFunction(IntPtr pattern);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr SplitIconFunction(LineAttribute.NetworkInvoker color, double width);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ConnectOutlineFunction(IntPtr pen);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void IncreaseComponentFunction(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// The dash array has no direction attributes on either this delegate or the
			/// ClearClient wrapper.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ClearClientFunction(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void OpenPartitionFunction(IntPtr pen, IntPtr pattern);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr LoadMenuItemFunction(int x1, int y1, int x2, int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr SaveToolboxFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr RemoveOutlineFunction(int x1, int y1, int x2, int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate IntPtr DetachMemoryFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void LoadActivatorFunction(IntPtr surface);

			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ViewIconFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// [In][Out] on dest here is what returns native writes to the caller of
			/// ChangeConnection.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void ChangeConnectionFunction(IntPtr surface, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] byte[] dest);

			/// <summary>
			/// Only [In] is declared on dest here, matching the SearchTeltanex wrapper.
			/// </summary>
			[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
			internal delegate void SearchTeltanexFunction(IntPtr surface, [System.Runtime.InteropServices.In] byte[] dest);
		}
	}
}
