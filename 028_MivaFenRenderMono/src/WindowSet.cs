/*
 * Holds state for WindowSet, a MethodLoader subclass. Most fields are static and come in repeating
 * groups: a string-keyed integer dictionary, an integer array and an array of byte arrays, with a
 * few per-instance fields in between. Nothing here initializes them, so each is null until
 * assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    internal partial class WindowSet : MethodLoader
    {
        /// <summary>
        /// Because this field is static, it and every other static field here is shared by all
        /// WindowSet instances, so a change made through one object is seen through all of them.
        /// </summary>
        private static Dictionary<string, int> syncObjectInitialized;
        private static int[] logLength;
        private static byte[][] uriID;
        private static Dictionary<string, int> childFilter;
        private static int[] childPropStore;
        private static byte[][] pathLength;
        private static Dictionary<string, int> containerInstance;
        private static int[] rootCaption;
        private static byte[][] idHeader;
        private static Dictionary<string, int> lastLock;
        private static int[] categoryInitialized;
        private static byte[][] rootUri;
        /// <summary>
        /// This jagged string array is the only static field that falls outside the dictionary, int
        /// array and byte array grouping.
        /// </summary>
        private static string[][] previousGenerator;
        /// <summary>
        /// Unlike their neighbours, these three fields belong to each instance, so every WindowSet
        /// object carries its own copy.
        /// </summary>
        private Dictionary<string, int> previousContainer;
        private byte[][] urlEnabled;
        /// <summary>
        /// Both the array and each of its OtfEncodingRecordTable slots stay null until they are
        /// filled.
        /// </summary>
        private OtfEncodingRecordTable[] dataInitialized;
        private static Dictionary<string, int> versionCache;
        private static int[] cancelList;
        private static byte[][] colorCollection;
        private static Dictionary<string, int> timerDisposed;
        private static int[] windowDisposed;
        private static byte[][] valuesHeader;
        private static Dictionary<string, int> categoryList;
        private static int[] filterCount;
        private static byte[][] containerSet;
        private static Dictionary<string, int> cancelInstance;
        private static int[] wrapperHeader;
        private static byte[][] lastUserData;
        private static Dictionary<string, int> currentFilter;
        private static int[] nodeToken;
        private static byte[][] timerMap;
        private static Dictionary<string, int> previousKeywords;
        private static int[] sessionMap;
        private static byte[][] namesList;
        private static Dictionary<string, int> optionsMap;
        private static int[] containerList;
        private static byte[][] logCollection;
        private static Dictionary<string, int> captionHeader;
        private static int[] namesCount;
        private static byte[][] parentVersion;
        private static Dictionary<string, int> timerEnabled;
        private static int[] firstVariable;
        private static byte[][] previousAddress;
        private static Dictionary<string, int> uri;
        private static int[] timerID;
        private static byte[][] lastName;
    }
}
