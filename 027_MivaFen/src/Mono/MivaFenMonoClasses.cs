/*
 * Declares four internal enums and one interface in the MivaFen.Mono namespace, with no logic, so
 * their meaning comes only from the code that reads these values. The enums reuse the same member
 * names with different numbers: activeUserData is 0 in SymbolLoader, VectorConverter and
 * TemplateDesigner but 2 in TextFileAttribute, and generatorHandle is 1, 1, 3 and a large code
 * respectively. Values should therefore be compared only within one enum. The interface extends
 * FunctionService and adds two read-only counts and three methods over Toolbox and StoreConverter
 * values.
 */
namespace MivaFen.Mono
{
	/// <summary>
	/// Sixteen members numbered 0 through 15 without gaps, so an int names a member exactly when it
	/// lies in that range; casting any other int still compiles but yields an unnamed value.
	/// </summary>
	internal enum SymbolLoader
	{
		activeUserData = 0,
		generatorHandle = 1,
		filterList = 2,
		optionsToken = 3,
		uriMap = 4,
		rootVersion = 5,
		syncObjectCount = 6,
		lineCollection = 7,
		lastVariable = 8,
		syncObjectSet = 9,
		handlerInstance = 10,
		nextQuery = 11,
		handlerSet = 12,
		pathID = 13,
		nextFont = 14,
		rootLog = 15,
	}

	/// <summary>
	/// Apart from activeUserData at 0, members carry large explicit int codes listed out of numeric
	/// order, so a member's position says nothing about its value and each new member needs a code
	/// chosen by hand.
	/// </summary>
	internal enum TemplateDesigner
	{
		activeUserData = 0,
		generatorHandle = 1633971309,
		filterList = 1634234221,
		optionsToken = 1751938423,
		uriMap = 1634885986,
		rootVersion = 1634889070,
		syncObjectCount = 1635152756,
		lineCollection = 1650551913,
		lastVariable = 1650552181,
		syncObjectSet = 1650553715,
		handlerInstance = 1650553963,
		nextQuery = 1650814567,
		handlerSet = 1651402546,
		pathID = 1651010419,
		nextFont = 1651470447,
		rootLog = 1651663208,
		dataInitialized = 1651663209,
		lastFont = 1651861353,
		versionInstance = 1651861604,
		lockInstance = 1652128365,
		lineLength = 1667329651,
		previousTimer = 1667330665,
		addressList = 1634166882,
		currentWrapper = 1667328877,
		activeMessage = 1667785069,
		rootColor = 1667786098,
		categorySet = 1751215721,
		parentQuery = 1668247668,
		nextFilter = 1668313716,
		managerInstance = 1668903532,
		userDataInitialized = 1145457748,
		handlerAvailable = 1685287540,
		wrapperEnabled = 1684371041,
		managerDisposed = 1684370994,
		messageAvailable = 1685022578,
		childPath = 1685418092,
		dataInstance = 1701280112,
		currentSession = 1701601889,
		optionsList = 1701607789,
		syncObjectInitialized = 1702127721,
		logLength = 1734700914,
		uriID = 1735156071,
		childFilter = 1735357544,
		childPropStore = 1735549294,
		pathLength = 1735550315,
		containerInstance = 1735748210,
		rootCaption = 1735029298,
		idHeader = 1735356007,
		lastLock = 1735750261,
		categoryInitialized = 1735750194,
		rootUri = 1751215719,
		previousGenerator = 1784769903,
		previousContainer = 1919903847,
		urlEnabled = 1751215727,
		versionCache = 1751217266,
		cancelList = 1751474802,
		colorCollection = 1801547361,
		timerDisposed = 1634889065,
		windowDisposed = 1885891689,
		valuesHeader = 1886549097,
		categoryList = 1784772193,
		filterCount = 1802791017,
		containerSet = 1802396769,
		cancelInstance = 1802396722,
		/// <summary>
		/// wrapperHeader shares 1801547361 with colorCollection; for shared values ToString and
		/// Enum.GetName may return either name, and a switch cannot list both as separate case
		/// labels because that is a duplicate-label compile error.
		/// </summary>
		wrapperHeader = 1801547361,
		lastUserData = 1801546857,
		currentFilter = 1802002802,
		nodeToken = 1802005874,
		timerMap = 1802006378,
		previousKeywords = 1936289380,
		sessionMap = 1818324768,
		namesList = 1818326126,
		optionsMap = 1818587235,
		containerList = 1818848610,
		logCollection = 1818848865,
		captionHeader = 1818848866,
		namesCount = 1818850165,
		parentVersion = 1819894633,
		timerEnabled = 1819894889,
		firstVariable = 1835100266,
		previousAddress = 1835101025,
		uri = 1835825517,
		timerID = 1835822386,
		lastName = 1835101796,
		nextUrl = 1835101801,
		nextContainer = 1835102819,
		wrapperSet = 1735356013,
		wrapperLength = 1835103336,
		rootOutput = 2053993576,
		syncObjectHeader = 1835361382,
		timerInstance = 1836344681,
		versionList = 1835363940,
		parentId = 1835364963,
		nameList = 1835364975,
		containerHeader = 1886155364,
		windowCache = 1836016745,
		reasonID = 1836019303,
		filterInitialized = 1836216175,
		firstValues = 1836412020,
		querySet = 1836413795,
		syncObjectToken = 1836674418,
		parentFilter = 1836674354,
		currentData = 1851941236,
		messageToken = 1851879012,
		windowEnabled = 1852143457,
		variableInstance = 1952541813,
		messagePosition = 1311206255,
		captionMap = 1853057141,
		nodeCache = 1752002160,
		fontLength = 1869773153,
		uriList = 1869773106,
		idSet = 1869046125,
		firstWindow = 1869374315,
		keywordsMap = 1769234796,
		logCache = 1752526439,
		versionHeader = 1851880034,
		childGenerator = 1885696621,
		nodeInitialized = 2020631919,
		activePropStore = 1936680815,
		reasonHandle = 1935766114,
		managerToken = 1869769576,
		/// <summary>
		/// syncObjectAvailable has the same value as fontLength, and colorHeader below has the same
		/// value as uriList, so each pair is indistinguishable at run time.
		/// </summary>
		syncObjectAvailable = 1869773153,
		colorHeader = 1869773106,
		activeName = 1869834085,
		activeVariable = 1869835617,
		outputInitialized = 1752002151,
		childWrapper = 1885432941,
		windowHandle = 1885435235,
		propStoreHandle = 1885888871,
		lastWindow = 1885892216,
		nextOutput = 1885891696,
		nextWindow = 1919577703,
		childUrl = 1920298610,
		nextTimer = 1935764850,
		queryPosition = 1935766898,
		colorAvailable = 1936224868,
		windowPosition = 1936220535,
		lockInitialized = 1936286820,
		fontMap = 1936158327,
		variableList = 1936289384,
		queryHandle = 1936680804,
		dataList = 1936683617,
		lastSession = 1936685423,
		childTimer = 2020832632,
		queryToken = 1937075812,
		wrapperToken = 1937337455,
		logHeader = 1937338979,
		addressSet = 1952935015,
		messageHeader = 1952540514,
		windowID = 1952541797,
		previousOptions = 1818324577,
		rootManager = 1952544372,
		currentTimer = 1952541554,
		sessionToken = 1952542060,
		childVariable = 1953328178,
		variableInitialized = 1952542311,
		logList = 1952803957,
		lastColor = 1952803890,
		lastMessage = 1952997729,
		versionHandle = 1952997737,
		previousUserData = 1953063540,
		queryLength = 1952869991,
		firstPath = 1953067624,
		captionInstance = 1969709426,
		addressID = 1986095392,
		reasonHeader = 2003003503,
		namesToken = 2002874977,
		urlToken = 2036932640,
		propStoreAvailable = 2053205602,
	}

	/// <summary>
	/// Numbering starts at 2, so default(TextFileAttribute), which is 0, matches no named member;
	/// an unassigned field of this type holds that unnamed 0.
	/// </summary>
	internal enum TextFileAttribute
	{
		activeUserData = 2,
		generatorHandle = 3,
		filterList = 4,
		optionsToken = 5,
	}

	/// <summary>
	/// Implementers must provide the inherited FunctionService members as well as these, and the
	/// two int properties are get-only here, so callers cannot set them through this interface.
	/// </summary>
	internal interface TreeNodeCollection : MivaFen.Mono.FunctionService
	{
		int CopyMemory
		{
			get;
		}

		int SearchNetwork
		{
			get;
		}

		/// <summary>
		/// The Toolbox returned here has the same type as the fourth parameter of ToggleNode and
		/// ExtractPath, so it can be passed straight into either; those two share one signature and
		/// differ only by name.
		/// </summary>
		MivaFen.Mono.Toolbox TestPane(int activeUserData, int generatorHandle);
		MivaFen.Mono.StoreConverter ToggleNode(int activeUserData, int generatorHandle, int filterList, MivaFen.Mono.Toolbox optionsToken, MivaFen.Mono.StoreConverter uriMap);
		MivaFen.Mono.StoreConverter ExtractPath(int activeUserData, int generatorHandle, int filterList, MivaFen.Mono.Toolbox optionsToken, MivaFen.Mono.StoreConverter uriMap);
	}

	/// <summary>
	/// Seven contiguous members, 0 through 6, so default(VectorConverter) is activeUserData and any
	/// int outside 0 to 6 cast to this type is unnamed.
	/// </summary>
	internal enum VectorConverter
	{
		activeUserData = 0,
		generatorHandle = 1,
		filterList = 2,
		optionsToken = 3,
		uriMap = 4,
		rootVersion = 5,
		syncObjectCount = 6,
	}
}
