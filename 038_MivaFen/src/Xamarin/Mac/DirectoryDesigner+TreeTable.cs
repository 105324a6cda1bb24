/*
 * Maps an integer code to a small byte class by splitting the input range into fixed bands. Some
 * bands read a per-band byte table, others return the constant 2, and anything outside every band
 * returns 0. The tables are static fields shared by every caller of this partial class, and
 * CheckDomain only reads them, so each must be assigned and sized to its band before the first
 * lookup.
 */
namespace MivaFen.Xamarin.Mac {
    #pragma warning disable 1591

    internal partial class DirectoryDesigner {

        /// <summary>
        /// Serves the band 0–6655 and is indexed directly, so it needs 6656 entries; parentFilter
        /// serves the next 6656 values, 6656–13311.
        /// </summary>
        private static byte[] activeOptions;

        private static byte[] parentFilter;

        /// <summary>
        /// Serves only 19904–19967, so 64 entries are enough.
        /// </summary>
        private static byte[] messageCount;

        /// <summary>
        /// This table and every table after it through idHandle serve one 8192-value band each,
        /// laid end to end from 40960 up to 131071.
        /// </summary>
        private static byte[] cancelID;

        private static byte[] versionPosition;

        private static byte[] pathSet;

        private static byte[] namesInstance;

        private static byte[] pathInitialized;

        private static byte[] lastFilter;

        private static byte[] activePropStore;

        private static byte[] userDataHeader;

        private static byte[] urlEnabled;

        private static byte[] queryToken;

        private static byte[] idHandle;

        /// <summary>
        /// Serves 194560–196607, so it needs 2048 entries.
        /// </summary>
        private static byte[] variableHandle;

        /// <summary>
        /// Serves 917504–918015, so it needs 512 entries.
        /// </summary>
        private static byte[] currentNames;

        /// <summary>
        /// Each branch subtracts its band's lower bound to get the table index. For example, 7000
        /// passes the first test and reads parentFilter[7000 - 6656], which is parentFilter[344].
        /// Tests run in ascending order, so a value lands in the first band whose upper bound it
        /// does not exceed.
        /// </summary>
        internal static byte CheckDomain(int activeOptions) {
            // Negative arguments also satisfy this test and index the table with a negative value,
            // which raises IndexOutOfRangeException.
            if (activeOptions <= 6655) {
                return DirectoryDesigner.activeOptions[activeOptions];
            }
            else if (activeOptions <= 13311) {
                return DirectoryDesigner.parentFilter[activeOptions - 6656];
            }
            else if (activeOptions <= 19903) {
                return 2;
            }
            else if (activeOptions <= 19967) {
                return DirectoryDesigner.messageCount[activeOptions - 19904];
            }
            else if (activeOptions <= 40959) {
                return 2;
            }
            else if (activeOptions <= 49151) {
                return DirectoryDesigner.cancelID[activeOptions - 40960];
            }
            else if (activeOptions <= 57343) {
                return DirectoryDesigner.versionPosition[activeOptions - 49152];
            }
            else if (activeOptions <= 65535) {
                return DirectoryDesigner.pathSet[activeOptions - 57344];
            }
            else if (activeOptions <= 73727) {
                return DirectoryDesigner.namesInstance[activeOptions - 65536];
            }
            else if (activeOptions <= 81919) {
                return DirectoryDesigner.pathInitialized[activeOptions - 73728];
            }
            else if (activeOptions <= 90111) {
                return DirectoryDesigner.lastFilter[activeOptions - 81920];
            }
            else if (activeOptions <= 98303) {
                return DirectoryDesigner.activePropStore[activeOptions - 90112];
            }
            else if (activeOptions <= 106495) {
                return DirectoryDesigner.userDataHeader[activeOptions - 98304];
            }
            else if (activeOptions <= 114687) {
                return DirectoryDesigner.urlEnabled[activeOptions - 106496];
            }
            else if (activeOptions <= 122879) {
                return DirectoryDesigner.queryToken[activeOptions - 114688];
            }
            else if (activeOptions <= 131071) {
                return DirectoryDesigner.idHandle[activeOptions - 122880];
            }
            else if (activeOptions <= 173791) {
                return 2;
            }
            else if (activeOptions <= 177977) {
                return 2;
            }
            else if (activeOptions <= 178205) {
                return 2;
            }
            else if (activeOptions <= 183969) {
                return 2;
            }
            else if (activeOptions <= 191456) {
                return 2;
            }
            else if (activeOptions <= 192093) {
                return 2;
            }
            else if (activeOptions >= 194560 && activeOptions <= 196607) {
                return DirectoryDesigner.variableHandle[activeOptions - 194560];
            }
            else if (activeOptions <= 201546) {
                return 2;
            }
            else if (activeOptions <= 205743) {
                return 2;
            }
            else if (activeOptions >= 917504 && activeOptions <= 918015) {
                return DirectoryDesigner.currentNames[activeOptions - 917504];
            }
            else {
                return 0;
            }
        } // method
    }
}
