/*
 * Holds the storage for one part of a partial class derived from QueueProvider, and has no logic
 * of its own. The static fields come in repeating groups of three: a string-to-int dictionary, an
 * int array and a jagged byte array. Nothing here has an initializer, so every field stays null
 * until code assigns it.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
    internal partial class ToolboxLoader : QueueProvider
    {
        private static Dictionary<string, int> idInitialized;
        private static int[] addressAvailable;
        private static byte[][] nextContainer;
        private static Dictionary<string, int> queryHeader;
        private static int[] sessionInitialized;
        private static byte[][] lastCancel;
        private static Dictionary<string, int> containerLength;
        private static int[] optionsSet;
        private static byte[][] nextAddress;
        private static Dictionary<string, int> lastLog;
        private static int[] idID;
        private static byte[][] versionSet;
        /// <summary>
        /// This is the only static jagged string array; it breaks the dictionary, int array and
        /// byte array pattern around it.
        /// </summary>
        private static string[][] dataDisposed;
        /// <summary>
        /// These three fields are per instance, unlike the static ones, which all instances of the
        /// class share.
        /// </summary>
        private Dictionary<string, int> rootVersion;
        private byte[][] childValues;
        /// <summary>
        /// Holds an array of OTF encoding record tables from the font library imported above.
        /// </summary>
        private OtfEncodingRecordTable[] parentWrapper;
        /// <summary>
        /// The static three-field groups resume here and continue to the end of the class.
        /// </summary>
        private static Dictionary<string, int> previousWindow;
        private static int[] handlerCount;
        private static byte[][] lastQuery;
        private static Dictionary<string, int> variableAvailable;
        private static int[] namesID;
        private static byte[][] categoryCache;
        private static Dictionary<string, int> firstWrapper;
        private static int[] variableDisposed;
        private static byte[][] lockSet;
        private static Dictionary<string, int> propStoreList;
        private static int[] sessionDisposed;
        private static byte[][] previousLog;
        private static Dictionary<string, int> idDisposed;
        private static int[] previousName;
        private static byte[][] logMap;
        private static Dictionary<string, int> nameDisposed;
        private static int[] firstColor;
        private static byte[][] rootTimer;
        private static Dictionary<string, int> nextVersion;
        private static int[] categorySet;
        private static byte[][] firstReason;
        private static Dictionary<string, int> dataCollection;
        private static int[] keywordsPosition;
        private static byte[][] lineAvailable;
        private static Dictionary<string, int> messageID;
        private static int[] colorHeader;
        private static byte[][] nextWindow;
        private static Dictionary<string, int> valuesCache;
        private static int[] queryHandle;
        private static byte[][] generatorInitialized;
    }
}
