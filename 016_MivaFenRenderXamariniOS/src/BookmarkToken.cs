/*
 * Declares fields for one part of a partial class derived from PluginInvoker, with no logic.
 * Forty-three fields are static and so shared by every instance: fourteen repeating triples of a
 * string-to-int dictionary, an int array and a jagged byte array, plus one jagged string array.
 * Three per-object fields sit between them.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class BookmarkToken : PluginInvoker
    {
        /// <summary>
        /// Reference fields declared without initializers stay null until assigned elsewhere, so
        /// readers must allow for null.
        /// </summary>
        private static Dictionary<string, int> nextUrl;
        private static int[] versionID;
        private static byte[][] rootReason;
        private static Dictionary<string, int> activeVariable;
        private static int[] generatorAvailable;
        private static byte[][] nextWrapper;
        private static Dictionary<string, int> fontHeader;
        private static int[] filterInitialized;
        private static byte[][] logPosition;
        private static Dictionary<string, int> lockAvailable;
        private static int[] handlerID;
        private static byte[][] propStoreCollection;
        /// <summary>
        /// Jagged array: each inner string array can have its own length or be null, and the outer
        /// array starts as null.
        /// </summary>
        private static string[][] keywordsPosition;
        /// <summary>
        /// Instance state: each object gets its own copy of these three fields, unlike the static
        /// ones around them.
        /// </summary>
        private Dictionary<string, int> rootId;
        private byte[][] firstCancel;
        /// <summary>
        /// Element type comes from the MivaFen.Graphics.Fonts.Otf namespace imported above.
        /// </summary>
        private OtfEncodingRecordTable[] versionInstance;
        /// <summary>
        /// The static dictionary, int array and byte array triples resume here and run to the end
        /// of the class.
        /// </summary>
        private static Dictionary<string, int> childAddress;
        private static int[] reasonDisposed;
        private static byte[][] lastCategory;
        private static Dictionary<string, int> versionHandle;
        private static int[] previousVersion;
        private static byte[][] urlPosition;
        private static Dictionary<string, int> previousId;
        private static int[] handlerEnabled;
        private static byte[][] addressDisposed;
        private static Dictionary<string, int> lastTimer;
        private static int[] parentFont;
        private static byte[][] previousWrapper;
        private static Dictionary<string, int> rootValues;
        private static int[] fontInitialized;
        private static byte[][] syncObjectPosition;
        private static Dictionary<string, int> activeUri;
        private static int[] fontCount;
        private static byte[][] addressCollection;
        private static Dictionary<string, int> lastUserData;
        private static int[] filterDisposed;
        private static byte[][] lastGenerator;
        private static Dictionary<string, int> rootUrl;
        private static int[] messageToken;
        private static byte[][] reasonAvailable;
        private static Dictionary<string, int> manager;
        private static int[] uriEnabled;
        private static byte[][] rootQuery;
        private static Dictionary<string, int> cancelList;
        private static int[] nextNames;
        private static byte[][] parentWrapper;
    }
}
