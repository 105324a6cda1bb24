namespace MivaFen.Mono
{
	internal struct SymbolConverter
	{
		internal static readonly int parentUserData;
		internal static readonly int urlEnabled;
		internal static readonly int categoryHeader;
		internal static readonly int propStoreHeader;
		internal static readonly int childSyncObject;
		internal static readonly int pathMap;
		internal static readonly int propStoreSet;
		internal static readonly int cancelToken;
		internal static readonly int generatorInstance;
		internal static readonly int keywordsPosition;
		internal static readonly int syncObjectSet;
		internal static readonly int fontHandle;
		internal static readonly int firstFont;
		internal static readonly int parentMessage;

		/// <summary>
		/// Static readonly fields have no initializers, so they stay zero until this static
		/// constructor runs, which the runtime does before any field is first read.
		/// </summary>
		static SymbolConverter() 
		{
		  urlEnabled = 4096;
		  categoryHeader = 1024;
		  propStoreHeader = 4;
		  childSyncObject = 2;
		  pathMap = 4;
		  propStoreSet = 3;
		  cancelToken = 1;
		  generatorInstance = 16;
		  keywordsPosition = 2;
		  syncObjectSet = 32;
		  fontHandle = 4;
		  firstFont = 8;
		  parentMessage = 4;
		  // This must stay after the three assignments it reads, because moving it earlier would
		  // use their default zeros and yield 0. With the values above, it computes 3 * 4 - 2 =
		  // 10.
		  parentUserData = propStoreSet * pathMap - childSyncObject;
		}
	}
}
