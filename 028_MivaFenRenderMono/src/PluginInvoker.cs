/*
 * Declares the state of PluginInvoker, a DirectoryOptions subclass: mostly static fields laid out
 * as repeating runs of a string-to-int Dictionary, an int array and a jagged byte array, plus
 * three per-instance fields and one jagged string array. No field is initialized at its
 * declaration, so each one is null until assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    internal partial class PluginInvoker : DirectoryOptions
    {
        /// <summary>
        /// Static, so one dictionary is shared by every PluginInvoker instance; using it before it
        /// is assigned throws NullReferenceException.
        /// </summary>
        private static Dictionary<string, int> childId;

        private static int[] linePosition;

        /// <summary>
        /// In a jagged array each inner byte array is allocated on its own, so rows can differ in
        /// length and any row may be null.
        /// </summary>
        private static byte[][] idLength;
        private static Dictionary<string, int> captionSet;

        private static int[] previousCategory;

        private static byte[][] messageCache;

        private static Dictionary<string, int> variableSet;

        private static int[] parentHandler;

        private static byte[][] nextMessage;
        private static Dictionary<string, int> currentTimer;

        private static int[] reasonInitialized;

        private static byte[][] logPosition;

        /// <summary>
        /// The same jagged layout applies here: each inner string array has its own length.
        /// </summary>
        private static string[][] firstFilter;
        /// <summary>
        /// Unlike the static fields, this field and the two after it belong to each instance, so
        /// every PluginInvoker holds its own copies.
        /// </summary>
        private Dictionary<string, int> handlerHeader;

        private byte[][] managerAvailable;

        private OtfEncodingRecordTable[] windowToken;
        private static Dictionary<string, int> nextLock;

        private static int[] handlerAvailable;

        private static byte[][] reasonInstance;

        private static Dictionary<string, int> containerDisposed;

        private static int[] outputDisposed;

        private static byte[][] nameEnabled;

        private static Dictionary<string, int> cancelMap;

        private static int[] reasonAvailable;

        private static byte[][] reasonList;

        private static Dictionary<string, int> addressSet;

        private static int[] variableCollection;

        private static byte[][] logInstance;

        private static Dictionary<string, int> query;

        private static int[] uriHeader;

        private static byte[][] filterCount;
        private static Dictionary<string, int> rootOptions;

        private static int[] cancelLength;

        private static byte[][] rootWrapper;
        private static Dictionary<string, int> childCategory;

        private static int[] urlLength;

        private static byte[][] childLog;

        private static Dictionary<string, int> handlerHandle;

        private static int[] uriToken;

        private static byte[][] idToken;

        private static Dictionary<string, int> colorCollection;

        private static int[] childMessage;

        private static byte[][] currentPropStore;

        private static Dictionary<string, int> containerSet;
        
        private static int[] windowInitialized;
        
        /// <summary>
        /// Ends the fourteenth dictionary, int array and byte array run.
        /// </summary>
        private static byte[][] syncObjectDisposed;
    }
}
