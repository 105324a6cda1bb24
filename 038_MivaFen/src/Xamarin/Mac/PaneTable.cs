/*
 * Holds integer constants and two 25-entry string tables. The tables are filled once, when the
 * class is first used, by calling TreeNodeService.ClearVector with fixed integer arguments, so
 * their contents are whatever that method returns for those arguments.
 */
namespace MivaFen.Xamarin.Mac {
    internal class PaneTable {
        /// <summary>
        /// activeOptions and messageCount both hold -1, so code comparing against either one
        /// behaves the same.
        /// </summary>
        internal const int activeOptions = -1;
        internal const int parentFilter = 63;
        internal const int messageCount = -1;
        internal const int cancelID = 61;
        internal const int versionPosition = 125;
        internal const int pathSet = 8205;
        internal const int namesInstance = 8204;
        /// <summary>
        /// The arguments step by 9 from 83069 to 83285, giving one string per slot and 25 in all.
        /// An exception thrown by ClearVector surfaces as a TypeInitializationException on first
        /// use of PaneTable.
        /// </summary>
        internal static string[] pathInitialized = new string[] {
            TreeNodeService.ClearVector(83069), TreeNodeService.ClearVector(83078), TreeNodeService.ClearVector(83087), TreeNodeService.ClearVector(83096), TreeNodeService.ClearVector(83105),
            TreeNodeService.ClearVector(83114), TreeNodeService.ClearVector(83123), TreeNodeService.ClearVector(83132), TreeNodeService.ClearVector(83141), TreeNodeService.ClearVector(83150),
            TreeNodeService.ClearVector(83159), TreeNodeService.ClearVector(83168), TreeNodeService.ClearVector(83177), TreeNodeService.ClearVector(83186), TreeNodeService.ClearVector(83195),
            TreeNodeService.ClearVector(83204), TreeNodeService.ClearVector(83213), TreeNodeService.ClearVector(83222), TreeNodeService.ClearVector(83231), TreeNodeService.ClearVector(83240),
            TreeNodeService.ClearVector(83249), TreeNodeService.ClearVector(83258), TreeNodeService.ClearVector(83267), TreeNodeService.ClearVector(83276), TreeNodeService.ClearVector(83285)
        };
        /// <summary>
        /// Shares its first two arguments, 83069 and 83078, with pathInitialized, so slots 0 and 1
        /// of both arrays come from the same calls; the rest use irregular arguments. Both arrays
        /// are mutable static fields, so a write to any element is seen by every reader.
        /// </summary>
        internal static string[] lastFilter = new string[] {
            TreeNodeService.ClearVector(83069), TreeNodeService.ClearVector(83078), TreeNodeService.ClearVector(33841), TreeNodeService.ClearVector(83294), TreeNodeService.ClearVector(83299),
            TreeNodeService.ClearVector(83302), TreeNodeService.ClearVector(83307), TreeNodeService.ClearVector(81819), TreeNodeService.ClearVector(83312), TreeNodeService.ClearVector(81779),
            TreeNodeService.ClearVector(12252), TreeNodeService.ClearVector(81899), TreeNodeService.ClearVector(83317), TreeNodeService.ClearVector(83322), TreeNodeService.ClearVector(83327),
            TreeNodeService.ClearVector(83334), TreeNodeService.ClearVector(83339), TreeNodeService.ClearVector(83346), TreeNodeService.ClearVector(83353), TreeNodeService.ClearVector(83360),
            TreeNodeService.ClearVector(83367), TreeNodeService.ClearVector(83374), TreeNodeService.ClearVector(83381), TreeNodeService.ClearVector(83388), TreeNodeService.ClearVector(83395)
        };
    }
}
