/*
 * Declares the fields of the LineTree partial class, a ControlEditor subclass. Most are static and
 * come in repeated groups of three: a string-to-int dictionary, an int array and a jagged byte
 * array. Three instance fields sit among them.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class LineTree : ControlEditor
    {
        /// <summary>
        /// Static fields like this one are shared by every LineTree instance and hold null until
        /// assigned.
        /// </summary>
        private static Dictionary<string, int> address;
        private static int[] handlerEnabled;
        private static byte[][] uriPosition;
        private static Dictionary<string, int> propStoreEnabled;
        private static int[] outputPosition;
        private static byte[][] keywordsToken;
        private static Dictionary<string, int> syncObjectHandle;
        private static int[] rootVariable;
        private static byte[][] keywordsHeader;
        private static Dictionary<string, int> versionList;
        private static int[] previousQuery;
        private static byte[][] currentUrl;
        /// <summary>
        /// A jagged string array, and the only static field that is not part of a dictionary, int
        /// array and byte array group.
        /// </summary>
        private static string[][] currentAddress;
        /// <summary>
        /// This field and the next two are instance fields, so each LineTree has its own copy,
        /// unlike the static fields around them.
        /// </summary>
        private Dictionary<string, int> addressEnabled;
        private byte[][] nameMap;
        /// <summary>
        /// The type is fully qualified because the file imports only System.Collections.Generic.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] parentManager;
        private static Dictionary<string, int> parentWrapper;
        private static int[] containerCollection;
        private static byte[][] idAvailable;
        private static Dictionary<string, int> userDataPosition;
        private static int[] categoryCollection;
        private static byte[][] firstVariable;
        private static Dictionary<string, int> windowEnabled;
        private static int[] handlerInstance;
        private static byte[][] nameCollection;
        private static Dictionary<string, int> parentUserData;
        private static int[] captionID;
        private static byte[][] containerCount;
        private static Dictionary<string, int> queryAvailable;
        private static int[] nextLock;
        private static byte[][] lastFont;
        private static Dictionary<string, int> captionInstance;
        private static int[] rootQuery;
        private static byte[][] handlerPosition;
        private static Dictionary<string, int> versionDisposed;
        private static int[] windowInitialized;
        private static byte[][] firstOptions;
        private static Dictionary<string, int> childOptions;
        private static int[] fontToken;
        private static byte[][] versionToken;
        private static Dictionary<string, int> manager;
        private static int[] timerMap;
        private static byte[][] activeContainer;
        private static Dictionary<string, int> fontHeader;
        private static int[] cancelToken;
        private static byte[][] queryLength;
    }
}
