/*
 * Declares the storage of a partial editor class derived from SolutionEditor. Most of it is static
 * tables that every instance reads, arranged in repeating sets of a dictionary, an int array and a
 * jagged byte array. A few per-instance fields are placed among them. None of the fields has an
 * initializer, so each one starts as null.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics.Fonts.Otf;
using SeldaZo.Common;
using MivaFen.Resources.ColorSpace;

namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {
        /// <summary>
        /// These static tables are shared by every CommanselneNoer instance. They come in groups of
        /// three: a string-to-int map, an int array and an array of byte arrays.
        /// </summary>
        private static Dictionary<string, int> nodeEnabled;
        private static int[] childCancel;
        private static byte[][] propStoreCount;
        private static Dictionary<string, int> rootWrapper;
        private static int[] lastPropStore;
        private static byte[][] generator;
        private static Dictionary<string, int> handlerMap;
        private static int[] colorPosition;
        private static byte[][] generatorMap;
        private static Dictionary<string, int> versionMap;
        private static int[] handlerLength;
        private static byte[][] versionAvailable;
        /// <summary>
        /// This static jagged string array does not follow the three-part pattern. It stands alone
        /// between the static groups.
        /// </summary>
        private static string[][] previousNames;
        /// <summary>
        /// These three fields are instance fields, so each editor holds its own copy rather than
        /// sharing it. They keep the dictionary-then-byte-array shape, but an array of
        /// OtfEncodingRecordTable takes the place of the int array.
        /// </summary>
        private Dictionary<string, int> colorID;
        private byte[][] activeLine;
        private OtfEncodingRecordTable[] activeName;
        /// <summary>
        /// The shared static groups resume here, in the same dictionary, int array and byte array
        /// order.
        /// </summary>
        private static Dictionary<string, int> parentCancel;
        private static int[] nextSyncObject;
        private static byte[][] idCount;
        private static Dictionary<string, int> rootOutput;
        private static int[] lastWindow;
        private static byte[][] captionID;
        private static Dictionary<string, int> syncObjectDisposed;
        private static int[] lineAvailable;
        private static byte[][] versionID;
        private static Dictionary<string, int> variableMap;
        private static int[] timerMap;
        private static byte[][] dataToken;
        private static Dictionary<string, int> parentWindow;
        private static int[] lastOutput;
        private static byte[][] urlInitialized;
        private static Dictionary<string, int> containerCache;
        private static int[] currentCancel;
        private static byte[][] outputLength;
        private static Dictionary<string, int> lastData;
        private static int[] categoryList;
        private static byte[][] messageCollection;
        private static Dictionary<string, int> nameInstance;
        private static int[] valuesList;
        private static byte[][] managerSet;
        private static Dictionary<string, int> containerCount;
        private static int[] pathHandle;
        private static byte[][] urlAvailable;
        private static Dictionary<string, int> lastLine;
        private static int[] timerInitialized;
        /// <summary>
        /// This is the final byte-array member of the last static group.
        /// </summary>
        private static byte[][] lastValues;
    }
}
