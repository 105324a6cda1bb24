/*
 * Declares storage for a partial MenuTable class that derives from StubSettings. It holds three
 * instance fields: two collections and one array of OtfEncodingRecordTable entries. The rest is a
 * long run of static fields that repeats a pattern of a string-to-int dictionary, an int array and
 * a jagged byte array. No initializers appear, so every field starts as null until assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Uwp
{
    internal partial class MenuTable : StubSettings
    {
        /// <summary>
        /// Each MenuTable object has its own copy of this field and the next one, unlike the static
        /// fields below.
        /// </summary>
        private Dictionary<string, int> messageList;
        private byte[][] variableToken;
        
        /// <summary>
        /// Static fields are shared by all MenuTable instances, so a value assigned through one
        /// object is seen through every other.
        /// </summary>
        private static Dictionary<string, int> queryHeader;
        private static int[] firstFont;
        private static byte[][] outputInstance;
        private static Dictionary<string, int> managerCache;
        private static int[] activeVariable;
        private static byte[][] nextFont;
        private static Dictionary<string, int> dataHandle;
        private static int[] previousUri;
        private static byte[][] generatorHeader;
        private static Dictionary<string, int> lockCache;
        private static int[] nextUrl;
        private static byte[][] keywordsSet;
        /// <summary>
        /// The only jagged string array, breaking the dictionary, int array and byte array pattern.
        /// </summary>
        private static string[][] lineInitialized;
        /// <summary>
        /// An instance field among static neighbours, holding tables of the OpenType font type
        /// OtfEncodingRecordTable.
        /// </summary>
        private OtfEncodingRecordTable[] namesAvailable;
        private static Dictionary<string, int> outputID;
        private static int[] managerPosition;
        private static byte[][] optionsHeader;
        private static Dictionary<string, int> addressCollection;
        private static int[] previousMessage;
        private static byte[][] firstMessage;
        private static Dictionary<string, int> captionCache;
        private static int[] lastCategory;
        private static byte[][] userDataID;
        private static Dictionary<string, int> currentNames;
        private static int[] wrapperDisposed;
        private static byte[][] addressLength;
        private static Dictionary<string, int> url;
        private static int[] dataHeader;
        private static byte[][] nameHandle;
        private static Dictionary<string, int> variableInitialized;
        private static int[] sessionCache;
        private static byte[][] reasonInitialized;
        private static Dictionary<string, int> firstLock;
        private static int[] cancelHeader;
        private static byte[][] containerLength;
        private static Dictionary<string, int> parentCategory;
        private static int[] firstPath;
        private static byte[][] propStoreHeader;
        private static Dictionary<string, int> optionsInitialized;
        private static int[] versionMap;
        private static byte[][] versionList;
        private static Dictionary<string, int> valuesInitialized;
        private static int[] previousContainer;
        /// <summary>
        /// Ends the repeating triple; like every field here, it stays null until assigned.
        /// </summary>
        private static byte[][] lineHeader;
    }
}
