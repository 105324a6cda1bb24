/*
 * Holds state for a partial IconConverter class that extends LineSettings and uses OpenType
 * encoding record tables. Only fields are declared here: a few per-instance values and many static
 * lookup tables, made up of string-to-int dictionaries, jagged byte arrays and int arrays.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	internal partial class IconConverter : LineSettings
	{
		/// <summary>
		/// The first three fields belong to each instance, so every converter keeps its own
		/// encoding tables, byte rows and string-to-int map.
		/// </summary>
		private OtfEncodingRecordTable[] outputAvailable;
   private byte[][] currentId;
   private Dictionary<string, int> variableToken;
   /// <summary>
   /// Every static field from here on is shared by all IconConverter instances, so a change made
   /// through one converter is seen by the others.
   /// </summary>
   private static Dictionary<string, int> rootOptions;
   private static Dictionary<string, int> managerCollection;
   private static Dictionary<string, int> namesHeader;
   private static int[] colorSet;
   private static Dictionary<string, int> keywordsCollection;
   private static Dictionary<string, int> generatorSet;
   private static Dictionary<string, int> namesEnabled;
   private static byte[][] propStoreSet;
   private static byte[][] firstSession;
   private static Dictionary<string, int> filterInstance;
   private static Dictionary<string, int> urlSet;
   private static Dictionary<string, int> activeColor;
   private static byte[][] currentKeywords;
   private static Dictionary<string, int> generatorToken;
   private static byte[][] firstFilter;
   private static Dictionary<string, int> windowPosition;
   private static byte[][] versionCache;
   private static Dictionary<string, int> firstPropStore;
   private static byte[][] lastLock;
   private static Dictionary<string, int> lastLine;
   private static byte[][] timerInitialized;
   private static Dictionary<string, int> propStoreHeader;
   private static byte[][] idInstance;
   private static int[] currentCancel;
   private static byte[][] outputCount;
   private static byte[][] timerToken;
   private static byte[][] nameLength;
   private static byte[][] activePath;
   /// <summary>
   /// This is the only jagged string array among the static tables.
   /// </summary>
   private static string[][] fontList;
   private static byte[][] queryHeader;
   private static byte[][] parentCategory;
   /// <summary>
   /// From here to the end, every field is a static int array.
   /// </summary>
   private static int[] optionsHandle;
   private static int[] versionAvailable;
   private static int[] lineMap;
   private static int[] propStoreID;
   private static int[] namesPosition;
   private static int[] fontLength;
   private static int[] urlCount;
   private static int[] currentUri;
   private static int[] containerCache;
   private static int[] activeOutput;
   private static int[] firstQuery;
   private static int[] nextContainer;
		}
}
