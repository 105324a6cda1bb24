/*
 * Holds range lookup tables and a code remapping table, with nearly every field exposed as a plain
 * settable property. DeleteOutline does a binary search over a flat int array of fixed-width
 * records, each beginning with an inclusive low and high key. It copies the matching record, or
 * else a default record, into the caller's double array. EditConnection searches the 3-wide table
 * against its default, while DeployAddin tries the 5-wide table first and falls back to the 3-wide
 * one. DeleteMethod passes a code through syncObjectID and generatorList.FreeWindow, then maps it
 * through firstCategory when the code indexes that table.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class DatabaseHelper
    {
        /// <summary>
        /// Sets up the default records: outputCount is the 3-wide fallback for windowToken lookups,
        /// and versionHandle is the 5-wide fallback for childCancel lookups. windowToken and
        /// childCancel start null, so every lookup returns a default until a table is assigned.
        /// </summary>
        internal DatabaseHelper()
        {
            this.outputCount = new int[]
            {
                0,
                65535,
                1000
            };
            this.versionHandle = new int[]
            {
                0,
                65535,
                -1000,
                500,
                880
            };
            this.previousCancel = new ushort[0];
            this.namesHandle = true;
        }
        internal int RemoveNetwork
        {
            get
            {
                return this.lastKeywords;
            }
            set
            {
                this.lastKeywords = value;
            }
        }
        internal double BuildRegistry
        {
            get
            {
                return this.fontLength;
            }
            set
            {
                this.fontLength = value;
            }
        }
        internal double GenerateDirectory
        {
            get
            {
                return this.variableID;
            }
            set
            {
                this.variableID = value;
            }
        }
        internal double SearchCommand
        {
            get
            {
                return this.propStoreMap;
            }
            set
            {
                this.propStoreMap = value;
            }
        }
        internal double FreeOptions
        {
            get
            {
                return this.optionsID;
            }
            set
            {
                this.optionsID = value;
            }
        }
        internal double DisableTextFile
        {
            get
            {
                return this.previousVariable;
            }
            set
            {
                this.previousVariable = value;
            }
        }
        internal double QuoteControl
        {
            get
            {
                return this.reasonToken;
            }
            set
            {
                this.reasonToken = value;
            }
        }
        internal MenuItemResolver ProcessBuilder
        {
            get
            {
                return this.generatorList;
            }
            set
            {
                this.generatorList = value;
            }
        }
        internal bool DetachSymbol
        {
            get
            {
                return this.lockEnabled;
            }
            set
            {
                this.lockEnabled = value;
            }
        }
        internal bool RegisterNode
        {
            get
            {
                return this.namesHandle;
            }
            set
            {
                this.namesHandle = value;
            }
        }
        internal IconHelper RegisterEmulator
        {
            get
            {
                return this.valuesID;
            }
            set
            {
                this.valuesID = value;
            }
        }
        internal IconHelper FindSymbol
        {
            get
            {
                return this.syncObjectSet;
            }
            set
            {
                this.syncObjectSet = value;
            }
        }
        internal IconHelper RebuildView
        {
            get
            {
                return this.syncObjectID;
            }
            set
            {
                this.syncObjectID = value;
            }
        }
        internal ushort[] ExtractAssembly
        {
            get
            {
                return this.firstCategory;
            }
            set
            {
                this.firstCategory = value;
            }
        }
        internal ushort[] JoinTemplate
        {
            get
            {
                return this.previousCancel;
            }
            set
            {
                this.previousCancel = value;
            }
        }
        /// <summary>
        /// The length of this array is the record width used to slice windowToken, so replacing it
        /// also changes how that table is read.
        /// </summary>
        internal int[] DisconnectSymbol
        {
            get
            {
                return this.outputCount;
            }
            set
            {
                this.outputCount = value;
            }
        }
        internal int[] AddPlugin
        {
            get
            {
                return this.windowToken;
            }
            set
            {
                this.windowToken = value;
            }
        }
        /// <summary>
        /// The length of this array is the record width used to slice childCancel, so the two must
        /// stay consistent.
        /// </summary>
        internal int[] ProcessDevice
        {
            get
            {
                return this.versionHandle;
            }
            set
            {
                this.versionHandle = value;
            }
        }
        internal int[] BatchBuildPackage
        {
            get
            {
                return this.childCancel;
            }
            set
            {
                this.childCancel = value;
            }
        }
        /// <summary>
        /// fontLength needs at least three slots. The method returns false when windowToken is null
        /// or no record covers the key, and in that case the outputCount defaults are left in
        /// fontLength.
        /// </summary>
        internal bool EditConnection(int lastKeywords, double[] fontLength)
        {
            return this.DeleteOutline(lastKeywords, fontLength, this.windowToken, this.outputCount);
        }
        /// <summary>
        /// fontLength needs at least five slots. On a miss, the first call has already written the
        /// five versionHandle defaults, and only slot 3 is then replaced with half of the third
        /// value from the 3-wide lookup. For example, a matched record {50,99,900} gives 450, and a
        /// second miss gives 1000 / 2 = 500.
        /// </summary>
        internal void DeployAddin(int lastKeywords, double[] fontLength)
        {
            if (!this.DeleteOutline(lastKeywords, fontLength, this.childCancel, this.versionHandle))
            {
                // A separate buffer keeps the 3-wide record from overwriting the 5-wide defaults
                // already in fontLength.
                double[] array = new double[3];
                bool flag = this.DeleteOutline(lastKeywords, array, this.windowToken, this.outputCount);
                fontLength[3] = array[2] / 2.0;
            }
        }
        internal bool DeleteOutline(int lastKeywords, double[] fontLength, int[] variableID, int[] propStoreMap)
        {
            // The default record's length is the record width, and variableID is read as
            // consecutive records of that many ints. The search assumes records are sorted by
            // their low value and that their [low, high] ranges do not overlap.
            int num = propStoreMap.Length;
            bool result = false;
            if (variableID == null)
            {
                // Array.Copy widens each int to a double as it copies.
                Array.Copy(propStoreMap, fontLength, num);
            }
            else
            {
                int i = 0;
                // Gives the index of the last whole record; any trailing ints that do not fill a
                // record are dropped by the integer division. For example, 6 ints at width 3 give
                // 1.
                int num2 = variableID.Length / num - 1;
                while (i <= num2)
                {
                    // Example: for key 70 in {0,49,800, 50,99,900}, record 0 has high 49 < 70, so
                    // i becomes 1. Record 1 then covers 50..99, and all three of its values are
                    // copied.
                    int num3 = i + num2 >> 1;
                    // The key is below this record's low bound, so the search continues in the
                    // lower half.
                    if (lastKeywords < variableID[num * num3])
                    {
                        num2 = num3 - 1;
                    }
                    else
                    {
                        // The high bound is inclusive, so a key equal to it still matches.
                        if (lastKeywords <= variableID[num * num3 + 1])
                        {
                            Array.Copy(variableID, num * num3, fontLength, 0, num);
                            result = true;
                            break;
                        }
                        i = num3 + 1;
                    }
                }
                // A miss falls back to the default record. This includes a table too short for one
                // record, where num2 is -1 and the loop never runs.
                if (!result)
                {
                    Array.Copy(propStoreMap, fontLength, num);
                }
            }
            return result;
        }
        internal int DeleteMethod(int lastKeywords)
        {
            // Without a FreeWindow the input is returned unchanged, and none of the mapping stages
            // run.
            if (this.generatorList.FreeWindow == null)
            {
                return lastKeywords;
            }
            // Both conversions run only when syncObjectID is set. The DisableLine result feeds
            // LoadToolbox.
            if (this.syncObjectID != null)
            {
                lastKeywords = this.syncObjectID.DisableLine(lastKeywords);
                lastKeywords = this.generatorList.FreeWindow.LoadToolbox(lastKeywords);
            }
            // Codes outside firstCategory, including negative ones, pass through unmapped. For
            // example, with a 256-entry table, 300 is returned as is, while 65 returns
            // firstCategory[65] widened to int.
            if (this.firstCategory == null || lastKeywords >= this.firstCategory.Length || lastKeywords < 0)
            {
                return lastKeywords;
            }
            return (int)this.firstCategory[lastKeywords];
        }
        private int lastKeywords;
        private double fontLength;
        private double variableID;
        private double propStoreMap;
        private double optionsID;
        private double previousVariable;
        private double reasonToken;
        private MenuItemResolver generatorList;
        private bool lockEnabled;
        private bool namesHandle;
        private IconHelper valuesID;
        private IconHelper syncObjectSet;
        private IconHelper syncObjectID;
        /// <summary>
        /// Lookup table indexed by code, used at the end of DeleteMethod.
        /// </summary>
        private ushort[] firstCategory;
        private ushort[] previousCancel;
        private int[] outputCount;
        /// <summary>
        /// Flat 3-int records searched by EditConnection and by DeployAddin's fallback.
        /// </summary>
        private int[] windowToken;
        private int[] versionHandle;
        /// <summary>
        /// Flat 5-int records that DeployAddin searches first.
        /// </summary>
        private int[] childCancel;
    }
}
