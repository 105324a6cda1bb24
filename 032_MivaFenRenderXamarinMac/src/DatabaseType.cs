/*
 * Declares only storage for a class derived from ProjectEventArgs. Most of it is static groups,
 * each made of a string-to-int dictionary, an int array and a jagged byte array. Three
 * per-instance fields sit among them, one holding OpenType encoding record tables. No field has an
 * initializer, so every one starts as null until it is assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
 
namespace MivaFen.Render.Xamarin.Mac {
    
    internal partial class DatabaseType : ProjectEventArgs
    {
        /// <summary>
        /// Static fields are shared by every instance. This dictionary, int array and byte-array
        /// array form one of several triples with the same shape.
        /// </summary>
        private static Dictionary<string, int> versionCache;
        private static int[] previousPath;
        private static byte[][] previousSyncObject;

        private static Dictionary<string, int> containerSet;
        private static int[] firstOutput;
        private static byte[][] wrapperInitialized;

        private static Dictionary<string, int> handlerToken;
        private static int[] fontPosition;
        private static byte[][] colorDisposed;

        private static Dictionary<string, int> captionAvailable;
        private static int[] timerPosition;
        private static byte[][] lockInstance;

        /// <summary>
        /// A jagged string array is the only static field that is not part of a dictionary, int
        /// array and byte-array triple.
        /// </summary>
        private static string[][] captionDisposed;
        /// <summary>
        /// Unlike the static fields, these three belong to each object and start null for every new
        /// instance.
        /// </summary>
        private Dictionary<string, int> variableCount;
        private byte[][] fontSet;
        /// <summary>
        /// OtfEncodingRecordTable comes from the imported MivaFen.Graphics.Fonts.Otf namespace.
        /// </summary>
        private OtfEncodingRecordTable[] addressLength;
        /// <summary>
        /// The static triple pattern resumes here and repeats through the end of the class.
        /// </summary>
        private static Dictionary<string, int> reasonList;
        private static int[] handlerMap;
        private static byte[][] querySet;
        private static Dictionary<string, int> idPosition;
        private static int[] addressInstance;
        private static byte[][] categoryCollection;
        private static Dictionary<string, int> versionInstance;
        private static int[] lastUri;
        private static byte[][] lastPath;
        private static Dictionary<string, int> outputLength;
        private static int[] outputInitialized;
        private static byte[][] nodeMap;
        private static Dictionary<string, int> uriSet;
        private static int[] nextReason;
        private static byte[][] syncObjectCollection;
        private static Dictionary<string, int> namesInitialized;
        private static int[] urlSet;
        private static byte[][] fontHandle;
        private static Dictionary<string, int> nodeList;
        private static int[] wrapperPosition;
        private static byte[][] messageInstance;
        private static Dictionary<string, int> nameEnabled;
        private static int[] fontHeader;
        private static byte[][] reasonEnabled;
        private static Dictionary<string, int> idDisposed;
        private static int[] pathLength;
        private static byte[][] userDataList;
        private static Dictionary<string, int> firstManager;
        private static int[] lastSyncObject;
        private static byte[][] previousHandler;
    }
}
