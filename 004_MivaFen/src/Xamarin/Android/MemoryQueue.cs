/*
 * Holds the state that a SolutionTree and a font share while entries are processed: positions,
 * counters, flags and two PackageType objects built from that state. Setters that take a rebuild
 * flag call RebuildGroup, which refreshes both PackageTypes by passing this queue in, so a caller
 * can change several settings with false and rebuild once. ExitDialog hands work to a nested
 * IconDictionary, which runs an aspect with the queue's id and position swapped in for the call.
 * EnableVector writes flag bits into the tree's new entry before FindSolution or RemoveNetwork
 * runs.
 */
namespace MivaFen.Xamarin.Android
{
	internal class MemoryQueue
	{
        private SolutionTree versionCache;
        private MivaFen.Graphics.Fonts.Otf.OtfFont currentHandler;
        private FormConverter activeTimer;
        private ConfigResolver optionsCount;
        private bool sessionSet;
        private PackageType nodeCache;
        private PackageType lastWrapper;
        private int lineDisposed;
        private int containerPosition;
        private bool messageHandle;
        private int rootCancel;
        private IconDictionary rootReason;
        private int previousTimer;
        private int idPosition;
        private int windowPosition;
        private bool optionsDisposed;
        private int pathToken;
        /// <summary>
        /// Remaining depth for ExitDialog. Each call takes one level while ShowDomain runs and
        /// gives it back afterwards, so at most 64 calls can be active at once.
        /// </summary>
        private int currentCategory = 64;
        private bool valuesHeader = true;
        private bool windowList = true;
        /// <summary>
        /// The constructor reads activeTimer and optionsCount from the font and the tree, and
        /// sessionSet copies AddTeltanex as it is now. RebuildGroup runs last because it passes
        /// this queue along, with every field already set.
        /// </summary>
        public MemoryQueue(int versionCache, MivaFen.Graphics.Fonts.Otf.OtfFont currentHandler, SolutionTree activeTimer, PackageStream optionsCount)
        {
            pathToken = versionCache;
            this.currentHandler = currentHandler;
            this.versionCache = activeTimer;
            this.activeTimer = currentHandler.RegisterContext;
            this.optionsCount = activeTimer.RebuildGroup.currentHandler;
            sessionSet = this.activeTimer.AddTeltanex;
            nodeCache = new PackageType();
            lastWrapper = new PackageType();
            windowPosition = 0;
            valuesHeader = true;
            windowList = true;
            optionsDisposed = false;
            previousTimer = 1;
            idPosition = -1;
            rootCancel = -1;
            lineDisposed = -1;
            containerPosition = 0;
            RebuildGroup();
        }
        internal SolutionTree ViewLine
        {
            get
            {
                return versionCache;
            }
        }
        internal MivaFen.Graphics.Fonts.Otf.OtfFont SortClient
        {
            get
            {
                return currentHandler;
            }
        }
        internal ConfigResolver PrintTreeNode
        {
            get
            {
                return optionsCount;
            }
        }
        internal PackageType RebuildToolbox
        {
            get
            {
                return nodeCache;
            }
        }
        internal PackageType RegisterWindow
        {
            get
            {
                return lastWrapper;
            }
        }
        internal int RegisterContext
        {
            get
            {
                return lineDisposed;
            }
            set
            {
                lineDisposed = value;
            }
        }
        internal int PublishActivity
        {
            get
            {
                return containerPosition;
            }
            set
            {
                containerPosition = value;
            }
        }
        internal int ReducePackage
        {
            get
            {
                return previousTimer;
            }
        }
        internal int DisposeActivity
        {
            get
            {
                return windowPosition;
            }
        }
        internal bool UncheckActivator
        {
            get
            {
                return valuesHeader;
            }
            set
            {
                valuesHeader = value;
            }
        }
        internal bool FreeTreeNode
        {
            get
            {
                return windowList;
            }
            set
            {
                windowList = value;
            }
        }
        internal bool ExitAssembly
        {
            get
            {
                return optionsDisposed;
            }
        }
        internal int EditTeltanex
        {
            get
            {
                return pathToken;
            }
        }
        internal bool ExitSolution
        {
            get
            {
                return messageHandle;
            }
            set
            {
                messageHandle = value;
            }
        }
        /// <summary>
        /// Rebuilds both PackageTypes from the current state, passing false for nodeCache and true
        /// for lastWrapper.
        /// </summary>
        private void RebuildGroup()
        {
            nodeCache.PrintDockingPane(this, false);
            lastWrapper.PrintDockingPane(this, true);
        }
        /// <summary>
        /// Sets ReducePackage and resets RegisterContext to -1 and PublishActivity to 0, the same
        /// starting values the constructor gives.
        /// </summary>
        internal void ViewResource(int versionCache, bool currentHandler)
        {
            previousTimer = versionCache;
            lineDisposed = -1;
            containerPosition = 0;
            if (currentHandler)
            {
                RebuildGroup();
            }
        }
        internal void ToggleBookmark(bool versionCache, bool currentHandler)
        {
            windowList = versionCache;
            if (currentHandler)
            {
                RebuildGroup();
            }
        }
        internal void ShowNetwork(bool versionCache, bool currentHandler)
        {
            valuesHeader = versionCache;
            if (currentHandler)
            {
                RebuildGroup();
            }
        }
        internal void FindToolbar(bool versionCache, bool currentHandler)
        {
            optionsDisposed = versionCache;
            if (currentHandler)
            {
                RebuildGroup();
            }
        }
        internal void DeployBuilder(IconDictionary versionCache)
        {
            rootReason = versionCache;
        }
        internal void ConnectActivator(int versionCache)
        {
            idPosition = versionCache;
        }
        /// <summary>
        /// Unlike the other setters, this always rebuilds, so every change of position is reflected
        /// in both PackageTypes.
        /// </summary>
        internal void SaveXmlFile(int versionCache)
        {
            windowPosition = versionCache;
            RebuildGroup();
        }
        /// <summary>
        /// Fails, and sets the tree's PublishActivity, when the depth is used up, when no
        /// IconDictionary is set, or when the tree's counter is spent. The counter is tested before
        /// it is decremented, and only if the first two checks pass. Starting at 1, the first call
        /// sees 1, leaves 0 and proceeds; the next call sees 0 and fails.
        /// </summary>
        internal bool ExitDialog(int versionCache)
        {
            if (currentCategory == 0 || (rootReason == null || this.versionCache.currentHandler-- <= 0))
            {
                this.versionCache.PublishActivity = true;
                return false;
            }
            currentCategory--;
            bool result = rootReason.ShowDomain(this, versionCache);
            currentCategory++;
            return result;
        }
        /// <summary>
        /// Returns false when the entry's UncheckPane shares any of bits 2, 4 or 8 with the mask.
        /// Otherwise an entry with bit 8 goes to DeployStore, which can only happen when the mask
        /// lacks bit 8. Example: flags 0x0308 and mask 0x0300 share no low bits, so DeployStore
        /// compares the high bytes 3 and 3 and returns true.
        /// </summary>
        internal bool ListControl(EditorDictionary versionCache, int currentHandler)
        {
            int flags = versionCache.UncheckPane;
            if ((flags & currentHandler & 14) != 0)
            {
                return false;
            }
            if ((flags & 8) != 0)
            {
                return DeployStore(versionCache.DisconnectCommand, flags, currentHandler);
            }
            return true;
        }
        /// <summary>
        /// With bit 16 of the mask set, the mask's upper 16 bits index DeletePackage, and that
        /// entry's SplitDisk decides. Otherwise a mask whose high byte (bits 8 to 15) is zero
        /// accepts any entry, and a nonzero high byte must equal the high byte of the entry's
        /// flags.
        /// </summary>
        internal bool DeployStore(int versionCache, int currentHandler, int activeTimer)
        {
            if ((activeTimer & 16) != 0)
            {
                return this.activeTimer.DetachBookmark.DeletePackage[activeTimer >> 16].SplitDisk(versionCache);
            }
            return (activeTimer & 65280) == 0 || (activeTimer & 65280) == (currentHandler & 65280);
        }
        /// <summary>
        /// Marks the tree's new entry with no class and with neither bit 32 nor bit 64, then runs
        /// FindSolution on the same value.
        /// </summary>
        internal void ToggleAddin(int versionCache)
        {
            EnableVector(versionCache, 0, false, false);
            this.versionCache.FindSolution(versionCache);
        }
        /// <summary>
        /// Works like ToggleAddin, but sets bit 32 and passes currentHandler as the class.
        /// </summary>
        internal void PublishForm(int versionCache, int currentHandler)
        {
            EnableVector(versionCache, currentHandler, true, false);
            this.versionCache.FindSolution(versionCache);
        }
        /// <summary>
        /// Flag bit 16 is always set. With activeTimer true, bit 32 is set and bit 64 cleared. With
        /// optionsCount true, bit 64 is set. A nonzero class, or AddTeltanex, keeps only bits 16, 32
        /// and 64 and ORs the class into the low bits.
        /// </summary>
        private void EnableVector(int versionCache, int currentHandler, bool activeTimer, bool optionsCount)
        {
            EditorDictionary entry = this.versionCache.PublishFunction();
            // A rootCancel of -1 leaves CleanMethod as PublishFunction returned it. Any other
            // value is narrowed to a byte.
            if (rootCancel != -1)
            {
                entry.CleanMethod = (byte)rootCancel;
            }
            short flags = entry.UncheckPane;
            flags |= 16;
            if (activeTimer)
            {
                flags |= 32;
                flags &= -65;
            }
            if (optionsCount)
            {
                flags |= 64;
            }
            // AddTeltanex is read live here and takes precedence, so currentHandler is then
            // ignored. Example: flags 0x0201 with activeTimer true become 0x0231. If CopyPlugin
            // then returns 3, masking with 112 leaves 0x30 and the entry gets 0x33, dropping the
            // 0x0201 bits. With currentHandler 0 and no AddTeltanex, the entry keeps 0x0231.
            if (this.activeTimer.AddTeltanex)
            {
                flags &= 112;
                entry.UncheckPane = (short)(flags | this.activeTimer.CopyPlugin(versionCache));
                return;
            }
            if (currentHandler != 0)
            {
                flags &= 112;
                entry.UncheckPane = (short)(flags | (short)currentHandler);
                return;
            }
            entry.UncheckPane = flags;
        }
        /// <summary>
        /// Sets bit 64 through EnableVector, then passes the value to the tree's RemoveNetwork
        /// instead of FindSolution.
        /// </summary>
        internal void ReplaceAddin(int versionCache, int currentHandler)
        {
            EnableVector(versionCache, currentHandler, false, true);
            this.versionCache.RemoveNetwork(versionCache);
        }
        /// <summary>
        /// Binds a PackageStream whose ChangePage turns an index into an AspectInfo. ExitDialog
        /// calls ShowDomain on it.
        /// </summary>
        internal class IconDictionary
        {
            private PackageStream versionCache;
            internal IconDictionary(PackageStream versionCache)
            {
                this.versionCache = versionCache;
            }
            /// <summary>
            /// Saves idPosition and windowPosition, replaces them with the index and the aspect's
            /// AttachBitmap value for JoinImage, then restores them, so the queue ends in the
            /// caller's state. Both SaveXmlFile calls also rebuild the PackageTypes.
            /// </summary>
            internal virtual bool ShowDomain(MemoryQueue versionCache, int currentHandler)
            {
                AspectInfo aspect = this.versionCache.ChangePage(currentHandler);
                int savedPosition = versionCache.windowPosition;
                int savedId = versionCache.idPosition;
                versionCache.ConnectActivator(currentHandler);
                versionCache.SaveXmlFile(aspect.ChangePage.AttachBitmap());
                bool result = aspect.JoinImage(versionCache);
                versionCache.ConnectActivator(savedId);
                versionCache.SaveXmlFile(savedPosition);
                return result;
            }
        }
	}
}
