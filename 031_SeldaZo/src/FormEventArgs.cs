/*
 * Declares only fields for a partial class derived from CommandTree, with no logic of its own.
 * Most fields are static and come in repeating sets: a string-to-int dictionary, an int array and
 * a jagged byte array. Static fields are shared by every instance, while three fields are held per
 * instance.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	internal partial class FormEventArgs : CommandTree
	{
		/// <summary>
		/// Static, so one copy serves every instance; like every field here, it stays null until
		/// some code assigns it.
		/// </summary>
		private static Dictionary<string, int> wrapper;
		private static int[] previousOutput;
		private static byte[][] lockDisposed;
		private static Dictionary<string, int> idPosition;
		private static int[] currentFont;
		private static byte[][] node;
		private static Dictionary<string, int> lastData;
		private static int[] nextOptions;
		private static byte[][] currentReason;
		private static Dictionary<string, int> generatorID;
		private static int[] filterLength;
		private static byte[][] outputCache;
		/// <summary>
		/// Breaks the repeating set with a jagged array of strings rather than bytes.
		/// </summary>
		private static string[][] nodeSet;
		/// <summary>
		/// First of three instance fields: each object keeps its own value, unlike the static
		/// tables around it.
		/// </summary>
		private Dictionary<string, int> currentManager;
		private byte[][] parentKeywords;
		/// <summary>
		/// Array of OtfEncodingRecordTable from the imported Otf namespace, and the only field
		/// typed from that import.
		/// </summary>
		private OtfEncodingRecordTable[] nameMap;
		private static Dictionary<string, int> handler;
		private static int[] parentLine;
		private static byte[][] cancelDisposed;
		private static Dictionary<string, int> parentUri;
		private static int[] pathInstance;
		private static byte[][] valuesHandle;
		private static Dictionary<string, int> lockAvailable;
		private static int[] valuesEnabled;
		private static byte[][] managerLength;
		private static Dictionary<string, int> optionsAvailable;
		private static int[] variableMap;
		private static byte[][] childSyncObject;
		private static Dictionary<string, int> rootColor;
		private static int[] outputList;
		private static byte[][] keywordsHandle;
		private static Dictionary<string, int> nextVersion;
		private static int[] logPosition;
		private static byte[][] uriMap;
		private static Dictionary<string, int> currentKeywords;
		private static int[] cancelMap;
		private static byte[][] valuesList;
		private static Dictionary<string, int> activeVariable;
		private static int[] nameAvailable;
		private static byte[][] firstOptions;
		private static Dictionary<string, int> outputSet;
		private static int[] optionsCollection;
		private static byte[][] activeLine;
		private static Dictionary<string, int> propStoreID;
		private static int[] lockEnabled;
		private static byte[][] optionsDisposed;
	}

}
