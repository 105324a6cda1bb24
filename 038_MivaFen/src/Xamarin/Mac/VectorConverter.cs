// ReSharper disable once CheckNamespace

namespace MivaFen.Xamarin.Mac
{
    internal class VectorConverter
    {
        internal VectorConverter()
        {
            // Both non-default starting values are set here. Every other field keeps the language
            // default: 0, null or false.
            directoryQuery = -1;
            parserScope = BookmarkOptions.currentCategory;
        }

        internal int DisconnectPlugin
        {
            get { return enableResource; }
            set { enableResource = value; }
        }

        internal PaneStream ListDatabase
        {
            // Starts null, whereas ComponentSettings starts its PaneStream fields at
            // PaneStream.queryHeader. Code that reads this property must handle null.
            get { return stubBuild; }
            set { stubBuild = value; }
        }

        internal PaneStream PrintActivity
        {
            // Also null until assigned, and independent of ListDatabase.
            get { return holderJob; }
            set { holderJob = value; }
        }

        internal bool TestStub
        {
            // Starts false, and the setter stores any value without checks.
            get { return enableFlag; }
            set { enableFlag = value; }
        }

        internal bool ToggleForm
        {
            // Starts false, and it is separate from TestStub.
            get { return branchConnect; }
            set { branchConnect = value; }
        }

        internal int AllocateResource
        {
            // Reads -1 until assigned, unlike the other integer properties here, which read 0.
            get { return directoryQuery; }
            set { directoryQuery = value; }
        }

        internal BookmarkOptions AllocateReference
        {
            // Starts at BookmarkOptions.currentCategory rather than the default value of its type.
            get { return parserScope; }
            set { parserScope = value; }
        }

        internal int EnableMemory
        {
            // Like the integer properties that follow it, this reads 0 until set, and the setter
            // accepts any value, including negatives.
            get { return sessionTool; }
            set { sessionTool = value; }
        }

        internal int BatchBuildTemplate
        {
            get { return storageAccess; }
            set { storageAccess = value; }
        }

        internal int NavigateConnection
        {
            get { return domainCheck; }
            set { domainCheck = value; }
        }

        internal int CloseResource
        {
            get { return profilerDefine; }
            set { profilerDefine = value; }
        }

        private int enableResource;
        private PaneStream stubBuild;
        private PaneStream holderJob;
        private bool enableFlag;
        private bool branchConnect;
        private int directoryQuery;
        private BookmarkOptions parserScope;
        private int sessionTool;
        private int storageAccess;
        private int domainCheck;
        private int profilerDefine;
    }
}
