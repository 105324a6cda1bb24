/*
 * Declares storage for AssistantHelper, which derives from EmulatorDictionary: mostly static
 * fields repeating a pattern of a string-to-int dictionary, an int array and a jagged byte array,
 * plus a few per-instance fields.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class AssistantHelper : EmulatorDictionary
    {
        /// <summary>
        /// No initializer is given, so this field and every field below stay null until assigned;
        /// the static ones are shared by all AssistantHelper instances.
        /// </summary>
        private static Dictionary<string, int> propStoreAvailable;
        private static int[] lastVersion;
        private static byte[][] lastOptions;
        private static Dictionary<string, int> containerInitialized;
        private static int[] timerPosition;
        private static byte[][] variableAvailable;
        private static Dictionary<string, int> previousVariable;
        private static int[] currentUri;
        private static byte[][] lastNames;
        private static Dictionary<string, int> addressInitialized;
        private static int[] sessionInstance;
        private static byte[][] logAvailable;
        /// <summary>
        /// This jagged string array is the one field that breaks the dictionary, int array, byte
        /// array pattern of its neighbours.
        /// </summary>
        private static string[][] containerHeader;
        /// <summary>
        /// This field and the next two are instance fields, so each AssistantHelper holds its own
        /// copies, unlike the static fields around them.
        /// </summary>
        private Dictionary<string, int> variablePosition;
        private byte[][] dataList;
        /// <summary>
        /// This is the only field typed from the OpenType font namespace, holding an array of
        /// encoding record tables.
        /// </summary>
        private OtfEncodingRecordTable[] keywordsID;
        /// <summary>
        /// Static fields resume here and keep the same three-field pattern to the end of the class.
        /// </summary>
        private static Dictionary<string, int> cancelMap;
        private static int[] rootUri;
        private static byte[][] versionID;
        private static Dictionary<string, int> lastTimer;
        private static int[] rootReason;
        private static byte[][] propStoreHandle;
        private static Dictionary<string, int> optionsID;
        private static int[] parentSession;
        private static byte[][] lastPath;
        private static Dictionary<string, int> nodeDisposed;
        private static int[] generator;
        private static byte[][] wrapperEnabled;
        private static Dictionary<string, int> valuesHandle;
        private static int[] currentValues;
        private static byte[][] childOutput;
        private static Dictionary<string, int> activeFont;
        private static int[] keywordsMap;
        private static byte[][] nodeList;
        private static Dictionary<string, int> wrapperHandle;
        private static int[] namesAvailable;
        private static byte[][] captionPosition;
        private static Dictionary<string, int> valuesHeader;
        private static int[] userDataList;
        private static byte[][] userDataInstance;
        private static Dictionary<string, int> nextVersion;
        private static int[] addressCollection;
        private static byte[][] captionCache;
        private static Dictionary<string, int> queryMap;
        private static int[] uriPosition;
        private static byte[][] queryHandle;
    }
}
