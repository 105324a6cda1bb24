/*
 * Declares fields for PageTree, a partial class extending AddinLoader. Three instance fields hold
 * per-object data: a string-to-int dictionary, a jagged byte array and an array of OpenType
 * encoding record tables. The other forty-three fields are static, so every PageTree instance
 * shares them. Forty-two of them repeat one triple: a string-to-int dictionary, an int array and a
 * jagged byte array. The last is a jagged string array. No field has an initializer, so each one
 * starts as null until it is assigned.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PageTree : AddinLoader
    {
        /// <summary>
        /// Being an instance field, each PageTree object has its own dictionary, unlike the static
        /// dictionaries below.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> lineCache;

        /// <summary>
        /// Jagged array: each inner byte array is a separate object and can differ in length from
        /// the others.
        /// </summary>
        private byte[][] childHandler;

        /// <summary>
        /// The element type comes from the OpenType font namespace imported at the top of the file.
        /// </summary>
        private OtfEncodingRecordTable[] idSet;

        /// <summary>
        /// First of fourteen static triples; one copy exists per process, so a write through any
        /// instance is visible to all.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> activeUrl;

        private static int[] colorAvailable;

        private static byte[][] sessionInitialized;

        private static System.Collections.Generic.Dictionary<string, int> lineHandle;

        private static int[] valuesDisposed;

        private static byte[][] nodeCache;

        private static System.Collections.Generic.Dictionary<string, int> keywordsCollection;

        private static int[] userDataHeader;

        private static byte[][] pathAvailable;

        private static System.Collections.Generic.Dictionary<string, int> messageDisposed;

        private static int[] firstCategory;

        private static byte[][] fontInitialized;

        private static System.Collections.Generic.Dictionary<string, int> filterInitialized;

        private static int[] firstWindow;

        private static byte[][] userDataID;

        private static System.Collections.Generic.Dictionary<string, int> currentLock;

        private static int[] firstTimer;

        private static byte[][] handlerInstance;

        private static System.Collections.Generic.Dictionary<string, int> reasonList;

        private static int[] syncObjectCount;

        private static byte[][] previousContainer;

        private static System.Collections.Generic.Dictionary<string, int> idEnabled;

        private static int[] queryLength;

        private static byte[][] addressHandle;

        private static System.Collections.Generic.Dictionary<string, int> messageInstance;

        private static int[] fontCount;

        private static byte[][] currentNode;

        private static System.Collections.Generic.Dictionary<string, int> userDataToken;

        private static int[] cancelPosition;

        private static byte[][] activeHandler;

        private static System.Collections.Generic.Dictionary<string, int> rootNames;

        private static int[] cancelEnabled;

        private static byte[][] reasonID;

        private static System.Collections.Generic.Dictionary<string, int> currentWrapper;

        private static int[] previousData;

        private static byte[][] filterHeader;

        private static System.Collections.Generic.Dictionary<string, int> nodeAvailable;

        private static int[] rootLog;

        private static byte[][] idCache;

        private static System.Collections.Generic.Dictionary<string, int> filterCache;

        private static int[] dataInitialized;

        private static byte[][] keywordsSet;
        
        /// <summary>
        /// Each row of this jagged array can hold a different number of strings.
        /// </summary>
        private static string[][] versionSet;
    }
}
