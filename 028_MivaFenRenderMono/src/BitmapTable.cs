/*
 * Declares an internal subclass of TreeNodeInvoker that holds only data and no behaviour of its
 * own. Each instance carries OTF encoding record tables, a jagged byte buffer and a string-to-int
 * lookup. The class also declares many static int arrays, jagged byte arrays, a jagged string
 * array and string-to-int dictionaries, of which one copy is shared by all instances.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Fonts.Otf;

    internal class BitmapTable : TreeNodeInvoker
    {
        /// <summary>
        /// Per-instance reference fields like this one start as null until something assigns them.
        /// </summary>
        private OtfEncodingRecordTable[] syncObjectPosition;
        /// <summary>
        /// Each row of this jagged array is its own byte array, so rows may differ in length or be
        /// null.
        /// </summary>
        private byte[][] lineSet;
        private Dictionary<string, int> handlerPosition;
        /// <summary>
        /// Static, so every instance reads and writes the same arrays; they stay null until
        /// assigned.
        /// </summary>
        private static int[] firstCaption;
        private static int[] windowID;
        private static int[] containerInitialized;
        private static int[] lastUserData;
        private static int[] parentFilter;
        private static int[] currentContainer;
        private static int[] sessionInitialized;
        private static int[] nextNode;
        private static int[] sessionMap;
        private static int[] previousPath;
        private static int[] lineLength;
        private static int[] addressAvailable;
        private static int[] parentNames;
        private static int[] generatorPosition;
        private static byte[][] previousSession;
        private static byte[][] sessionHandle;
        private static byte[][] lockPosition;
        private static byte[][] childQuery;
        private static byte[][] lockMap;
        private static byte[][] colorHandle;
        private static byte[][] rootOptions;
        private static byte[][] cancelDisposed;
        private static byte[][] filterMap;
        private static byte[][] outputPosition;
        private static byte[][] firstKeywords;
        private static byte[][] previousMessage;
        private static byte[][] reasonPosition;
        private static byte[][] colorInstance;
        private static string[][] previousValues;
        /// <summary>
        /// A Dictionary lookup with a key that is absent throws on the indexer, so callers must
        /// check first or use TryGetValue.
        /// </summary>
        private static Dictionary<string, int> queryHandle;
        private static Dictionary<string, int> colorPosition;
        private static Dictionary<string, int> activeLock;
        private static Dictionary<string, int> urlMap;
        private static Dictionary<string, int> logEnabled;
        private static Dictionary<string, int> parentColor;
        private static Dictionary<string, int> uriLength;
        private static Dictionary<string, int> firstFilter;
        private static Dictionary<string, int> generatorAvailable;
        private static Dictionary<string, int> propStoreID;
        private static Dictionary<string, int> containerInstance;
        private static Dictionary<string, int> nodeToken;
        private static Dictionary<string, int> lockCollection;
        private static Dictionary<string, int> urlDisposed;
    }
}
