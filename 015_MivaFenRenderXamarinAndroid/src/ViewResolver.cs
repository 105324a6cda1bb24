using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ViewResolver : PaneEditor
    {
        #region Fields
        /// <summary>
        /// Dictionary cache for current filter.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> currentFilter;
        /// <summary>
        /// Reusable filter list for current filter.
        /// </summary>
        static int[] outputList;
        /// <summary>
        /// Cache for current filter.
        /// </summary>
        static byte[][] queryInstance;
        /// <summary>
        /// Dictionary cache for name available.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> nameAvailable;
        /// <summary>
        /// Reusable wrapper list for name available.
        /// </summary>
        static int[] childWrapper;
        /// <summary>
        /// Cache for name available.
        /// </summary>
        static byte[][] namesCount;
        /// <summary>
        /// Dictionary cache for category count.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> categoryCount;
        /// <summary>
        /// Reusable header list for category count.
        /// </summary>
        static int[] valuesHeader;
        /// <summary>
        /// Cache for category count.
        /// </summary>
        static byte[][] userDataDisposed;
        /// <summary>
        /// Dictionary cache for parent lock.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> parentLock;
        /// <summary>
        /// Reusable token list for parent lock.
        /// </summary>
        static int[] queryToken;
        /// <summary>
        /// Cache for parent lock.
        /// </summary>
        static byte[][] dataLength;
        /// <summary>
        /// Static, so every ViewResolver shares this one jagged string table, and a write made
        /// through one instance is seen by all the others. It has no initializer, so it stays null
        /// until it is assigned. Each inner array can have its own length and may itself be null,
        /// so check both levels before indexing.
        /// </summary>
        static string[][] rootPropStore;
        /// <summary>
        /// Dictionary for caption id.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> captionID;
        /// <summary>
        /// This is a per-instance byte table, unlike the static byte[][] caches around it. Each
        /// ViewResolver holds its own copy, and changes here do not reach other instances. It is
        /// null until assigned. Each inner row is a separate array that can differ in length or be
        /// null.
        /// </summary>
        byte[][] firstMessage;
        /// <summary>
        /// These are per-instance font encoding records of type OtfEncodingRecordTable, kept apart
        /// from the shared static tables. The array is null until assigned, and its elements are
        /// reference slots that can be null even after the array exists.
        /// </summary>
        MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] previousReason;
        /// <summary>
        /// Dictionary cache for sync object initialized.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> syncObjectInitialized;
        /// <summary>
        /// Reusable element list for sync object initialized.
        /// </summary>
        static int[] address;
        /// <summary>
        /// Cache for sync object initialized.
        /// </summary>
        static byte[][] firstQuery;
        /// <summary>
        /// Dictionary cache for output count.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> outputCount;
        /// <summary>
        /// Reusable values list for output count.
        /// </summary>
        static int[] valuesAvailable;
        /// <summary>
        /// Cache for output count.
        /// </summary>
        static byte[][] captionMap;
        /// <summary>
        /// Dictionary cache for window map.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> windowMap;
        /// <summary>
        /// Reusable container list for window map.
        /// </summary>
        static int[] parentContainer;
        /// <summary>
        /// Cache for window map.
        /// </summary>
        static byte[][] childCategory;
        /// <summary>
        /// Dictionary cache for parent address.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> parentAddress;
        /// <summary>
        /// Reusable font list for parent address.
        /// </summary>
        static int[] activeFont;
        /// <summary>
        /// Cache for parent address.
        /// </summary>
        static byte[][] activeWindow;
        /// <summary>
        /// Dictionary cache for previous container.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> previousContainer;
        /// <summary>
        /// Reusable disposed list for previous container.
        /// </summary>
        static int[] queryDisposed;
        /// <summary>
        /// Cache for previous container.
        /// </summary>
        static byte[][] reasonMap;
        /// <summary>
        /// Dictionary cache for name token.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> nameToken;
        /// <summary>
        /// Reusable handler list for name token.
        /// </summary>
        static int[] lastHandler;
        /// <summary>
        /// Cache for name token.
        /// </summary>
        static byte[][] rootSyncObject;
        /// <summary>
        /// Dictionary cache for user data collection.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> userDataCollection;
        /// <summary>
        /// Reusable caption list for user data collection.
        /// </summary>
        static int[] previousCaption;
        /// <summary>
        /// Cache for user data collection.
        /// </summary>
        static byte[][] syncObjectMap;
        /// <summary>
        /// Dictionary cache for current sync object.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> currentSyncObject;
        /// <summary>
        /// Reusable options list for current sync object.
        /// </summary>
        static int[] optionsInstance;
        /// <summary>
        /// Cache for current sync object.
        /// </summary>
        static byte[][] idID;
        /// <summary>
        /// Dictionary cache for sync object handle.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> syncObjectHandle;
        /// <summary>
        /// Reusable query list for sync object handle.
        /// </summary>
        static int[] rootQuery;
        /// <summary>
        /// Cache for sync object handle.
        /// </summary>
        static byte[][] dataCollection;
        /// <summary>
        /// Dictionary cache for current window.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> currentWindow;
        /// <summary>
        /// Reusable output list for current window.
        /// </summary>
        static int[] currentOutput;
        /// <summary>
        /// Cache for current window.
        /// </summary>
        static byte[][] lastManager;
        #endregion
    }
}
