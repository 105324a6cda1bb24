/*
 * Holds ControlProvider state as fields only, with no methods: maps from string to int,
 * two-element int arrays, and jagged arrays with sixteen outer slots. Three fields belong to each
 * instance. All the rest are static, so every instance shares them. Each jagged array allocates
 * only its sixteen outer references, and every inner array stays null until something assigns it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MivaFen.Graphics.Adapters;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Pages;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts;
using System.Windows;

namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// A map from string keys to int values, kept per instance and empty at construction.
        /// Reading an absent key through the indexer throws KeyNotFoundException, whereas
        /// TryGetValue returns false.
        /// </summary>
        private Dictionary<string, int> parentContainer = new Dictionary<string, int>();

        /// <summary>
        /// Valid indexes run 0 through 15, and reading a slot that was never set yields null rather
        /// than an empty array.
        /// </summary>
        private byte[][] parentQuery = new byte[16][];

        /// <summary>
        /// Sixteen encoding record table references, all null when the instance is constructed.
        /// </summary>
        OtfEncodingRecordTable[] lineSet = new OtfEncodingRecordTable[16];

        /// <summary>
        /// From here on, every field is static, so its entries are shared by all ControlProvider
        /// instances and outlive any single one.
        /// </summary>
        private static Dictionary<string, int> fontHandle = new Dictionary<string, int>();

        /// <summary>
        /// The two values are set once at type initialization, but the elements can still be
        /// reassigned at run time.
        /// </summary>
        private static int[] nextVariable = { 15, 1 };

        private static byte[][] rootManager = new byte[16][];

        private static Dictionary<string, int> versionList = new Dictionary<string, int>();

        private static int[] namesPosition = { 5, 14 };

        private static byte[][] nextColor = new byte[16][];

        private static Dictionary<string, int> childNames = new Dictionary<string, int>();

        private static int[] nextKeywords = { 3, 1 };

        private static byte[][] syncObjectHandle = new byte[16][];

        private static Dictionary<string, int> containerID = new Dictionary<string, int>();

        private static int[] wrapperInitialized = { 14, 15 };

        private static byte[][] dataLength = new byte[16][];

        /// <summary>
        /// The only jagged table of strings. Like the byte tables, its sixteen inner arrays start
        /// null.
        /// </summary>
        private static string[][] dataAvailable = new string[16][];

        private static Dictionary<string, int> rootQuery = new Dictionary<string, int>();

        private static int[] url = { 0, 2 };

        private static byte[][] parentWrapper = new byte[16][];

        private static Dictionary<string, int> dataCount = new Dictionary<string, int>();

        private static int[] keywordsID = { 0, 2 };

        private static byte[][] userDataSet = new byte[16][];

        private static Dictionary<string, int> timerAvailable = new Dictionary<string, int>();

        private static int[] timerCount = { 7, 2 };

        private static byte[][] keywordsCollection = new byte[16][];

        private static Dictionary<string, int> lineAvailable = new Dictionary<string, int>();

        private static int[] nodeLength = { 4, 8 };

        private static byte[][] parentFilter = new byte[16][];

        private static Dictionary<string, int> variableHeader = new Dictionary<string, int>();

        private static int[] childSyncObject = { 11, 12 };

        private static byte[][] firstWrapper = new byte[16][];

        private static Dictionary<string, int> activeAddress = new Dictionary<string, int>();

        private static int[] namesCache = { 5, 7 };

        private static byte[][] propStoreToken = new byte[16][];

        private static Dictionary<string, int> childOptions = new Dictionary<string, int>();

        private static int[] cancelID = { 11, 8 };

        private static byte[][] firstName = new byte[16][];

        private static Dictionary<string, int> windowID = new Dictionary<string, int>();

        private static int[] previousReason = { 11, 8 };

        private static byte[][] namesCollection = new byte[16][];

        private static Dictionary<string, int> nextSyncObject = new Dictionary<string, int>();

        private static int[] generatorAvailable = { 10, 12 };

        private static byte[][] currentLock = new byte[16][];

        private static Dictionary<string, int> messageID = new Dictionary<string, int>();

        private static int[] rootFont = { 3, 10 };

        /// <summary>
        /// The last sixteen-slot byte table, following the same null-until-assigned rule as the
        /// others.
        /// </summary>
        private static byte[][] nameAvailable = new byte[16][];

    }
}
