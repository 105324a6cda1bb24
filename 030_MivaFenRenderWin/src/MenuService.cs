/*
 * Declares the state of a partial class that derives from WindowTree: three per-instance fields,
 * then fourteen static groups that each pair a string-keyed integer dictionary with an integer
 * array and a jagged byte array, plus a jagged string array. None of the fields has an
 * initializer, so every one of them starts as null.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        /// <summary>
        /// These three fields belong to each instance. The third holds OtfEncodingRecordTable
        /// values from the OTF font namespace imported above.
        /// </summary>
        private Dictionary<string, int> lineInitialized;
        private byte[][] generatorEnabled;
        private OtfEncodingRecordTable[] timerDisposed;
        /// <summary>
        /// Every field from here on is static, so all MenuService instances share one copy, and a
        /// change made through one instance is seen by all of them.
        /// </summary>
        private static Dictionary<string, int> valuesAvailable;
        private static int[] currentUri;
        private static byte[][] firstGenerator;
        private static Dictionary<string, int> nextUrl;
        private static int[] nameMap;
        private static byte[][] generatorHandle;
        private static Dictionary<string, int> cancelInstance;
        private static int[] fontEnabled;
        private static byte[][] keywordsCollection;
        private static Dictionary<string, int> handler;
        private static int[] filterPosition;
        private static byte[][] lineCount;
        private static Dictionary<string, int> userDataMap;
        private static int[] parentId;
        private static byte[][] uriList;
        private static Dictionary<string, int> addressID;
        private static int[] timerInstance;
        private static byte[][] userDataDisposed;
        private static Dictionary<string, int> queryCache;
        private static int[] childPropStore;
        private static byte[][] activeData;
        private static Dictionary<string, int> urlCollection;
        private static int[] activeFont;
        private static byte[][] outputDisposed;
        private static Dictionary<string, int> idEnabled;
        private static int[] filterEnabled;
        private static byte[][] parentPath;
        private static Dictionary<string, int> rootPath;
        private static int[] nextLine;
        private static byte[][] urlDisposed;
        private static Dictionary<string, int> timerCollection;
        private static int[] namesLength;
        private static byte[][] previousOptions;
        private static Dictionary<string, int> syncObjectEnabled;
        private static int[] optionsPosition;
        private static byte[][] firstCaption;
        private static Dictionary<string, int> colorEnabled;
        private static int[] wrapperID;
        private static byte[][] filterList;
        private static Dictionary<string, int> optionsDisposed;
        private static int[] namesCollection;
        private static byte[][] colorInstance;
        /// <summary>
        /// Each inner string array of this jagged array may have its own length, and each starts as
        /// null until it is assigned.
        /// </summary>
        private static string[][] node;
    }
}
