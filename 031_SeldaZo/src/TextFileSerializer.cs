/*
 * Holds the field declarations for one part of the partial TextFileSerializer, which derives from
 * AspectOptions. Most fields are static and repeat a triple of a string-to-int dictionary, an int
 * array and a jagged byte array. Only three fields, declared together, belong to each instance.
 */
namespace SeldaZo
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Fonts.Otf;

    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Static fields like this one are shared by every TextFileSerializer instance, so a value
        /// stored through one instance is visible to all of them.
        /// </summary>
        private static Dictionary<string, int> userData;
        private static int[] cancelCount;
        private static byte[][] idHeader;
        private static Dictionary<string, int> windowCollection;
        private static int[] queryDisposed;
        private static byte[][] syncObject;
        private static Dictionary<string, int> versionList;
        private static int[] rootCategory;
        private static byte[][] nameDisposed;
        private static Dictionary<string, int> generatorList;
        private static int[] captionSet;
        private static byte[][] managerLength;
        /// <summary>
        /// This is the only jagged string array, and it does not fit the dictionary, int-array and
        /// byte-array triple used by the fields around it.
        /// </summary>
        private static string[][] currentColor;
        /// <summary>
        /// This field and the next two are per instance, unlike their static neighbours, so each
        /// serializer keeps its own copy.
        /// </summary>
        private Dictionary<string, int> variableInitialized;
        private byte[][] optionsID;
        /// <summary>
        /// Holds OtfEncodingRecordTable values from the font namespace imported by the using
        /// directive.
        /// </summary>
        private OtfEncodingRecordTable[] nodeCount;
        /// <summary>
        /// From here to the end the static triple layout resumes, with ten more groups of a
        /// dictionary, an int array and a byte array.
        /// </summary>
        private static Dictionary<string, int> containerPosition;
        private static int[] lastKeywords;
        private static byte[][] versionPosition;
        private static Dictionary<string, int> cancelDisposed;
        private static int[] parentId;
        private static byte[][] childNames;
        private static Dictionary<string, int> addressEnabled;
        private static int[] dataAvailable;
        private static byte[][] lastAddress;
        private static Dictionary<string, int> lastVersion;
        private static int[] containerHandle;
        private static byte[][] captionMap;
        private static Dictionary<string, int> childSyncObject;
        private static int[] queryInstance;
        private static byte[][] nextCancel;
        private static Dictionary<string, int> versionInstance;
        private static int[] activeQuery;
        private static byte[][] nextReason;
        private static Dictionary<string, int> activePath;
        private static int[] activeLine;
        private static byte[][] previousWindow;
        private static Dictionary<string, int> wrapperCount;
        private static int[] rootMessage;
        private static byte[][] nodeCache;
        private static Dictionary<string, int> containerInstance;
        private static int[] variableList;
        private static byte[][] activeLog;
        private static Dictionary<string, int> childOptions;
        private static int[] rootPropStore;
        private static byte[][] dataCache;
    }
}
