/*
 * Declares the storage for PathStack, a partial class derived from TextFileEditor. Most fields are
 * static lookup tables, set out mostly as repeating groups of a string-to-int dictionary, an int
 * array and a jagged byte array, with three per-instance fields among them. No field has an
 * initializer, so every one starts as null until assigned.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  using System.Collections.Generic;

  internal partial class PathStack : TextFileEditor
  {
    /// <summary>
    /// Static, so one copy is shared by every PathStack instance rather than held per object.
    /// </summary>
    private static Dictionary<string, int> valuesHeader;
    private static int[] nameToken;
    /// <summary>
    /// In a jagged byte array the outer array and each inner array are allocated separately, so
    /// rows may differ in length.
    /// </summary>
    private static byte[][] messageCache;
    private static Dictionary<string, int> logCache;
    private static int[] timerCount;
    private static byte[][] currentSession;
    private static Dictionary<string, int> userDataInitialized;
    private static int[] filterInitialized;
    private static byte[][] addressCount;
    private static Dictionary<string, int> namesList;
    private static int[] generator;
    private static byte[][] managerDisposed;
    /// <summary>
    /// This is the only string-typed table, a jagged array of string rows.
    /// </summary>
    private static string[][] nodeHeader;
    /// <summary>
    /// Unlike the static tables, this and the next two fields belong to each PathStack object
    /// separately.
    /// </summary>
    private Dictionary<string, int> windowCache;
    private byte[][] lastManager;
    private global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] namesToken;
    private static Dictionary<string, int> captionEnabled;
    private static int[] wrapperAvailable;
    private static byte[][] parentNames;
    private static Dictionary<string, int> firstCategory;
    private static int[] userDataPosition;
    private static byte[][] idInitialized;
    private static Dictionary<string, int> nodeInstance;
    private static int[] childAddress;
    private static byte[][] firstManager;
    private static Dictionary<string, int> lastKeywords;
    private static int[] lineMap;
    private static byte[][] rootData;
    private static Dictionary<string, int> managerCache;
    private static int[] pathInitialized;
    private static byte[][] uriEnabled;
    private static Dictionary<string, int> windowSet;
    private static int[] captionID;
    private static byte[][] variableAvailable;
    private static Dictionary<string, int> rootName;
    private static int[] previousColor;
    private static byte[][] logHeader;
    private static Dictionary<string, int> currentUrl;
    private static int[] containerHeader;
    private static byte[][] childPath;
    private static Dictionary<string, int> filterID;
    private static int[] currentSyncObject;
    private static byte[][] firstUri;
    private static Dictionary<string, int> handlerAvailable;
    private static int[] activeTimer;
    private static byte[][] namePosition;
  }
}
