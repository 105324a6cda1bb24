/*
 * Declares storage for a partial class derived from PackageDictionary, mostly static fields in
 * repeating triples of a string-to-int dictionary, an int array and an array of byte arrays. None
 * has an initializer here, so each starts as null. The static fields are shared by every instance,
 * while the three instance fields belong to each object.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
  using MivaFen;
		using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android {
	internal partial class SolutionAttribute:
    PackageDictionary
  {
private static Dictionary<string, int> pathID;
private static int[] handler;
private static byte[][] childSession;
private static Dictionary<string, int> nameDisposed;
private static int[] propStoreCache;
private static byte[][] firstSyncObject;
private static Dictionary<string, int> previousColor;
private static int[] uriHandle;
private static byte[][] windowToken;
private static Dictionary<string, int> uriAvailable;
private static int[] userDataToken;
private static byte[][] reasonMap;
/// <summary>
/// This static field breaks the triple pattern: it is a jagged array of strings rather than bytes.
/// </summary>
private static string[][] captionCollection;
/// <summary>
/// Each object holds its own copy of this field, so a value set on one instance is not seen by
/// another.
/// </summary>
private Dictionary<string, int> containerID;
private byte[][] messageHeader;
/// <summary>
/// This per-instance array is the only field whose type comes from the MivaFen.Graphics.Fonts.Otf
/// import.
/// </summary>
private OtfEncodingRecordTable[] variable;
private static Dictionary<string, int> rootOptions;
private static int[] variableLength;
private static byte[][] lastSession;
private static Dictionary<string, int> rootData;
private static int[] namesToken;
private static byte[][] firstId;
private static Dictionary<string, int> generatorInitialized;
private static int[] lastTimer;
private static byte[][] optionsID;
private static Dictionary<string, int> valuesLength;
private static int[] keywordsList;
private static byte[][] containerDisposed;
private static Dictionary<string, int> outputMap;
private static int[] captionLength;
private static byte[][] windowMap;
private static Dictionary<string, int> timerDisposed;
private static int[] activeFont;
private static byte[][] childId;
private static Dictionary<string, int> valuesInstance;
private static int[] urlCount;
private static byte[][] syncObjectEnabled;
private static Dictionary<string, int> variableList;
private static int[] sessionList;
private static byte[][] sessionCache;
private static Dictionary<string, int> currentLog;
private static int[] nameCount;
private static byte[][] childTimer;
private static Dictionary<string, int> pathToken;
private static int[] generatorCount;
private static byte[][] timerLength;
	}
}
