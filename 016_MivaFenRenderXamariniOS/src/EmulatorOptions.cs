/*
 * Declares storage for EmulatorOptions, a ControlList subclass, with no logic. Most fields are
 * static, so all instances share them, and they repeat in triples of a string-to-int dictionary,
 * an int array and a jagged byte array. Three per-instance fields sit in the middle. No field gets
 * an initializer, so each is null until assigned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class EmulatorOptions: ControlList
	{
		private static Dictionary<string, int> dataEnabled;
		private static int[] idList;
		private static byte[][] previousOptions;
		private static Dictionary<string, int> wrapperInitialized;
		private static int[] propStoreDisposed;
		private static byte[][] timerPosition;
		private static Dictionary<string, int> outputCollection;
		private static int[] childSyncObject;
		private static byte[][] variableCache;
		private static Dictionary<string, int> linePosition;
		private static int[] nextColor;
		private static byte[][] previousUrl;
		/// <summary>
		/// colorCount is the only jagged string array, breaking the triple pattern before the
		/// instance fields.
		/// </summary>
		private static string[][] colorCount;
		/// <summary>
		/// rootVariable, messageLength and activeId lack static, so each EmulatorOptions object
		/// holds its own value.
		/// </summary>
		Dictionary<string, int> rootVariable;
		byte[][] messageLength;
		/// <summary>
		/// activeId holds an array of OTF encoding record tables from the MivaFen font types.
		/// </summary>
		MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] activeId;
		/// <summary>
		/// The static triple pattern resumes here and continues to the last field.
		/// </summary>
		private static Dictionary<string, int> windowSet;
		private static int[] containerInitialized;
		private static byte[][] childId;
		private static Dictionary<string, int> firstUrl;
		private static int[] lockCache;
		private static byte[][] activeManager;
		private static Dictionary<string, int> keywordsHandle;
		private static int[] rootKeywords;
		private static byte[][] nodeMap;
		private static Dictionary<string, int> wrapperSet;
		private static int[] versionEnabled;
		private static byte[][] versionInitialized;
		private static Dictionary<string, int> childVariable;
		private static int[] managerToken;
		private static byte[][] session;
		private static Dictionary<string, int> optionsEnabled;
		private static int[] colorDisposed;
		private static byte[][] syncObjectToken;
		private static Dictionary<string, int> currentSyncObject;
		private static int[] variableList;
		private static byte[][] sessionCache;
		private static Dictionary<string, int> pathCache;
		private static int[] timerHeader;
		private static byte[][] timerList;
		private static Dictionary<string, int> uriCache;
		private static int[] querySet;
		private static byte[][] captionInitialized;
		private static Dictionary<string, int> valuesCollection;
		private static int[] colorSet;
		private static byte[][] lastCategory;
	}
}
