/*
 * Declares storage only for a partial class derived from OptionsLoader, with no methods or
 * initializers in this part, so every field starts as null until other code assigns it. Most
 * fields are static and come in repeating triples of a string-to-int dictionary, an int array and
 * a jagged byte array. The rest are one static jagged string array and three per-instance fields.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class FunctionProvider : OptionsLoader
    {
        /// <summary>
        /// Static fields like this one are shared by every FunctionProvider instance in the
        /// process, so a value assigned through one instance is seen by all others.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> timerHandle;
        private static int[] rootVariable;
        private static byte[][] categoryPosition;
        private static System.Collections.Generic.Dictionary<string, int> nextCancel;
        private static int[] logCache;
        private static byte[][] variableToken;
        private static System.Collections.Generic.Dictionary<string, int> variableCache;
        private static int[] previousColor;
        private static byte[][] optionsMap;
        private static System.Collections.Generic.Dictionary<string, int> urlAvailable;
        private static int[] optionsCache;
        private static byte[][] captionEnabled;
        /// <summary>
        /// This is the only jagged string array; it breaks the dictionary, int array and byte array
        /// pattern that runs through the static fields.
        /// </summary>
        private static string[][] dataHeader;
        /// <summary>
        /// This field and the next two are the only non-static ones, so each FunctionProvider
        /// instance holds its own copy rather than sharing it.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> wrapperHeader;
        private byte[][] optionsLength;
        /// <summary>
        /// Holds an array of OpenType encoding record tables from the MivaFen font types, one array
        /// per instance.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] timerID;
        /// <summary>
        /// From here to the end, the static fields return to the repeating triple of dictionary,
        /// int array and jagged byte array.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> parentAddress;
        private static int[] syncObjectList;
        private static byte[][] syncObjectInitialized;
        private static System.Collections.Generic.Dictionary<string, int> childCaption;
        private static int[] containerCache;
        private static byte[][] variableID;
        private static System.Collections.Generic.Dictionary<string, int> idEnabled;
        private static int[] colorHeader;
        private static byte[][] nextKeywords;
        private static System.Collections.Generic.Dictionary<string, int> parentLog;
        private static int[] filterAvailable;
        private static byte[][] logHeader;
        private static System.Collections.Generic.Dictionary<string, int> childQuery;
        private static int[] categoryInitialized;
        private static byte[][] idID;
        private static System.Collections.Generic.Dictionary<string, int> cancelToken;
        private static int[] logToken;
        private static byte[][] userDataPosition;
        private static System.Collections.Generic.Dictionary<string, int> rootTimer;
        private static int[] valuesToken;
        private static byte[][] valuesPosition;
        private static System.Collections.Generic.Dictionary<string, int> windowMap;
        private static int[] valuesList;
        private static byte[][] namesCount;
        private static System.Collections.Generic.Dictionary<string, int> nodeMap;
        private static int[] variableInstance;
        private static byte[][] logEnabled;
        private static System.Collections.Generic.Dictionary<string, int> nextPath;
        private static int[] currentColor;
        private static byte[][] pathCache;
    }
}
