/*
 * Groups named numbers for the Uwp code into six enums with explicit values and one struct that
 * only carries constants. Since every struct member is const, callers use the values directly and
 * never need an instance.
 */
namespace MivaFen.Uwp
{
	/// <summary>
	/// Values are explicit and sparse (9, 12, 256 to 258, 4096, 4097), so casting an arbitrary int
	/// to this enum can give a value that matches no member.
	/// </summary>
	internal enum DeviceService
	{
		captionPosition = 9,
		syncObject = 12,
		nextTimer = 4096,
		wrapperCache = 256,
		filterCache = 257,
		uriList = 258,
		activeQuery = 4097
	}


	internal enum PaneCollection
	{
		captionPosition = 0,
		syncObject = 1,
		nextTimer = 2
	}


	/// <summary>
	/// Starts at 2, so default(CommandManager), which is 0, matches no named member.
	/// </summary>
	internal enum CommandManager
	{
		captionPosition = 2,
		syncObject = 3,
		nextTimer = 4,
		wrapperCache = 5
	}

	internal enum NodeSettings
	{
		captionPosition = 0,
		syncObject = 1,
		nextTimer = 2
	}

	internal enum ViewHelper
	{
		captionPosition = 0,
		syncObject = 1,
		nextTimer = 2
	}

	/// <summary>
	/// Members run without gaps from 0 to 24 in declaration order.
	/// </summary>
	internal enum PathLayout
	{
		captionPosition = 0,
		syncObject = 1,
		nextTimer = 2,
		wrapperCache = 3,
		filterCache = 4,
		uriList = 5,
		activeQuery = 6,
		currentOutput = 7,
		versionInstance = 8,
		lastHandler = 9,
		urlID = 10,
		currentVersion = 11,
		windowPosition = 12,
		rootValues = 13,
		generatorInstance = 14,
		valuesHeader = 15,
		keywordsLength = 16,
		parentLog = 17,
		outputInstance = 18,
		firstFont = 19,
		dataAvailable = 20,
		parentAddress = 21,
		propStoreList = 22,
		handlerLength = 23,
		pathCount = 24
	};


	/// <summary>
	/// Starts at -1, so the default value 0 is syncObject rather than the first member.
	/// </summary>
	internal enum FormAttribute
	{
		captionPosition = -1,
		syncObject = 0,
		nextTimer = 1,
		wrapperCache = 2,
		filterCache = 3,
		uriList = 4,
		activeQuery = 5,
		currentOutput = 6
	};


	/// <summary>
	/// Holds only const fields of mixed short and int type, and several repeat. For instance,
	/// urlID, currentVersion and parentLog all equal 65535, so a value alone cannot tell which
	/// constant produced it.
	/// </summary>
	internal struct NodeStream
	{
		internal const short captionPosition = -173;
		internal const short syncObject = -174;
		internal const short nextTimer = -156;
		internal const short wrapperCache = -157;
		internal const short filterCache = 	-39;
		internal const short uriList = 	-110;

		internal const short activeQuery = 2;
		internal const int currentOutput = 2;
		internal const int versionInstance = 1;
		internal const int lastHandler = 38;

		internal const int urlID = 65535;
		internal const int currentVersion = 65535;

		internal const short windowPosition = -169;
		internal const short rootValues = -168;
		internal const short generatorInstance = -161;
		internal const short valuesHeader = -160;
		internal const short keywordsLength = -159;
		internal const int parentLog = 65535;
		internal const short outputInstance = 	-163;
		internal const short firstFont = 	-164;
		internal const short dataAvailable = 1;
		internal const short parentAddress = 	-162;
		internal const int propStoreList = 0;
		internal const int handlerLength = 1;
		internal const int pathCount = 2;
		internal const int cancelSet = 8;
		internal const int queryList = 1;
		internal const int activeHandler = 4;
		internal const int queryInitialized = 2;
		internal const int firstData = 16;
		internal const short wrapperToken = -175;
		internal const short activeMessage = -177;
		internal const short optionsEnabled = -109;
		internal const short categoryID = -111;
		internal const short valuesInitialized = 6;
		internal const short timer = -112;
		internal const int childFont = 	31;
		internal const int lastWrapper = 3;
		internal const int sessionInstance = 7;
		internal const int lastUrl = 5;
		internal const int nextUri = 0;
		internal const int cancelInitialized = 1;
		internal const int previousNames = 2;
		internal const int generatorList = 0;
		internal const int uriDisposed = 7;
		internal const short previousMessage = 	-171;
	};
}
