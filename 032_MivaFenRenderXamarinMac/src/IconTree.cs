/*
 * Declares the fields of this part of the partial IconTree class, which derives from NodeFactory:
 * a few per-instance tables keyed by string or holding byte arrays and OTF encoding record tables,
 * plus many static tables shared by all IconTree instances.
 */
using System.Collections.Generic;

using Foundation;
using CoreGraphics;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Images;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class IconTree : NodeFactory
    {
        /// <summary>
        /// Per-instance field with no initializer, so it is null until assigned.
        /// </summary>
        Dictionary<string, int> windowToken;
        byte[][] messageMap;
        /// <summary>
        /// Holds OtfEncodingRecordTable values from the imported OTF font namespace.
        /// </summary>
        OtfEncodingRecordTable[] reasonCount;
        
        /// <summary>
        /// Static, so one dictionary is shared by every instance; it has no initializer and starts
        /// null.
        /// </summary>
        static Dictionary<string, int> activeColor;
        static Dictionary<string, int> namesLength;
        static Dictionary<string, int> queryCount;
        static Dictionary<string, int> filterEnabled;
        static Dictionary<string, int> addressCollection;
        static Dictionary<string, int> cancelAvailable;
        static Dictionary<string, int> cancelID;

        static Dictionary<string, int> parentUri;
        static Dictionary<string, int> variableAvailable;
        static Dictionary<string, int> lastQuery;
        static Dictionary<string, int> currentLog;
        static Dictionary<string, int> nextHandler;
        static Dictionary<string, int> parentLock;
        /// <summary>
        /// Static int arrays, each null until assigned.
        /// </summary>
        static int[] optionsToken;
        static int[] containerCache;
        static int[] propStoreID;
        static int[] rootLock;
        static int[] cancelSet;
        static int[] lineHandle;
        static int[] pathHandle;
        static int[] dataDisposed;
        static int[] currentFilter;
        static int[] activeTimer;
        static int[] fontPosition;
        static int[] lineAvailable;
        static int[] parentName;
        static int[] dataHandle;
        
        /// <summary>
        /// Jagged arrays, so each inner byte array can have its own length.
        /// </summary>
        static byte[][] activeQuery;
        static byte[][] timerCount;
        static byte[][] versionCollection;
        static byte[][] colorLength;
        static byte[][] childSyncObject;
        static byte[][] rootUserData;
        static byte[][] dataCount;
        static byte[][] fontEnabled;
        static byte[][] managerInitialized;
        static byte[][] firstCaption;
        /// <summary>
        /// The only jagged array of strings among these tables.
        /// </summary>
        static string[][] parentReason;
        static byte[][] uriToken;
        static byte[][] parentUserData;
        static byte[][] valuesCount;
        static byte[][] managerDisposed;
        static Dictionary<string, int> logCache;
    }
}
