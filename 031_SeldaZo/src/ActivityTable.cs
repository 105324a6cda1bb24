/*
 * Declares only the fields of a partial class derived from RegistryHelper, mostly static and set
 * out in repeating groups of three: a string-to-int dictionary, an int array and a jagged byte
 * array.
 */
namespace SeldaZo
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Fonts.Otf;

    internal partial class ActivityTable : RegistryHelper
    {
        // Fields
        private static Dictionary<string, int> urlCount;
        private static int[] firstLog;
        private static byte[][] namePosition;
        private static Dictionary<string, int> childLock;
        private static int[] windowInstance;
        private static byte[][] parentColor;
        private static Dictionary<string, int> parentCategory;
        private static int[] keywordsList;
        private static byte[][] keywordsPosition;
        private static Dictionary<string, int> windowCache;
        private static int[] pathCache;
        private static byte[][] firstLock;
        /// <summary>
        /// Unlike the byte[][] fields of the other groups, this jagged array holds strings, so it
        /// breaks the three-field pattern.
        /// </summary>
        private static string[][] variablePosition;
        /// <summary>
        /// These next three fields are instance fields, so each ActivityTable object has its own
        /// copy, while every static field is shared by all instances.
        /// </summary>
        private Dictionary<string, int> rootCaption;
        private byte[][] cancelDisposed;
        /// <summary>
        /// Its element type comes from MivaFen.Graphics.Fonts.Otf, which is why that using
        /// directive is present.
        /// </summary>
        private OtfEncodingRecordTable[] pathCollection;
        /// <summary>
        /// From here to the end, the static fields return to the dictionary, int array and jagged
        /// byte array grouping.
        /// </summary>
        private static Dictionary<string, int> urlHeader;
        private static int[] rootPath;
        private static byte[][] lastManager;
        private static Dictionary<string, int> uriPosition;
        private static int[] addressID;
        private static byte[][] lockToken;
        private static Dictionary<string, int> previousCancel;
        private static int[] addressCollection;
        private static byte[][] wrapperPosition;
        private static Dictionary<string, int> optionsPosition;
        private static int[] childSyncObject;
        private static byte[][] currentCaption;
        private static Dictionary<string, int> childUserData;
        private static int[] uriCollection;
        private static byte[][] previousVariable;
        private static Dictionary<string, int> currentVariable;
        private static int[] windowCollection;
        private static byte[][] wrapperAvailable;
        private static Dictionary<string, int> keywordsID;
        private static int[] generatorMap;
        private static byte[][] pathInstance;
        private static Dictionary<string, int> query;
        private static int[] childNames;
        private static byte[][] cancelCache;
        private static Dictionary<string, int> colorMap;
        private static int[] uriInstance;
        private static byte[][] pathAvailable;
        private static Dictionary<string, int> containerLength;
        private static int[] activeWrapper;
        private static byte[][] nextContainer;
    }
}
