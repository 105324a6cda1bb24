/*
 * Declares storage for a partial class that derives from QueueCollection. Most fields are static
 * and come in repeating groups of a string-to-int dictionary, an int array and a jagged byte
 * array. Three per-instance fields sit among them. Nothing here initializes any field, so each
 * holds null until some code assigns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class ResourceContext: QueueCollection
    {
        /// <summary>
        /// Static fields like this one are shared by every ResourceContext instance rather than
        /// held per object.
        /// </summary>
        private static Dictionary<string, int> lastLock;
        private static int[] addressEnabled;
        private static byte[][] activeVersion;
        private static Dictionary<string, int> wrapperSet;
        private static int[] lastNames;
        private static byte[][] nodeID;
        private static Dictionary<string, int> uri;
        private static int[] keywordsCollection;
        private static byte[][] currentMessage;
        private static Dictionary<string, int> rootData;
        private static int[] previousName;
        private static byte[][] nextSyncObject;
        /// <summary>
        /// This is the only jagged string array, and it breaks the dictionary, int array and byte
        /// array grouping.
        /// </summary>
        private static string[][] sessionCollection;
        /// <summary>
        /// These three fields lack static, so each instance has its own copy; with no modifier they
        /// default to private access.
        /// </summary>
        Dictionary<string, int> nextUri;
        byte[][] managerList;
        MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] nextManager;
        /// <summary>
        /// Static declarations resume here, repeating the same three-field grouping through the end
        /// of the class.
        /// </summary>
        private static Dictionary<string, int> managerMap;
        private static int[] idCache;
        private static byte[][] versionInitialized;
        private static Dictionary<string, int> variablePosition;
        private static int[] childOptions;
        private static byte[][] lockInstance;
        private static Dictionary<string, int> filterInstance;
        private static int[] parentKeywords;
        private static byte[][] parentHandler;
        private static Dictionary<string, int> firstValues;
        private static int[] nodeCollection;
        private static byte[][] idList;
        private static Dictionary<string, int> childCancel;
        private static int[] queryID;
        private static byte[][] previousUserData;
        private static Dictionary<string, int> previousKeywords;
        private static int[] userDataToken;
        private static byte[][] timerPosition;
        private static Dictionary<string, int> firstId;
        private static int[] filterMap;
        private static byte[][] activeName;
        private static Dictionary<string, int> previousNode;
        private static int[] queryDisposed;
        private static byte[][] addressAvailable;
        private static Dictionary<string, int> containerHeader;
        private static int[] dataPosition;
        private static byte[][] wrapperMap;
        private static Dictionary<string, int> previousLog;
        private static int[] parentVersion;
        private static byte[][] childPath;
    }
}
