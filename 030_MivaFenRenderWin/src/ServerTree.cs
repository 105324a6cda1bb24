/*
 * Declares the stored state of ServerTree, a DeviceResolver subtype, and holds no logic of its
 * own. Three fields belong to each instance; the rest are static and shared by every ServerTree.
 * Most of the static fields follow a repeating pattern: a string-to-int dictionary, an int array
 * and a jagged byte array.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    internal partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// Has no initializer, so it is null until assigned; any lookup before then throws a
        /// NullReferenceException.
        /// </summary>
        private Dictionary<string, int> variable;
        /// <summary>
        /// Jagged array: each inner byte array is separate, may differ in length, and may itself be
        /// null.
        /// </summary>
        private byte[][] wrapperToken;
        /// <summary>
        /// Static, so one copy is shared by all instances. Like every field here, it starts out
        /// null.
        /// </summary>
        private static Dictionary<string, int> keywordsLength;
        private static int[] filterHeader;
        private static byte[][] previousMessage;
        /// <summary>
        /// Holds OpenType encoding record tables, one array for each instance.
        /// </summary>
        private OtfEncodingRecordTable[] currentCaption;
        private static Dictionary<string, int> currentFilter;
        private static int[] addressToken;
        private static Dictionary<string, int> filterPosition;
        private static int[] reasonID;
        private static byte[][] lockPosition;
        private static Dictionary<string, int> lineMap;
        private static int[] propStoreID;
        private static byte[][] dataAvailable;
        private static Dictionary<string, int> keywordsID;
        private static int[] firstVariable;
        private static byte[][] lockMap;
        private static byte[][] nodeLength;
        private static Dictionary<string, int> timerCount;
        private static int[] managerID;
        private static byte[][] previousCaption;
        /// <summary>
        /// The only jagged string array among the static fields.
        /// </summary>
        private static string[][] activeUrl;
        private static Dictionary<string, int> handlerInstance;
        private static int[] currentValues;
        private static byte[][] lastSyncObject;
        private static Dictionary<string, int> currentNode;
        private static int[] reasonHandle;
        private static byte[][] childWrapper;
        private static Dictionary<string, int> parentPath;
        private static int[] propStoreCollection;
        private static byte[][] addressDisposed;
        private static Dictionary<string, int> syncObjectHeader;
        private static int[] nextSyncObject;
        private static byte[][] propStoreMap;
        private static Dictionary<string, int> versionHandle;
        private static int[] timerLength;
        private static byte[][] cancelToken;
        private static Dictionary<string, int> activeLine;
        private static int[] sessionHeader;
        private static byte[][] urlHandle;
        private static Dictionary<string, int> currentOutput;
        private static int[] childColor;
        private static byte[][] propStoreHandle;
        private static Dictionary<string, int> lastWindow;
        private static int[] syncObjectInitialized;
        private static byte[][] logList;
    }
}
