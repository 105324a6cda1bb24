/*
 * Declares only compile-time data and member contracts: two structs of named constants, many enums
 * (four of them marked as bit flags), two delegate types and three interfaces, with no method
 * bodies and no state. Other code reads the constants and enum values, implements the interfaces
 * and supplies methods for the delegates. Many identifiers, such as versionCache and
 * rootContainer, recur across types, but each type assigns its own values. versionCache is -173 in
 * ConfigType, 1651532643 in ContextList, 0 in most enums and 1 in ToolboxEventArgs, so a shared
 * name never implies a shared value.
 */
using System;
namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Holds only const fields and no instance fields, so it acts as a named group of values and a
	/// default instance carries nothing. Const values are compiled into each place that uses them,
	/// so a changed value takes effect only in code that is rebuilt.
	/// </summary>
	internal struct ConfigType
	{
		/// <summary>
		/// The short constants lie between -177 and -39, apart from optionsMap (2), childSession
		/// (1) and windowLength (6). All of them fit easily within short's range of -32768 to
		/// 32767.
		/// </summary>
		internal const short versionCache = -173;

		internal const short rootContainer = -174;

		internal const short containerCache = -156;

		internal const short cancelEnabled = -157;

		internal const short outputList = -39;

		internal const short activeCancel = -110;

		internal const short optionsMap = 2;

		internal const int reasonHeader = 2;

		internal const int pathEnabled = 1;

		internal const int lastName = 38;

		/// <summary>
		/// 65535 is 0xFFFF, the largest unsigned 16-bit value. It exceeds short's maximum of 32767,
		/// which is why this constant and the other two 65535 constants are int rather than short.
		/// </summary>
		internal const int parentValues = 65535;

		internal const int nextOptions = 65535;

		internal const short nextManager = -169;

		internal const short messageCount = -168;

		internal const short lastGenerator = -161;

		internal const short address = -160;

		internal const short nodeID = -159;

		internal const int colorAvailable = 65535;

		internal const short generatorEnabled = -163;

		internal const short namePosition = -164;

		internal const short childSession = 1;

		internal const short optionsDisposed = -162;

		internal const int optionsHandle = 0;

		internal const int fontCache = 1;

		internal const int containerInitialized = 2;

		internal const int dataInstance = 8;

		internal const int timerHeader = 1;

		internal const int propStoreEnabled = 4;

		internal const int cancelLength = 2;

		internal const int urlDisposed = 16;

		internal const short colorID = -175;

		internal const short parentWrapper = -177;

		internal const short firstFont = -109;

		internal const short variableCache = -111;

		internal const short windowLength = 6;

		internal const short containerID = -112;

		internal const int addressCache = 31;

		internal const int containerLength = 3;

		internal const int activeLog = 7;

		internal const int syncObjectInstance = 5;

		internal const int parentSyncObject = 0;

		internal const int lineToken = 1;

		internal const int containerDisposed = 2;

		internal const int fontPosition = 0;

		internal const int valuesHeader = 7;

		internal const short cancelInstance = -171;
	}
	/// <summary>
	/// Int constants mixing large positive values, roughly 1.65 to 2.02 billion, with small ones
	/// such as 0, 1, 7, 16, 17 and 256. All of them fit under int's maximum of 2147483647.
	/// </summary>
	internal struct ContextList
	{
		internal const int versionCache = 1651532643;

		internal const int rootContainer = 1919251299;

		internal const int containerCache = 1667523942;

		internal const int cancelEnabled = 1668246642;

		internal const int outputList = 1668112752;

		internal const int activeCancel = 1785737827;

		/// <summary>
		/// optionsMap, parentValues and nodeID here are all 0, so they compare equal and cannot be
		/// told apart by value alone.
		/// </summary>
		internal const int optionsMap = 0;

		internal const int reasonHeader = 17;

		internal const int pathEnabled = 16;

		internal const int lastName = 1;

		internal const int parentValues = 0;

		internal const int nextOptions = 1919251300;

		internal const int nextManager = 1718909296;

		internal const int messageCount = 1785737760;

		internal const int lastGenerator = 1768449138;

		internal const int address = 7;

		internal const int nodeID = 0;

		internal const int colorAvailable = 1;

		internal const int generatorEnabled = 256;

		internal const int namePosition = 1685074537;

		internal const int childSession = 1785737832;

		internal const int optionsDisposed = 1783636000;

		internal const int optionsHandle = 1885564018;

		internal const int fontCache = 1920099697;

		internal const int containerInitialized = 1919251232;

		internal const int dataInstance = 1970433056;

		internal const int timerHeader = 1970628964;

		internal const int propStoreEnabled = 1969843814;

		internal const int cancelLength = 1969451892;

		internal const int urlDisposed = 2020437024;
	}
	/// <summary>
	/// Members have no explicit values, so they number from 0 in declaration order: versionCache is
	/// 0 and fontCache, the 24th member, is 23. Inserting or reordering a member shifts every later
	/// value, which changes the meaning of any number already stored or compared against these
	/// members.
	/// </summary>
	internal enum ContextQueue
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap,
		reasonHeader,
		pathEnabled,
		lastName,
		parentValues,
		nextOptions,
		nextManager,
		messageCount,
		lastGenerator,
		address,
		nodeID,
		colorAvailable,
		generatorEnabled,
		namePosition,
		childSession,
		optionsDisposed,
		optionsHandle,
		fontCache
	}
	/// <summary>
	/// Delegate for methods that take a Stream, a CommandConverter and a long and return void. Any
	/// result therefore has to come back through the arguments or through state outside the call.
	/// </summary>
	internal delegate void DatabaseService(System.IO.Stream sourceStream, CommandConverter saveContext, long objectNumber);
	/// <summary>
	/// Four implicit values, 0 to 3. DialogContext, MenuTable, PackageFactory, RegistryScope and
	/// TreeNodeDesigner below have five, 0 to 4.
	/// </summary>
	internal enum DeviceInvoker
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled
	}
	internal enum DialogContext
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList
	}
	/// <summary>
	/// Twenty-one implicit values, from 0 (versionCache) to 20 (childSession). ContextQueue,
	/// StubSettings, TemplateProvider and PluginList list their leading names in the same order, so
	/// a name shared by them has the same number in each, up to where any of them stops or sets a
	/// value explicitly.
	/// </summary>
	internal enum DiskStack
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap,
		reasonHeader,
		pathEnabled,
		lastName,
		parentValues,
		nextOptions,
		nextManager,
		messageCount,
		lastGenerator,
		address,
		nodeID,
		colorAvailable,
		generatorEnabled,
		namePosition,
		childSession
	}
	/// <summary>
	/// Three implicit values, 0 to 2, as in PageEditor.
	/// </summary>
	internal enum EditorContext
	{
		versionCache,
		rootContainer,
		containerCache
	}
	/// <summary>
	/// Bit-flag enum where versionCache (0) means no bits set. rootContainer gets the implicit
	/// value 1 because it follows 0, and containerCache through activeCancel are the single bits 2,
	/// 4, 8 and 16. Because of the Flags attribute, ToString of a combination with no member of its
	/// own lists the names of its set bits, separated by commas.
	/// </summary>
	[System.Flags]
	internal enum EditorProvider
	{
		versionCache = 0,
		rootContainer,
		containerCache = 2,
		cancelEnabled = 4,
		outputList = 8,
		activeCancel = 0x10,
		/// <summary>
		/// 0x1F is 1|2|4|8|16, the OR of every single bit above. Masking with it, as in value &amp;
		/// optionsMap, keeps those five low bits and drops any higher ones.
		/// </summary>
		optionsMap = 0x1F
	}
	/// <summary>
	/// Delegate for methods that take exactly one Builder and return an int.
	/// </summary>
	internal delegate int FormAttribute(Builder context);
	/// <summary>
	/// Contract made up of six get-only int properties and methods that mostly take and return
	/// ints. With no setters declared, code holding only this interface can read the properties but
	/// cannot assign them.
	/// </summary>
	internal interface ImageEventArgs
	{
		int ToggleAssistant
		{
			get;
		}

		int PublishNetwork
		{
			get;
		}

		int PrintConnection
		{
			get;
		}

		int ResolveStream
		{
			get;
		}

		int UpdateServer
		{
			get;
		}

		int FormatDevice
		{
			get;
		}

		int ProcessDockingPane(int versionCache);

		int RebuildControl(int versionCache);

		int AddDeployment(int versionCache);

		int TestNode(int versionCache);

		int SelectImage(int versionCache);

		int IncreaseProject(int versionCache);

		/// <summary>
		/// RebuildPlugin and RemoveOptions share the same three-int signature, so the compiler
		/// cannot catch swapped arguments at a call site.
		/// </summary>
		int RebuildPlugin(int versionCache, int rootContainer, int containerCache);

		int RemoveOptions(int versionCache, int rootContainer, int containerCache);

		int CloneResource(int versionCache, int rootContainer);

		int LoadTemplate(int versionCache, int rootContainer);

		void IncreaseToolbar(int versionCache, int rootContainer);

		void EnableMenuItem();

		TextFileService SortLine(TextFileService versionCache);

		int DisposeXmlFile(int versionCache, int rootContainer);

		int UnregisterDirectory(int versionCache, int rootContainer);

		int UncheckProject(int versionCache);

		int UpdateBookmark(int versionCache);

		/// <summary>
		/// UnregisterFunction is overloaded. This form takes and returns a TextFileService, and the
		/// next takes nothing and returns int. C# tells them apart only by their parameter lists,
		/// since overloads may not differ by return type alone.
		/// </summary>
		TextFileService UnregisterFunction(TextFileService versionCache);

		int UnregisterFunction();

		SymbolInfo FormatFile(int versionCache, int rootContainer);
	}
	internal enum MenuLayout
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled
	}
	internal enum MenuTable
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList
	}
	internal enum OutlineLoader
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled
	}
	internal enum PackageFactory
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList
	}
	/// <summary>
	/// Contract with two get-only int properties. Most members are parameterless methods returning
	/// byte, short, int, long or double, or void methods taking an int, long, double, byte, or a
	/// byte array with two ints. The interface fixes only these signatures, so call order and any
	/// state kept between calls are up to each implementer.
	/// </summary>
	internal interface PackageManager
	{
		int SearchAction
		{
			get;
		}

		int IncreaseDeployment
		{
			get;
		}

		byte TestContext();

		byte ResolveOutline();

		short FreeSelection();

		int SortProject();

		int NavigateToolbar();

		long ConnectToolbar();

		long ReduceAction();

		double ReplacePath();

		double ListEditor();

		int DeleteLine(int versionCache);

		void ReplaceTreeNode(int versionCache);

		void FormatForm(int versionCache);

		void AttachTemplate(int versionCache);

		void DeleteBuilder(long versionCache);

		void UpdateDisk(double versionCache);

		void EnableImage(double versionCache);

		void DeleteMemory();

		void UpdateMethod();

		int TestActivity();

		void OrderTeltanex(int versionCache);

		byte IncreaseIcon();

		/// <summary>
		/// Nothing in this signature ties the two ints to the array's length, so what they mean and
		/// which values are valid come from the implementation.
		/// </summary>
		void ConnectRegistry(byte[] versionCache, int rootContainer, int containerCache);

		void InsertBookmark(byte versionCache);
	}
	internal enum PageEditor
	{
		versionCache,
		rootContainer,
		containerCache
	}
	internal enum PageEventArgs
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled
	}
	internal enum PageType
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		/// <summary>
		/// outputList gets the implicit value 4 and activeCancel is also set to 4, so the two names
		/// are one value. Comparisons cannot distinguish them, and ToString of 4 yields only one of
		/// the two names.
		/// </summary>
		activeCancel = 4
	}
	/// <summary>
	/// Bit-flag enum mixing single bits (1, 2, 4, 8, 0x10, 0x20, 0x40) with combinations of them.
	/// The combinations are not declared in numeric order, so go by each value, not by its
	/// position.
	/// </summary>
	[System.Flags]
	internal enum PaneType
	{
		versionCache = 0,
		rootContainer = 1,
		containerCache = 2,
		cancelEnabled = 4,
		outputList = 8,
		/// <summary>
		/// 0xC is 4|8, cancelEnabled combined with outputList.
		/// </summary>
		activeCancel = 0xC,
		/// <summary>
		/// 0xD is 0xC|1, which adds rootContainer to activeCancel.
		/// </summary>
		optionsMap = 0xD,
		/// <summary>
		/// 3 is 1|2, rootContainer combined with containerCache, even though it is declared after
		/// larger values.
		/// </summary>
		reasonHeader = 3,
		pathEnabled = 0x10,
		lastName = 0x20,
		parentValues = 0x40
	}
	/// <summary>
	/// Sixteen implicit values, 0 to 15, so every member fits in four bits.
	/// </summary>
	internal enum PluginList
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap,
		reasonHeader,
		pathEnabled,
		lastName,
		parentValues,
		nextOptions,
		nextManager,
		messageCount,
		lastGenerator,
		address
	}
	/// <summary>
	/// ProcessTree, ProjectSerializer and StubAttribute each hold only 0 and 1.
	/// </summary>
	internal enum ProcessTree
	{
		versionCache,
		rootContainer
	}
	internal enum ProjectSerializer
	{
		versionCache,
		rootContainer
	}
	/// <summary>
	/// Every member has an explicit int value, so unlike the implicit enums in this namespace,
	/// inserting or reordering members leaves existing values unchanged. Declaration order is not
	/// numeric order throughout: sessionDisposed, for one, is smaller than the member declared
	/// before it.
	/// </summary>
	internal enum RegistryConverter
	{
		versionCache = 1633774708,
		rootContainer = 1633842790,
		containerCache = 1633842797,
		cancelEnabled = 1633842803,
		outputList = 1634103907,
		activeCancel = 1634429038,
		optionsMap = 1651275622,
		reasonHeader = 1651275629,
		pathEnabled = 1651275635,
		lastName = 1667329140,
		parentValues = 1667330917,
		nextOptions = 1667460464,
		nextManager = 1667654002,
		messageCount = 1667916660,
		lastGenerator = 1668049255,
		address = 1668309876,
		nodeID = 1668313968,
		colorAvailable = 1668511592,
		generatorEnabled = 1668641395,
		namePosition = 1668689969,
		childSession = 1668689970,
		optionsDisposed = 1668689971,
		optionsHandle = 1668689972,
		fontCache = 1668689973,
		containerInitialized = 1668689974,
		dataInstance = 1668689975,
		timerHeader = 1668689976,
		propStoreEnabled = 1668689977,
		cancelLength = 1668690224,
		urlDisposed = 1668690225,
		colorID = 1668690226,
		parentWrapper = 1668690227,
		firstFont = 1668690228,
		variableCache = 1668690229,
		windowLength = 1668690230,
		containerID = 1668690231,
		addressCache = 1668690232,
		containerLength = 1668690233,
		activeLog = 1668690480,
		syncObjectInstance = 1668690481,
		parentSyncObject = 1668690482,
		lineToken = 1668690483,
		containerDisposed = 1668690484,
		fontPosition = 1668690485,
		valuesHeader = 1668690486,
		cancelInstance = 1668690487,
		currentAddress = 1668690488,
		versionAvailable = 1668690489,
		pathLength = 1668690736,
		activeContainer = 1668690737,
		dataHandle = 1668690738,
		nextNode = 1668690739,
		firstVariable = 1668690740,
		namesHandle = 1668690741,
		logAvailable = 1668690742,
		activeLock = 1668690743,
		idList = 1668690744,
		lastMessage = 1668690745,
		parentCancel = 1668690992,
		managerInstance = 1668690993,
		propStoreAvailable = 1668690994,
		windowInitialized = 1668690995,
		uriID = 1668690996,
		dataCache = 1668690997,
		activeOptions = 1668690998,
		currentValues = 1668690999,
		rootLock = 1668691000,
		timerInstance = 1668691001,
		fontToken = 1668691248,
		keywordsToken = 1668691249,
		generator = 1668691250,
		pathHandle = 1668691251,
		categoryInitialized = 1668691252,
		pathDisposed = 1668691253,
		versionEnabled = 1668691254,
		uriAvailable = 1668691255,
		rootHandler = 1668691256,
		activeOutput = 1668691257,
		containerHeader = 1668691504,
		cancelAvailable = 1668691505,
		lineInstance = 1668691506,
		versionCount = 1668691507,
		valuesMap = 1668691508,
		colorCollection = 1668691509,
		generatorToken = 1668691510,
		parentLock = 1668691511,
		nameHandle = 1668691512,
		firstCancel = 1668691513,
		nextWindow = 1668691760,
		messageCache = 1668691761,
		namesCache = 1668691762,
		addressID = 1668691763,
		reasonCollection = 1668691764,
		currentName = 1668691765,
		lastWindow = 1668691766,
		urlCollection = 1668691767,
		fontSet = 1668691768,
		parentVersion = 1668691769,
		windowCache = 1668692016,
		nextColor = 1668692017,
		syncObjectSet = 1668692018,
		keywordsMap = 1668692019,
		windowHandle = 1668692020,
		childOptions = 1668692021,
		filterToken = 1668692022,
		optionsAvailable = 1668692023,
		handlerLength = 1668692024,
		colorEnabled = 1668692025,
		captionID = 1668692272,
		rootCategory = 1668692273,
		urlHandle = 1668692274,
		categoryCount = 1668692275,
		rootCancel = 1668692276,
		managerCache = 1668692277,
		lockList = 1668692278,
		dataLength = 1668692279,
		nodeAvailable = 1668692280,
		addressHeader = 1668692281,
		sessionDisposed = 1664249955,
		userDataPosition = 1664250723,
		containerToken = 1684632436,
		lastNames = 1684826471,
		rootWrapper = 1684959085,
		keywordsCount = 1685351539,
		previousSyncObject = 1702391924,
		currentSyncObject = 1717660788,
		parentPropStore = 1718185522,
		lastCancel = 1718185523,
		handler = 1718185569,
		variableSet = 1718378851,
		valuesPosition = 1718772067,
		valuesCache = 1719101796,
		managerLength = 1751215206,
		activeTimer = 1751215214,
		wrapperCount = 1751215220,
		generatorMap = 1751741300,
		previousVariable = 1751871073,
		nameToken = 1751935335,
		childLine = 1752065900,
		activeCategory = 1752132207,
		activeLine = 1752656228,
		reasonSet = 1768843636,
		urlInstance = 1769172844,
		linePosition = 1769234796,
		uriMap = 1784769652,
		lineSet = 1785739064,
		parentManager = 1785739315,
		nextVersion = 1785739568,
		valuesInstance = 1785737268,
		messageInstance = 1801810542,
		optionsToken = 1818649188,
		parentPath = 1818847073,
		categoryHandle = 1818914159,
		userDataCount = 1819178349,
		versionLength = 1819239276,
		parentKeywords = 1819570785,
		managerDisposed = 1819570797,
		lineCache = 1835102827,
		previousNames = 1835361330,
		variableEnabled = 1835361385,
		parentSession = 1835496043,
		lockInitialized = 1835756907,
		caption = 1836279156,
		timerEnabled = 1851878516,
		pathPosition = 1852597099,
		query = 1853188980,
		lastLine = 1853189490,
		valuesInitialized = 1869509997,
		nameInstance = 1869636196,
		filterPosition = 1869767790,
		captionPosition = 1869770349,
		rootSession = 1885432948,
		generatorHandle = 1885561200,
		previousFont = 1886088801,
		namesToken = 1886287213,
		activePropStore = 1886545254,
		uriToken = 1886545267,
		timerMap = 1886614630,
		managerMap = 1886614643,
		rootData = 1886873956,
		addressDisposed = 1903651172,
		sessionList = 1918987876,
		managerEnabled = 1919118452,
		currentFilter = 1919644262,
		addressSet = 1919707495,
		dataMap = 1919969382,
		lockDisposed = 1920229988,
		cancelInitialized = 1920232545,
		currentNames = 1920232557,
		optionsID = 1920295545,
		pathCollection = 1920365166,
		outputInstance = 1935764596,
		urlCache = 1936289382,
		timerCache = 1936292453,
		generatorSet = 1936548720,
		previousReason = 1936552044,
		namesAvailable = 1936928817,
		addressCollection = 1936928818,
		currentCategory = 1936928819,
		previousCategory = 1936928820,
		currentQuery = 1936928821,
		keywordsID = 1936928822,
		urlLength = 1936928823,
		urlInitialized = 1936928824,
		syncObject = 1936928825,
		idDisposed = 1936929072,
		containerEnabled = 1936929073,
		captionAvailable = 1936929074,
		messageEnabled = 1936929075,
		valuesSet = 1936929076,
		filterList = 1936929077,
		variableMap = 1936929078,
		variableHeader = 1936929079,
		managerID = 1936929080,
		valuesID = 1936929081,
		firstCategory = 1936929328,
		versionSet = 1936946297,
		nodePosition = 1937007464,
		sessionAvailable = 1937072755,
		sessionHeader = 1937076339,
		nameAvailable = 1937208168,
		generatorInstance = 1953068140,
		reasonID = 1953131887,
		childFilter = 1953390957,
		propStoreDisposed = 1953396077,
		handlerCount = 1953653092,
		addressInitialized = 1953982820,
		colorList = 1970170211,
		generatorLength = 1986096244,
		syncObjectHandle = 1986098293,
		reasonList = 1986359924,
		lineHeader = 1986552172,
		handlerToken = 1986686319,
		childData = 1986752097,
		queryDisposed = 1986753134,
		syncObjectCollection = 1987076460,
		variableInitialized = 1987212338,
		captionMap = 1987212402,
		handlerHandle = 2053468783
	}
	internal enum RegistryScope
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList
	}
	internal enum StubAttribute
	{
		versionCache,
		rootContainer
	}
	/// <summary>
	/// Twenty-five implicit values, from 0 (versionCache) to 24 (containerInitialized).
	/// </summary>
	internal enum StubSettings
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap,
		reasonHeader,
		pathEnabled,
		lastName,
		parentValues,
		nextOptions,
		nextManager,
		messageCount,
		lastGenerator,
		address,
		nodeID,
		colorAvailable,
		generatorEnabled,
		namePosition,
		childSession,
		optionsDisposed,
		optionsHandle,
		fontCache,
		containerInitialized
	}
	/// <summary>
	/// Implicit values run from 0 to 30 (colorID) in declaration order, until the explicit value on
	/// the last member.
	/// </summary>
	internal enum TemplateProvider
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap,
		reasonHeader,
		pathEnabled,
		lastName,
		parentValues,
		nextOptions,
		nextManager,
		messageCount,
		lastGenerator,
		address,
		nodeID,
		colorAvailable,
		generatorEnabled,
		namePosition,
		childSession,
		optionsDisposed,
		optionsHandle,
		fontCache,
		containerInitialized,
		dataInstance,
		timerHeader,
		propStoreEnabled,
		cancelLength,
		urlDisposed,
		colorID,
		/// <summary>
		/// parentWrapper is set to 21, the value optionsDisposed receives implicitly, so the two
		/// names are equal. A switch over this enum cannot have separate cases for both, because C#
		/// rejects duplicate case labels.
		/// </summary>
		parentWrapper = 21
	}
	/// <summary>
	/// Bit-flag enum with a zero member followed by six single bits, 1 through 0x20.
	/// </summary>
	[System.Flags]
	internal enum ToolbarQueue
	{
		versionCache = 0,
		rootContainer = 1,
		containerCache = 2,
		cancelEnabled = 4,
		outputList = 8,
		activeCancel = 0x10,
		optionsMap = 0x20,
		/// <summary>
		/// 0x3F is 1+2+4+8+16+32 = 63, the OR of all six bits above.
		/// </summary>
		reasonHeader = 0x3F
	}
	/// <summary>
	/// Bit-flag enum with no zero member, so default(ToolboxEventArgs) is 0 and has no name of its
	/// own. The five low members are the bits 1 to 0x10. activeCancel, 0xFF00, sets bits 8 through
	/// 15, which overlap none of the low bits, so it can be masked in or out without touching them.
	/// </summary>
	[System.Flags]
	internal enum ToolboxEventArgs
	{
		versionCache = 1,
		rootContainer = 2,
		containerCache = 4,
		cancelEnabled = 8,
		outputList = 0x10,
		activeCancel = 0xFF00
	}
	/// <summary>
	/// Contract of twelve get-only int properties and methods mostly over ints. Some of the methods
	/// pass TextFileService or IconInvoker values in and out.
	/// </summary>
	internal interface ToolboxSerializer
	{
		int ClearBookmark
		{
			get;
		}

		int SplitProject
		{
			get;
		}

		int DisableStream
		{
			get;
		}

		int PrintDevice
		{
			get;
		}

		int InsertOutline
		{
			get;
		}

		int EnableFile
		{
			get;
		}

		int RemoveCommand
		{
			get;
		}

		int PublishAction
		{
			get;
		}

		int EditTemplate
		{
			get;
		}

		int DeployEditor
		{
			get;
		}

		int CleanEmulator
		{
			get;
		}

		int CleanProject
		{
			get;
		}

		int CloseTemplate(int versionCache);

		int ClearOptions(int versionCache);

		int SaveDisk(int versionCache, int rootContainer);

		int ClosePage(int versionCache, int rootContainer);

		int PublishPane(int versionCache);

		int SaveWindow(int versionCache);

		int ToggleLine(int versionCache);

		void CopyEditor(int versionCache, int rootContainer);

		void EnableServer();

		TextFileService BuildDrive(TextFileService versionCache);

		int DisposeFunction(int versionCache);

		int ReducePlugin(int versionCache);

		/// <summary>
		/// Like UnregisterFunction in ImageEventArgs, ListCommand is overloaded by parameter list.
		/// One form takes and returns a TextFileService, and the other takes nothing and returns
		/// int.
		/// </summary>
		TextFileService ListCommand(TextFileService versionCache);

		int ListCommand();

		int UncheckCondition(int versionCache);

		/// <summary>
		/// OrderAddin and AddDomain share one signature, an IconInvoker plus an int that returns an
		/// IconInvoker, so overload resolution alone cannot separate them; callers must choose by
		/// name.
		/// </summary>
		IconInvoker OrderAddin(IconInvoker versionCache, int rootContainer);

		IconInvoker AddDomain(IconInvoker versionCache, int rootContainer);
	}
	internal enum TreeNodeDesigner
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList
	}
	/// <summary>
	/// Seven implicit values, 0 to 6.
	/// </summary>
	internal enum VectorInvoker
	{
		versionCache,
		rootContainer,
		containerCache,
		cancelEnabled,
		outputList,
		activeCancel,
		optionsMap
	}
}
