namespace MivaFen.Inspector
{
    /// <summary>
    /// Page options that attach two optional child option objects, each backed by a dictionary
    /// nested in this one.
    /// </summary>
    public class PackageLayout : SymbolStack
    {
        private SelectionType nextWrapper;
        private ClientLayout managerEnabled;
        public PackageLayout()
        {
            BatchBuildQueue[MivaFen.Inspector.SelectionLoader.messageID] = MivaFen.Inspector.SelectionLoader.addressToken;
            sessionDisposed = StoreContext.childAddress;
        }

        /// <summary>
        /// Child wrappers are created only when the entry holds a dictionary. Otherwise the
        /// matching property stays null.
        /// </summary>
        internal PackageLayout(AddinHelper lineAvailable) : base(lineAvailable, true)
        {
            AddinHelper selectionData = BatchBuildQueue[MivaFen.Inspector.SelectionLoader.keywordsSet] as AddinHelper;
            if (selectionData != null)
            {
                nextWrapper = new SelectionType(selectionData);
            }
            AddinHelper layoutData = BatchBuildQueue[MivaFen.Inspector.SelectionLoader.userDataCount] as AddinHelper;
            if (layoutData != null)
            {
                managerEnabled = new ClientLayout(layoutData);
            }
            sessionDisposed = StoreContext.childAddress;
        }

        public SelectionType ProcessMethod
        {
            get
            {
                return nextWrapper;
            }
            set
            {
                nextWrapper = value;
                // The wrapper's own dictionary is stored, not a copy, so later changes made
                // through the wrapper reach this object too. Null removes the entry.
                if (nextWrapper != null)
                {
                    BatchBuildQueue[MivaFen.Inspector.SelectionLoader.keywordsSet] = nextWrapper.AttachDrive;
                }
                else
                {
                    BatchBuildQueue[MivaFen.Inspector.SelectionLoader.keywordsSet] = null;
                }
            }
        }

        public ClientLayout JoinPlugin
        {
            get
            {
                return managerEnabled;
            }
            set
            {
                managerEnabled = value;
                // Stores the layout's dictionary itself, so edits made through the ClientLayout
                // show up here. Null clears the link.
                if (managerEnabled != null)
                {
                    BatchBuildQueue[MivaFen.Inspector.SelectionLoader.userDataCount] = managerEnabled.EditConfig;
                }
                else
                {
                    BatchBuildQueue[MivaFen.Inspector.SelectionLoader.userDataCount] = null;
                }
            }
        }
    }
}
