/*
 * Holds numeric settings, flags and lookup tables, and resolves integer codes against range
 * tables. Each table is a flat int array of fixed-width records whose first two entries give an
 * inclusive low/high range. FindStore searches these tables. SortBuilder calls it with 3-wide
 * tables and BuildTextFile with 5-wide tables, and both fall back to defaults set in the
 * constructor. EnableBookmark maps a code through the dictionary of the SearchPartition tree and
 * an optional ushort lookup array.
 */
using System;

namespace MivaFen.Render.Mono
{
    class PageType
    {
        int parentUserData;
        double urlEnabled;
        double categoryHeader;
        double propStoreHeader;
        double childSyncObject;
        double pathMap;
        double propStoreSet;
        NetworkTree cancelToken;
        bool generatorInstance;
        bool keywordsPosition;
        MenuType syncObjectSet;
        MenuType fontHandle;
        MenuType firstFont;
        ushort[] parentMessage;
        ushort[] idPosition;
        int[] versionToken;
        int[] versionPosition;
        int[] idInstance;
        int[] filterSet;

        internal PageType()
        {
            // These defaults fix the record widths, because FindStore takes the width from the
            // default's length. Lookups through versionToken therefore use 3-wide records and
            // lookups through idInstance use 5-wide ones, and each default spans the range 0 to
            // 65535.
            this.versionToken = new int[] { 0, ushort.MaxValue, 1000 };
            this.idInstance = new int[] { 0, ushort.MaxValue, -1000, 500, 880 };
            this.idPosition = new ushort[0];

            this.keywordsPosition = true;
        }

        internal int ConnectImage
        {
            get { return this.parentUserData; }
            set { this.parentUserData = value; }
        }

        internal double ReduceMethod
        {
            get { return this.urlEnabled; }
            set { this.urlEnabled = value; }
        }

        internal double FindSymbol
        {
            get { return this.categoryHeader; }
            set { this.categoryHeader = value; }
        }

        internal double SelectMemory
        {
            get { return this.propStoreHeader; }
            set { this.propStoreHeader = value; }
        }

        internal double PublishDatabase
        {
            get { return this.childSyncObject; }
            set { this.childSyncObject = value; }
        }

        internal double DeletePackage
        {
            get { return this.pathMap; }
            set { this.pathMap = value; }
        }

        internal double CloseFile
        {
            get { return this.propStoreSet; }
            set { this.propStoreSet = value; }
        }

        internal NetworkTree SearchPartition
        {
            get { return this.cancelToken; }
            set { this.cancelToken = value; }
        }

        internal bool BuildCondition
        {
            get { return this.generatorInstance; }
            set { this.generatorInstance = value; }
        }

        internal bool CheckStream
        {
            get { return this.keywordsPosition; }
            set { this.keywordsPosition = value; }
        }

        internal MenuType SortPlugin
        {
            get { return this.syncObjectSet; }
            set { this.syncObjectSet = value; }
        }

        internal MenuType SortView
        {
            get { return this.fontHandle; }
            set { this.fontHandle = value; }
        }

        internal MenuType EditMethod
        {
            get { return this.firstFont; }
            set { this.firstFont = value; }
        }

        internal ushort[] DisconnectLine
        {
            get { return this.parentMessage; }
            set { this.parentMessage = value; }
        }

        internal ushort[] UpdateTextFile
        {
            get { return this.idPosition; }
            set { this.idPosition = value; }
        }

        internal int[] CopyPlugin
        {
            get { return this.versionToken; }
            set { this.versionToken = value; }
        }

        internal int[] SplitComponent
        {
            get { return this.versionPosition; }
            set { this.versionPosition = value; }
        }

        internal int[] ConnectReference
        {
            get { return this.idInstance; }
            set { this.idInstance = value; }
        }

        internal int[] RegisterProcess
        {
            get { return this.filterSet; }
            set { this.filterSet = value; }
        }

        /// <summary>
        /// Copies into the buffer the 3-wide record whose range holds the code. If no record
        /// matches, or if versionPosition is null, it copies the default instead. Returns true only
        /// on a real match.
        /// </summary>
        internal bool SortBuilder(int parentUserData, double[] urlEnabled)
        {
            return this.FindStore(parentUserData, urlEnabled, this.versionPosition, this.versionToken);
        }

        /// <summary>
        /// Tries the 5-wide table first. On a miss the buffer already holds the default idInstance
        /// record. Its fourth entry is then replaced by half the third entry of the matching 3-wide
        /// record; with the default versionToken that is 1000 / 2 = 500. The buffer needs at least
        /// five entries.
        /// </summary>
        internal void BuildTextFile(int parentUserData, double[] urlEnabled)
        {
            if (!this.FindStore(parentUserData, urlEnabled, this.filterSet, this.idInstance))
            {
                double[] buffer = new double[3];
                bool found = this.FindStore(parentUserData, buffer, this.versionPosition, this.versionToken);
                urlEnabled[3] = buffer[2] / 2;
            }
        }

        /// <summary>
        /// Runs a binary search over records sorted by non-overlapping ranges. For example, with
        /// width 3, table {0,31,500, 32,126,600} and code 65: middle 0 has high 31 &lt; 65, so left
        /// becomes 1. Middle 1 spans 32..126, so {32,126,600} is copied and true is returned. A
        /// null table or no match copies the default and returns false.
        /// </summary>
        internal bool FindStore(int parentUserData, double[] urlEnabled, int[] categoryHeader, int[] propStoreHeader)
        {
            int bufferLength = propStoreHeader.Length;
            bool found = false;

            if (categoryHeader == null)
            {
                Array.Copy(propStoreHeader, urlEnabled, bufferLength);
            }
            else
            {
                int left = 0;
                // This is the record count minus one, so a trailing partial record is never
                // visited.
                int right = categoryHeader.Length / bufferLength - 1;
                while (left <= right)
                {
                    int middle = (left + right) >> 1;
                    if (parentUserData < categoryHeader[bufferLength * middle])
                    {
                        right = middle - 1;
                        continue;
                    }
                    else if (parentUserData > categoryHeader[bufferLength * middle + 1])
                    {
                        left = middle + 1;
                        continue;
                    }
                    Array.Copy(categoryHeader, bufferLength * middle, urlEnabled, 0, bufferLength);
                    found = true;
                    break;
                }

                if (!found)
                {
                    Array.Copy(propStoreHeader, urlEnabled, bufferLength);
                }
            }

            return found;
        }

        /// <summary>
        /// Returns the code unchanged when the tree has no dictionary, as happens when its stream
        /// load failed. Otherwise, if EditMethod is set, the code passes through its HideStub and
        /// then through the dictionary's TestAddin. The result is replaced by its DisconnectLine
        /// entry only when that array exists and the index is in range. SearchPartition itself must
        /// be set.
        /// </summary>
        internal int EnableBookmark(int parentUserData)
        {
            if (this.cancelToken.ToggleGroup != null)
            {
                if (this.firstFont != null)
                {
                    parentUserData = this.firstFont.HideStub(parentUserData);
                    parentUserData = this.cancelToken.ToggleGroup.TestAddin(parentUserData);
                }
                if (this.parentMessage != null && parentUserData < this.parentMessage.Length && parentUserData >= 0)
                {
                    return this.parentMessage[parentUserData];
                }
                else
                {
                    return parentUserData;
                }
            }
            else
            {
                return parentUserData;
            }
        }
    }
}
