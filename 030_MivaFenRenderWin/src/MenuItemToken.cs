/*
 * Declares an internal class derived from BuilderDictionary that holds only fields: fourteen
 * static groups of a string-to-int dictionary, an int array and a jagged byte array, one static
 * jagged string array, and three instance fields.
 */
namespace MivaFen.Render.Win
{
	using System.Collections.Generic;

	using MivaFen.Graphics.Fonts.Otf;

	/// <summary>
	/// No field has an initializer, so each static field stays null until assigned, and each new
	/// instance starts with its three instance fields null.
	/// </summary>
	internal class MenuItemToken : BuilderDictionary
	{
		/// <summary>
		/// Static, so one value is shared by all instances; the same holds for every static field
		/// below.
		/// </summary>
		private static Dictionary<string, int> messageCollection;
		private static int[] versionMap;
		private static byte[][] userDataList;
		private static Dictionary<string, int> optionsSet;
		private static int[] rootUrl;
		private static byte[][] valuesID;
		private static Dictionary<string, int> fontEnabled;
		private static int[] propStoreCache;
		private static byte[][] parentVariable;
		private static Dictionary<string, int> nextVariable;
		private static int[] variableCollection;
		private static byte[][] rootPropStore;
		/// <summary>
		/// The only static field outside the dictionary, int array and byte array pattern.
		/// </summary>
		private static string[][] currentVersion;
		/// <summary>
		/// This field and the next two belong to each object rather than to the class.
		/// </summary>
		private Dictionary<string, int> optionsEnabled;
		private byte[][] currentNode;
		/// <summary>
		/// This element type is why the Otf fonts namespace is imported.
		/// </summary>
		private OtfEncodingRecordTable[] lastManager;
		private static Dictionary<string, int> firstManager;
		private static int[] querySet;
		private static byte[][] firstName;
		private static Dictionary<string, int> nodeInstance;
		private static int[] rootTimer;
		private static byte[][] nextWrapper;
		private static Dictionary<string, int> parentOutput;
		private static int[] filterList;
		private static byte[][] urlList;
		private static Dictionary<string, int> lastId;
		private static int[] timerMap;
		private static byte[][] reasonInitialized;
		private static Dictionary<string, int> namesMap;
		private static int[] nameLength;
		private static byte[][] nextNode;
		private static Dictionary<string, int> timerSet;
		private static int[] namesCollection;
		private static byte[][] parentReason;
		private static Dictionary<string, int> pathToken;
		private static int[] nodeHeader;
		private static byte[][] lineCollection;
		private static Dictionary<string, int> previousAddress;
		private static int[] sessionInstance;
		private static byte[][] firstSyncObject;
		private static Dictionary<string, int> manager;
		private static int[] previousNode;
		private static byte[][] containerCount;
		private static Dictionary<string, int> managerDisposed;
		private static int[] outputSet;
		private static byte[][] nameAvailable;
	}
}
