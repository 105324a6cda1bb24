/*
 * Declares a class, derived from DirectorySite, that holds only fields and no methods: fourteen
 * static groups, each pairing a string-to-int dictionary with an int array and a jagged byte
 * array, plus one instance group. None of the fields has an initializer here, so each stays null
 * until code outside this class assigns it.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
	internal class NetworkQueue : DirectorySite
	{
		private static Dictionary<string, int> syncObjectHeader;
		private static int[] optionsList;
		private static byte[][] namesID;

		private static Dictionary<string, int> valuesSet;
		private static int[] lockEnabled;
		private static byte[][] currentName;

		private static Dictionary<string, int> handlerInitialized;
		private static int[] currentSyncObject;
		private static byte[][] previousLine;

		/// <summary>
		/// This group has a fourth member, a jagged string array, which is the only string-array
		/// field in the class.
		/// </summary>
		private static Dictionary<string, int> versionPosition;
		private static int[] previousVariable;
		private static byte[][] queryID;
		private static string[][] childWrapper;

		/// <summary>
		/// Unlike the surrounding groups, these three fields are per instance. Each object
		/// therefore holds its own dictionary, byte arrays and OtfEncodingRecordTable array, while
		/// every static group is shared by all instances.
		/// </summary>
		private Dictionary<string, int> versionHandle;
		private byte[][] lastPropStore;
		private OtfEncodingRecordTable[] lastNode;

		private static Dictionary<string, int> generatorCollection;
		private static int[] dataPosition;
		private static byte[][] activeLine;

		private static Dictionary<string, int> rootData;
		private static int[] propStoreToken;
		private static byte[][] rootContainer;

		private static Dictionary<string, int> previousReason;
		private static int[] keywordsCollection;
		private static byte[][] lineLength;

		private static Dictionary<string, int> timerID;
		private static int[] userDataHandle;
		private static byte[][] lockCache;

		private static Dictionary<string, int> nextCancel;
		private static int[] wrapperMap;
		private static byte[][] valuesCollection;

		private static Dictionary<string, int> lastColor;
		private static int[] keywordsPosition;
		private static byte[][] childValues;

		private static Dictionary<string, int> pathAvailable;
		private static int[] rootUri;
		private static byte[][] fontLength;

		private static Dictionary<string, int> firstFont;
		private static int[] nameToken;
		private static byte[][] rootPropStore;

		private static Dictionary<string, int> versionCache;
		private static int[] lineToken;
		private static byte[][] fontPosition;

		private static Dictionary<string, int> fontCount;
		private static int[] childUserData;
		private static byte[][] lockList;
	}
}
