/*
 * Holds thirty consecutive integer constants from 0 to 29 and two yes/no tests on a code point.
 * Each test gets the code point's property bits from PackageTable.ReplaceComponent. It keeps only
 * the bits chosen by OR-ing several PackageTable.AttachDrive masks, then reports whether the
 * remaining value is above a threshold.
 */
namespace MivaFen.Inspector {
    internal class AddinContext {
        
        /// <summary>
        /// The constants run without gaps from 0 up to 29, so each name is a distinct small
        /// integer, and a new one would take 30 to keep the run unbroken.
        /// </summary>
        internal const int lineAvailable = 0;
        
        internal const int managerInitialized = 1;
        
        internal const int activeMessage = 2;
        
        internal const int lastPropStore = 3;
        
        internal const int childVariable = 4;
        
        internal const int messageCollection = 5;
        
        internal const int activeManager = 6;
        
        internal const int addressAvailable = 7;
        
        internal const int lockMap = 8;
        
        internal const int rootUri = 9;
        
        internal const int currentName = 10;
        
        internal const int categoryEnabled = 11;
        
        internal const int childAddress = 12;
        
        internal const int logHeader = 13;
        
        internal const int sessionEnabled = 14;
        
        internal const int dataHeader = 15;
        
        internal const int categorySet = 16;
        
        internal const int nextWrapper = 17;
        
        internal const int managerEnabled = 18;
        
        internal const int idAvailable = 19;
        
        internal const int rootWindow = 20;
        
        internal const int sessionDisposed = 21;
        
        internal const int firstPath = 22;
        
        internal const int lineHeader = 23;
        
        internal const int reasonPosition = 24;
        
        internal const int nameCount = 25;
        
        internal const int currentCategory = 26;
        
        internal const int currentSyncObject = 27;
        
        internal const int pathCount = 28;
        
        internal const int windowSet = 29;
        
        /// <summary>
        /// Joins three masks into one, so the result depends on the combined masked value and not
        /// on which of the three bits is set.
        /// </summary>
        internal static bool RemoveGroup(int codePoint) {
            int flags = PackageTable.ReplaceComponent(codePoint) & (PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407752)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407756)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407760)));
            // Both sides are compared as unsigned, so flags with the sign bit set count as large
            // values rather than negative ones.
            return (uint)flags > (uint)PaneManagerContextEditor.SaveLine(1407764);
        }
        
        /// <summary>
        /// Has the same shape as RemoveGroup, but five masks are joined by OR, so any of the five
        /// selected properties can raise the masked value.
        /// </summary>
        internal static bool ShowConnection(int codePoint) {
            int flags = PackageTable.ReplaceComponent(codePoint) & (PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407768)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407772)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407776)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407780)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1407784)));
            return (uint)flags > (uint)PaneManagerContextEditor.SaveLine(1407788);
        }
    }
}
