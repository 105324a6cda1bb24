/*
 * Declares the storage fields of a partial class derived from ToolbarSettings, with no methods
 * here that read or write them. Most fields are static, so every instance shares one value. Three
 * fields are per instance: firstVariable, namesHandle and nodeID. The types repeat in loose groups
 * of a string-to-int dictionary, an int array and a jagged byte array.
 */
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using MivaFen.Graphics;
using MivaFen.Graphics.Color;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AddinProvider : ToolbarSettings
    {
        /// <summary>
        /// A static field with no initializer stays null until some code assigns it. Once assigned,
        /// the same dictionary is seen by every AddinProvider instance.
        /// </summary>
        private static Dictionary<string, int> syncObjectInstance;

        private static int[] parentSyncObject;

        private static byte[][] lineToken;

        private static Dictionary<string, int> containerDisposed;

        /// <summary>
        /// Unlike the static dictionaries around it, this one is per instance, so each
        /// AddinProvider holds its own reference.
        /// </summary>
        private Dictionary<string, int> firstVariable;

        private static int[] fontPosition;

        /// <summary>
        /// A per-instance jagged byte array; each object can point at different inner arrays.
        /// </summary>
        private byte[][] namesHandle;

        private static byte[][] valuesHeader;

        private static Dictionary<string, int> cancelInstance;

        private static int[] currentAddress;

        private static byte[][] versionAvailable;

        private static Dictionary<string, int> pathLength;

        private static int[] activeContainer;

        private static byte[][] dataHandle;

        /// <summary>
        /// The only jagged string array among these fields.
        /// </summary>
        private static string[][] nextNode;

        private static Dictionary<string, int> logAvailable;

        /// <summary>
        /// A per-instance array of OTF encoding record tables from the MivaFen font types.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] nodeID;

        private static byte[][] idList;

        private static Dictionary<string, int> lastMessage;

        private static int[] parentCancel;

        private static byte[][] managerInstance;

        private static Dictionary<string, int> uriAvailable;

        private static int[] windowInitialized;

        private static byte[][] uriID;

        private static Dictionary<string, int> dataCache;

        private static int[] activeOptions;

        private static byte[][] currentValues;

        private static Dictionary<string, int> rootLock;

        private static int[] timerInstance;

        private static byte[][] fontToken;

        private static Dictionary<string, int> keywordsToken;

        private static int[] activeLock;

        private static int[] generator;

        private static byte[][] pathHandle;

        private static Dictionary<string, int> categoryInitialized;

        private static int[] pathDisposed;

        private static byte[][] versionEnabled;

        private static Dictionary<string, int> propStoreAvailable;

        private static int[] rootHandler;

        private static byte[][] activeOutput;

        private static Dictionary<string, int> containerHeader;

        private static int[] cancelAvailable;

        private static byte[][] lineInstance;

        private static Dictionary<string, int> versionCount;

        private static int[] valuesMap;

        private static byte[][] colorCollection;
    }
}
