/*
 * Declares the fields of a partial class derived from FileSite, with no methods. Most fields are
 * static, shared by every instance, and they come in repeating groups of three: a dictionary from
 * string to int, an int array and an array of byte arrays. A jagged string array and three
 * per-instance fields interrupt this pattern partway through.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Objects;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// None of these fields has an initializer, so each starts as null until something assigns
        /// it. Each group begins with a dictionary like this one.
        /// </summary>
        private static Dictionary<string, int> activeCancel;
        private static int[] sessionSet;
        private static byte[][] generatorEnabled;
        private static Dictionary<string, int> dataCount;
        private static int[] parentHandler;
        private static byte[][] cancelLength;
        private static Dictionary<string, int> filterPosition;
        private static int[] currentHandler;
        private static byte[][] idToken;
        private static Dictionary<string, int> parentMessage;
        private static int[] previousOptions;
        private static byte[][] caption;
        /// <summary>
        /// This is the only jagged string array in the class, and it breaks the dictionary, int
        /// array and byte array grouping.
        /// </summary>
        private static string[][] reasonToken;
        /// <summary>
        /// Unlike the static fields, these three belong to each object, so every instance holds its
        /// own dictionary, byte arrays and encoding record tables.
        /// </summary>
        private Dictionary<string, int> userDataDisposed;
        private byte[][] keywordsEnabled;
        private OtfEncodingRecordTable[] wrapperEnabled;
        /// <summary>
        /// The static three-field grouping starts again here and continues to the end of the class.
        /// </summary>
        private static Dictionary<string, int> syncObjectCache;
        private static int[] currentPath;
        private static byte[][] parentCancel;
        private static Dictionary<string, int> reason;
        private static int[] lastData;
        private static byte[][] managerInstance;
        private static Dictionary<string, int> managerCollection;
        private static int[] lastUrl;
        private static byte[][] queryLength;
        private static Dictionary<string, int> categoryList;
        private static int[] nextQuery;
        private static byte[][] windowPosition;
        private static Dictionary<string, int> parentGenerator;
        private static int[] lastWrapper;
        private static byte[][] variableSet;
        private static Dictionary<string, int> nameInitialized;
        private static int[] rootNames;
        private static byte[][] queryCache;
        private static Dictionary<string, int> rootName;
        private static int[] syncObjectSet;
        private static byte[][] rootPath;
        private static Dictionary<string, int> activeVersion;
        private static int[] pathSet;
        private static byte[][] lastWindow;
        private static Dictionary<string, int> windowCache;
        private static int[] queryMap;
        private static byte[][] lockEnabled;
        private static Dictionary<string, int> cancelList;
        private static int[] filterList;
        private static byte[][] nextNode;
    }
}
