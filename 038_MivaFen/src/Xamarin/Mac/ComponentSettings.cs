// ReSharper disable once CheckNamespace
namespace MivaFen.Xamarin.Mac
{
    internal class ComponentSettings
    {
        /// <summary>
        /// Saves the array and two positions into it, plus three other integers, exactly as passed.
        /// The counter starts at zero, both PaneStream fields start at PaneStream.queryHeader, and
        /// both reference links start null, so a new instance is unlinked until a caller sets them.
        /// </summary>
        internal ComponentSettings(int headWriter, VectorConverter[] handlerPage, int handlerUrl,
            int tocAssembly, int keyerScan, int diffTarget)
        {
            instanceUtils = headWriter;
            collectCreate = handlerPage;
            this.handlerUrl = handlerUrl;
            moduleMap = tocAssembly;
            managerError = keyerScan;
            validatorCounter = diffTarget;
            managerQuery = 0;
            recordSolver = PaneStream.queryHeader;
            stubConverter = PaneStream.queryHeader;
            depthServer = null;
            databaseLoader = null;
        }

        /// <summary>
        /// Link to another ComponentSettings, null after construction, so instances can be chained
        /// through it.
        /// </summary>
        internal ComponentSettings DisconnectPlugin
        {
            get { return databaseLoader; }
            set { databaseLoader = value; }
        }

        /// <summary>
        /// Replacing the array keeps both stored positions, so TestStub and AllocateResource then
        /// index the new array at the old positions, which must be in range for it.
        /// </summary>
        internal VectorConverter[] ListDatabase
        {
            get { return collectCreate; }
            set { collectCreate = value; }
        }

        internal int PrintActivity
        {
            get { return handlerUrl; }
        }

        internal VectorConverter TestStub
        {
            // Returns null when no array is set, but a stored position outside the array throws
            // IndexOutOfRangeException rather than returning null.
            get { return collectCreate == null ? null : collectCreate[handlerUrl]; }
        }

        internal int ToggleForm
        {
            get { return moduleMap; }
        }

        internal VectorConverter AllocateResource
        {
            // Same lookup as TestStub, at the position that ToggleForm returns.
            get { return collectCreate == null ? null : collectCreate[moduleMap]; }
        }

        internal int AllocateReference
        {
            // Inclusive count of positions from the first to the second: 2 and 5 give 5 - 2 + 1 =
            // 4. Equal positions give 1, and a second position below the first gives zero or a
            // negative value.
            get { return moduleMap - handlerUrl + 1; }
        }

        internal int EnableMemory
        {
            get { return instanceUtils; }
            set { instanceUtils = value; }
        }

        internal int BatchBuildTemplate
        {
            // Reads zero until assigned.
            get { return managerQuery; }
            set { managerQuery = value; }
        }

        internal int NavigateConnection
        {
            get { return managerError; }
            set { managerError = value; }
        }

        internal PaneStream CloseResource
        {
            get { return recordSolver; }
            set { recordSolver = value; }
        }

        internal PaneStream ProcessMenu
        {
            get { return stubConverter; }
            set { stubConverter = value; }
        }

        internal VectorConverter[] BuildConnection
        {
            // A second array, null until assigned, which none of the position-based properties
            // read.
            get { return depthServer; }
            set { depthServer = value; }
        }

        private int handlerUrl;
        private int moduleMap;
        private int instanceUtils;
        private int managerError;
        private VectorConverter[] collectCreate;
        private int managerQuery;
        private int validatorCounter;
        private PaneStream recordSolver;
        private PaneStream stubConverter;
        private VectorConverter[] depthServer;
        private ComponentSettings databaseLoader;
    }
}
