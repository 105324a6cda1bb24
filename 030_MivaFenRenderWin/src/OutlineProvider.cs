/*
 * Declares the fields of OutlineProvider, a DiskFactory subclass: a large set of static tables
 * shared by every instance, plus three fields that each object holds on its own.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;
    using MivaFen.Graphics.Fonts.Otf;

    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// Static fields come in repeating triples of a string-to-int dictionary, an int array and
        /// a jagged byte array. Being static, they are shared across all instances and stay null
        /// until assigned.
        /// </summary>
        private static Dictionary<string, int> nextCategory;
        private static int[] lockToken;
        private static byte[][] versionAvailable;
        private static Dictionary<string, int> keywordsInstance;
        private static int[] previousUrl;
        private static byte[][] logCollection;
        private static Dictionary<string, int> filterAvailable;
        private static int[] containerEnabled;
        private static byte[][] sessionCount;
        private static Dictionary<string, int> currentVariable;
        private static int[] lastCaption;
        private static byte[][] managerAvailable;
        /// <summary>
        /// This jagged string array is the one static field that breaks the triple pattern.
        /// </summary>
        private static string[][] managerLength;
        /// <summary>
        /// The three instance fields here are separate for each OutlineProvider object, unlike the
        /// static tables around them.
        /// </summary>
        private Dictionary<string, int> queryInstance;
        private byte[][] uri;
        /// <summary>
        /// Holds OpenType encoding record tables from the Otf font library.
        /// </summary>
        private OtfEncodingRecordTable[] urlHandle;
        /// <summary>
        /// The static triple pattern resumes here and runs to the end of the class.
        /// </summary>
        private static Dictionary<string, int> colorInstance;
        private static int[] nextNode;
        private static byte[][] activeSession;
        private static Dictionary<string, int> childPath;
        private static int[] parentVariable;
        private static byte[][] idInstance;
        private static Dictionary<string, int> outputPosition;
        private static int[] activeAddress;
        private static byte[][] categoryEnabled;
        private static Dictionary<string, int> userDataSet;
        private static int[] valuesEnabled;
        private static byte[][] activeManager;
        private static Dictionary<string, int> childOutput;
        private static int[] rootTimer;
        private static byte[][] currentId;
        private static Dictionary<string, int> variableToken;
        private static int[] messageLength;
        private static byte[][] previousReason;
        private static Dictionary<string, int> filterDisposed;
        private static int[] log;
        private static byte[][] activeOptions;
        private static Dictionary<string, int> pathID;
        private static int[] messageInstance;
        private static byte[][] windowAvailable;
        private static Dictionary<string, int> handlerSet;
        private static int[] currentReason;
        private static byte[][] reasonHeader;
        private static Dictionary<string, int> activeOutput;
        private static int[] reasonLength;
        private static byte[][] rootId;
    }
}
