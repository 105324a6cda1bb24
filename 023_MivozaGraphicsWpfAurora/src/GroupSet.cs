/*
 * Binds a fixed set of native functions to typed delegates and exposes each one as an internal
 * static method. The static constructor first sets up a lazily computed handle through
 * ToolbarHelper.RemoveMethod<GroupSet>. It then resolves every delegate field through
 * ConnectStore, which passes that handle and a name from StreamSettings.RemoveMethod to
 * ToolbarHelper.FreeBuilder. After that, every wrapper method passes its arguments in the same
 * order to one delegate field and returns that call's result unchanged, if it has one. The nested
 * TextFileAttribute class declares the delegate signatures, and each one uses the cdecl calling
 * convention.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Static-only holder: it has no instance members, and all of its state is set inside the
	/// static constructor before any wrapper can run.
	/// </summary>
	internal class GroupSet
	{
        private const string activeColor = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Handle that every delegate lookup resolves against. It is readonly and assigned once,
		/// and its factory runs only when Value is first read, which is the first ConnectStore call
		/// in the static constructor.
		/// </summary>
		private static readonly Lazy<IntPtr> firstCancel;

		/// <summary>
		/// Delegate fields like this one are assigned once in the static constructor and are never
		/// written again by any shown code. Unlike firstCancel they are not readonly.
		/// </summary>
		private static TextFileAttribute.ConditionSite logLength;
		private static TextFileAttribute.ReferenceStack timerCount;
		private static TextFileAttribute.ProjectHelper wrapperInstance;
		private static TextFileAttribute.CommandInfo windowHeader;
		private static TextFileAttribute.ViewTable activeName;
		private static TextFileAttribute.DeploymentScope pathToken;
		private static TextFileAttribute.DeviceType firstCaption;
		private static TextFileAttribute.VectorEditor managerToken;
		private static TextFileAttribute.ImageScope rootFont;
		private static TextFileAttribute.ImageLoader messageToken;
		private static TextFileAttribute.IconSerializer activeCancel;
		private static TextFileAttribute.OutlineOptions outputID;
		private static TextFileAttribute.ActivatorLoader firstId;
		private static TextFileAttribute.ReferenceLoader queryDisposed;
		private static TextFileAttribute.ComponentLoader nextSession;
		private static TextFileAttribute.ViewConverter nextNames;
		private static TextFileAttribute.WindowTable categoryMap;
		private static TextFileAttribute.ViewSet nodeList;
		private static TextFileAttribute.SymbolService firstHandler;
		private static TextFileAttribute.OptionsFactory syncObjectSet;
		private static TextFileAttribute.DeviceTree activeOutput;
		private static TextFileAttribute.DockingPaneTable queryList;
		private static TextFileAttribute.CommandTree wrapperInitialized;
		private static TextFileAttribute.LineResolver userDataCache;
		private static TextFileAttribute.StreamManager keywordsCollection;
		private static TextFileAttribute.ComponentScope childVersion;
		private static TextFileAttribute.IconScope messageEnabled;
		private static TextFileAttribute.EmulatorAttribute lastValues;
		private static TextFileAttribute.WindowInfo sessionLength;
		private static TextFileAttribute.SolutionConverter childFilter;
		private static TextFileAttribute.StreamScope previousLine;
		private static TextFileAttribute.VectorStack generatorSet;
		private static TextFileAttribute.PathFactory lastLog;
		private static TextFileAttribute.ToolboxToken sessionCollection;
		private static TextFileAttribute.EditorDesigner previousNode;
		private static TextFileAttribute.MemoryContext uriToken;
		private static TextFileAttribute.DeploymentService syncObjectHandle;
		private static TextFileAttribute.TreeNodeStream generatorHandle;
		private static TextFileAttribute.DeviceEditor syncObjectID;
		private static TextFileAttribute.QueueResolver childLock;
		private static TextFileAttribute.MemoryAttribute childQuery;
		private static TextFileAttribute.DirectoryType lastCategory;
		private static TextFileAttribute.ToolbarSite namePosition;
		private static TextFileAttribute.ProjectProvider previousWindow;
		private static TextFileAttribute.PathHelper addressHandle;
		private static TextFileAttribute.GroupProvider lockPosition;
		private static TextFileAttribute.SolutionSerializer sessionHandle;
		private static TextFileAttribute.AddinToken valuesLength;
		private static TextFileAttribute.LineEditor childPath;
		private static TextFileAttribute.DriveManager filterMap;
		private static TextFileAttribute.ToolbarTable outputCollection;
		private static TextFileAttribute.ConfigDesigner rootWindow;
		private static TextFileAttribute.Template previousLock;
		private static TextFileAttribute.DriveLayout lastNames;
		private static TextFileAttribute.BuilderManager handlerHeader;
		private static TextFileAttribute.ControlLayout lastTimer;
		private static TextFileAttribute.StubCollection captionID;
		private static TextFileAttribute.PaneLayout previousTimer;
		private static TextFileAttribute.CommandHelper syncObjectHeader;
		private static TextFileAttribute.StoreInfo categoryInitialized;
		private static TextFileAttribute.ClientOptions firstUserData;
		private static TextFileAttribute.DiskScope wrapperSet;
		private static TextFileAttribute.AssemblyOptions syncObjectPosition;

		/// <summary>
		/// Runs once, before the first use of any GroupSet member. If any step here throws, the
		/// runtime wraps the exception in a TypeInitializationException, and every later access to
		/// GroupSet throws again, so one failed lookup makes every wrapper unusable for the rest of
		/// the process.
		/// </summary>
		static GroupSet()
		{
			// This assignment must stay first. ConnectStore reads firstCancel.Value, and if a
			// ConnectStore call ran before this line, firstCancel would still be null and throw
			// NullReferenceException. The factory itself is deferred only until the next line
			// forces it.
			firstCancel = new Lazy<IntPtr>(() => ToolbarHelper.RemoveMethod<GroupSet>(StreamSettings.RemoveMethod(3882)));
			// This is the first ConnectStore call, so it triggers the lazy handle lookup. Each
			// later call reuses the cached handle.
			logLength = ConnectStore<TextFileAttribute.ConditionSite>(StreamSettings.RemoveMethod(1589));
			timerCount = ConnectStore<TextFileAttribute.ReferenceStack>(StreamSettings.RemoveMethod(1622));
			wrapperInstance = ConnectStore<TextFileAttribute.ProjectHelper>(StreamSettings.RemoveMethod(1679));
			windowHeader = ConnectStore<TextFileAttribute.CommandInfo>(StreamSettings.RemoveMethod(1738));
			activeName = ConnectStore<TextFileAttribute.ViewTable>(StreamSettings.RemoveMethod(1773));
			pathToken = ConnectStore<TextFileAttribute.DeploymentScope>(StreamSettings.RemoveMethod(1804));
			firstCaption = ConnectStore<TextFileAttribute.DeviceType>(StreamSettings.RemoveMethod(1859));
			managerToken = ConnectStore<TextFileAttribute.VectorEditor>(StreamSettings.RemoveMethod(1920));
			rootFont = ConnectStore<TextFileAttribute.ImageScope>(StreamSettings.RemoveMethod(1965));
			messageToken = ConnectStore<TextFileAttribute.ImageLoader>(StreamSettings.RemoveMethod(2004));
			activeCancel = ConnectStore<TextFileAttribute.IconSerializer>(StreamSettings.RemoveMethod(2061));
			outputID = ConnectStore<TextFileAttribute.OutlineOptions>(StreamSettings.RemoveMethod(2100));
			firstId = ConnectStore<TextFileAttribute.ActivatorLoader>(StreamSettings.RemoveMethod(2141));
			queryDisposed = ConnectStore<TextFileAttribute.ReferenceLoader>(StreamSettings.RemoveMethod(2178));
			nextSession = ConnectStore<TextFileAttribute.ComponentLoader>(StreamSettings.RemoveMethod(2237));
			nextNames = ConnectStore<TextFileAttribute.ViewConverter>(StreamSettings.RemoveMethod(2280));
			categoryMap = ConnectStore<TextFileAttribute.WindowTable>(StreamSettings.RemoveMethod(2333));
			nodeList = ConnectStore<TextFileAttribute.ViewSet>(StreamSettings.RemoveMethod(2376));
			firstHandler = ConnectStore<TextFileAttribute.SymbolService>(StreamSettings.RemoveMethod(2423));
			syncObjectSet = ConnectStore<TextFileAttribute.OptionsFactory>(StreamSettings.RemoveMethod(2466));
			// Receives the same StreamSettings.RemoveMethod argument (2466) as syncObjectSet on
			// the line above, but through a different delegate type. OptionsFactory takes the
			// image data as a managed byte[], while DeviceTree takes it as a raw IntPtr, so
			// callers can pass either form.
			activeOutput = ConnectStore<TextFileAttribute.DeviceTree>(StreamSettings.RemoveMethod(2466));
			queryList = ConnectStore<TextFileAttribute.DockingPaneTable>(StreamSettings.RemoveMethod(2511));
			// Same pairing as above: argument 2511 is shared by queryList, which takes a byte[],
			// and wrapperInitialized, which takes an IntPtr. The arguments 2556, 2603, 2666 and
			// 2725 below are paired the same way.
			wrapperInitialized = ConnectStore<TextFileAttribute.CommandTree>(StreamSettings.RemoveMethod(2511));
			userDataCache = ConnectStore<TextFileAttribute.LineResolver>(StreamSettings.RemoveMethod(2556));
			keywordsCollection = ConnectStore<TextFileAttribute.StreamManager>(StreamSettings.RemoveMethod(2556));
			childVersion = ConnectStore<TextFileAttribute.ComponentScope>(StreamSettings.RemoveMethod(2603));
			messageEnabled = ConnectStore<TextFileAttribute.IconScope>(StreamSettings.RemoveMethod(2603));
			lastValues = ConnectStore<TextFileAttribute.EmulatorAttribute>(StreamSettings.RemoveMethod(2666));
			sessionLength = ConnectStore<TextFileAttribute.WindowInfo>(StreamSettings.RemoveMethod(2666));
			childFilter = ConnectStore<TextFileAttribute.SolutionConverter>(StreamSettings.RemoveMethod(2725));
			previousLine = ConnectStore<TextFileAttribute.StreamScope>(StreamSettings.RemoveMethod(2725));
			generatorSet = ConnectStore<TextFileAttribute.VectorStack>(StreamSettings.RemoveMethod(2772));
			// Shares argument 2772 with generatorSet. Both delegates add a byte[] palette and a
			// uint bits value, and they differ only in whether the image data is a byte[] or an
			// IntPtr.
			lastLog = ConnectStore<TextFileAttribute.PathFactory>(StreamSettings.RemoveMethod(2772));
			sessionCollection = ConnectStore<TextFileAttribute.ToolboxToken>(StreamSettings.RemoveMethod(2849));
			// Shares argument 2849 with sessionCollection. This pair also carries a palette, but
			// it has no bits parameter.
			previousNode = ConnectStore<TextFileAttribute.EditorDesigner>(StreamSettings.RemoveMethod(2849));
			// From this line on, each field gets its own RemoveMethod argument again, and the
			// arguments increase up to 3845.
			uriToken = ConnectStore<TextFileAttribute.MemoryContext>(StreamSettings.RemoveMethod(2922));
			syncObjectHandle = ConnectStore<TextFileAttribute.DeploymentService>(StreamSettings.RemoveMethod(2979));
			generatorHandle = ConnectStore<TextFileAttribute.TreeNodeStream>(StreamSettings.RemoveMethod(3024));
			syncObjectID = ConnectStore<TextFileAttribute.DeviceEditor>(StreamSettings.RemoveMethod(3051));
			childLock = ConnectStore<TextFileAttribute.QueueResolver>(StreamSettings.RemoveMethod(3080));
			childQuery = ConnectStore<TextFileAttribute.MemoryAttribute>(StreamSettings.RemoveMethod(3111));
			lastCategory = ConnectStore<TextFileAttribute.DirectoryType>(StreamSettings.RemoveMethod(3146));
			namePosition = ConnectStore<TextFileAttribute.ToolbarSite>(StreamSettings.RemoveMethod(3171));
			previousWindow = ConnectStore<TextFileAttribute.ProjectProvider>(StreamSettings.RemoveMethod(3198));
			addressHandle = ConnectStore<TextFileAttribute.PathHelper>(StreamSettings.RemoveMethod(3223));
			lockPosition = ConnectStore<TextFileAttribute.GroupProvider>(StreamSettings.RemoveMethod(3248));
			sessionHandle = ConnectStore<TextFileAttribute.SolutionSerializer>(StreamSettings.RemoveMethod(3275));
			valuesLength = ConnectStore<TextFileAttribute.AddinToken>(StreamSettings.RemoveMethod(3312));
			childPath = ConnectStore<TextFileAttribute.LineEditor>(StreamSettings.RemoveMethod(3339));
			filterMap = ConnectStore<TextFileAttribute.DriveManager>(StreamSettings.RemoveMethod(3370));
			outputCollection = ConnectStore<TextFileAttribute.ToolbarTable>(StreamSettings.RemoveMethod(3403));
			rootWindow = ConnectStore<TextFileAttribute.ConfigDesigner>(StreamSettings.RemoveMethod(3426));
			previousLock = ConnectStore<TextFileAttribute.Template>(StreamSettings.RemoveMethod(3451));
			lastNames = ConnectStore<TextFileAttribute.DriveLayout>(StreamSettings.RemoveMethod(3478));
			handlerHeader = ConnectStore<TextFileAttribute.BuilderManager>(StreamSettings.RemoveMethod(3515));
			lastTimer = ConnectStore<TextFileAttribute.ControlLayout>(StreamSettings.RemoveMethod(3546));
			captionID = ConnectStore<TextFileAttribute.StubCollection>(StreamSettings.RemoveMethod(3585));
			previousTimer = ConnectStore<TextFileAttribute.PaneLayout>(StreamSettings.RemoveMethod(3646));
			syncObjectHeader = ConnectStore<TextFileAttribute.CommandHelper>(StreamSettings.RemoveMethod(3685));
			categoryInitialized = ConnectStore<TextFileAttribute.StoreInfo>(StreamSettings.RemoveMethod(3738));
			firstUserData = ConnectStore<TextFileAttribute.ClientOptions>(StreamSettings.RemoveMethod(3771));
			wrapperSet = ConnectStore<TextFileAttribute.DiskScope>(StreamSettings.RemoveMethod(3808));
			syncObjectPosition = ConnectStore<TextFileAttribute.AssemblyOptions>(StreamSettings.RemoveMethod(3845));
		}

		/// <summary>
		/// Resolves one delegate of type TDelegate from the shared handle and a name. The Delegate
		/// constraint keeps non-delegate types from being requested at compile time. Each call
		/// reads firstCancel.Value, and only the first read does the handle lookup.
		/// </summary>
		private static TDelegate ConnectStore<TDelegate>(string name) where TDelegate : Delegate
		{
			return ToolbarHelper.FreeBuilder<TDelegate>(firstCancel.Value, name);
		}

        /// <summary>
        /// Forwards to logLength and returns its IntPtr result as is. The parameter named
        /// activeColor here and in every wrapper below hides the class constant of the same name,
        /// so inside these methods activeColor always means the argument.
        /// </summary>
        internal static IntPtr OrderMenu(IntPtr activeColor)
        {
            return logLength(activeColor);
        }

        /// <summary>
        /// The parameter timerCount hides the static field of the same name, so the field has to be
        /// qualified as GroupSet.timerCount. An unqualified timerCount(...) would try to invoke a
        /// double and would not compile.
        /// </summary>
        internal static void InsertDomain(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName)
        {
            // The arguments are forwarded by position, not by name. The value passed as
            // firstCancel arrives as the delegate's m11, and the value passed as activeName
            // arrives as ty.
            GroupSet.timerCount(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        /// <summary>
        /// Same shadowing as InsertDomain, this time on wrapperInstance, hence the GroupSet.
        /// qualifier. The delegate signature matches ReferenceStack, but it is looked up with a
        /// different argument (1679 instead of 1622).
        /// </summary>
        internal static void ListActivator(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName)
        {
            GroupSet.wrapperInstance(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        internal static void CopyPage(IntPtr activeColor)
        {
            windowHeader(activeColor);
        }

        /// <summary>
        /// The four doubles reach the ViewTable delegate in order as r, g, b, a. Callers must
        /// supply them in that order, even though the wrapper's parameter names do not show it.
        /// </summary>
        internal static void DisableMenuItem(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance)
        {
            activeName(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        /// <summary>
        /// One of the two wrappers in this group that return an int. The result comes straight from
        /// the delegate, which receives the IntPtr and an int id.
        /// </summary>
        internal static int ExtractPackage(IntPtr activeColor, int firstCancel)
        {
            return pathToken(activeColor, firstCancel);
        }

        /// <summary>
        /// Same inputs as ExtractPackage, but the delegate returns nothing, so any outcome is not
        /// visible to the caller.
        /// </summary>
        internal static void ExitToolbar(IntPtr activeColor, int firstCancel)
        {
            firstCaption(activeColor, firstCancel);
        }

        internal static void ChangePage(IntPtr activeColor, int firstCancel)
        {
            managerToken(activeColor, firstCancel);
        }

        internal static void CloneEmulator(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName)
        {
            rootFont(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        /// <summary>
        /// All six doubles are passed by ref, so the delegate can write new values back into the
        /// caller's variables. The caller must pass assignable variables, not expressions.
        /// </summary>
        internal static void IncreaseCommand(IntPtr activeColor, ref double firstCancel, ref double logLength, ref double timerCount, ref double wrapperInstance, ref double windowHeader, ref double activeName)
        {
            messageToken(activeColor, ref firstCancel, ref logLength, ref timerCount, ref wrapperInstance, ref windowHeader, ref activeName);
        }

        /// <summary>
        /// Identical in shape to IncreaseCommand, but it calls activeCancel, which is resolved with
        /// argument 2061 rather than 2004. Choosing the wrong one of the two calls a different
        /// native function with no compile-time warning.
        /// </summary>
        internal static void CheckBitmap(IntPtr activeColor, ref double firstCancel, ref double logLength, ref double timerCount, ref double wrapperInstance, ref double windowHeader, ref double activeName)
        {
            activeCancel(activeColor, ref firstCancel, ref logLength, ref timerCount, ref wrapperInstance, ref windowHeader, ref activeName);
        }

        /// <summary>
        /// Three handles in the order the OutlineOptions delegate names graphics, pen and path.
        /// Swapping two of them still compiles, because all three are IntPtr.
        /// </summary>
        internal static void InsertDrive(IntPtr activeColor, IntPtr firstCancel, IntPtr logLength)
        {
            outputID(activeColor, firstCancel, logLength);
        }

        /// <summary>
        /// The two trailing ints map to the delegate's fillMode and fullCover, in that order.
        /// </summary>
        internal static void JoinBitmap(IntPtr activeColor, IntPtr firstCancel, IntPtr logLength, int timerCount, int wrapperInstance)
        {
            firstId(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        internal static void OpenProject(IntPtr activeColor, IntPtr firstCancel, double logLength)
        {
            queryDisposed(activeColor, firstCancel, logLength);
        }

        /// <summary>
        /// The last two arguments are bytes, not ints or bools, because the ComponentLoader
        /// signature declares fillMode and isTextPath as byte.
        /// </summary>
        internal static void SelectQueue(IntPtr activeColor, IntPtr firstCancel, IntPtr logLength, byte timerCount, byte wrapperInstance)
        {
            nextSession(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        internal static void ToggleBitmap(IntPtr activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance)
        {
            nextNames(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        /// <summary>
        /// The second handle maps to the WindowTable parameter named softMask.
        /// </summary>
        internal static void SearchDatabase(IntPtr activeColor, IntPtr firstCancel)
        {
            categoryMap(activeColor, firstCancel);
        }

        /// <summary>
        /// Four ints by ref. After the call, the caller's variables hold whatever the delegate
        /// wrote to x1, y1, x2, y2.
        /// </summary>
        internal static void DisconnectTextFile(IntPtr activeColor, ref int firstCancel, ref int logLength, ref int timerCount, ref int wrapperInstance)
        {
            nodeList(activeColor, ref firstCancel, ref logLength, ref timerCount, ref wrapperInstance);
        }

        /// <summary>
        /// Forwards a second handle and two ints, which map to SymbolService's surface, x and y.
        /// </summary>
        internal static void ExtractBuilder(IntPtr activeColor, IntPtr firstCancel, int logLength, int timerCount)
        {
            firstHandler(activeColor, firstCancel, logLength, timerCount);
        }

        /// <summary>
        /// Array form of the image call. logLength, timerCount, wrapperInstance and windowHeader
        /// map to width, height, stride and alpha. ProcessQueue below uses the same lookup argument
        /// but takes an IntPtr instead of the array.
        /// </summary>
        internal static void AttachStore(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            syncObjectSet(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// Pointer form of AttachStore. The memory behind firstCancel belongs to the caller, and
        /// nothing here pins or checks it.
        /// </summary>
        internal static void ProcessQueue(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            activeOutput(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// Array and pointer pair again. BatchBuildAction and SelectForm both resolve through
        /// argument 2511 and differ only in how the image data is passed.
        /// </summary>
        internal static void BatchBuildAction(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            queryList(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        internal static void SelectForm(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            wrapperInitialized(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// The array member of the 2556 pair, matched with LoadNode below.
        /// </summary>
        internal static void BuildBitmap(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            userDataCache(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        internal static void LoadNode(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            keywordsCollection(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// The array member of the 2603 pair, matched with InsertTreeNode below.
        /// </summary>
        internal static void PublishTemplate(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            childVersion(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        internal static void InsertTreeNode(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            messageEnabled(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// The array member of the 2666 pair, matched with BatchBuildIcon below.
        /// </summary>
        internal static void HideTreeNode(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            lastValues(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        internal static void BatchBuildIcon(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            sessionLength(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// The array member of the 2725 pair, matched with AttachBuilder below.
        /// </summary>
        internal static void CopyDomain(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            childFilter(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        internal static void AttachBuilder(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, double windowHeader)
        {
            previousLine(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
        }

        /// <summary>
        /// Two byte arrays, mapped to imageData and palette. activeName maps to bits and pathToken
        /// maps to alpha. Nothing here relates the palette length to bits.
        /// </summary>
        internal static void UpdateDeployment(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, [In] byte[] windowHeader, uint activeName, double pathToken)
        {
            generatorSet(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken);
        }

        /// <summary>
        /// Pointer form of UpdateDeployment, resolved through the same argument (2772). Only the
        /// image data changes to IntPtr, and the palette stays a byte[].
        /// </summary>
        internal static void SortPane(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, [In] byte[] windowHeader, uint activeName, double pathToken)
        {
            lastLog(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken);
        }

        /// <summary>
        /// Palette variant without a bits value: windowHeader is the palette and activeName is
        /// alpha.
        /// </summary>
        internal static void ListDirectory(IntPtr activeColor, [In] byte[] firstCancel, uint logLength, uint timerCount, int wrapperInstance, [In] byte[] windowHeader, double activeName)
        {
            sessionCollection(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        /// <summary>
        /// Pointer form of ListDirectory, sharing argument 2849.
        /// </summary>
        internal static void UnregisterPlugin(IntPtr activeColor, IntPtr firstCancel, uint logLength, uint timerCount, int wrapperInstance, [In] byte[] windowHeader, double activeName)
        {
            previousNode(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        /// <summary>
        /// Mixed argument types: four doubles (x1, y1, x2, y2), then two uints (startColor,
        /// endColor), then an int named extend in MemoryContext.
        /// </summary>
        internal static void ShowCondition(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, uint windowHeader, uint activeName, int pathToken)
        {
            uriToken(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken);
        }

        /// <summary>
        /// The second handle and the double map to DeploymentService's surface and alpha.
        /// </summary>
        internal static void ViewDirectory(IntPtr activeColor, IntPtr firstCancel, double logLength)
        {
            syncObjectHandle(activeColor, firstCancel, logLength);
        }

        /// <summary>
        /// Unlike most wrappers, it takes a SymbolEditor.AssistantManager value instead of a handle
        /// and passes it straight to the delegate. The delegate returns an IntPtr.
        /// </summary>
        internal static IntPtr ViewStream(SymbolEditor.AssistantManager activeColor)
        {
            return generatorHandle(activeColor);
        }

        internal static void EnablePage(IntPtr activeColor)
        {
            syncObjectID(activeColor);
        }

        /// <summary>
        /// The four doubles arrive as a, r, g, b. That is a different order from DisableMenuItem,
        /// whose delegate takes r, g, b, a.
        /// </summary>
        internal static void LoadMenu(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance)
        {
            childLock(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        internal static void ReduceNetwork(IntPtr activeColor, IntPtr firstCancel)
        {
            childQuery(activeColor, firstCancel);
        }

        /// <summary>
        /// Needs no handle: the two ints are passed as operatorCount and operandCount, and the
        /// returned IntPtr comes straight from the delegate.
        /// </summary>
        internal static IntPtr TestDialog(int activeColor, int firstCancel)
        {
            return lastCategory(activeColor, firstCancel);
        }

        internal static void CopyIcon(IntPtr activeColor)
        {
            namePosition(activeColor);
        }

        /// <summary>
        /// UncheckBitmap and ToggleAction have identical signatures, but they resolve through
        /// different arguments (3198 and 3223).
        /// </summary>
        internal static void UncheckBitmap(IntPtr activeColor, double firstCancel, double logLength)
        {
            previousWindow(activeColor, firstCancel, logLength);
        }

        internal static void ToggleAction(IntPtr activeColor, double firstCancel, double logLength)
        {
            addressHandle(activeColor, firstCancel, logLength);
        }

        /// <summary>
        /// The six doubles map in order to x1, y1, x2, y2, x3, y3 of GroupProvider.
        /// </summary>
        internal static void OpenOptions(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName)
        {
            lockPosition(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
        }

        internal static void ProcessReference(IntPtr activeColor)
        {
            sessionHandle(activeColor);
        }

        /// <summary>
        /// Both arrays are declared [In][Out], so the marshaler treats them as data passed in and
        /// results passed back. The counts in logLength and wrapperInstance go through exactly as
        /// given, and nothing here checks them against the array lengths.
        /// </summary>
        internal static void GenerateReference(IntPtr activeColor, [In][Out] byte[] firstCancel, int logLength, [In][Out] double[] timerCount, int wrapperInstance)
        {
            valuesLength(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        /// <summary>
        /// Fourteen arguments are forwarded by position. firstCancel and logLength become xStep and
        /// yStep, the next four become the bbox values, the next six become the matrix values, and
        /// the int outputID becomes argbFill. The IntPtr result is returned unchanged.
        /// </summary>
        internal static IntPtr DeployDevice(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName, double pathToken, double firstCaption, double managerToken, double rootFont, double messageToken, double activeCancel, int outputID)
        {
            return childPath(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken, firstCaption, managerToken, rootFont, messageToken, activeCancel, outputID);
        }

        internal static void UpdateGroup(IntPtr activeColor)
        {
            filterMap(activeColor);
        }

        /// <summary>
        /// Like ViewStream, it takes a SymbolEditor.AssistantManager value, plus one double that
        /// reaches the delegate as width.
        /// </summary>
        internal static IntPtr OrderDirectory(SymbolEditor.AssistantManager activeColor, double firstCancel)
        {
            return outputCollection(activeColor, firstCancel);
        }

        internal static void ChangeOptions(IntPtr activeColor)
        {
            rootWindow(activeColor);
        }

        /// <summary>
        /// The four doubles map to a, r, g, b of the Template delegate.
        /// </summary>
        internal static void ReplaceClient(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance)
        {
            previousLock(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        /// <summary>
        /// pathToken is forwarded as the double[] dashPattern without [In] or [Out], and
        /// firstCaption is its count. No check here ties that count to pathToken.Length. rootFont
        /// and messageToken map to lineJoin and miterLimit.
        /// </summary>
        internal static void BuildIcon(IntPtr activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName, double[] pathToken, int firstCaption, int managerToken, int rootFont, double messageToken)
        {
            lastNames(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken, firstCaption, managerToken, rootFont, messageToken);
        }

        internal static void QuoteAssembly(IntPtr activeColor, IntPtr firstCancel)
        {
            handlerHeader(activeColor, firstCancel);
        }

        /// <summary>
        /// LoadDrive and SearchStream both take four ints and return an IntPtr, but they call
        /// different delegates resolved with arguments 3546 and 3646.
        /// </summary>
        internal static IntPtr LoadDrive(int activeColor, int firstCancel, int logLength, int timerCount)
        {
            return lastTimer(activeColor, firstCancel, logLength, timerCount);
        }

        /// <summary>
        /// Same signature as AddSelection below, resolved with argument 3585 instead of 3685.
        /// </summary>
        internal static IntPtr AllocateBookmark(IntPtr activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance)
        {
            return captionID(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        internal static IntPtr SearchStream(int activeColor, int firstCancel, int logLength, int timerCount)
        {
            return previousTimer(activeColor, firstCancel, logLength, timerCount);
        }

        internal static IntPtr AddSelection(IntPtr activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance)
        {
            return syncObjectHeader(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        internal static void SplitReference(IntPtr activeColor)
        {
            categoryInitialized(activeColor);
        }

        /// <summary>
        /// Same inputs as AllocateBookmark, but the delegate returns nothing.
        /// </summary>
        internal static void ProcessComponent(IntPtr activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance)
        {
            firstUserData(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
        }

        /// <summary>
        /// The array is declared [In][Out], so the marshaler treats it as passed in and written
        /// back, unlike CloseView below, whose array is [In] only.
        /// </summary>
        internal static void ViewPage(IntPtr activeColor, [In][Out] byte[] firstCancel)
        {
            wrapperSet(activeColor, firstCancel);
        }

        /// <summary>
        /// Same shape as ViewPage, but the array is marked [In] only. Any changes the delegate
        /// makes are not declared as coming back to the caller.
        /// </summary>
        internal static void CloseView(IntPtr activeColor, [In] byte[] firstCancel)
        {
            syncObjectPosition(activeColor, firstCancel);
        }

        /// <summary>
        /// Private container for the delegate signatures, visible only inside GroupSet. Each type
        /// carries UnmanagedFunctionPointer with CallingConvention.Cdecl, which tells the runtime
        /// how to call the native function the delegate represents.
        /// </summary>
        private class TextFileAttribute
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorLoader(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinToken(IntPtr path, [In][Out] byte[] operators, int  operatorCount, [In][Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyOptions(IntPtr surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderManager(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientOptions(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CommandHelper(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandInfo(IntPtr graphics);

            /// <summary>
            /// The IntPtr counterpart of ComponentScope below. The two are identical except for the
            /// type of imageData.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentLoader(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentScope(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ConditionSite(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConfigDesigner(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ControlLayout(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int DeploymentScope(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentService(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceEditor(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceType(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DirectoryType(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskScope(IntPtr surface, [In][Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// dashPattern has no direction attribute, unlike the [In] and [In][Out] arrays
            /// elsewhere. The delegate also takes its count separately as dashPatternCount.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveLayout(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveManager(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupProvider(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// IconSerializer and ImageLoader share this all-ref signature. ImageScope below takes
            /// the same six values by value instead.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconSerializer(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageLoader(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The widest signature here: a bitmap handle, step values, bounding box and matrix as
            /// doubles, then an int argbFill, returning an IntPtr.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr LineEditor(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineResolver(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryAttribute(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MemoryContext(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OptionsFactory(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void OutlineOptions(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PaneLayout(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathHelper(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectHelper(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectProvider(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueResolver(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceLoader(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceStack(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionConverter(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionSerializer(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreInfo(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr StubCollection(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolService(IntPtr graphics, IntPtr surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Template(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarSite(IntPtr path);

            /// <summary>
            /// Takes the color as a SymbolEditor.AssistantManager value rather than a pointer, as
            /// TreeNodeStream also does.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ToolbarTable(SymbolEditor.AssistantManager color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolboxToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TreeNodeStream(SymbolEditor.AssistantManager color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorEditor(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorStack(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewConverter(IntPtr graphics, int x1, int y1, int x2, int y2);

            /// <summary>
            /// The ref ints let the function write four coordinates back through x1, y1, x2, y2.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewSet(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewTable(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowTable(IntPtr graphics, IntPtr softMask);
        }
    }
}
