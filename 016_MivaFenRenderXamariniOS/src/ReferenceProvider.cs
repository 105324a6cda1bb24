/*
 * Holds settings behind plain get/set properties and looks up integer codes in tables of
 * fixed-width int records. LoadGroup searches by inclusive code range and falls back to default
 * records that the constructor installs. BatchBuildTemplate and DetachComponent choose the table
 * and default to use, and DetachComponent consults the narrower table when the wider one misses.
 * FindOptions passes a code through optional conversions before indexing a ushort table.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ReferenceProvider
    {
        private int uriCount;
        private double pathToken;
        private double filterLength;
        private double variableToken;
        private double lastWrapper;
        private double captionCollection;
        private double outputHeader;
        private VectorAttribute messageMap;
        private bool parentLog;
        private bool generatorAvailable;
        private DirectorySerializer previousPath;
        private DirectorySerializer generator;
        private DirectorySerializer optionsCache;
        private ushort[] filterMap;
        private ushort[] reasonMap;
        private int[] captionInstance;
        private int[] activeValues;
        private int[] nextLog;
        private int[] pathMap;
        internal int SplitSolution
        {
            get
            {
                return this.uriCount;
            }
            set
            {
                this.uriCount = value;
            }
        }
        internal double ToggleSelection
        {
            get
            {
                return this.pathToken;
            }
            set
            {
                this.pathToken = value;
            }
        }
        internal double CloseStub
        {
            get
            {
                return this.filterLength;
            }
            set
            {
                this.filterLength = value;
            }
        }
        internal double NavigateMemory
        {
            get
            {
                return this.variableToken;
            }
            set
            {
                this.variableToken = value;
            }
        }
        internal double SelectWindow
        {
            get
            {
                return this.lastWrapper;
            }
            set
            {
                this.lastWrapper = value;
            }
        }
        internal double UpdatePage
        {
            get
            {
                return this.captionCollection;
            }
            set
            {
                this.captionCollection = value;
            }
        }
        internal double JoinClient
        {
            get
            {
                return this.outputHeader;
            }
            set
            {
                this.outputHeader = value;
            }
        }
        internal VectorAttribute ChangeComponent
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
        internal bool LoadSolution
        {
            get
            {
                return this.parentLog;
            }
            set
            {
                this.parentLog = value;
            }
        }
        internal bool IncreaseToolbox
        {
            get
            {
                return this.generatorAvailable;
            }
            set
            {
                this.generatorAvailable = value;
            }
        }
        internal DirectorySerializer ReplaceXmlFile
        {
            get
            {
                return this.previousPath;
            }
            set
            {
                this.previousPath = value;
            }
        }
        internal DirectorySerializer ReduceSymbol
        {
            get
            {
                return this.generator;
            }
            set
            {
                this.generator = value;
            }
        }
        internal DirectorySerializer CloneTextFile
        {
            get
            {
                return this.optionsCache;
            }
            set
            {
                this.optionsCache = value;
            }
        }
        internal ushort[] CleanMemory
        {
            get
            {
                return this.filterMap;
            }
            set
            {
                this.filterMap = value;
            }
        }
        internal ushort[] InsertNode
        {
            get
            {
                return this.reasonMap;
            }
            set
            {
                this.reasonMap = value;
            }
        }
        internal int[] DisconnectTreeNode
        {
            get
            {
                return this.captionInstance;
            }
            set
            {
                this.captionInstance = value;
            }
        }
        internal int[] FindStream
        {
            get
            {
                return this.activeValues;
            }
            set
            {
                this.activeValues = value;
            }
        }
        internal int[] GenerateToolbox
        {
            get
            {
                return this.nextLog;
            }
            set
            {
                this.nextLog = value;
            }
        }
        internal int[] DisconnectStream
        {
            get
            {
                return this.pathMap;
            }
            set
            {
                this.pathMap = value;
            }
        }
        internal ReferenceProvider()
        {
            // Default three-slot record, spanning codes 0 through 65535; DetachComponent halves
            // its third value.
            this.captionInstance = new int[3]
            {
                0,
                65535,
                1000
            };
            // Default five-slot record, spanning the same 0–65535 range.
            this.nextLog = new int[5]
            {
                0,
                65535,
                -1000,
                500,
                880
            };
            this.reasonMap = new ushort[0];
            this.generatorAvailable = true;
        }
        internal bool BatchBuildTemplate(int uriCount, double[] pathToken)
        {
            return this.LoadGroup(uriCount, pathToken, this.activeValues, this.captionInstance);
        }
        /// <summary>
        /// On a miss, pathToken already holds the five defaults, and only slot 3 is replaced by
        /// half the third value from the three-slot lookup. With both default records that gives
        /// 1000 / 2 = 500. pathToken needs at least five slots.
        /// </summary>
        internal void DetachComponent(int uriCount, double[] pathToken)
        {
            if (!this.LoadGroup(uriCount, pathToken, this.pathMap, this.nextLog))
            {
                double[] array = new double[3];
                this.LoadGroup(uriCount, array, this.activeValues, this.captionInstance);
                pathToken[3] = array[2] / 2.0;
            }
        }
        /// <summary>
        /// Each record in filterLength is variableToken.Length ints wide and starts with an
        /// inclusive low and high code. The search copies the matching record into pathToken; with
        /// no table or no match it copies the default instead. Example: width 3, table
        /// {32,126,500,160,255,600}, code 200. Record 0 ends at 126, so low becomes 1; record 1
        /// then matches, giving {160,255,600} and true.
        /// </summary>
        internal bool LoadGroup(int uriCount, double[] pathToken, int[] filterLength, int[] variableToken)
        {
            int num = variableToken.Length;
            bool result = false;
            if (filterLength == null)
            {
                Array.Copy(variableToken, pathToken, num);
            }
            else
            {
                int low = 0;
                // Only whole records count: 7 ints at width 3 give 7/3 − 1 = 1 as the last index.
                int high = filterLength.Length / num - 1;
                while (low <= high)
                {
                    int mid = low + high >> 1;
                    // The halving finds a match only if records are sorted by start value and
                    // their ranges don't overlap.
                    if (uriCount < filterLength[num * mid])
                    {
                        high = mid - 1;
                    }
                    else
                    {
                        if (uriCount <= filterLength[num * mid + 1])
                        {
                            // The whole record is copied, bounds included; Array.Copy widens each
                            // int to double.
                            Array.Copy(filterLength, num * mid, pathToken, 0, num);
                            result = true;
                            break;
                        }
                        low = mid + 1;
                    }
                }
                if (!result)
                {
                    Array.Copy(variableToken, pathToken, num);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads ChangeComponent.FindToolbox, so ChangeComponent must be set before this is called.
        /// With no FindToolbox the code comes back unchanged.
        /// </summary>
        internal int FindOptions(int uriCount)
        {
            if (this.messageMap.FindToolbox != null)
            {
                if (this.optionsCache != null)
                {
                    // Both conversions run only when CloneTextFile is set: first the serializer's,
                    // then FindToolbox's.
                    uriCount = this.optionsCache.ProcessConfig(uriCount);
                    uriCount = this.messageMap.FindToolbox.PrintXmlFile(uriCount);
                }
                // CleanMemory remaps the code only when the code indexes inside it; a negative or
                // too-large code passes through as is.
                if (this.filterMap != null && uriCount < this.filterMap.Length && uriCount >= 0)
                {
                    return (int)this.filterMap[uriCount];
                }
                return uriCount;
            }
            return uriCount;
        }
    }
}
