/*
 * Maps an integer key to a numeric record by binary search over flat int tables, falling back to
 * built-in default records when no row matches, and also translates keys through a chain of
 * lookups. InsertAssembly does the search. EditWindow runs it over EnableCondition with the
 * three-entry ViewGroup default, and ProcessDirectory over TestWindow with the five-entry
 * BatchBuildComponent default. ChangeDockingPane passes a key through ConnectStore, RebuildPackage
 * and SplitOutline in turn. Tables and maps are plain settable properties, so callers assign them
 * before use.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class GroupEditor
    {
        internal GroupEditor()
        {
            firstFont = new int[]
                {
                    0,
                    0xffff,
                    1000
                };
            currentHandler = new int[]
                {
                    0,
                    0xffff,
                    -1000,
                    500,
                    880
                };
            // ShowActivity starts empty rather than null, and SavePath starts true; the lookup
            // tables, maps and other fields keep their type defaults.
            currentLine = new ushort[0];
            wrapperLength = true;
        }

        internal int JoinFile
        {
            set
            {
                this.namesAvailable = value;
            }
            get
            {
                return namesAvailable;
            }
        }

        internal double AttachDevice
        {
            set
            {
                this.captionCache = value;
            }
            get
            {
                return captionCache;
            }
        }

        internal double ExitSolution
        {
            set
            {
                this.namesID = value;
            }
            get
            {
                return namesID;
            }
        }

        internal double CleanStore
        {
            set
            {
                this.outputMap = value;
            }
            get
            {
                return outputMap;
            }
        }

        internal double EnablePackage
        {
            set
            {
                this.activeKeywords = value;
            }
            get
            {
                return activeKeywords;
            }
        }

        internal double UnregisterPath
        {
            set
            {
                this.activeHandler = value;
            }
            get
            {
                return activeHandler;
            }
        }

        internal double EditControl
        {
            set
            {
                this.parentColor = value;
            }
            get
            {
                return parentColor;
            }
        }

        internal BuilderProvider RebuildPackage
        {
            set
            {
                this.queryPosition = value;
            }
            get
            {
                return queryPosition;
            }
        }

        internal bool HideCondition
        {
            set
            {
                this.valuesEnabled = value;
            }
            get
            {
                return valuesEnabled;
            }
        }

        internal bool SavePath
        {
            set
            {
                this.wrapperLength = value;
            }
            get
            {
                return wrapperLength;
            }
        }

        internal ContextManager DisconnectDockingPane
        {
            set
            {
                this.syncObjectList = value;
            }
            get
            {
                return syncObjectList;
            }
        }

        internal ContextManager NavigateServer
        {
            set
            {
                this.reasonInitialized = value;
            }
            get
            {
                return reasonInitialized;
            }
        }

        internal ContextManager ConnectStore
        {
            set
            {
                this.currentUrl = value;
            }
            get
            {
                return currentUrl;
            }
        }

        /// <summary>
        /// Final remap used by ChangeDockingPane, indexed by the already translated key.
        /// </summary>
        internal ushort[] SplitOutline
        {
            set
            {
                this.sessionMap = value;
            }
            get
            {
                return sessionMap;
            }
        }

        internal ushort[] ShowActivity
        {
            set
            {
                this.currentLine = value;
            }
            get
            {
                return currentLine;
            }
        }

        /// <summary>
        /// Its length, three, is the row width InsertAssembly uses when searching EnableCondition.
        /// </summary>
        internal int[] ViewGroup
        {
            set
            {
                this.firstFont = value;
            }
            get
            {
                return firstFont;
            }
        }

        /// <summary>
        /// Rows of three ints whose first two are an inclusive low and high key bound; rows must be
        /// sorted and non-overlapping for the binary search to work, and null sends every key to
        /// the default.
        /// </summary>
        internal int[] EnableCondition
        {
            set
            {
                this.reasonInstance = value;
            }
            get
            {
                return reasonInstance;
            }
        }

        /// <summary>
        /// Its length, five, is the row width used for TestWindow rows.
        /// </summary>
        internal int[] BatchBuildComponent
        {
            set
            {
                this.currentHandler = value;
            }
            get
            {
                return currentHandler;
            }
        }

        internal int[] TestWindow
        {
            set
            {
                this.lineCache = value;
            }
            get
            {
                return lineCache;
            }
        }

        /// <summary>
        /// wrapperLength needs at least three slots; the result tells whether a table row matched
        /// rather than the default.
        /// </summary>
        internal bool EditWindow(int valuesEnabled, double[] wrapperLength)
        {
            return InsertAssembly(valuesEnabled, wrapperLength, reasonInstance, firstFont);
        }

        /// <summary>
        /// wrapperLength needs at least five slots, because a five-int row or default is copied
        /// into it.
        /// </summary>
        internal void ProcessDirectory(int valuesEnabled, double[] wrapperLength)
        {
            if (!InsertAssembly(valuesEnabled, wrapperLength, lineCache, currentHandler))
            {
                // On a miss wrapperLength already holds the five-entry default; the three-entry
                // lookup then supplies slot 2, whose half overwrites slot 3, so a value of 1000
                // gives 500.
                var array = new double[3];
                InsertAssembly(valuesEnabled, array, reasonInstance, firstFont);
                wrapperLength[3] = array[2] / 2;
            }
        }

        /// <summary>
        /// The default record's length is the row width, and each row of syncObjectList starts with
        /// an inclusive low and high key bound. The matched row, or the default on a miss or null
        /// table, is copied into wrapperLength with each int widened to double.
        /// </summary>
        internal bool InsertAssembly(int valuesEnabled, double[] wrapperLength, int[] syncObjectList, int[] reasonInitialized)
        {
            var num = reasonInitialized.Length;
            var result = false;
            if (syncObjectList == null)
            {
                Array.Copy(reasonInitialized, wrapperLength, num);
            }
            else
            {
                var num2 = 0;
                // Index of the last whole row; a trailing partial row is dropped by the division,
                // and an empty table gives -1 so the loop never runs.
                var num3 = syncObjectList.Length / num - 1;
                while (num2 <= num3)
                {
                    // Example: rows {0,31,500, 32,126,600} with key 40 start with a high index of
                    // 1; row 0 ends at 31, so low moves to 1; row 1 brackets 40, so {32,126,600}
                    // is copied and true returned.
                    var num4 = (num2 + num3) >> 1;
                    if (valuesEnabled < syncObjectList[num * num4])
                    {
                        num3 = num4 - 1;
                    }
                    else
                    {
                        if (valuesEnabled > syncObjectList[num * num4 + 1])
                        {
                            num2 = num4 + 1;
                            continue;
                        }

                        Array.Copy(syncObjectList, num * num4, wrapperLength, 0, num);
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    Array.Copy(reasonInitialized, wrapperLength, num);
                }
            }
            return result;
        }

        /// <summary>
        /// queryPosition is used without a null check, so RebuildPackage must be set first. Both
        /// translations run only when RebuildTextFile and ConnectStore are present, and the
        /// SplitOutline remap only when RebuildTextFile is present; otherwise the key is returned
        /// unchanged.
        /// </summary>
        internal int ChangeDockingPane(int valuesEnabled)
        {
            if (queryPosition.RebuildTextFile != null)
            {
                if (currentUrl != null)
                {
                    valuesEnabled = currentUrl.ToggleReference(valuesEnabled);
                    valuesEnabled = queryPosition.RebuildTextFile.ListToolbar(valuesEnabled);
                }

                // Negative or too large keys, and a null SplitOutline, pass the key through as it
                // is.
                return sessionMap != null && valuesEnabled < sessionMap.Length && valuesEnabled >= 0 ? sessionMap[valuesEnabled] : valuesEnabled;
            }

            return valuesEnabled;
        }

        private int namesAvailable;
        private double captionCache;
        private double namesID;
        private double outputMap;
        private double activeKeywords;
        private double activeHandler;
        private double parentColor;
        private BuilderProvider queryPosition;
        private bool valuesEnabled;
        private bool wrapperLength;
        private ContextManager syncObjectList;
        private ContextManager reasonInitialized;
        private ContextManager currentUrl;
        private ushort[] sessionMap;
        private ushort[] currentLine;
        private int[] firstFont;
        private int[] reasonInstance;
        private int[] currentHandler;
        private int[] lineCache;
    }
}
