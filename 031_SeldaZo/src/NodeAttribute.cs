/*
 * Holds per-node settings and resolves an integer key to a numeric record by range lookup.
 * CloneRegistry and InsertNode search a sorted table of fixed-width int records whose first two
 * entries bound a key range. Each copies the matching record, or a default record when nothing
 * matches, into a caller's double array. InsertNode uses five-wide records and, on a miss, patches
 * slot 3 from the three-wide table. RebuildVector separately maps a key through optional MenuInfo
 * and bookmark transforms and then a ushort lookup table; the remaining members are plain get/set
 * storage.
 */
using System;

namespace SeldaZo
{
    internal class NodeAttribute
    {
        /// <summary>
        /// Sets up the default records: the three-wide one covers keys 0 to 65535 with a third
        /// value of 1000, and the five-wide one covers the same range followed by -1000, 500 and
        /// 880. Each default's length fixes the stride IncreaseEmulator uses for the matching
        /// table. The ushort table starts empty and EditDeployment starts true.
        /// </summary>
        internal NodeAttribute()
        {
            this.childGenerator = new int[]
            {
                0,
                65535,
                1000
            };
            this.sessionSet = new int[]
            {
                0,
                65535,
                -1000,
                500,
                880
            };
            this.versionHeader = new ushort[0];
            this.activeGenerator = true;
        }

        internal int BuildBitmap
        {
            get
            {
                return this.nextPath;
            }
            set
            {
                this.nextPath = value;
            }
        }

        internal double ProcessNetwork
        {
            get
            {
                return this.userDataHeader;
            }
            set
            {
                this.userDataHeader = value;
            }
        }

        internal double ConnectPage
        {
            get
            {
                return this.variableHandle;
            }
            set
            {
                this.variableHandle = value;
            }
        }

        internal double SortPackage
        {
            get
            {
                return this.categoryAvailable;
            }
            set
            {
                this.categoryAvailable = value;
            }
        }

        internal double SplitConnection
        {
            get
            {
                return this.currentPropStore;
            }
            set
            {
                this.currentPropStore = value;
            }
        }

        internal double DeleteNode
        {
            get
            {
                return this.firstContainer;
            }
            set
            {
                this.firstContainer = value;
            }
        }

        internal double ConnectTeltanex
        {
            get
            {
                return this.activeUserData;
            }
            set
            {
                this.activeUserData = value;
            }
        }

        internal DeploymentList ListPlugin
        {
            get
            {
                return this.versionMap;
            }
            set
            {
                this.versionMap = value;
            }
        }

        internal bool RebuildQueue
        {
            get
            {
                return this.messageMap;
            }
            set
            {
                this.messageMap = value;
            }
        }

        internal bool EditDeployment
        {
            get
            {
                return this.activeGenerator;
            }
            set
            {
                this.activeGenerator = value;
            }
        }

        internal MenuInfo CloneAssistant
        {
            get
            {
                return this.userDataList;
            }
            set
            {
                this.userDataList = value;
            }
        }

        internal MenuInfo FormatSelection
        {
            get
            {
                return this.nextLock;
            }
            set
            {
                this.nextLock = value;
            }
        }

        internal MenuInfo CloseSymbol
        {
            get
            {
                return this.messageLength;
            }
            set
            {
                this.messageLength = value;
            }
        }

        /// <summary>
        /// Lookup table RebuildVector indexes with the transformed key; keys outside 0 to Length-1
        /// pass through unchanged.
        /// </summary>
        internal ushort[] InsertConfig
        {
            get
            {
                return this.containerHeader;
            }
            set
            {
                this.containerHeader = value;
            }
        }

        internal ushort[] BatchBuildVector
        {
            get
            {
                return this.versionHeader;
            }
            set
            {
                this.versionHeader = value;
            }
        }

        /// <summary>
        /// Default three-wide record for CloneRegistry. Its length is the stride, so a record of
        /// another length changes how AddPlugin's table is read.
        /// </summary>
        internal int[] QuoteDialog
        {
            get
            {
                return this.childGenerator;
            }
            set
            {
                this.childGenerator = value;
            }
        }

        /// <summary>
        /// Table searched by CloneRegistry: three-int records stored back to back, sorted by
        /// ascending, non-overlapping inclusive [start, end] ranges. Null means every key gets the
        /// default.
        /// </summary>
        internal int[] AddPlugin
        {
            get
            {
                return this.propStoreHeader;
            }
            set
            {
                this.propStoreHeader = value;
            }
        }

        /// <summary>
        /// Five-wide default record for InsertNode; its length sets the stride for RemoveEditor's
        /// table.
        /// </summary>
        internal int[] Rebuild
        {
            get
            {
                return this.sessionSet;
            }
            set
            {
                this.sessionSet = value;
            }
        }

        /// <summary>
        /// Table searched by InsertNode, laid out like AddPlugin's but with five ints per record;
        /// null makes every lookup a miss.
        /// </summary>
        internal int[] RemoveEditor
        {
            get
            {
                return this.handlerList;
            }
            set
            {
                this.handlerList = value;
            }
        }

        /// <summary>
        /// Fills userDataHeader, which needs at least three slots, from the three-wide table and
        /// returns whether a range matched. On a miss the slots hold the default record.
        /// </summary>
        internal bool CloneRegistry(int nextPath, double[] userDataHeader)
        {
            return this.IncreaseEmulator(nextPath, userDataHeader, this.propStoreHeader, this.childGenerator);
        }

        /// <summary>
        /// The output needs at least five slots. On a miss it still holds the five-wide defaults,
        /// except that slot 3 becomes half the third value of the three-wide record for the same
        /// key. With the stock default {0, 65535, 1000} that is 1000 / 2.0 = 500, and a three-wide
        /// hit {10, 20, 300} gives 150.
        /// </summary>
        internal void InsertNode(int nextPath, double[] userDataHeader)
        {
            bool found = this.IncreaseEmulator(nextPath, userDataHeader, this.handlerList, this.sessionSet);
            if (!found)
            {
                // Must be at least as long as the QuoteDialog record, since the whole record is
                // copied into it.
                double[] fallback = new double[3];
                this.IncreaseEmulator(nextPath, fallback, this.propStoreHeader, this.childGenerator);
                userDataHeader[3] = fallback[2] / 2.0;
            }
        }

        /// <summary>
        /// Binary search over records of categoryAvailable.Length ints stored back to back in
        /// variableHandle; the first two ints of each record are an inclusive key range. The search
        /// is only correct if the ranges are sorted and non-overlapping. The matching record is
        /// copied into userDataHeader, or the default record on a null table or a miss, with each
        /// int widened to double. Returns true only on a match.
        /// </summary>
        internal bool IncreaseEmulator(int nextPath, double[] userDataHeader, int[] variableHandle, int[] categoryAvailable)
        {
            int stride = categoryAvailable.Length;
            bool found = false;
            if (variableHandle == null)
            {
                Array.Copy(categoryAvailable, userDataHeader, stride);
            }
            else
            {
                int low = 0;
                // Index of the last whole record; a trailing partial record is ignored. A 7-int
                // table with stride 3 gives records 0 and 1, and an empty table gives -1, so the
                // loop never runs and the default is used.
                int high = variableHandle.Length / stride - 1;
                while (low <= high)
                {
                    // Addition binds tighter than the shift, so this is (low + high) / 2.
                    int mid = low + high >> 1;
                    if (nextPath < variableHandle[stride * mid])
                    {
                        high = mid - 1;
                    }
                    else if (nextPath > variableHandle[stride * mid + 1])
                    {
                        low = mid + 1;
                    }
                    else
                    {
                        // Copies the whole record, range bounds included, so output slots 0 and 1
                        // receive the range and the later slots receive the payload.
                        Array.Copy(variableHandle, stride * mid, userDataHeader, 0, stride);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(categoryAvailable, userDataHeader, stride);
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the key unchanged unless ListPlugin's ProcessBookmark is set, so ListPlugin must
        /// be assigned first. With CloseSymbol set, the key passes through its ReplaceLine and then
        /// ProcessBookmark.ReduceStub. If InsertConfig has an entry at the resulting index, that
        /// entry replaces the key; a table {7, 9} maps 1 to 9 and leaves 2 or -1 as is.
        /// </summary>
        internal int RebuildVector(int nextPath)
        {
            if (this.versionMap.ProcessBookmark != null)
            {
                if (this.messageLength != null)
                {
                    nextPath = this.messageLength.ReplaceLine(nextPath);
                    nextPath = this.versionMap.ProcessBookmark.ReduceStub(nextPath);
                }
                if (this.containerHeader != null)
                {
                    if (nextPath < this.containerHeader.Length)
                    {
                        if (nextPath >= 0)
                        {
                            return (int)this.containerHeader[nextPath];
                        }
                    }
                }
                return nextPath;
            }
            return nextPath;
        }

        private int nextPath;

        private double userDataHeader;

        private double variableHandle;

        private double categoryAvailable;

        private double currentPropStore;

        private double firstContainer;

        private double activeUserData;

        private DeploymentList versionMap;

        private bool messageMap;

        private bool activeGenerator;

        private MenuInfo userDataList;

        private MenuInfo nextLock;

        private MenuInfo messageLength;

        private ushort[] containerHeader;

        private ushort[] versionHeader;

        private int[] childGenerator;

        private int[] propStoreHeader;

        private int[] sessionSet;

        private int[] handlerList;
    }
}
