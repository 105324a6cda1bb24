/*
 * Binds functions exported by a native library to managed delegates and exposes each one through a
 * thin internal static wrapper. The library handle is loaded once, through a Lazy, when the first
 * export is looked up. Every delegate field is resolved by name from that handle during type
 * initialization, so a failure to load or resolve shows up at the first use of the class, not at
 * one particular call. The export parameters carry graphics, surface, pen, brush, path and pattern
 * handles. Some wrappers return an IntPtr, and the others take such handles as their first
 * argument. The class holds no state other than the library handle and the delegates.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class AspectDictionary
	{
		/// <summary>
		/// Every wrapper's first parameter is also named namesList, and it hides this constant
		/// inside that wrapper's body.
		/// </summary>
		private const string namesList = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Loads the library handle on the first read of Value, passing this type and the string
		/// from TreeNodeEventArgs.DeleteControl to TeltanexList.DeleteControl. With Lazy's default
		/// thread-safety mode, the factory runs once even under concurrent first reads, and if it
		/// throws, that same exception is rethrown on every later read. Keep this field above the
		/// delegate fields: static initializers run in source order, so an earlier delegate
		/// initializer would find this field still null.
		/// </summary>
		private static readonly Lazy<IntPtr> nextUri = new Lazy<IntPtr>(() => TeltanexList.DeleteControl<AspectDictionary>(TreeNodeEventArgs.DeleteControl(3882)));

		/// <summary>
		/// Resolves one export from the loaded library as a TDelegate. Reading nextUri.Value here
		/// is what triggers the library load, so the first delegate field initializer performs it.
		/// TDelegate must match the export's real parameters and calling convention, because
		/// arguments are marshaled exactly as the delegate declares them.
		/// </summary>
		private static TDelegate UnregisterToolbox<TDelegate>(string functionName) where TDelegate : Delegate
		{
			return TeltanexList.JoinIcon<TDelegate>(nextUri.Value, functionName);
		}

		/// <summary>
		/// Calls the TeltanexStack export with one surface handle and returns its IntPtr. No
		/// parameter is named nameInstance here, so the unqualified name reaches the static field.
		/// </summary>
		internal static IntPtr AttachGroup(IntPtr namesList)
		{
			return nameInstance(namesList);
		}

		/// <summary>
		/// Passes the six doubles in order as m11, m12, m21, m22, tx, ty to the PaneToken export.
		/// The call is qualified with AspectDictionary because the double parameter lineHeader
		/// hides the field of the same name. The same shadowing applies in the wrappers below, so
		/// removing the qualifier would try to invoke a number.
		/// </summary>
		internal static void SearchDeployment(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable)
		{
			AspectDictionary.lineHeader(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// Has the same parameter shape as SearchDeployment but forwards to the separately resolved
		/// TreeNodeScope export, so swapping the two wrappers changes which native function runs.
		/// </summary>
		internal static void UnregisterTextFile(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable)
		{
			AspectDictionary.outputID(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// Invokes the ProcessLoader export with only a graphics handle; nothing comes back.
		/// </summary>
		internal static void ShowTemplate(IntPtr namesList)
		{
			AspectDictionary.containerSet(namesList);
		}

		/// <summary>
		/// The four doubles reach the ConnectionDesigner export as r, g, b, a, with alpha last.
		/// UpdateConfig and EnableResource take alpha first, so argument order differs between
		/// these color wrappers.
		/// </summary>
		internal static void FormatAddin(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID)
		{
			AspectDictionary.activeVariable(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Returns the int that the ImageAttribute export produces for the id passed as nextUri.
		/// </summary>
		internal static int BuildDrive(IntPtr namesList, int nextUri)
		{
			return AspectDictionary.currentQuery(namesList, nextUri);
		}

		/// <summary>
		/// Same (graphics, id) shape as BuildDrive, but this export returns nothing.
		/// </summary>
		internal static void CloneCondition(IntPtr namesList, int nextUri)
		{
			AspectDictionary.colorMap(namesList, nextUri);
		}

		/// <summary>
		/// The int is passed, unchecked, as the blendMode argument of the NetworkSerializer export.
		/// </summary>
		internal static void OpenSolution(IntPtr namesList, int nextUri)
		{
			AspectDictionary.pathInitialized(namesList, nextUri);
		}

		/// <summary>
		/// Forwards m11 through ty to ProcessType, the third export sharing this six-double
		/// signature with SearchDeployment and UnregisterTextFile.
		/// </summary>
		internal static void IncreaseStream(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable)
		{
			AspectDictionary.filterCollection(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// Each double is passed by reference to the NodeLayout export, so afterwards the caller's
		/// six variables hold whatever the native side left in m11 through ty. C# requires them to
		/// be assigned before the call.
		/// </summary>
		internal static void EnableReference(IntPtr namesList, ref double nextUri, ref double nameInstance, ref double lineHeader, ref double outputID, ref double containerSet, ref double activeVariable)
		{
			AspectDictionary.reasonLength(namesList, ref nextUri, ref nameInstance, ref lineHeader, ref outputID, ref containerSet, ref activeVariable);
		}

		/// <summary>
		/// Same by-reference matrix shape as EnableReference, routed to the separately bound
		/// SymbolEditor export.
		/// </summary>
		internal static void FormatVector(IntPtr namesList, ref double nextUri, ref double nameInstance, ref double lineHeader, ref double outputID, ref double containerSet, ref double activeVariable)
		{
			AspectDictionary.fontList(namesList, ref nextUri, ref nameInstance, ref lineHeader, ref outputID, ref containerSet, ref activeVariable);
		}

		/// <summary>
		/// Arguments map to graphics, pen, path in that order. PublishIcon's export takes path
		/// before pen, so these two wrappers are not interchangeable.
		/// </summary>
		internal static void ListMemory(IntPtr namesList, IntPtr nextUri, IntPtr nameInstance)
		{
			AspectDictionary.outputAvailable(namesList, nextUri, nameInstance);
		}

		/// <summary>
		/// Forwards graphics, brush and path handles, then fillMode and fullCover as ints, to the
		/// MethodLoader export.
		/// </summary>
		internal static void LoadClient(IntPtr namesList, IntPtr nextUri, IntPtr nameInstance, int lineHeader, int outputID)
		{
			AspectDictionary.activeId(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Sends a graphics handle, a pattern handle and an alpha double to the AssistantConverter
		/// export.
		/// </summary>
		internal static void OpenToolbox(IntPtr namesList, IntPtr nextUri, double nameInstance)
		{
			AspectDictionary.idCount(namesList, nextUri, nameInstance);
		}

		/// <summary>
		/// fillMode and isTextPath travel as single bytes, so only values 0 to 255 can reach the
		/// export; a caller holding a bool or int must convert first.
		/// </summary>
		internal static void PublishIcon(IntPtr namesList, IntPtr nextUri, IntPtr nameInstance, byte lineHeader, byte outputID)
		{
			AspectDictionary.uriCollection(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Four ints go to the DialogInvoker export as x1, y1, x2, y2, after the graphics handle.
		/// </summary>
		internal static void IncreasePartition(IntPtr namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			AspectDictionary.firstLine(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Passes a second handle, which the GroupCollection delegate names softMask, along with
		/// the graphics handle.
		/// </summary>
		internal static void ToggleReference(IntPtr namesList, IntPtr nextUri)
		{
			AspectDictionary.currentHandler(namesList, nextUri);
		}

		/// <summary>
		/// By-reference counterpart of IncreasePartition: the BookmarkContext export can write new
		/// x1, y1, x2, y2 values into the caller's four int variables.
		/// </summary>
		internal static void DisableSymbol(IntPtr namesList, ref int nextUri, ref int nameInstance, ref int lineHeader, ref int outputID)
		{
			AspectDictionary.childWindow(namesList, ref nextUri, ref nameInstance, ref lineHeader, ref outputID);
		}

		/// <summary>
		/// Gives the NodeStream export a graphics handle, a surface handle and an integer x, y
		/// position.
		/// </summary>
		internal static void ProcessProject(IntPtr namesList, IntPtr nextUri, int nameInstance, int lineHeader)
		{
			AspectDictionary.parentVersion(namesList, nextUri, nameInstance, lineHeader);
		}

		/// <summary>
		/// The image-data wrappers from here through ChangeEmulator come in pairs resolved with the
		/// same DeleteControl argument. The first of each pair passes pixels as a managed byte
		/// array marked [In]; the second passes a raw IntPtr, which the caller must keep pointing
		/// at live memory for the duration of the call. Width and height are uint, stride is int,
		/// and alpha is double.
		/// </summary>
		internal static void RemoveStream(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.nextLock(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of RemoveStream. DomainDictionary is resolved from the same argument as
		/// nextLock, only imageData is marshaled differently.
		/// </summary>
		internal static void SortImage(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.lastCaption(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Byte-array member of the PathList/SolutionDictionary pair, which shares one resolving
		/// argument.
		/// </summary>
		internal static void DisconnectBitmap(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.urlCache(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of DisconnectBitmap.
		/// </summary>
		internal static void SelectBookmark(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.messageDisposed(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Byte-array member of the AddinSerializer/PathManager pair.
		/// </summary>
		internal static void EditBuilder(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.cancelID(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of EditBuilder, resolved from the same argument.
		/// </summary>
		internal static void SelectOptions(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.queryHeader(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Byte-array member of the ActivatorCollection/SelectionContext pair.
		/// </summary>
		internal static void SplitContext(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.containerHeader(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of SplitContext.
		/// </summary>
		internal static void BatchBuildDomain(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.nextQuery(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Byte-array member of the ResourceLoader/PaneService pair.
		/// </summary>
		internal static void UpdateDatabase(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.reason(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of UpdateDatabase, resolved from the same argument.
		/// </summary>
		internal static void PublishToolbox(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.parentPath(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Byte-array member of the WindowSettings/GroupEventArgs pair.
		/// </summary>
		internal static void DisposeWindow(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.queryMap(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// IntPtr twin of DisposeWindow.
		/// </summary>
		internal static void BuildDeployment(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, double containerSet)
		{
			AspectDictionary.nextCancel(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet);
		}

		/// <summary>
		/// Adds a palette byte array and a bits count ahead of alpha. The palette stays a managed
		/// [In] array even in the IntPtr twin, GenerateTextFile.
		/// </summary>
		internal static void UpdateConnection(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, [In] byte[] containerSet, uint activeVariable, double currentQuery)
		{
			AspectDictionary.categoryInitialized(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable, currentQuery);
		}

		/// <summary>
		/// Takes the pixels as a raw pointer but the palette as a managed array, and shares its
		/// resolving argument with UpdateConnection.
		/// </summary>
		internal static void GenerateTextFile(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, [In] byte[] containerSet, uint activeVariable, double currentQuery)
		{
			AspectDictionary.nextVersion(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable, currentQuery);
		}

		/// <summary>
		/// Palette variant without the bits argument, so alpha directly follows the palette.
		/// </summary>
		internal static void SearchAssistant(IntPtr namesList, [In] byte[] nextUri, uint nameInstance, uint lineHeader, int outputID, [In] byte[] containerSet, double activeVariable)
		{
			AspectDictionary.windowPosition(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// IntPtr-pixel twin of SearchAssistant, resolved from the same argument.
		/// </summary>
		internal static void ChangeEmulator(IntPtr namesList, IntPtr nextUri, uint nameInstance, uint lineHeader, int outputID, [In] byte[] containerSet, double activeVariable)
		{
			AspectDictionary.valuesDisposed(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// Maps four doubles to x1, y1, x2, y2, two uints to startColor and endColor, and the int
		/// to extend for the QueueConverter export. The colors are handed over as raw 32-bit
		/// unsigned values with no conversion here.
		/// </summary>
		internal static void ReduceDockingPane(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, uint containerSet, uint activeVariable, int currentQuery)
		{
			AspectDictionary.lastFont(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable, currentQuery);
		}

		/// <summary>
		/// Hands a graphics handle, a second surface handle and an alpha to the ProcessEditor
		/// export.
		/// </summary>
		internal static void ProcessAspect(IntPtr namesList, IntPtr nextUri, double nameInstance)
		{
			AspectDictionary.query(namesList, nextUri, nameInstance);
		}

		/// <summary>
		/// Takes an ActivatorScope.AssistantCollection instead of an IntPtr, which only this
		/// wrapper and ViewStream do. The value is marshaled according to that type's own
		/// definition, and the IntPtr from the CommandService export is returned as is.
		/// </summary>
		internal static IntPtr SortCommand(ActivatorScope.AssistantCollection namesList)
		{
			return AspectDictionary.timerPosition(namesList);
		}

		/// <summary>
		/// Takes a brush handle alone, as the BitmapAttribute delegate declares.
		/// </summary>
		internal static void DisablePage(IntPtr namesList)
		{
			AspectDictionary.handlerPosition(namesList);
		}

		/// <summary>
		/// Doubles arrive as a, r, g, b, with alpha first, the opposite of FormatAddin's r, g, b, a
		/// order.
		/// </summary>
		internal static void UpdateConfig(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID)
		{
			AspectDictionary.cancelMap(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Passes a brush handle and a pattern handle together to the ActivatorStack export.
		/// </summary>
		internal static void ProcessTreeNode(IntPtr namesList, IntPtr nextUri)
		{
			AspectDictionary.nextLog(namesList, nextUri);
		}

		/// <summary>
		/// Takes no handle: the two ints go to the XmlFileLoader export as operatorCount and
		/// operandCount, and its IntPtr is returned unchanged.
		/// </summary>
		internal static IntPtr AttachPath(int namesList, int nextUri)
		{
			return AspectDictionary.containerCount(namesList, nextUri);
		}

		/// <summary>
		/// Passes a path handle alone to the PartitionInvoker export.
		/// </summary>
		internal static void RebuildAction(IntPtr namesList)
		{
			AspectDictionary.addressSet(namesList);
		}

		/// <summary>
		/// Sends one x, y point with a path handle to ReferenceToken; UnregisterMenuItem has the
		/// identical shape but reaches a different export.
		/// </summary>
		internal static void JoinPane(IntPtr namesList, double nextUri, double nameInstance)
		{
			AspectDictionary.reasonHandle(namesList, nextUri, nameInstance);
		}

		/// <summary>
		/// Same path-plus-point shape as JoinPane, bound to StubTable instead.
		/// </summary>
		internal static void UnregisterMenuItem(IntPtr namesList, double nextUri, double nameInstance)
		{
			AspectDictionary.previousManager(namesList, nextUri, nameInstance);
		}

		/// <summary>
		/// The six doubles form three points, (x1, y1), (x2, y2), (x3, y3), passed with a path
		/// handle to the NodeScope export.
		/// </summary>
		internal static void DetachDeployment(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable)
		{
			AspectDictionary.variableID(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable);
		}

		/// <summary>
		/// Another path-only call, bound to the OptionsTable export.
		/// </summary>
		internal static void AllocatePane(IntPtr namesList)
		{
			AspectDictionary.childReason(namesList);
		}

		/// <summary>
		/// Both arrays are [In][Out], so values the MemoryTable export writes come back into the
		/// caller's arrays. nameInstance and outputID are the operator and operand counts, passed
		/// as given with no check against either array's Length.
		/// </summary>
		internal static void ToggleServer(IntPtr namesList, [In] [Out] byte[] nextUri, int nameInstance, [In] [Out] double[] lineHeader, int outputID)
		{
			AspectDictionary.queryDisposed(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Forwards fourteen arguments in order: a pattern bitmap handle, xStep and yStep, the box
		/// llx, lly, urx, ury, the matrix m11 to ty, and an int argbFill. Swapping two of these
		/// doubles still compiles, so check the order against the CommanselneNoer delegate when
		/// editing.
		/// </summary>
		internal static IntPtr JoinWindow(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable, double currentQuery, double colorMap, double pathInitialized, double filterCollection, double reasonLength, double fontList, int outputAvailable)
		{
			return AspectDictionary.previousMessage(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable, currentQuery, colorMap, pathInitialized, filterCollection, reasonLength, fontList, outputAvailable);
		}

		/// <summary>
		/// Pattern handle only, passed to the DiskHelper export.
		/// </summary>
		internal static void ProcessBookmark(IntPtr namesList)
		{
			AspectDictionary.lastTimer(namesList);
		}

		/// <summary>
		/// Like SortCommand but with a width double; returns the IntPtr from the PluginManager
		/// export.
		/// </summary>
		internal static IntPtr ViewStream(ActivatorScope.AssistantCollection namesList, double nextUri)
		{
			return AspectDictionary.windowCount(namesList, nextUri);
		}

		/// <summary>
		/// Pen handle only, passed to the BitmapHelper export.
		/// </summary>
		internal static void CloseStub(IntPtr namesList)
		{
			AspectDictionary.childSession(namesList);
		}

		/// <summary>
		/// Pen plus a, r, g, b with alpha first, matching UpdateConfig's brush order.
		/// </summary>
		internal static void EnableResource(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID)
		{
			AspectDictionary.rootWrapper(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Passes a pen's a, r, g, b, then width, dash offset, dash array with its count, lineCap
		/// and lineJoin as ints, and miterLimit, in one call. The count is not taken from the
		/// array, so a two-entry pattern such as {4, 2} goes with a count of 2. A null array
		/// reaches native code as a null pointer.
		/// </summary>
		internal static void LoadFile(IntPtr namesList, double nextUri, double nameInstance, double lineHeader, double outputID, double containerSet, double activeVariable, double[] currentQuery, int colorMap, int pathInitialized, int filterCollection, double reasonLength)
		{
			AspectDictionary.firstSession(namesList, nextUri, nameInstance, lineHeader, outputID, containerSet, activeVariable, currentQuery, colorMap, pathInitialized, filterCollection, reasonLength);
		}

		/// <summary>
		/// Pairs a pen handle with a pattern handle for the OptionsProvider export.
		/// </summary>
		internal static void ResolveRegistry(IntPtr namesList, IntPtr nextUri)
		{
			AspectDictionary.propStoreID(namesList, nextUri);
		}

		/// <summary>
		/// Four ints x1, y1, x2, y2 and no handle; returns the AspectService export's IntPtr.
		/// </summary>
		internal static IntPtr ExitDisk(int namesList, int nextUri, int nameInstance, int lineHeader)
		{
			return AspectDictionary.urlAvailable(namesList, nextUri, nameInstance, lineHeader);
		}

		/// <summary>
		/// Same rectangle shape as ExitDisk but preceded by a surface handle.
		/// </summary>
		internal static IntPtr CheckReference(IntPtr namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			return AspectDictionary.namesInstance(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Same four-int shape as ExitDisk, routed to the separately bound BuilderInfo export.
		/// </summary>
		internal static IntPtr EditCondition(int namesList, int nextUri, int nameInstance, int lineHeader)
		{
			return AspectDictionary.previousPropStore(namesList, nextUri, nameInstance, lineHeader);
		}

		/// <summary>
		/// Same surface-plus-rectangle shape as CheckReference, routed to SolutionFactory.
		/// </summary>
		internal static IntPtr AddWindow(IntPtr namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			return AspectDictionary.colorHeader(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// Surface handle only, passed to the SolutionTree export.
		/// </summary>
		internal static void LoadBuilder(IntPtr namesList)
		{
			AspectDictionary.colorID(namesList);
		}

		/// <summary>
		/// Surface plus x1, y1, x2, y2 for the PluginQueue export, with no result.
		/// </summary>
		internal static void ConnectDockingPane(IntPtr namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			AspectDictionary.nameEnabled(namesList, nextUri, nameInstance, lineHeader, outputID);
		}

		/// <summary>
		/// dest is [In][Out], so bytes the ToolboxConverter export writes are guaranteed to be
		/// visible in the caller's array after the call.
		/// </summary>
		internal static void GenerateOutline(IntPtr namesList, [In] [Out] byte[] nextUri)
		{
			AspectDictionary.versionList(namesList, nextUri);
		}

		/// <summary>
		/// dest is marked [In] only, so the marshaler is not asked to return changes made by the
		/// FormHelper export.
		/// </summary>
		internal static void AddTeltanex(IntPtr namesList, [In] byte[] nextUri)
		{
			AspectDictionary.wrapperEnabled(namesList, nextUri);
		}

		/// <summary>
		/// Each delegate field is assigned in source order during type initialization. The
		/// DeleteControl argument selects the export name, and the generic argument fixes the
		/// marshaling signature. If any lookup throws, the whole type fails to initialize and every
		/// later use of AspectDictionary fails as well.
		/// </summary>
		private static AspectDictionary.FormSite.TeltanexStack nameInstance = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.TeltanexStack>(TreeNodeEventArgs.DeleteControl(1589));

		private static AspectDictionary.FormSite.PaneToken lineHeader = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PaneToken>(TreeNodeEventArgs.DeleteControl(1622));

		private static AspectDictionary.FormSite.TreeNodeScope outputID = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.TreeNodeScope>(TreeNodeEventArgs.DeleteControl(1679));

		private static AspectDictionary.FormSite.ProcessLoader containerSet = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ProcessLoader>(TreeNodeEventArgs.DeleteControl(1738));

		private static AspectDictionary.FormSite.ConnectionDesigner activeVariable = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ConnectionDesigner>(TreeNodeEventArgs.DeleteControl(1773));

		private static AspectDictionary.FormSite.ImageAttribute currentQuery = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ImageAttribute>(TreeNodeEventArgs.DeleteControl(1804));

		private static AspectDictionary.FormSite.TreeNodeHelper colorMap = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.TreeNodeHelper>(TreeNodeEventArgs.DeleteControl(1859));

		private static AspectDictionary.FormSite.NetworkSerializer pathInitialized = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.NetworkSerializer>(TreeNodeEventArgs.DeleteControl(1920));

		private static AspectDictionary.FormSite.ProcessType filterCollection = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ProcessType>(TreeNodeEventArgs.DeleteControl(1965));

		private static AspectDictionary.FormSite.NodeLayout reasonLength = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.NodeLayout>(TreeNodeEventArgs.DeleteControl(2004));

		private static AspectDictionary.FormSite.SymbolEditor fontList = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SymbolEditor>(TreeNodeEventArgs.DeleteControl(2061));

		private static AspectDictionary.FormSite.StubEventArgs outputAvailable = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.StubEventArgs>(TreeNodeEventArgs.DeleteControl(2100));

		private static AspectDictionary.FormSite.MethodLoader activeId = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.MethodLoader>(TreeNodeEventArgs.DeleteControl(2141));

		private static AspectDictionary.FormSite.AssistantConverter idCount = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.AssistantConverter>(TreeNodeEventArgs.DeleteControl(2178));

		private static AspectDictionary.FormSite.ReferenceService uriCollection = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ReferenceService>(TreeNodeEventArgs.DeleteControl(2237));

		private static AspectDictionary.FormSite.DialogInvoker firstLine = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.DialogInvoker>(TreeNodeEventArgs.DeleteControl(2280));

		private static AspectDictionary.FormSite.GroupCollection currentHandler = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.GroupCollection>(TreeNodeEventArgs.DeleteControl(2333));

		private static AspectDictionary.FormSite.BookmarkContext childWindow = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.BookmarkContext>(TreeNodeEventArgs.DeleteControl(2376));

		private static AspectDictionary.FormSite.NodeStream parentVersion = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.NodeStream>(TreeNodeEventArgs.DeleteControl(2423));

		/// <summary>
		/// Resolved from the same argument as lastCaption below, but with imageData declared as a
		/// byte array.
		/// </summary>
		private static AspectDictionary.FormSite.ActivityDictionary nextLock = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ActivityDictionary>(TreeNodeEventArgs.DeleteControl(2466));

		private static AspectDictionary.FormSite.DomainDictionary lastCaption = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.DomainDictionary>(TreeNodeEventArgs.DeleteControl(2466));

		/// <summary>
		/// Byte-array half of a pair sharing its argument with messageDisposed.
		/// </summary>
		private static AspectDictionary.FormSite.PathList urlCache = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PathList>(TreeNodeEventArgs.DeleteControl(2511));

		private static AspectDictionary.FormSite.SolutionDictionary messageDisposed = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SolutionDictionary>(TreeNodeEventArgs.DeleteControl(2511));

		/// <summary>
		/// Byte-array half of a pair sharing its argument with queryHeader.
		/// </summary>
		private static AspectDictionary.FormSite.AddinSerializer cancelID = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.AddinSerializer>(TreeNodeEventArgs.DeleteControl(2556));

		private static AspectDictionary.FormSite.PathManager queryHeader = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PathManager>(TreeNodeEventArgs.DeleteControl(2556));

		/// <summary>
		/// Byte-array half of a pair sharing its argument with nextQuery.
		/// </summary>
		private static AspectDictionary.FormSite.ActivatorCollection containerHeader = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ActivatorCollection>(TreeNodeEventArgs.DeleteControl(2603));

		private static AspectDictionary.FormSite.SelectionContext nextQuery = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SelectionContext>(TreeNodeEventArgs.DeleteControl(2603));

		/// <summary>
		/// Byte-array half of a pair sharing its argument with parentPath.
		/// </summary>
		private static AspectDictionary.FormSite.ResourceLoader reason = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ResourceLoader>(TreeNodeEventArgs.DeleteControl(2666));

		private static AspectDictionary.FormSite.PaneService parentPath = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PaneService>(TreeNodeEventArgs.DeleteControl(2666));

		/// <summary>
		/// Byte-array half of a pair sharing its argument with nextCancel.
		/// </summary>
		private static AspectDictionary.FormSite.WindowSettings queryMap = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.WindowSettings>(TreeNodeEventArgs.DeleteControl(2725));

		private static AspectDictionary.FormSite.GroupEventArgs nextCancel = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.GroupEventArgs>(TreeNodeEventArgs.DeleteControl(2725));

		/// <summary>
		/// Palette-and-bits signature; nextVersion below is resolved from the same argument with
		/// IntPtr pixels.
		/// </summary>
		private static AspectDictionary.FormSite.SelectionType categoryInitialized = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SelectionType>(TreeNodeEventArgs.DeleteControl(2772));

		private static AspectDictionary.FormSite.ToolboxSettings nextVersion = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ToolboxSettings>(TreeNodeEventArgs.DeleteControl(2772));

		/// <summary>
		/// Palette signature without bits; valuesDisposed below shares this argument.
		/// </summary>
		private static AspectDictionary.FormSite.ContextEditor windowPosition = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ContextEditor>(TreeNodeEventArgs.DeleteControl(2849));

		private static AspectDictionary.FormSite.OptionsStack valuesDisposed = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.OptionsStack>(TreeNodeEventArgs.DeleteControl(2849));

		private static AspectDictionary.FormSite.QueueConverter lastFont = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.QueueConverter>(TreeNodeEventArgs.DeleteControl(2922));

		private static AspectDictionary.FormSite.ProcessEditor query = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ProcessEditor>(TreeNodeEventArgs.DeleteControl(2979));

		private static AspectDictionary.FormSite.CommandService timerPosition = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.CommandService>(TreeNodeEventArgs.DeleteControl(3024));

		private static AspectDictionary.FormSite.BitmapAttribute handlerPosition = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.BitmapAttribute>(TreeNodeEventArgs.DeleteControl(3051));

		private static AspectDictionary.FormSite.CommandOptions cancelMap = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.CommandOptions>(TreeNodeEventArgs.DeleteControl(3080));

		private static AspectDictionary.FormSite.ActivatorStack nextLog = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ActivatorStack>(TreeNodeEventArgs.DeleteControl(3111));

		private static AspectDictionary.FormSite.XmlFileLoader containerCount = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.XmlFileLoader>(TreeNodeEventArgs.DeleteControl(3146));

		private static AspectDictionary.FormSite.PartitionInvoker addressSet = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PartitionInvoker>(TreeNodeEventArgs.DeleteControl(3171));

		private static AspectDictionary.FormSite.ReferenceToken reasonHandle = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ReferenceToken>(TreeNodeEventArgs.DeleteControl(3198));

		private static AspectDictionary.FormSite.StubTable previousManager = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.StubTable>(TreeNodeEventArgs.DeleteControl(3223));

		private static AspectDictionary.FormSite.NodeScope variableID = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.NodeScope>(TreeNodeEventArgs.DeleteControl(3248));

		private static AspectDictionary.FormSite.OptionsTable childReason = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.OptionsTable>(TreeNodeEventArgs.DeleteControl(3275));

		private static AspectDictionary.FormSite.MemoryTable queryDisposed = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.MemoryTable>(TreeNodeEventArgs.DeleteControl(3312));

		/// <summary>
		/// Fourteen-parameter signature used only by JoinWindow.
		/// </summary>
		private static AspectDictionary.FormSite.CommanselneNoer previousMessage = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.CommanselneNoer>(TreeNodeEventArgs.DeleteControl(3339));

		private static AspectDictionary.FormSite.DiskHelper lastTimer = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.DiskHelper>(TreeNodeEventArgs.DeleteControl(3370));

		private static AspectDictionary.FormSite.PluginManager windowCount = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PluginManager>(TreeNodeEventArgs.DeleteControl(3403));

		private static AspectDictionary.FormSite.BitmapHelper childSession = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.BitmapHelper>(TreeNodeEventArgs.DeleteControl(3426));

		private static AspectDictionary.FormSite.DatabaseList rootWrapper = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.DatabaseList>(TreeNodeEventArgs.DeleteControl(3451));

		private static AspectDictionary.FormSite.OptionsInvoker firstSession = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.OptionsInvoker>(TreeNodeEventArgs.DeleteControl(3478));

		private static AspectDictionary.FormSite.OptionsProvider propStoreID = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.OptionsProvider>(TreeNodeEventArgs.DeleteControl(3515));

		private static AspectDictionary.FormSite.AspectService urlAvailable = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.AspectService>(TreeNodeEventArgs.DeleteControl(3546));

		private static AspectDictionary.FormSite.FileTable namesInstance = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.FileTable>(TreeNodeEventArgs.DeleteControl(3585));

		private static AspectDictionary.FormSite.BuilderInfo previousPropStore = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.BuilderInfo>(TreeNodeEventArgs.DeleteControl(3646));

		private static AspectDictionary.FormSite.SolutionFactory colorHeader = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SolutionFactory>(TreeNodeEventArgs.DeleteControl(3685));

		private static AspectDictionary.FormSite.SolutionTree colorID = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.SolutionTree>(TreeNodeEventArgs.DeleteControl(3738));

		private static AspectDictionary.FormSite.PluginQueue nameEnabled = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.PluginQueue>(TreeNodeEventArgs.DeleteControl(3771));

		private static AspectDictionary.FormSite.ToolboxConverter versionList = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.ToolboxConverter>(TreeNodeEventArgs.DeleteControl(3808));

		/// <summary>
		/// Last initializer in source order; once it completes, every export used by the wrappers
		/// has been resolved.
		/// </summary>
		private static AspectDictionary.FormSite.FormHelper wrapperEnabled = AspectDictionary.UnregisterToolbox<AspectDictionary.FormSite.FormHelper>(TreeNodeEventArgs.DeleteControl(3845));

		/// <summary>
		/// Holds only the delegate types that the exports are bound to. Each parameter list defines
		/// exactly what the native function receives, so changing a type, an order or an [In]/[Out]
		/// attribute changes the call itself.
		/// </summary>
		private class FormSite
		{
			/// <summary>
			/// Cdecl must match the export's real calling convention; on 32-bit x86 a mismatch
			/// leaves the stack unbalanced after each call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr TeltanexStack(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneToken(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessLoader(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionDesigner(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int ImageAttribute(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeHelper(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NetworkSerializer(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessType(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// The ref parameters let the native function write all six matrix values back to the
			/// caller.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeLayout(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolEditor(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubEventArgs(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MethodLoader(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssistantConverter(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceService(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogInvoker(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupCollection(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeStream(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// First of the byte[]/IntPtr image signature pairs; width and height are unsigned
			/// while stride is signed.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivityDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainDictionary(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathList(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionDictionary(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorCollection(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ResourceLoader(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupEventArgs(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Adds a palette array and a bits count between stride and alpha.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ContextEditor(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueConverter(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessEditor(IntPtr graphics, IntPtr surface, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CommandService(ActivatorScope.AssistantCollection color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapAttribute(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandOptions(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorStack(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr XmlFileLoader(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PartitionInvoker(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceToken(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubTable(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeScope(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsTable(IntPtr path);

			/// <summary>
			/// Both arrays are marked [In][Out] so that native writes come back to managed code.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MemoryTable(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CommanselneNoer(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DiskHelper(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr PluginManager(ActivatorScope.AssistantCollection color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapHelper(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseList(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// The dash array carries no [In] or [Out] attribute and is sized only by
			/// dashPatternCount.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsInvoker(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsProvider(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr AspectService(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr FileTable(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr BuilderInfo(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SolutionFactory(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionTree(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginQueue(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxConverter(IntPtr surface, [In] [Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FormHelper(IntPtr surface, [In] byte[] dest);
		}
	}
}
