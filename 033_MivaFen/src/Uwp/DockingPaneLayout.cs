/*
 * Turns integer input values into short codes by range lookups in one packed table. It also keeps
 * a capped stack of MethodEditor records and reads and applies a chaining-context glyph
 * substitution subtable from a stream. DockingPaneLayout.UpdateAction picks a range group from the
 * value's high bits and indexes logCount at that range's base. BookmarkDesigner needs CleanOptions
 * to fill its entry list before ToggleDockingPane walks it. Pane.ExtractAction builds the coverage
 * tree and rule sets, and ProcessMethod then uses them glyph by glyph, passing matched glyphs
 * through lookups fetched by index.
 */
using System;
using System.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds the index constants and the packed table behind UpdateAction.
    /// </summary>
    internal class DockingPaneLayout
    {
        internal const int childSession = 0;
        internal const int firstId = 1;
        internal const int query = 2;
        internal const int windowEnabled = 3;
        internal const int activeTimer = 4;
        internal const int activeGenerator = 5;
        internal const int optionsList = 6;
        internal const int logEnabled = 7;
        internal const int currentValues = 8;
        internal const int previousLine = 9;
        internal const int log = 9;
        internal const int propStoreInstance = 10;
        internal const int parentHandler = 11;
        internal const int colorInitialized = 11;
        internal const int userDataHeader = 12;
        internal const int lineList = 13;
        internal const int currentGenerator = 13;
        internal const int currentNames = 14;
        internal const int wrapperEnabled = 14;
        internal const int propStoreToken = 15;
        internal const int managerCache = 15;
        internal const int firstSession = 16;
        internal const int timerAvailable = 17;
        internal const int syncObjectHandle = 17;
        internal const int versionEnabled = 18;
        internal const int firstAddress = 20;
        internal const int dataPosition = 20;
        internal const int namesCount = 21;
        internal const int categoryCache = 21;
        internal const int handlerMap = 22;
        internal const int outputAvailable = 22;
        internal const int nextSyncObject = 23;
        internal const int messageHandle = 23;
        internal const int uriHandle = 25;
        internal const int addressEnabled = 25;
        internal const int activeOutput = 26;
        internal const int propStoreEnabled = 26;
        internal const int queryList = 27;
        internal const int versionMap = 27;
        internal const int timerLength = 2;
        internal const int addressLength = 32;
        internal const int childPath = 3;
        internal const int messageLength = 10;
        internal const int captionCount = 35;
        internal const int wrapperDisposed = 36;
        internal const int uriPosition = 37;
        internal const int userDataHandle = 38;
        internal const int namesDisposed = 39;
        internal const int reasonPosition = 40;
        internal const int previousWindow = 41;
        internal const int containerInstance = 6;
        internal const int nextLock = 5;
        internal const int fontLength = 12;
        internal const int rootReason = 9;
        internal const int keywords = 4;
        internal const int keywordsCollection = 7;
        internal const int childNames = 8;
        internal const int variableLength = 14;
        internal const int urlPosition = 11;
        internal const int filterHandle = 3;
        internal const int pathHeader = 2;
        internal const int rootSyncObject = 13;
        internal const int pathSet = 0;
        /// <summary>
        /// reasonPosition (0 offset) and outputInitialized through lastPath act as the start
        /// indices of each range's slice in logCount. Each start equals the previous start plus the
        /// previous range's width counted inclusively: 24 = 63 - 40 + 1, 64 = 24 + (215 - 176 + 1),
        /// 1216 = 64 + (3455 - 2304 + 1). The last slice starts at 1720 and, for the 8 values
        /// 70456..70463, reaches index 1727. Changing a range in UpdateAction therefore means
        /// shifting every later start and the table itself.
        /// </summary>
        internal const int outputInitialized = 24;
        internal const int windowCache = 64;
        internal const int keywordsDisposed = 1216;
        internal const int addressPosition = 1376;
        internal const int userDataInitialized = 1488;
        internal const int parentUri = 1536;
        internal const int firstValues = 1568;
        internal const int previousData = 1592;
        internal const int userDataCache = 1600;
        internal const int currentQuery = 1632;
        internal const int currentVersion = 1664;
        internal const int activeNode = 1696;
        internal const int valuesInitialized = 1712;
        internal const int lastPath = 1720;

        public DockingPaneLayout()
        {
        }

        #region Private static members

        /// <summary>
        /// One result per covered input value, laid out as consecutive slices in the order
        /// UpdateAction tests its ranges. Being private, it is read only by UpdateAction, and only
        /// at computed indices, so its slices must stay in step with the start constants above.
        /// </summary>
        private static short[] logCount =
                {
                    3584, 3584, 3584, 3584, 3584, 1034, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3336, 3336, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1034, 3336,
                    3336, 3336, 3336, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026,
                    1026, 1026, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1039, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 2311, 2311, 3587, 3345, 2311, 519, 2311, 2311, 2311, 2311, 2311, 2311,
                    2311, 2311, 2311, 2311, 2311, 2311, 2311, 2311, 2052, 519, 2311, 3584, 3337, 3337, 3336, 3336, 2311,
                    2311, 2311, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1026, 1026, 2311, 2311, 3584, 3584, 1034,
                    1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3584, 3584, 1026, 1026, 1026, 1026, 1026, 1026,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1034, 3336, 3336, 3336, 3584, 1026, 1026, 1026, 1026,
                    1026, 1026, 1026, 1026, 3584, 3584, 1026, 1026, 3584, 3584, 1026, 1026, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584, 1025,
                    1025, 1025, 1025, 1025, 1025, 1039, 3584, 1025, 3584, 3584, 3584, 1025, 1025, 1025, 1025, 3584, 3584,
                    3587, 3345, 3079, 519, 3079, 2311, 2311, 2311, 2311, 3584, 3584, 519, 519, 3584, 3584, 3079, 3079,
                    2052, 1025, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3079, 3584, 3584, 3584, 3584, 1025, 1025,
                    3584, 1025, 1026, 1026, 2311, 2311, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 1039, 1025, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1034, 3584, 3336, 3584,
                    3584, 3336, 3336, 3336, 3584, 1026, 1026, 1026, 1026, 1026, 1026, 3584, 3584, 3584, 3584, 1026, 1026,
                    3584, 3584, 1026, 1026, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1039, 3584, 1025,
                    1025, 3584, 1025, 1025, 3584, 1025, 1025, 3584, 3584, 3587, 3584, 3079, 519, 3085, 3079, 3079, 3584,
                    3584, 3584, 3584, 3079, 3079, 3584, 3584, 3079, 3079, 2052, 3584, 3584, 3584, 2055, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 1025, 1025, 1025, 1025, 3584, 1025, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3336, 3336, 1025, 1025, 3584, 1040, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3336, 3336, 3336, 3584, 1026, 1026, 1026,
                    1026, 1026, 1026, 1026, 1026, 1026, 3584, 1026, 1026, 1026, 3584, 1026, 1026, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584,
                    1025, 1025, 1025, 1025, 1025, 1025, 1039, 3584, 1025, 1025, 3584, 1025, 1025, 1025, 1025, 1025, 3584,
                    3584, 3587, 3345, 3079, 519, 3079, 3079, 3079, 3079, 3079, 2311, 3584, 2311, 2311, 3079, 3584, 3079,
                    3079, 2052, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 1026, 1026, 3079, 3079, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1025, 3337, 3587, 3337, 3587, 3587,
                    3587, 3584, 1800, 3336, 3336, 3584, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 3584, 3584, 1026,
                    1026, 3584, 3584, 1026, 1026, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1039, 3584,
                    1025, 1025, 3584, 1025, 1025, 1025, 1025, 1025, 3584, 3584, 3587, 3345, 3079, 1287, 3079, 2311, 2311,
                    2311, 2311, 3584, 3584, 519, 1287, 3584, 3584, 3079, 3079, 2052, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3587, 1287, 3079, 3584, 3584, 3584, 3584, 1025, 1025, 3584, 1025, 1026, 1026, 2311, 2311, 3584,
                    3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3584, 1025, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3336, 3584, 3584, 1026, 1026,
                    1026, 1026, 1026, 1026, 3584, 3584, 3584, 1026, 1026, 1026, 3584, 1026, 1026, 1026, 1025, 3584, 3584,
                    3584, 1025, 1025, 3584, 1025, 3584, 1025, 1025, 3584, 3584, 3584, 1025, 1025, 3584, 3584, 3584, 1025,
                    1025, 1025, 3584, 3584, 3584, 1025, 1025, 1039, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    3584, 3584, 3584, 3584, 3079, 3079, 2311, 3079, 3079, 3584, 3584, 3584, 519, 519, 519, 3584, 3079,
                    3079, 3079, 1540, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3079, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 1034, 1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3336, 3336, 3336, 3336, 3336, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 3584, 1026,
                    1026, 1026, 3584, 1026, 1026, 1026, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1039,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 3584, 3584, 3587, 3345, 1799, 1799, 1799, 1799,
                    1799, 2311, 2311, 3584, 1799, 1799, 1799, 3584, 1799, 1799, 1799, 1540, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 1799, 1799, 3584, 1025, 1025, 1025, 3584, 3584, 1025, 3584, 3584, 1026, 1026, 1799, 1799,
                    3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1034, 3336, 3336, 3336, 3584, 1026,
                    1026, 1026, 1026, 1026, 1026, 1026, 1026, 3584, 1026, 1026, 1026, 3584, 1026, 1026, 1026, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1039, 1025, 1025, 1025, 3584, 1025, 1025, 1025, 1025,
                    1025, 3584, 3584, 3587, 3345, 1799, 1799, 1799, 1799, 1799, 2311, 2311, 3584, 1799, 2311, 2311, 3584,
                    2311, 2311, 1799, 1540, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 2311, 2311, 3584, 3584, 3584, 3584,
                    3584, 3584, 1025, 1025, 3584, 1026, 1026, 1799, 1799, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 1034, 1034, 1034, 3584, 1042, 1042, 3336, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3336, 3336, 3336, 3336, 1034, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 3584,
                    1026, 1026, 1026, 3584, 1026, 1026, 1026, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1039, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 2311, 2311, 3345, 3079, 3079, 3079,
                    3079, 3079, 3079, 3079, 3584, 519, 519, 519, 3584, 3079, 3079, 3079, 1540, 3598, 3584, 3584, 3584,
                    3584, 3584, 1025, 1025, 1025, 3079, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 1026, 1026, 1026, 3079,
                    3079, 3584, 3584, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1039,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1039, 1025, 1025, 1025, 1025, 1025, 1026, 1026, 1026, 1026, 1026, 1026,
                    1026, 1026, 1026, 1026, 2839, 2839, 1556, 1556, 2069, 2069, 790, 3337, 1556, 1556, 1556, 3337, 3587,
                    3336, 3588, 3616, 3622, 3620, 3621, 3619, 1025, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034,
                    1034, 1034, 1034, 3584, 3584, 1025, 3584, 1025, 1025, 1026, 1026, 1026, 1026, 2839, 2839, 2069, 2069,
                    1039, 1025, 1025, 1025, 3622, 3622, 3625, 1025, 2839, 3623, 3623, 1025, 1025, 2839, 2839, 3623, 3623,
                    3623, 3623, 3623, 1025, 1025, 1025, 1556, 1556, 1556, 1556, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 3621, 2839, 790, 1556, 1556, 3336, 3336, 3336, 3336, 3336, 3336,
                    3336, 1025, 3336, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 3336, 3336, 3336, 1556,
                    3584, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1039, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1025, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026, 1026,
                    1026, 1026, 1026, 3584, 3584, 2839, 1556, 1556, 1556, 1556, 2069, 2069, 2069, 1556, 2839, 2839, 790,
                    790, 790, 2839, 2839, 3610, 3611, 3611, 3609, 3609, 3610, 3609, 3610, 3610, 3610, 3610, 3610, 3588,
                    3611, 3584, 3584, 3584, 3584, 3584, 1034, 3584, 3584, 3345, 3611, 3584, 3584, 1034, 1034, 1034, 1034,
                    1034, 1034, 1034, 1034, 1034, 1034, 3584, 3584, 3584, 3584, 3584, 3584, 3337, 3337, 3337, 3584, 3337,
                    3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337,
                    3337, 3337, 3345, 3345, 3345, 3345, 3337, 3345, 3345, 3345, 3345, 1025, 1025, 3337, 1025, 1025, 3337,
                    3337, 3337, 1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3589, 3590, 3584, 3584, 1034,
                    1034, 1034, 1034, 1034, 1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584,
                    1034, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3336, 3584, 3584, 3584, 3584, 3584, 3584,
                    3584, 3584, 3584, 3584, 3584, 3584, 3584, 3336, 3336, 3336, 3584, 3584, 3584, 3584, 3584, 3584, 1034,
                    1034, 1034, 1034, 3584, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337, 3337,
                    3337, 3337, 3337, 3337, 3337, 3337, 3345, 3345, 3345, 3345, 3345, 3345, 3584, 3584, 3584, 3584, 3584,
                    3584, 1026, 2311, 1025, 1025, 1025, 1025, 1025, 1556, 3584, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    1025, 1025, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1034, 1025, 1025, 1025, 1025, 1025,
                    3584, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025, 1025,
                    3584, 1025, 1025, 1025, 1034, 1034, 1034, 3584, 3584, 3584, 1025, 3623, 3587, 3587, 1025, 1025, 3624,
                    3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3624, 3584, 3336,
                    3336, 3336, 3584, 3584, 3584, 3584, 3584, 3584, 3584, 3587, 3587, 3584, 3584, 3584
                };

        #endregion Private static members

        #region Internal methods

        /// <summary>
        /// Returns the code for one input value. Two single values have fixed results, each listed
        /// range reads its slice of logCount, and any other value gets 3584.
        /// </summary>
        internal static short UpdateAction(int childSession)
        {
            // Shifting right by 12 groups values into blocks of 4096, so only the ranges in that
            // block are tested. For example, 43250 >> 12 is 10, and 43250 lies in 43232..43263, so
            // the result is logCount[43250 - 43232 + 1600] = logCount[1618].
            switch (childSession >> 12)
            {
                case 0:
                    // Single values are checked before the ranges, so 160 returns 2564 even though
                    // it also falls below the first range's start of 40 plus the table.
                    if (childSession == 160)
                        return 2564;
                    // Example: 50 is in block 0, is not 160, and falls in 40..63, so it reads
                    // logCount[50 - 40] = logCount[10].
                    if (VectorInfo.ToggleDockingPane(childSession, reasonPosition, 63))
                        return logCount[childSession - reasonPosition];
                    if (VectorInfo.ToggleDockingPane(childSession, 176, 215))
                        return logCount[childSession - 176 + outputInitialized];
                    if (VectorInfo.ToggleDockingPane(childSession, 2304, 3455))
                        return logCount[childSession - 2304 + windowCache];
                    break;
                case 1:
                    if (VectorInfo.ToggleDockingPane(childSession, 4096, 4255))
                        return logCount[childSession - 4096 + keywordsDisposed];
                    if (VectorInfo.ToggleDockingPane(childSession, 6016, 6127))
                        return logCount[childSession - 6016 + addressPosition];
                    if (VectorInfo.ToggleDockingPane(childSession, 7376, 7423))
                        return logCount[childSession - 7376 + userDataInitialized];
                    break;
                case 2:
                    // 9676 lies in block 2 but outside that block's three ranges, so it gets a
                    // fixed code here.
                    if (childSession == 9676)
                        return 2820;
                    if (VectorInfo.ToggleDockingPane(childSession, 8200, 8231))
                        return logCount[childSession - 8200 + parentUri];
                    if (VectorInfo.ToggleDockingPane(childSession, 8304, 8327))
                        return logCount[childSession - 8304 + firstValues];
                    if (VectorInfo.ToggleDockingPane(childSession, 9720, 9727))
                        return logCount[childSession - 9720 + previousData];
                    break;
                case 10:
                    if (VectorInfo.ToggleDockingPane(childSession, 43232, 43263))
                        return logCount[childSession - 43232 + userDataCache];
                    if (VectorInfo.ToggleDockingPane(childSession, 43488, 43519))
                        return logCount[childSession - 43488 + currentQuery];
                    if (VectorInfo.ToggleDockingPane(childSession, 43616, 43647))
                        return logCount[childSession - 43616 + currentVersion];
                    break;
                case 15:
                    if (VectorInfo.ToggleDockingPane(childSession, 65024, 65039))
                        return logCount[childSession - 65024 + activeNode];
                    break;
                case 17:
                    if (VectorInfo.ToggleDockingPane(childSession, 70400, 70407))
                        return logCount[childSession - 70400 + valuesInitialized];
                    if (VectorInfo.ToggleDockingPane(childSession, 70456, 70463))
                        return logCount[childSession - 70456 + lastPath];
                    break;
            }
            // Reached for any value whose block has no case (negative values give a negative
            // block), or whose block has no range containing it.
            return 3584;
        }

        #endregion Internal methods
    }

    /// <summary>
    /// Keeps a list of entries built from a MenuItemInfo and reports whether any of them accepts a
    /// given input through StreamCollection.ReplaceDockingPane.
    /// </summary>
    internal class BookmarkDesigner
    {
        /// <summary>
        /// Flag saved by CleanOptions and passed unchanged to every ReplaceDockingPane call.
        /// </summary>
        private bool childSession;

        /// <summary>
        /// Stays null until CleanOptions runs.
        /// </summary>
        private System.Collections.Generic.List<MenuItemInfo.FunctionList> firstId;

        public BookmarkDesigner()
        {
        }

        internal void CleanOptions(MenuItemInfo childSession, ImageCollection firstId, bool query)
        {
            this.childSession = query;

            // ToggleCondition's result feeds ClearOutline, so the list depends on both calls
            // running in this order on the same MenuItemInfo, each with 0u.
            this.firstId = childSession.ClearOutline(0u, childSession.ToggleCondition(0u, firstId));
        }

        /// <summary>
        /// Tries each stored entry's childSession with the same array, the two integers, the font
        /// and the saved flag. It stops at the first success, so later entries are not tried once
        /// one matches. An empty list gives false. Calling this before CleanOptions leaves the list
        /// null, and the foreach then throws NullReferenceException.
        /// </summary>
        internal bool ToggleDockingPane(int[] childSession, int firstId, int query, MivaFen.Graphics.Fonts.Otf.OtfFont windowEnabled)
        {
            var runLengths = this.firstId;
            foreach (var runLength in runLengths)
            {
                if (StreamCollection.ReplaceDockingPane(windowEnabled, runLength.childSession, childSession, firstId, query, this.childSession))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Keeps MethodEditor records on a stack whose growth is capped by a MethodCollection's
    /// OrderConnection, and builds new records.
    /// </summary>
    internal class DriveEditor
    {
        private System.Collections.Generic.Stack<MethodEditor> childSession;

        internal DriveEditor()
        {
            this.childSession = new System.Collections.Generic.Stack<MethodEditor>();
        }

        /// <summary>
        /// stack size
        /// </summary>
        internal int DisposeStore
        {
            get { return this.childSession.Count; }
        }

        /// <summary>
        /// Same as the three-argument factory with CheckAspect fixed to false.
        /// </summary>
        internal MethodEditor CleanOptions(int childSession, PartitionSite firstId)
        {
            return new MethodEditor { ToggleDockingPane = childSession, DeleteSymbol = firstId, CheckAspect = false };
        }

        internal MethodEditor ToggleDockingPane(int childSession, PartitionSite firstId, bool query)
        {
            return new MethodEditor { ToggleDockingPane = childSession, DeleteSymbol = firstId, CheckAspect = query};
        }

        /// <summary>
        /// Pushes only while the stack holds fewer than OrderConnection + 2 records. With
        /// OrderConnection 3 the stack stops at 5, and further records are silently dropped rather
        /// than replacing older ones.
        /// </summary>
        internal void DeleteSymbol(MethodCollection childSession, MethodEditor firstId)
        {
            if (this.childSession.Count < childSession.OrderConnection + 2)
            {
                this.childSession.Push(firstId);
            }
        }

        /// <summary>
        /// Removes and returns the newest record, or null when the stack is empty, so callers must
        /// check for null rather than catch an exception.
        /// </summary>
        internal MethodEditor CheckAspect()
        {
            MethodEditor currentBlock = null;

            if (this.childSession.Count > 0)
            {
                currentBlock = this.childSession.Pop();
            }
            return currentBlock;
        }

        /// <summary>
        /// Check up the record without delete them from the stack.
        /// </summary>
        internal MethodEditor QuoteBitmap()
        {
            // Null is returned for an empty stack, matching CheckAspect, and the stack is left
            // unchanged.
            MethodEditor currentBlock = null;

            if (this.childSession.Count > 0)
            {
                currentBlock = this.childSession.Peek();
            }

            return currentBlock;
        }
    }

    /// <summary>
    /// Plain holder of four fields with no behaviour of its own.
    /// </summary>
    internal class MethodList
    {
        internal int childSession;
        internal int firstId;
        internal MivaFen.Graphics.Text.PdfTextDirection query;
        internal int[] windowEnabled;

        public MethodList()
        {
        }
    }
    /// <summary>
    /// Chaining-context substitution subtable. The coverage tree picks a rule-set index for a
    /// glyph, and each rule set lists rules tried in stored order.
    /// </summary>
    internal class Pane: AssistantDictionary
    {
        /// <summary>
        /// Coverage tree read from the subtable's coverage offset; stays null when that offset is
        /// 0.
        /// </summary>
        private ProcessTree lastHandler;
        /// <summary>
        /// Rule sets indexed by coverage result; an entry is null when its stored offset was 0.
        /// </summary>
        private SymbolProvider[][] currentData;

        internal Pane()
        {
        }

        #region Internal properties

        internal ProcessTree OrderNode
        {
            get { return this.lastHandler; }
        }

        internal SymbolProvider[][] ResolveAddin
        {
            get { return this.currentData; }
        }

        #endregion Internal properties

        #region Internal methods

        /// <summary>
        /// Reads one subtable starting at the stream's current position. All offsets are taken
        /// relative to that start, so the caller must place the stream at the subtable's first
        /// byte. The order of reads is fixed: format word, coverage offset, rule-set count, then
        /// that many rule-set offsets. Read problems are recorded through the isValid reference
        /// flag rather than by stopping, so the result can be partly filled.
        /// </summary>
        internal static Pane ExtractAction(System.IO.Stream childSession)
        {
            long startOffset = childSession.Position;
            Pane subTable = new Pane();

            subTable.lineList = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectPackage(childSession, ref subTable.isValid);
            ushort CheckState = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectPackage(childSession, ref subTable.isValid);
            ushort CurrentState = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectPackage(childSession, ref subTable.isValid);
            ushort[] lookaheadClasses = new ushort[CurrentState];
            MivaFen.Graphics.Fonts.Otf.OtfTable.DisableDrive(childSession, lookaheadClasses, ref subTable.isValid);

            if (CheckState > 0)
            {
                // Coverage is read after the offset array, by seeking back to startOffset plus the
                // coverage offset. The stream position after this method is wherever the last read
                // left it.
                long position = childSession.Seek(startOffset + CheckState, System.IO.SeekOrigin.Begin);
                subTable.lastHandler = ProcessTree.UnregisterPath(childSession);
            }

            // Sized from the count even when some offsets are 0, so the index from the coverage
            // tree lines up with the offset array.
            subTable.currentData = new SymbolProvider[CurrentState][];
            for (ushort i = 0; i < CurrentState; i++)
            {
                if (lookaheadClasses[i] != 0)
                {
                    // A rule set starts at startOffset plus its own offset and holds a count and
                    // an offset array for its rules.
                    long position = childSession.Seek(startOffset + lookaheadClasses[i], System.IO.SeekOrigin.Begin);
                    ushort ObtainLen = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectPackage(childSession, ref subTable.isValid);
                    ushort[] lookAheadOffsets = new ushort[ObtainLen];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.DisableDrive(childSession, lookAheadOffsets, ref subTable.isValid);
                    subTable.currentData[i] = new SymbolProvider[ObtainLen];
                    for (int j = 0; j < ObtainLen; j++)
                    {
                        // Rule offsets are relative to their rule set's start, not the subtable's.
                        // Example: a rule set at 0x40 with a rule offset of 0x08 is read at
                        // startOffset + 0x48.
                        long lookAheadOffsetsPos = childSession.Seek(startOffset + lookaheadClasses[i] + lookAheadOffsets[j], System.IO.SeekOrigin.Begin);
                        subTable.currentData[i][j] = SymbolProvider.UnregisterPath(childSession);
                    }
                }
            }
            return subTable;
        }

        /// <summary>
        /// Returns a new glyph array. Unmatched glyphs are copied through. For the first rule that
        /// matches at a position, the output gets one glyph per (position, lookup) pair in
        /// SplitControl, and the glyphs that rule covered are skipped. Both this method and
        /// AddOptions use lastHandler, so they need a subtable whose coverage offset was nonzero.
        /// </summary>
        internal override ushort[] ProcessMethod(params ushort[] childSession)
        {
            System.Collections.Generic.List<ushort> sourceToTargetGlyphs = new System.Collections.Generic.List<ushort>(childSession.Length);
            for (int i = 0; i < childSession.Length; i++)
            {
                bool ruleCounter = false;
                // A negative index, an index past the rule sets, or a null rule set means no rule
                // applies and the glyph is copied.
                int firstProList = this.lastHandler.UncheckControl(childSession[i]);
                if (firstProList >= 0 && firstProList < this.currentData.Length && this.currentData[firstProList] != null)
                {
                    foreach (SymbolProvider substRule in this.currentData[firstProList])
                    {
                        int matchCounter = 0;
                        // SavePath lists the glyphs that must follow position i. If the input ends
                        // first, matchCounter stays below the length and the rule fails.
                        for (int j = i + 1; j < childSession.Length && matchCounter < substRule.SavePath.Length; j++, matchCounter++)
                        {
                            if (childSession[j] != substRule.SavePath[matchCounter])
                                break;
                        }
                        if (matchCounter == substRule.SavePath.Length)
                        {
                            matchCounter = 0;
                            // DeploySymbol is compared walking backward from i - 1, so its first
                            // element must be the glyph just before i.
                            for (int j = i - 1; j >= 0 && matchCounter < substRule.DeploySymbol.Length; j--, matchCounter++)
                            {
                                if (childSession[j] != substRule.DeploySymbol[matchCounter])
                                    break;
                            }
                            if (matchCounter == substRule.DeploySymbol.Length)
                            {
                                matchCounter = 0;
                                // TestEmulator must start right after the glyphs SavePath matched,
                                // at i + SavePath.Length + 1.
                                for (int j = i + substRule.SavePath.Length + 1; j < childSession.Length && matchCounter < substRule.TestEmulator.Length; j++, matchCounter++)
                                {
                                    if (childSession[j] != substRule.TestEmulator[matchCounter])
                                        break;
                                }
                                if (matchCounter == substRule.TestEmulator.Length)
                                {
                                    int[] cr = substRule.SplitControl;
                                    // Pairs are read two at a time, and an odd trailing value is
                                    // ignored. Example: input [a, b, c, d] at i = 1 with SavePath
                                    // [c], DeploySymbol [a], TestEmulator [d] and pairs [0, 5, 1,
                                    // 7]. This emits b through lookup 5 and c through lookup 7.
                                    // The output becomes [a, b', c', d], with d copied on a later
                                    // pass.
                                    for (matchCounter = 0; matchCounter + 1 < cr.Length; matchCounter += 2)
                                    {
                                        int InsertFolder = cr[matchCounter];
                                        int GuiAgent = cr[matchCounter + 1];
                                        // Position 0 means the glyph at i, and position k means
                                        // SavePath[k - 1]. Positions outside 0..SavePath.Length
                                        // are skipped, so they add nothing to the output.
                                        if (InsertFolder < 0 || InsertFolder > substRule.SavePath.Length)
                                            continue;
                                        int source = (InsertFolder == 0) ? childSession[i] : substRule.SavePath[InsertFolder - 1];
                                        EmulatorResolver lookup = FetchLookup(GuiAgent);
                                        // If no lookup exists at that index, the glyph is emitted
                                        // unchanged.
                                        if (lookup != null)
                                            source = (ushort)(lookup.EditResource(source));
                                        sourceToTargetGlyphs.Add((ushort)(source));
                                    }
                                    ruleCounter = true;
                                    // Skips the glyphs SavePath matched. The loop's own i++ then
                                    // moves past the glyph at i itself. The break stops the
                                    // remaining rules in this set from being tried.
                                    i += substRule.SavePath.Length;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!ruleCounter)
                {
                    sourceToTargetGlyphs.Add(childSession[i]);
                }
            }
            return sourceToTargetGlyphs.ToArray();
        }

        /// <summary>
        /// Delegates to the coverage tree.
        /// </summary>
        internal override bool AddOptions(int childSession)
        {
            return this.lastHandler.AddOptions(childSession);
        }

        /// <summary>
        /// Returns the lookup at index, or null when the index is negative, not below the
        /// collection's Count, or the item there is not an EmulatorResolver. If ConnectPage does
        /// not implement ICollection, only the negative check runs before indexing.
        /// </summary>
        private static EmulatorResolver FetchLookup(int index)
        {
            ICollection lookups = (object)ReduceContext.InsertMemory.ConnectPage as ICollection;
            if (index < 0 || (lookups != null && index >= lookups.Count))
                return null;
            return ReduceContext.InsertMemory.ConnectPage[index] as EmulatorResolver;
        }

        #endregion Internal methods


        /// <summary>
        /// Fixed label naming the lookup kind and format; it does not describe the subtable's
        /// contents.
        /// </summary>
        public override string ToString()
        {
            return "Chaining context lookup - format 1";
        }
    }
}
