/*
 * Declares the storage of WindowList, an internal class derived from StoreOptions, and holds no
 * logic: mostly static tables in repeating triples of a string-to-int dictionary, an int array and
 * a jagged byte array, plus three per-instance fields. No field has an initializer, so each is
 * null until code assigns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android {
	internal partial class WindowList : StoreOptions {
		/// <summary>
		/// Static, so one copy is shared by every WindowList instance; indexing it before
		/// assignment throws NullReferenceException.
		/// </summary>
		private static Dictionary<string, int> activeSyncObject;
		private static int[] firstFont;
		private static byte[][] generatorToken;
		private static Dictionary<string, int> firstNode;
		private static int[] previousKeywords;
		private static byte[][] nameSet;
		private static Dictionary<string, int> lastPath;
		private static int[] nameAvailable;
		private static byte[][] queryToken;
		private static Dictionary<string, int> generatorDisposed;
		private static int[] firstId;
		private static byte[][] firstSyncObject;
		/// <summary>
		/// The only string[][] field, breaking the dictionary, int array, byte array rhythm of the
		/// static groups.
		/// </summary>
		private static string[][] previousOptions;
		/// <summary>
		/// Per-instance fields, so each WindowList object has its own copy, unlike the static
		/// tables.
		/// </summary>
		private Dictionary<string, int> windowCount;
		private byte[][] variableToken;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] dataCount;
		/// <summary>
		/// From here to the end, the static fields repeat the dictionary, int array, byte array
		/// triple without exception.
		/// </summary>
		private static Dictionary<string, int> captionHandle;
		private static int[] lineAvailable;
		private static byte[][] keywordsHandle;
		private static Dictionary<string, int> nameCount;
		private static int[] propStoreHandle;
		private static byte[][] currentSyncObject;
		private static Dictionary<string, int> addressToken;
		private static int[] idEnabled;
		private static byte[][] rootData;
		private static Dictionary<string, int> parentData;
		private static int[] captionLength;
		private static byte[][] firstCaption;
		private static Dictionary<string, int> outputPosition;
		private static int[] activeNode;
		private static byte[][] handlerDisposed;
		private static Dictionary<string, int> currentFont;
		private static int[] activeValues;
		private static byte[][] optionsToken;
		private static Dictionary<string, int> fontList;
		private static int[] dataEnabled;
		private static byte[][] lineInitialized;
		private static Dictionary<string, int> wrapperPosition;
		private static int[] urlCount;
		private static byte[][] namesID;
		private static Dictionary<string, int> namePosition;
		private static int[] previousCaption;
		private static byte[][] propStoreList;
		private static Dictionary<string, int> lineEnabled;
		private static int[] pathHandle;
		private static byte[][] childLog;
	}
}
