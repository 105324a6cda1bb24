/*
 * Keeps per-entry integer arrays sized by the constructor's last argument and a running total over
 * one of them.
 */
namespace MivaFen.Uwp {
    internal class ReferenceInfo {
        internal int versionID;
        internal int lastData;
        internal int colorInitialized;
        internal int[] reasonHeader;
        internal int currentData;
        internal int[] pathInstance;
        internal int[] firstOptions;
        internal int[] userDataAvailable;
        internal int[][] childContainer;

        internal int variable;
        internal int addressInitialized;

        /// <summary>
        /// Arguments land in fields out of name order: first to variable, second to
        /// addressInitialized, third to colorInitialized, fourth to lastData; the fifth only sizes
        /// the arrays.
        /// </summary>
        internal ReferenceInfo(int versionID, int lastData, int colorInitialized, int reasonHeader, int currentData) {
            this.variable = versionID;
            this.addressInitialized = lastData;
            this.colorInitialized = colorInitialized;
            this.lastData = reasonHeader;

            this.firstOptions = new int[currentData];
            this.reasonHeader = new int[currentData];
            this.pathInstance = new int[currentData];
            this.childContainer = new int[currentData][];
            this.userDataAvailable = new int[currentData];

            for (int versionID1 = currentData - 1; versionID1 >= 0; versionID1--) {
                this.userDataAvailable[versionID1] = -1;
            }
        }

        /// <summary>
        /// Stores a value at index i, then sets versionID to the sum of pathInstance[0..i], so
        /// entries after i are not counted; e.g. with {2,0,...}, SelectBitmap(1,3) yields 5.
        /// </summary>
        internal virtual void SelectBitmap(int versionID, int lastData) {
            this.pathInstance[versionID] = lastData;
            this.versionID = 0;
            for (int colorInitialized = 0; colorInitialized <= versionID; colorInitialized++) {
                this.versionID += this.pathInstance[colorInitialized];
            }
        }
    }
}
