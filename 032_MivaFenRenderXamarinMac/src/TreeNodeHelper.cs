/*
 * Declares the fields of a partial converter class, mostly static groups that each pair a
 * string-to-int dictionary with an int array and a jagged byte array, plus a few per-instance
 * fields. No field has an initializer, so each holds null until assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TreeNodeHelper : ControlConverter
    {
        /// <summary>
        /// Static fields belong to the type, so one value is shared by every TreeNodeHelper
        /// instance and every thread that uses it.
        /// </summary>
        private static Dictionary<string, int> cancelID;
        private static int[] queryCount;
        private static byte[][] filterMap;
        private static Dictionary<string, int> queryPosition;
        private static int[] reasonHeader;
        private static byte[][] dataEnabled;
        private static Dictionary<string, int> rootLine;
        private static int[] messageHandle;
        private static byte[][] parentVariable;
        private static Dictionary<string, int> keywordsAvailable;
        private static int[] previousData;
        private static byte[][] containerLength;
        /// <summary>
        /// Each row of this jagged array is its own string array, so rows may differ in length or
        /// be null.
        /// </summary>
        private static string[][] handlerHeader;
        /// <summary>
        /// These three fields are per-instance, unlike the static fields around them, so each
        /// TreeNodeHelper object holds its own copies.
        /// </summary>
        private Dictionary<string, int> reasonCollection;
        private byte[][] nameMap;
        private OtfEncodingRecordTable[] propStorePosition;
        /// <summary>
        /// The static pattern of dictionary, int array and byte array resumes here and runs to the
        /// end.
        /// </summary>
        private static Dictionary<string, int> uriHandle;
        private static int[] optionsList;
        private static byte[][] previousHandler;
        private static Dictionary<string, int> cancelInstance;
        private static int[] handlerCollection;
        private static byte[][] fontCollection;
        private static Dictionary<string, int> parentLock;
        private static int[] pathInstance;
        private static byte[][] windowLength;
        private static Dictionary<string, int> nodeCollection;
        private static int[] childFont;
        private static byte[][] firstCancel;
        private static Dictionary<string, int> containerCollection;
        private static int[] managerCache;
        private static byte[][] addressLength;
        private static Dictionary<string, int> rootMessage;
        private static int[] currentFilter;
        private static byte[][] propStoreMap;
        private static Dictionary<string, int> handlerMap;
        private static int[] rootVariable;
        private static byte[][] childVariable;
        private static Dictionary<string, int> currentReason;
        private static int[] managerInstance;
        private static byte[][] parentNames;
        private static Dictionary<string, int> colorInitialized;
        private static int[] currentUri;
        private static byte[][] keywordsInstance;
        private static Dictionary<string, int> activeFilter;
        private static int[] lastLog;
        private static byte[][] syncObjectToken;
    }
}
