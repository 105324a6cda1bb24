/*
 * Declares the storage for a partial class derived from NodeTable and holds no logic. The fields
 * repeat as triples of a string-to-int dictionary, an int array and a jagged byte array. Most are
 * static and so are shared by every instance, while three belong to each object. None has an
 * initializer, so every field starts as null until it is assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ReferenceAttribute : NodeTable
    {
        /// <summary>
        /// Static, so one dictionary serves all ReferenceAttribute objects, and any lookup before
        /// it is assigned throws NullReferenceException.
        /// </summary>
        static Dictionary<string, int> currentFont;
        static int[] lastUri;
        static byte[][] parentCancel;
        static Dictionary<string, int> versionCollection;
        static int[] nodeLength;
        static byte[][] activeLine;
        static Dictionary<string, int> firstReason;
        static int[] nameList;
        static byte[][] previousContainer;
        static Dictionary<string, int> rootCategory;
        static int[] filterInstance;
        static byte[][] timer;
        /// <summary>
        /// This is the only jagged string array here and it breaks the triple pattern.
        /// </summary>
        static string[][] lastHandler;
        /// <summary>
        /// This and the next two are instance fields, so each object gets its own copies.
        /// </summary>
        Dictionary<string, int> previousData;
        byte[][] nodeHeader;
        /// <summary>
        /// This holds OpenType encoding record tables for each instance and stays null until set.
        /// </summary>
        OtfEncodingRecordTable[] lockAvailable;
        static Dictionary<string, int> fontCollection;
        static int[] activePath;
        static byte[][] nextCategory;
        static Dictionary<string, int> captionLength;
        static int[] generatorPosition;
        static byte[][] nextLog;
        static Dictionary<string, int> namesPosition;
        static int[] keywordsEnabled;
        static byte[][] colorSet;
        static Dictionary<string, int> addressToken;
        static int[] parentSession;
        static byte[][] dataAvailable;
        static Dictionary<string, int> nodeList;
        static int[] nextAddress;
        static byte[][] valuesDisposed;
        static Dictionary<string, int> childOutput;
        static int[] addressAvailable;
        static byte[][] lineList;
        static Dictionary<string, int> keywordsSet;
        static int[] outputInitialized;
        static byte[][] wrapperHandle;
        static Dictionary<string, int> handlerPosition;
        static int[] timerLength;
        static byte[][] versionPosition;
        static Dictionary<string, int> valuesLength;
        static int[] namesCache;
        static byte[][] containerAvailable;
        static Dictionary<string, int> nameInstance;
        static int[] optionsID;
        /// <summary>
        /// This closes the final static triple.
        /// </summary>
        static byte[][] windowToken;
    }
}
