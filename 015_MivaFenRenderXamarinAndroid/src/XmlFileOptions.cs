/*
 * Declares fields for one part of the partial class XmlFileOptions, which derives from PathSite;
 * this part has no methods or initializers, so each field stays at its default of null until
 * assigned. Most fields are static and come in repeating groups of three: a string-to-int
 * dictionary, an int array and a jagged byte array. Static fields are shared by every
 * XmlFileOptions instance, while the three instance fields in the middle of the list hold
 * per-object state.
 */
using System.Collections.Generic;
using System.Resources;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {
        private static System.Collections.Generic.Dictionary<string, int> propStoreLength;
        private static int[] rootPath;
        private static byte[][] firstVersion;
        private static System.Collections.Generic.Dictionary<string, int> childId;
        private static int[] activePath;
        private static byte[][] logCount;
        private static System.Collections.Generic.Dictionary<string, int> generatorInstance;
        private static int[] containerHeader;
        private static byte[][] fontInitialized;
        private static System.Collections.Generic.Dictionary<string, int> activePropStore;
        private static int[] log;
        private static byte[][] nextWrapper;
        /// <summary>
        /// A static jagged string array that stands alone, outside the three-field grouping around
        /// it.
        /// </summary>
        private static string[][] childCaption;
        /// <summary>
        /// The only instance fields start here: this dictionary, the jagged byte array and the
        /// encoding-record array below are held separately by each object.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> filterHandle;
        private byte[][] valuesEnabled;
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] valuesHeader;
        /// <summary>
        /// Static groups of three resume here and run to the end of the class, with ten more groups
        /// in the same dictionary, int array, byte array order.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> handlerAvailable;
        private static int[] namePosition;
        private static byte[][] keywordsList;
        private static System.Collections.Generic.Dictionary<string, int> propStoreList;
        private static int[] parentMessage;
        private static byte[][] childAddress;
        private static System.Collections.Generic.Dictionary<string, int> categoryDisposed;
        private static int[] syncObjectSet;
        private static byte[][] containerDisposed;
        private static System.Collections.Generic.Dictionary<string, int> addressLength;
        private static int[] lockHandle;
        private static byte[][] timerCache;
        private static System.Collections.Generic.Dictionary<string, int> outputInitialized;
        private static int[] nextHandler;
        private static byte[][] reasonLength;
        private static System.Collections.Generic.Dictionary<string, int> reasonCollection;
        private static int[] userDataCache;
        private static byte[][] nextAddress;
        private static System.Collections.Generic.Dictionary<string, int> rootId;
        private static int[] containerCount;
        private static byte[][] nextMessage;
        private static System.Collections.Generic.Dictionary<string, int> reasonHeader;
        private static int[] lockAvailable;
        private static byte[][] activeFilter;
        private static System.Collections.Generic.Dictionary<string, int> outputPosition;
        private static int[] previousUserData;
        private static byte[][] idList;
        private static System.Collections.Generic.Dictionary<string, int> lockCache;
        private static int[] reasonInstance;
        private static byte[][] firstTimer;
    }
}
