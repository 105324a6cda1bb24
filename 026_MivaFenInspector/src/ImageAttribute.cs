/*
 * Maps an int code to a short through a table filled once by the static constructor, alongside a
 * long run of int constants. EditView shifts the code right to choose a bucket, then tries the
 * exact values and tests that bucket owns. The first test that passes returns either a fixed
 * number or an entry of syncObjectCache, found by moving the code by fixed amounts. A code that no
 * test in its bucket accepts gets one shared fallback value, and only EditView reads the private
 * table.
 */
namespace MivaFen.Inspector
{
    internal class ImageAttribute
    {
        public ImageAttribute()
        {
        }

        /// <summary>
        /// These constants start out counting upward, but many values below appear twice, so a
        /// comparison against one name also matches its twin.
        /// </summary>
        internal const int lineAvailable = 0;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 2;
        internal const int lastPropStore = 3;
        internal const int childVariable = 4;
        internal const int messageCollection = 5;
        internal const int activeManager = 6;
        internal const int addressAvailable = 7;
        internal const int lockMap = 8;
        internal const int rootUri = 9;
        /// <summary>
        /// currentName equals rootUri at 9, and from here pairs such as childAddress and logHeader,
        /// both 11, share a value.
        /// </summary>
        internal const int currentName = 9;
        internal const int categoryEnabled = 10;
        internal const int childAddress = 11;
        internal const int logHeader = 11;
        internal const int sessionEnabled = 12;
        internal const int dataHeader = 13;
        internal const int categorySet = 13;
        internal const int nextWrapper = 14;
        internal const int managerEnabled = 14;
        internal const int idAvailable = 15;
        internal const int rootWindow = 15;
        internal const int sessionDisposed = 16;
        internal const int firstPath = 17;
        internal const int lineHeader = 17;
        internal const int reasonPosition = 18;
        internal const int nameCount = 20;
        internal const int currentCategory = 20;
        internal const int currentSyncObject = 21;
        internal const int pathCount = 21;
        internal const int windowSet = 22;
        internal const int captionCache = 22;
        internal const int lastUrl = 23;
        internal const int childContainer = 23;
        internal const int keywordsLength = 25;
        internal const int generatorSet = 25;
        internal const int nextVariable = 26;
        internal const int managerHandle = 26;
        internal const int lastSyncObject = 27;
        internal const int variableAvailable = 27;
        /// <summary>
        /// From currentUrl on, the values drop back into the low range already used above, for
        /// example currentUrl at 2 and lastQuery at 0.
        /// </summary>
        internal const int currentUrl = 2;
        internal const int variableCollection = 32;
        internal const int fontInitialized = 3;
        internal const int currentLine = 10;
        internal const int containerCache = 35;
        internal const int caption = 36;
        internal const int containerToken = 37;
        internal const int timerDisposed = 38;
        internal const int firstCancel = 39;
        internal const int generatorInitialized = 40;
        internal const int generatorMap = 41;
        internal const int propStoreEnabled = 6;
        internal const int lastNames = 5;
        internal const int syncObject = 12;
        internal const int managerSet = 9;
        internal const int nextVersion = 4;
        internal const int activeWindow = 7;
        internal const int cancelSet = 8;
        internal const int keywordsCollection = 14;
        internal const int logAvailable = 11;
        internal const int uriLength = 3;
        internal const int reasonToken = 2;
        internal const int nextWindow = 13;
        internal const int lastQuery = 0;
        internal const int syncObjectID = 24;

        /// <summary>
        /// The larger constants are written as sums and climb in order: currentPropStore is 1352 +
        /// 24 = 1376, namesLength is 1376 + 112 = 1488, and the last, valuesEnabled, is 960 + 760 =
        /// 1720.
        /// </summary>
        internal const int nextMessage = 64;
        internal const int captionInitialized = 1216;
        internal const int currentPropStore = 1352 + 24;
        internal const int namesLength = 1376 + 112;
        internal const int versionInitialized = 1512 + 24;
        internal const int timerEnabled = 1320 + 248;
        internal const int parentManager = 1216 + 376;
        internal const int pathDisposed = 1472 + 128;
        internal const int activeLog = 1216 + 416;
        internal const int variableCache = 1184 + 480;
        internal const int variableHandle = 1088 + 608;
        internal const int rootQuery = 1024 + 688;
        internal const int valuesEnabled = 960 + 760;

        #region Fields

        /// <summary>
        /// Lookup table read only by EditView; its length and contents come from
        /// PaneManagerContextEditor during static construction.
        /// </summary>
        private static short[] syncObjectCache;

        #endregion

        #region Static constructor

        static ImageAttribute()
        {
            // The array is built in a local and handed to PaneManagerContextEditor.ToggleDatabase
            // before it is stored, so syncObjectCache is only assigned after that call returns and
            // EditView never sees the array before that call has run.
            short[] temp = new short[PaneManagerContextEditor.SaveLine(1485558)];

            PaneManagerContextEditor.ToggleDatabase(temp, 1485562);
            syncObjectCache = temp;
        }

        #endregion Static constructor
        #region Methods

        /// <summary>
        /// The parameter shares the name of the constant lineAvailable, so inside this method every
        /// use of lineAvailable means the input code, not the constant 0.
        /// </summary>
        internal static short EditView(int lineAvailable)
        {
            // The high bits of the code pick the bucket, so every code sharing those bits is
            // handled by the same branch below.
            int i = lineAvailable >> PaneManagerContextEditor.SaveLine(1485282);
            // Buckets up to this bound go through the switch; larger ones are compared with two
            // more bucket numbers, one at a time.
            if (i <= PaneManagerContextEditor.SaveLine(1485286))
            {
                switch (i)
                {
                    case 0:
                        {
                            // The exact code is checked before the PackageTable.RebuildAddin
                            // tests, so it returns its fixed number even if a later test would
                            // also accept it.
                            if (lineAvailable == PaneManagerContextEditor.SaveLine(1485302)) return (short)PaneManagerContextEditor.SaveLine(1485306);

                            // Each PackageTable.RebuildAddin call gets the code and two more
                            // values; the first that returns true decides the result, and here the
                            // code minus a base value, with nothing added, becomes the index into
                            // syncObjectCache.
                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485310), PaneManagerContextEditor.SaveLine(1485314))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485318)];

                            // Later tests add a further offset after subtracting their base, which
                            // lets several groups of codes share one table at different starting
                            // points.
                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485322), PaneManagerContextEditor.SaveLine(1485326))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485330) + PaneManagerContextEditor.SaveLine(1485334)];

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485338), PaneManagerContextEditor.SaveLine(1485342))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485346) + PaneManagerContextEditor.SaveLine(1485350)];

                            // If no test in this bucket passes, control leaves the switch and
                            // reaches the shared fallback at the end.
                            break;
                        }

                    case 1:
                        {
                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485354), PaneManagerContextEditor.SaveLine(1485358))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485362) + PaneManagerContextEditor.SaveLine(1485366)];

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485370), PaneManagerContextEditor.SaveLine(1485374))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485378) + PaneManagerContextEditor.SaveLine(1485382)];

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485386), PaneManagerContextEditor.SaveLine(1485390))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485394) + PaneManagerContextEditor.SaveLine(1485398)];

                            break;
                        }

                    case 2:
                        {
                            if (lineAvailable == PaneManagerContextEditor.SaveLine(1485402)) return (short)PaneManagerContextEditor.SaveLine(1485406);

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485410), PaneManagerContextEditor.SaveLine(1485414))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485418) + PaneManagerContextEditor.SaveLine(1485422)];

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485426), PaneManagerContextEditor.SaveLine(1485430))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485434) + PaneManagerContextEditor.SaveLine(1485438)];

                            if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485442), PaneManagerContextEditor.SaveLine(1485446))) return
                                syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485450) + PaneManagerContextEditor.SaveLine(1485454)];

                            break;
                        }

                    default:
                        {
                            // The default arm serves only one more bucket number; any other bucket
                            // that reaches it gets the fallback.
                            if (i == PaneManagerContextEditor.SaveLine(1485290))
                            {
                                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485458), PaneManagerContextEditor.SaveLine(1485462))) return
                                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485466) + PaneManagerContextEditor.SaveLine(1485470)];

                                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485474), PaneManagerContextEditor.SaveLine(1485478))) return
                                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485482) + PaneManagerContextEditor.SaveLine(1485486)];

                                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485490), PaneManagerContextEditor.SaveLine(1485494))) return
                                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485498) + PaneManagerContextEditor.SaveLine(1485502)];
                            }

                            break;
                        }
                }
            }
            else if (i == PaneManagerContextEditor.SaveLine(1485294))
            {
                // Bucket above the switch range, handled by a single test.
                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485506), PaneManagerContextEditor.SaveLine(1485510))) return
                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485514) + PaneManagerContextEditor.SaveLine(1485518)];
            }
            else if (i == PaneManagerContextEditor.SaveLine(1485298))
            {
                // Last handled bucket, with two tests tried in order.
                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485522), PaneManagerContextEditor.SaveLine(1485526))) return
                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485530) + PaneManagerContextEditor.SaveLine(1485534)];

                if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1485538), PaneManagerContextEditor.SaveLine(1485542))) return
                    syncObjectCache[lineAvailable - PaneManagerContextEditor.SaveLine(1485546) + PaneManagerContextEditor.SaveLine(1485550)];
            }

            // Fallback for any code that no branch accepted, whatever its bucket.
            return (short)PaneManagerContextEditor.SaveLine(1485554);
        }

        #endregion Methods
    }
}
