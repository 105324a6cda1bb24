/*
 * Declares part of the state of a class derived from PluginResolver, with no methods here. Apart
 * from two groups, the fields come in fourteen static triples, each a string-keyed dictionary of
 * ints, an int array and a jagged byte array, declared side by side. Other parts of the partial
 * class would have to fill and read these fields.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Static, so a single copy is shared by every DialogCollection instance, and an assignment
        /// made through one instance is seen by all the others; the same holds for each static
        /// field below.
        /// </summary>
        private static Dictionary<string, int> keywordsList;
        private static int[] urlID;
        private static byte[][] timerAvailable;
        private static Dictionary<string, int> childUri;
        private static int[] outputPosition;
        private static byte[][] currentWindow;
        private static Dictionary<string, int> cancelInitialized;
        private static int[] idDisposed;
        private static byte[][] wrapperLength;
        private static Dictionary<string, int> namesCache;
        private static int[] addressInitialized;
        private static byte[][] userData;
        /// <summary>
        /// A jagged string array, the only static field outside the dictionary, int array and byte
        /// array pattern.
        /// </summary>
        private static string[][] nextValues;
        /// <summary>
        /// These three are the only instance fields, so each object keeps its own copies. The third
        /// holds OtfEncodingRecordTable entries, an OpenType font type from
        /// MivaFen.Graphics.Fonts.Otf.
        /// </summary>
        private Dictionary<string, int> currentOptions;
        private byte[][] managerCount;
        private OtfEncodingRecordTable[] activeColor;
        private static Dictionary<string, int> uriLength;
        private static int[] rootGenerator;
        private static byte[][] keywordsInstance;
        private static Dictionary<string, int> previousVersion;
        private static int[] managerToken;
        private static byte[][] handlerPosition;
        private static Dictionary<string, int> firstPath;
        private static int[] lastTimer;
        private static byte[][] optionsInstance;
        private static Dictionary<string, int> parentLine;
        private static int[] firstLog;
        private static byte[][] rootAddress;
        private static Dictionary<string, int> addressAvailable;
        private static int[] firstColor;
        private static byte[][] previousGenerator;
        private static Dictionary<string, int> generator;
        private static int[] lastCancel;
        private static byte[][] queryCache;
        private static Dictionary<string, int> cancelEnabled;
        private static int[] parentSession;
        private static byte[][] sessionCollection;
        private static Dictionary<string, int> syncObjectCollection;
        private static int[] managerSet;
        private static byte[][] node;
        private static Dictionary<string, int> timerLength;
        private static int[] lockList;
        private static byte[][] previousQuery;
        private static Dictionary<string, int> addressMap;
        private static int[] valuesLength;
        private static byte[][] parentGenerator;
    }
}
