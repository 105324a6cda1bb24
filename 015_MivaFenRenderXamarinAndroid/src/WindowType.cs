/*
 * Maps an integer key to a numeric record by binary search over flat tables of fixed-width key
 * ranges, falling back to a default record when no range holds the key. The properties only expose
 * the backing fields, and the constructor seeds two default records. UnregisterImage and
 * ClearAssembly both go through AttachAssistant, where the default record's length sets the record
 * width. DisposeMenuItem instead passes a key through the ContextSet, the DiskService and the
 * DisableMenu array.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;

    internal class WindowType
    {
        int currentWindow;
        double managerLength, currentMessage, caption, colorSet, generatorCount, keywords;
        DiskService idCollection;
        bool versionCount, rootSyncObject;
        ContextSet activeValues, categoryCollection, urlInstance;
        ushort[] generatorMap, lastSyncObject;
        int[] valuesCollection, logToken, optionsAvailable, timerAvailable;

        internal WindowType()
        {
            // Default record for lookups in the GenerateRegistry table, which also fixes that
            // table's record width at three ints.
            valuesCollection = new int[3]{0,0xFFFF,1000};
            // Default record for lookups in the CopyToolbar table, so the output array passed to
            // ClearAssembly needs at least five slots.
            optionsAvailable = new int[5]{0,0xFFFF,-1000,500,880};
            lastSyncObject = new ushort[0];
            rootSyncObject = true;
        }

        internal int SelectNode
        {
            get { return currentWindow; }
            set { currentWindow = value; }
        }


        internal double SelectForm
        {
            set { managerLength = value; }
            get { return managerLength; }
        }

        internal double NavigateClient
        {
            set { currentMessage = value; }
            get { return currentMessage; }
        }

        internal double SaveSelection
        {
            set { caption = value; }
            get { return caption; }
        }

        internal double OpenContext
        {
            set { colorSet = value; }
            get { return colorSet; }
        }

        internal double ListPartition
        {
            set { generatorCount = value; }
            get { return generatorCount; }
        }

        internal double OrderQueue
        {
            set { keywords = value; }
            get { return keywords; }
        }

        internal DiskService SearchFile
        {
            set { idCollection = value; }
            get { return idCollection; }
        }

        internal bool ChangeDomain
        {
            set { versionCount = value; }
            get { return versionCount; }
        }
        internal bool DeleteMenu
        {
            set { rootSyncObject = value; }
            get { return rootSyncObject; }
        }

        internal ContextSet LoadPackage
        {
            set { activeValues = value; }
            get { return activeValues; }
        }

        internal ContextSet CleanPage
        {
            set { categoryCollection = value; }
            get { return categoryCollection; }
        }

        internal ContextSet BatchBuildDockingPane
        {
            set { urlInstance = value; }
            get { return urlInstance; }
        }

        internal ushort[] DisableMenu
        {
            set { generatorMap = value; }
            get { return generatorMap; }
        }
        internal ushort[] CleanTeltanex
        {
            set { lastSyncObject = value; }
            get { return lastSyncObject; }
        }

        internal int[] ExitBookmark
        {
            set { valuesCollection = value; }
            get { return valuesCollection; }
        }

        internal int[] GenerateRegistry
        {
            set { logToken = value; }
            get { return logToken; }
        }

        internal int[] ResolveConnection
        {
            set { optionsAvailable = value; }
            get { return optionsAvailable; }
        }

        internal int[] CopyToolbar
        {
            set { timerAvailable = value; }
            get { return timerAvailable; }
        }

        /// <summary>
        /// Looks the key up in GenerateRegistry and returns true only when some range contains it.
        /// </summary>
        internal bool UnregisterImage(int currentWindow, double[] managerLength)
        {
            return AttachAssistant(currentWindow, managerLength, logToken, valuesCollection);
        }

        internal void ClearAssembly(int currentWindow, double[] managerLength)
        {
            // On a miss, the five-value default has already been written into managerLength.
            bool a = AttachAssistant(currentWindow, managerLength, timerAvailable, optionsAvailable);

            if (!a)
            {
                // Slot 3 then becomes half of the third value from the GenerateRegistry lookup;
                // with the constructor defaults and no match, that is 1000 / 2 = 500.
                double[] d = new double[3];
                bool b = AttachAssistant(currentWindow, d, logToken, valuesCollection);
                managerLength[3] = d[2] / 2;
            }
        }

        /// <summary>
        /// Treats currentMessage as sorted records of caption.Length ints whose first two ints are
        /// inclusive low and high bounds, and copies the matching record, or caption on a miss,
        /// into managerLength as doubles.
        /// </summary>
        internal bool AttachAssistant(int currentWindow, double[] managerLength, int[] currentMessage, int[] caption)
        {
            int a = caption.Length;
            bool b = false;

            if (currentMessage == null)
            {
                Array.Copy(caption, managerLength, a);
            }
            else
            {
                int c = 0;
                // This is the index of the last whole record, so trailing ints that do not fill a
                // record are never probed.
                int d = currentMessage.Length / a - 1;

                while (c <= d)
                {
                    // With width 3 and table {0,10,5, 20,30,7}, key 25 probes record 0 and moves
                    // right because 25 > 10, then matches record 1 and copies {20,30,7}.
                    int e = (c + d) >> 1;

                    if (currentWindow < currentMessage[a * e])
                        d = e - 1;
                    else if (currentWindow > currentMessage[a * e + 1])
                        c = e + 1;
                    else
                    {
                        Array.Copy(currentMessage, (a * e), managerLength, 0, a);
                        b = true; break;
                    }
                }

                // A miss, including an empty table, falls back to the default record and returns
                // false.
                if (!b) Array.Copy(caption, managerLength, a);
            }

            return b;
        }

        /// <summary>
        /// The key comes back unchanged when SearchFile has no CloneLine, and SearchFile must be
        /// assigned first because it is dereferenced without a check.
        /// </summary>
        internal int DisposeMenuItem(int currentWindow)
        {
            if (idCollection.CloneLine != null)
            {
                if (urlInstance != null)
                {
                    currentWindow = urlInstance.ToggleDisk(currentWindow);
                    currentWindow = idCollection.CloneLine.ResolveDevice(currentWindow);
                }

                // If the key is negative or too large, or there is no table, the translated key
                // itself is returned.
                if (generatorMap != null && currentWindow < generatorMap.Length && currentWindow >= 0)
                {
                    return generatorMap[currentWindow];
                }
                else
                {
                    return currentWindow;
                }
            }

            return currentWindow;
        }
    }
}
