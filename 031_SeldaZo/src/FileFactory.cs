/*
 * Declares the storage for FileFactory, a MethodService subclass: string-to-int dictionaries,
 * jagged byte arrays, int arrays, a jagged string array and an array of OTF encoding record
 * tables. None of these fields has an initializer, so each starts as null until something assigns
 * it.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Like every field declared static here, this dictionary is shared by all FileFactory
        /// instances. Reading it through the indexer with a missing key throws
        /// KeyNotFoundException, and a null key throws ArgumentNullException.
        /// </summary>
        private static Dictionary<string, int> lastCancel;
        /// <summary>
        /// In a jagged array each inner byte array is allocated separately, so inner lengths can
        /// differ and unassigned slots stay null.
        /// </summary>
        private static byte[][] versionCollection;
        private static int[] childKeywords;
        private static int[] containerAvailable;
        private static Dictionary<string, int> queryDisposed;
        private static byte[][] containerPosition;
        private static Dictionary<string, int> lastQuery;
        private static int[] parentMessage;
        private static byte[][] nextLock;
        private static Dictionary<string, int> urlCache;
        private static int[] firstUri;
        private static byte[][] valuesMap;
        private static string[][] managerInstance;
        /// <summary>
        /// This field, along with firstTimer and colorAvailable, is per instance, so each
        /// FileFactory object keeps its own copy instead of sharing one.
        /// </summary>
        private Dictionary<string, int> colorToken;
        private byte[][] firstTimer;
        private static Dictionary<string, int> colorInstance;
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] colorAvailable;
        private static int[] valuesLength;
        private static byte[][] filterCache;
        private static Dictionary<string, int> sessionMap;
        private static int[] cancelPosition;
        private static byte[][] activeAddress;
        private static Dictionary<string, int> previousCancel;
        private static int[] fontToken;
        private static byte[][] parentWindow;
        private static Dictionary<string, int> parentLock;
        private static int[] propStoreCollection;
        private static byte[][] managerList;
        private static Dictionary<string, int> messageID;
        private static int[] generatorHeader;
        private static byte[][] firstWrapper;
        private static Dictionary<string, int> userDataCache;
        private static int[] activeKeywords;
        private static byte[][] url;
        private static Dictionary<string, int> dataLength;
        private static int[] dataHeader;
        private static byte[][] nameDisposed;
        private static Dictionary<string, int> childUserData;
        private static int[] propStoreInstance;
        private static byte[][] nameList;
        private static Dictionary<string, int> activeContainer;
        private static int[] containerSet;
        private static byte[][] timerDisposed;
        private static Dictionary<string, int> cancelID;
        private static int[] nodeCount;
        private static byte[][] cancelToken;
    }
}
