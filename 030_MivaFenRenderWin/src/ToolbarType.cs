/*
 * Declares the storage of a partial class deriving from ProcessSet: string-to-int dictionaries,
 * int arrays, jagged byte and string arrays, and an array of OpenType encoding record tables. Only
 * three fields, activeKeywords, pathPosition and variableList, belong to each instance; every
 * other field is static, so all ToolbarType objects share it. No field has an initializer, so each
 * starts as null.
 */
using System.Security;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen;

namespace MivaFen.Render.Win {
    internal partial class ToolbarType : ProcessSet{

        /// <summary>
        /// Per-instance map, unlike the other dictionaries, which are static and shared across
        /// instances.
        /// </summary>
        private Dictionary<string, int> activeKeywords;

        private static Dictionary<string, int> previousUri;

        /// <summary>
        /// Per-instance array of OTF encoding record tables; it is null until assigned, and so are
        /// its elements once it is created.
        /// </summary>
        private OtfEncodingRecordTable[] pathPosition;

        private static Dictionary<string, int> nextNode;

        private static Dictionary<string, int> previousCategory;

        private static Dictionary<string, int> sessionEnabled;

        private static Dictionary<string, int> reasonToken;

        private static Dictionary<string, int> managerEnabled;

        private static Dictionary<string, int> windowCache;

        private static Dictionary<string, int> propStoreCount;

        private static Dictionary<string, int> categoryLength;

        private static Dictionary<string, int> messageList;

        private static Dictionary<string, int> optionsEnabled;

        private static Dictionary<string, int> activeName;

        private static int[] dataPosition;

        private static byte[][] containerMap;

        private static byte[][] nodeHeader;

        private static int[] childNames;

        private static byte[][] messageSet;

        private static int[] parentCancel;

        private static byte[][] propStoreID;

        private static byte[][] windowInstance;

        private static byte[][] childFilter;

        private static byte[][] previousTimer;

        private static byte[][] cancelInitialized;

        private static byte[][] valuesLength;

        private static byte[][] categoryEnabled;

        private static byte[][] activeTimer;

        private static int[] optionsMap;

        /// <summary>
        /// Jagged string array: each inner array is a separate object and may have its own length,
        /// or be null.
        /// </summary>
        private static string[][] previousLog;

        private static byte[][] logSet;

        private static int[] propStoreList;

        private static byte[][] sessionToken;

        private static int[] parentName;

        private static int[] messageHeader;

        private static byte[][] fontMap;

        private static int[] previousCancel;

        private static int[] fontInitialized;

        private static int[] wrapperLength;

        private static int[] colorCollection;

        private static int[] nextKeywords;

        /// <summary>
        /// Per-instance jagged byte array, separate from the static byte tables above.
        /// </summary>
        private byte[][] variableList;

        private static Dictionary<string, int> userDataToken;

        private static Dictionary<string, int> lineLength;

        private static int[] optionsAvailable;

        private static int[] userDataAvailable;

    }
}
