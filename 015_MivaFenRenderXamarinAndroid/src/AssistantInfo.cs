/*
 * Holds declarations only for a partial class that derives from Menu: mostly static fields in
 * repeating sets of a string-to-int dictionary, an int array and a jagged byte array, plus three
 * per-instance fields. Nothing here initializes them, so each starts as null.
 */
namespace MivaFen.Render.Xamarin.Android;

using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

internal partial class AssistantInfo : Menu
{
    /// <summary>
    /// Being static, these fields are shared by every instance of the class rather than held per
    /// object.
    /// </summary>
    private static Dictionary<string, int> pathHandle;
    private static int[] uriCount;
    private static byte[][] nextReason;
    private static Dictionary<string, int> rootKeywords;
    private static int[] lastOutput;
    private static byte[][] reasonSet;
    private static Dictionary<string, int> previousManager;
    private static int[] nameEnabled;
    private static byte[][] namesPosition;
    private static Dictionary<string, int> outputEnabled;
    private static int[] addressCollection;
    private static byte[][] variableCount;
    /// <summary>
    /// This jagged string array breaks the dictionary, int array and byte array pattern around it.
    /// </summary>
    private static string[][] lastLock;
    /// <summary>
    /// These three fields are per-instance, so each object keeps its own values.
    /// </summary>
    private Dictionary<string, int> parentVariable;
    private byte[][] urlEnabled;
    /// <summary>
    /// Its element type comes from the OpenType font namespace imported above.
    /// </summary>
    private OtfEncodingRecordTable[] logToken;
    /// <summary>
    /// The static dictionary, int array and byte array sets resume from here to the end of the
    /// class.
    /// </summary>
    private static Dictionary<string, int> reasonHandle;
    private static int[] generatorList;
    private static byte[][] fontDisposed;
    private static Dictionary<string, int> reasonList;
    private static int[] childVersion;
    private static byte[][] nodeInstance;
    private static Dictionary<string, int> @lock;
    private static int[] optionsHeader;
    private static byte[][] firstVariable;
    private static Dictionary<string, int> handlerHandle;
    private static int[] parentName;
    private static byte[][] previousReason;
    private static Dictionary<string, int> containerLength;
    private static int[] currentFilter;
    private static byte[][] rootPath;
    private static Dictionary<string, int> lockLength;
    private static int[] captionCount;
    private static byte[][] reasonMap;
    private static Dictionary<string, int> idToken;
    private static int[] uriCollection;
    private static byte[][] propStoreList;
    private static Dictionary<string, int> nextNode;
    private static int[] nextOptions;
    private static byte[][] syncObjectDisposed;
    private static Dictionary<string, int> urlSet;
    private static int[] timerEnabled;
    private static byte[][] lastCaption;
    private static Dictionary<string, int> variableID;
    private static int[] cancelPosition;
    private static byte[][] syncObjectCount;
}
