/*
 * Declares the state of one part of ClientSet, a class derived from DomainManager, as static
 * tables shared by all instances plus three fields kept per instance. Most static fields come in
 * groups of three: a string-to-int dictionary, an int array and a jagged byte array. None has an
 * initializer, so each field is null until assigned, and any member access before that throws a
 * NullReferenceException.
 */
namespace MivaFen.Render.Win
{
    internal partial class ClientSet : DomainManager
    {
        /// <summary>
        /// A Dictionary&lt;string, int&gt; indexer throws KeyNotFoundException for an absent key,
        /// while TryGetValue returns false and sets the value to 0.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> syncObjectHandle;
        private static int[]                                              optionsEnabled;
        /// <summary>
        /// A jagged byte array: each inner array has its own length and can itself be null, so both
        /// levels need checks before indexing.
        /// </summary>
        private static byte[][]                                           handlerInitialized;
        private static System.Collections.Generic.Dictionary<string, int> categoryCount;
        private static int[]                                              sessionLength;
        private static byte[][]                                           fontPosition;
        private static System.Collections.Generic.Dictionary<string, int> uriPosition;
        private static int[]                                              queryCount;
        private static byte[][]                                           cancelSet;
        private static System.Collections.Generic.Dictionary<string, int> logInstance;
        private static int[]                                              optionsSet;
        private static byte[][]                                           parentReason;
        /// <summary>
        /// The @ prefix lets the C# keyword lock serve as the field name; this jagged string array
        /// stands outside the three-field groups.
        /// </summary>
        private static string[][]                                         @lock;
        /// <summary>
        /// These three fields are instance fields, so each ClientSet object holds its own copy,
        /// unlike the static fields around them.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> categoryInstance;
        private byte[][]                                         parentUri;
        /// <summary>
        /// Holds OpenType encoding record tables from the MivaFen font library; after allocation,
        /// each slot stays null until it is filled.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] windowMap;
        /// <summary>
        /// The static three-field groups resume here in the same dictionary, int array, jagged byte
        /// array order, for ten more groups to the end of the class.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> previousCaption;
        private static int[]                                              pathCache;
        private static byte[][]                                           parentWrapper;
        private static System.Collections.Generic.Dictionary<string, int> categoryHeader;
        private static int[]                                              nameCount;
        private static byte[][]                                           versionPosition;
        private static System.Collections.Generic.Dictionary<string, int> keywordsPosition;
        private static int[]                                              linePosition;
        private static byte[][]                                           messageHeader;
        private static System.Collections.Generic.Dictionary<string, int> reason;
        private static int[]                                              activeWrapper;
        private static byte[][]                                           propStoreMap;
        private static System.Collections.Generic.Dictionary<string, int> rootCancel;
        private static int[]                                              currentData;
        private static byte[][]                                           reasonEnabled;
        private static System.Collections.Generic.Dictionary<string, int> childHandler;
        private static int[]                                              messageInitialized;
        private static byte[][]                                           fontInitialized;
        private static System.Collections.Generic.Dictionary<string, int> currentLog;
        private static int[]                                              previousVersion;
        private static byte[][]                                           captionCollection;
        private static System.Collections.Generic.Dictionary<string, int> generatorHeader;
        private static int[]                                              userData;
        private static byte[][]                                           uriLength;
        private static System.Collections.Generic.Dictionary<string, int> urlID;
        private static int[]                                              colorDisposed;
        private static byte[][]                                           nextVariable;
        private static System.Collections.Generic.Dictionary<string, int> managerID;
        private static int[]                                              generatorCollection;
        private static byte[][]                                           namesAvailable;
    }
}
