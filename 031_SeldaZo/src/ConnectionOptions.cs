/*
 * Holds a set of numeric, flag, token and table values, and resolves int keys against range-keyed
 * int tables or through a chain of mappings. BuildMethod is the shared lookup. It binary-searches
 * a flat table of fixed-width records, each beginning with an inclusive [start, end] range, and
 * copies the matching record, or a default record, into the caller's double array. RegisterControl
 * and ViewDevice choose which table and default to use. ViewMemory remaps a key through
 * ProcessToken, AspectTable and a ushort array.
 */
using System;

namespace SeldaZo
{
    internal class ConnectionOptions
    {
        private int activeName;

        private double keywordsDisposed;

        private double filterID;

        private double cancelCollection;

        private double handlerCollection;

        private double activeVariable;

        private double lockCount;

        private AspectTable lockID;

        private bool valuesHandle;

        private bool address;

        private ProcessToken timerSet;

        private ProcessToken queryCollection;

        private ProcessToken nameSet;

        private ushort[] userDataID;

        private ushort[] previousPath;

        private int[] currentCategory;

        private int[] lockInitialized;

        private int[] firstSession;

        private int[] fontEnabled;

        /// <summary>
        /// Only the two default records, the empty RebuildMemory array and RemoveSolution are set
        /// here. CheckFunction and Increase stay null, so lookups return the defaults until those
        /// tables are assigned.
        /// </summary>
        internal ConnectionOptions()
        {
            // Default 3-int record for RegisterControl. Its length also sets the record width (3)
            // used when searching CheckFunction, and its first two values span the range 0 to
            // 65535.
            currentCategory = new int[]
            {
                0,
                65535,
                1000
            };
            // Default 5-int record for ViewDevice's lookup in Increase; its length sets the record
            // width of that table.
            firstSession = new int[]
            {
                0,
                65535,
                -1000,
                500,
                880
            };
            previousPath = new ushort[0];
            address = true;
        }

        internal int GenerateXmlFile
        {
            get
            {
                return activeName;
            }
            set
            {
                activeName = value;
            }
        }

        internal double JoinPage
        {
            get
            {
                return keywordsDisposed;
            }
            set
            {
                keywordsDisposed = value;
            }
        }

        internal double ListPane
        {
            get
            {
                return filterID;
            }
            set
            {
                filterID = value;
            }
        }

        internal double ExtractForm
        {
            get
            {
                return cancelCollection;
            }
            set
            {
                cancelCollection = value;
            }
        }

        internal double FreeTemplate
        {
            get
            {
                return handlerCollection;
            }
            set
            {
                handlerCollection = value;
            }
        }

        internal double UncheckVector
        {
            get
            {
                return activeVariable;
            }
            set
            {
                activeVariable = value;
            }
        }

        internal double ChangeNode
        {
            get
            {
                return lockCount;
            }
            set
            {
                lockCount = value;
            }
        }

        internal AspectTable DisconnectBookmark
        {
            get
            {
                return lockID;
            }
            set
            {
                lockID = value;
            }
        }

        internal bool ResolvePath
        {
            get
            {
                return valuesHandle;
            }
            set
            {
                valuesHandle = value;
            }
        }

        internal bool RemoveSolution
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        internal ProcessToken AttachPartition
        {
            get
            {
                return timerSet;
            }
            set
            {
                timerSet = value;
            }
        }

        internal ProcessToken SelectMethod
        {
            get
            {
                return queryCollection;
            }
            set
            {
                queryCollection = value;
            }
        }

        internal ProcessToken ClonePane
        {
            get
            {
                return nameSet;
            }
            set
            {
                nameSet = value;
            }
        }

        internal ushort[] DisconnectProject
        {
            get
            {
                return userDataID;
            }
            set
            {
                userDataID = value;
            }
        }

        internal ushort[] RebuildMemory
        {
            get
            {
                return previousPath;
            }
            set
            {
                previousPath = value;
            }
        }

        internal int[] SortEmulator
        {
            get
            {
                return currentCategory;
            }
            set
            {
                currentCategory = value;
            }
        }

        /// <summary>
        /// Flat table of 3-int records ordered by range start, searched by RegisterControl. When
        /// null, every key gets the SortEmulator default.
        /// </summary>
        internal int[] CheckFunction
        {
            get
            {
                return lockInitialized;
            }
            set
            {
                lockInitialized = value;
            }
        }

        internal int[] UncheckDisk
        {
            get
            {
                return firstSession;
            }
            set
            {
                firstSession = value;
            }
        }

        /// <summary>
        /// Flat table of 5-int records searched first by ViewDevice. When null, that lookup always
        /// misses.
        /// </summary>
        internal int[] Increase
        {
            get
            {
                return fontEnabled;
            }
            set
            {
                fontEnabled = value;
            }
        }

        /// <summary>
        /// Fills the first three slots of the array from the CheckFunction record whose range holds
        /// the key, or from SortEmulator otherwise, and returns whether a record matched.
        /// </summary>
        internal bool RegisterControl(int activeName, double[] keywordsDisposed)
        {
            return BuildMethod(activeName, keywordsDisposed, lockInitialized, currentCategory);
        }

        /// <summary>
        /// The array must hold at least five values. When Increase has no record for the key, the
        /// five UncheckDisk defaults are copied in, and slot 3 is then replaced by half of slot 2
        /// from the 3-wide lookup. With the SortEmulator default of 1000, slot 3 becomes 500.
        /// </summary>
        internal void ViewDevice(int activeName, double[] keywordsDisposed)
        {
            if (!BuildMethod(activeName, keywordsDisposed, fontEnabled, firstSession))
            {
                var widthEntry = new double[3];
                BuildMethod(activeName, widthEntry, lockInitialized, currentCategory);
                keywordsDisposed[3] = widthEntry[2] / 2.0;
            }
        }

        /// <summary>
        /// filterID is read as consecutive records of cancelCollection.Length ints, ordered by
        /// their first int, with ranges [record[0], record[1]]. Array.Copy widens the ints to
        /// doubles. Returns true only when a record's range contains the key; otherwise the default
        /// record is copied and the method returns false.
        /// </summary>
        internal bool BuildMethod(int activeName, double[] keywordsDisposed, int[] filterID, int[] cancelCollection)
        {
            var entrySize = cancelCollection.Length;
            var found = false;
            if (filterID == null)
            {
                Array.Copy(cancelCollection, keywordsDisposed, entrySize);
            }
            else
            {
                var low = 0;
                // Index of the last whole record. For example, 10 ints at width 3 give records 0
                // to 2, and the trailing int is never read.
                var high = filterID.Length / entrySize - 1;
                while (low <= high)
                {
                    var middle = low + high >> 1;
                    if (activeName < filterID[entrySize * middle])
                    {
                        high = middle - 1;
                    }
                    else if (activeName > filterID[entrySize * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        // The key lies within this record's inclusive range, so the whole record
                        // is copied from its start offset.
                        Array.Copy(filterID, entrySize * middle, keywordsDisposed, 0, entrySize);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(cancelCollection, keywordsDisposed, entrySize);
                }
            }
            return found;
        }

        /// <summary>
        /// DisconnectBookmark must be set before this is called. A key is remapped only when its
        /// EnableQueue is non-null: first through ClonePane and then EnableQueue if ClonePane is
        /// set, then through DisconnectProject used as an index-to-value table.
        /// </summary>
        internal int ViewMemory(int activeName)
        {
            if (lockID.EnableQueue != null)
            {
                if (nameSet != null)
                {
                    activeName = nameSet.TestEmulator(activeName);
                    activeName = lockID.EnableQueue.CloneActivator(activeName);
                }
                // Negative or out-of-range results skip the table and are returned unchanged. For
                // example, 5 with a 3-entry table comes back as 5.
                if (userDataID != null && activeName < userDataID.Length && activeName >= 0)
                {
                    return userDataID[activeName];
                }
                return activeName;
            }
            return activeName;
        }
    }
}
