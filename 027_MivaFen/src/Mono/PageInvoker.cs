/*
 * Static lookup data made of seven integer constants and two string arrays of 25 entries each. The
 * static initializer fills every array entry once, from ClientSettings.CloneDirectory called with
 * an integer key.
 */
namespace MivaFen.Mono {
    internal class PageInvoker {
        /// <summary>
        /// syncObjectHandle and nodeInstance both equal -1, since nodeInstance is written as 213 -
        /// 214.
        /// </summary>
        internal const int syncObjectHandle = -1;
        internal const int firstNode = 63;
        internal const int nodeInstance = 213 - 214;
        internal const int handlerID = 61;
        /// <summary>
        /// nodeID works out to 125, lastCaption to 8205 and optionsLength to 8204, so lastCaption
        /// is exactly one more than optionsLength.
        /// </summary>
        internal const int nodeID = 67 + 58;
        internal const int lastCaption = 6780 + 1425;
        internal const int optionsLength = 6779 + 1425;

        /// <summary>
        /// Keys run from 82303 to 82519 in steps of 9, giving 25 strings in key order.
        /// </summary>
        internal static string[] outputList = {
            ClientSettings.CloneDirectory(82303),
            ClientSettings.CloneDirectory(82312),
            ClientSettings.CloneDirectory(82321),
            ClientSettings.CloneDirectory(82330),
            ClientSettings.CloneDirectory(82339),
            ClientSettings.CloneDirectory(82348),
            ClientSettings.CloneDirectory(82357),
            ClientSettings.CloneDirectory(82366),
            ClientSettings.CloneDirectory(82375),
            ClientSettings.CloneDirectory(82384),
            ClientSettings.CloneDirectory(82393),
            ClientSettings.CloneDirectory(82402),
            ClientSettings.CloneDirectory(82411),
            ClientSettings.CloneDirectory(82420),
            ClientSettings.CloneDirectory(82429),
            ClientSettings.CloneDirectory(82438),
            ClientSettings.CloneDirectory(82447),
            ClientSettings.CloneDirectory(82456),
            ClientSettings.CloneDirectory(82465),
            ClientSettings.CloneDirectory(82474),
            ClientSettings.CloneDirectory(82483),
            ClientSettings.CloneDirectory(82492),
            ClientSettings.CloneDirectory(82501),
            ClientSettings.CloneDirectory(82510),
            ClientSettings.CloneDirectory(82519)
        };

        /// <summary>
        /// Its first two keys (82303, 82312) match the first two of outputList. The rest differ and
        /// are not evenly spaced, and two are written as sums, 33710 and 12252.
        /// </summary>
        internal static string[] nodePosition = {
            ClientSettings.CloneDirectory(82303),
            ClientSettings.CloneDirectory(82312),
            ClientSettings.CloneDirectory(23409 + 10301),
            ClientSettings.CloneDirectory(82528),
            ClientSettings.CloneDirectory(82533),
            ClientSettings.CloneDirectory(82536),
            ClientSettings.CloneDirectory(82541),
            ClientSettings.CloneDirectory(82546),
            ClientSettings.CloneDirectory(82551),
            ClientSettings.CloneDirectory(82556),
            ClientSettings.CloneDirectory(2835 + 9417),
            ClientSettings.CloneDirectory(82561),
            ClientSettings.CloneDirectory(82564),
            ClientSettings.CloneDirectory(82569),
            ClientSettings.CloneDirectory(82574),
            ClientSettings.CloneDirectory(82581),
            ClientSettings.CloneDirectory(82586),
            ClientSettings.CloneDirectory(82593),
            ClientSettings.CloneDirectory(82600),
            ClientSettings.CloneDirectory(82607),
            ClientSettings.CloneDirectory(82614),
            ClientSettings.CloneDirectory(82621),
            ClientSettings.CloneDirectory(82628),
            ClientSettings.CloneDirectory(82635),
            ClientSettings.CloneDirectory(82642)
        };
    }
}
