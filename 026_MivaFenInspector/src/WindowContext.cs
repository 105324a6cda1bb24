
/*
 * Groups arrays, scalars and counters as plain fields with no behaviour; only childAddress and
 * logHeader get starting values, from PaneManagerContextEditor lookups, and every other field
 * starts at zero or null.
 */
namespace MivaFen.Inspector
{
    internal class WindowContext
    {
        internal double childAddress = PaneManagerContextEditor.AttachDrive(82341);

        /// <summary>
        /// None of the arrays is allocated here, so each must be assigned before it is indexed.
        /// </summary>
        internal double[] lineAvailable;

        internal double[] managerInitialized;

        internal double[] activeMessage;

        internal double[] lastPropStore;

        internal double childVariable;

        internal int logHeader = PaneManagerContextEditor.SaveLine(82349);

        internal int messageCollection;

        internal int activeManager;

        internal int addressAvailable;

        internal int lockMap;

        internal double[] rootUri;

        internal double[] currentName;

        internal double categoryEnabled;

        internal int sessionEnabled;

        internal double dataHeader;

        internal int categorySet;

        internal uint nextWrapper;

        internal int managerEnabled;

        internal int idAvailable;
    }
}
