/*
 * Holds the working state for one pass over a PackageSettings, including counters, flags and two
 * DeploymentLoader instances. BuildBitmap re-primes those loaders with this object when a setter
 * asks for it, and ChangeDomain always does so. SelectIcon, SaveDevice and AttachCommand write
 * entries through ExtractStub. ClearResource and ResolveImage test an entry's flags against a
 * caller mask, and CleanComponent forwards to a registered ReferenceInfo while its counters allow.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class LineService {
        /// <summary>
        /// Bridges an index to a FormHelper: NavigateXmlFile asks the helper for the
        /// AssistantLoader at that index and runs it against a LineService.
        /// </summary>
        internal class ReferenceInfo {
            private FormHelper lineAvailable;
            internal ReferenceInfo(FormHelper lineAvailable) {
                this.lineAvailable = lineAvailable;
            }
            internal virtual bool NavigateXmlFile(LineService lineAvailable, int managerInitialized) {
                AssistantLoader loader = this.lineAvailable.ReplaceComponent(managerInitialized);
                // sessionEnabled and dataHeader are saved here and restored after the loader runs,
                // and each ChangeDomain also rebuilds both loaders. There is no try/finally, so an
                // exception from SaveLine skips the restore.
                int managerEnabled = lineAvailable.dataHeader;
                int childAddress = lineAvailable.sessionEnabled;
                lineAvailable.QuoteComponent(managerInitialized);
                // dataHeader is switched to the loader's own value before SaveLine runs, so the
                // loader sees a state primed for it.
                lineAvailable.ChangeDomain(loader.AttachDrive.NavigateSelection());
                bool messageCollection = loader.SaveLine(lineAvailable);
                lineAvailable.QuoteComponent(childAddress);
                lineAvailable.ChangeDomain(managerEnabled);
                return messageCollection;
            }
        }

        private PackageSettings lineAvailable;
        private NetworkDictionary managerInitialized;
        private OutlineType activeMessage;
        private DirectoryScope lastPropStore;
        private bool childVariable;
        private DeploymentLoader messageCollection;
        private DeploymentLoader activeManager;
        private int addressAvailable;
        private int lockMap;
        private bool rootUri;
        private int currentName;
        /// <summary>
        /// The ReferenceInfo that CleanComponent forwards to; it stays null until LoadReference
        /// sets it.
        /// </summary>
        private LineService.ReferenceInfo categoryEnabled;
        /// <summary>
        /// Counter read by CleanComponent, which forwards only while it is nonzero and lowers it
        /// around the nested call.
        /// </summary>
        private int childAddress;
        private int logHeader;
        private int sessionEnabled;
        private int dataHeader;
        private bool categorySet;
        private bool nextWrapper;
        private bool managerEnabled;
        private int idAvailable;

        public LineService(int lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, FormHelper lastPropStore) {
            childAddress = PaneManagerContextEditor.SaveLine(1464414);
            categorySet = PaneManagerContextEditor.SaveLine(1464418) != 0;
            nextWrapper = PaneManagerContextEditor.SaveLine(1464422) != 0;
            managerEnabled = PaneManagerContextEditor.SaveLine(1464426) != 0;
            idAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.lineAvailable = activeMessage;
            this.activeMessage = managerInitialized.SelectProcess;
            this.lastPropStore = activeMessage.DetachVector.managerInitialized;
            // Keeps ToggleReference as it was at construction; ExtractStub reads the live value
            // instead.
            childVariable = this.activeMessage.ToggleReference;
            messageCollection = new DeploymentLoader();
            activeManager = new DeploymentLoader();
            dataHeader = PaneManagerContextEditor.SaveLine(1464430);
            categorySet = PaneManagerContextEditor.SaveLine(1464434) != 0;
            nextWrapper = PaneManagerContextEditor.SaveLine(1464438) != 0;
            managerEnabled = PaneManagerContextEditor.SaveLine(1464442) != 0;
            logHeader = PaneManagerContextEditor.SaveLine(1464446);
            sessionEnabled = PaneManagerContextEditor.SaveLine(1464450);
            currentName = PaneManagerContextEditor.SaveLine(1464454);
            addressAvailable = PaneManagerContextEditor.SaveLine(1464458);
            lockMap = PaneManagerContextEditor.SaveLine(1464462);
            // BuildBitmap runs last, so each loader is handed this instance only after every field
            // holds its starting value.
            BuildBitmap();
        }

        internal PackageSettings SelectMenuItem => lineAvailable;

        internal NetworkDictionary DisableAssistant => managerInitialized;

        internal DirectoryScope AddAssembly => lastPropStore;

        internal DeploymentLoader CopyMethod => messageCollection;

        internal DeploymentLoader DisposeGroup => activeManager;

        internal int SaveAspect {
            get { return addressAvailable; }
            set { addressAvailable = value; }
        }

        internal int OrderComponent {
            get { return lockMap; }
            set { lockMap = value; }
        }

        internal int ExitToolbar => logHeader;

        internal int EditBuilder => dataHeader;

        internal bool FreeView {
            get { return categorySet; }
            set { categorySet = value; }
        }

        internal bool RemoveGroup {
            get { return nextWrapper; }
            set { nextWrapper = value; }
        }

        internal bool ShowConnection => managerEnabled;

        internal int SelectProcess => idAvailable;

        internal bool DetachVector {
            get { return rootUri; }
            set { rootUri = value; }
        }

        /// <summary>
        /// Hands this instance to both DeploymentLoader objects, each with its own flag.
        /// </summary>
        void BuildBitmap() {
            messageCollection.ToggleDatabase(this, PaneManagerContextEditor.SaveLine(1464246) != 0);
            activeManager.ToggleDatabase(this, PaneManagerContextEditor.SaveLine(1464250) != 0);
        }

        /// <summary>
        /// Sets logHeader, resets SaveAspect and OrderComponent to read values, and rebuilds the
        /// loaders only when managerInitialized is true.
        /// </summary>
        internal void CloneMenuItem(int lineAvailable, bool managerInitialized) {
            logHeader = lineAvailable;
            addressAvailable = PaneManagerContextEditor.SaveLine(1464254);
            lockMap = PaneManagerContextEditor.SaveLine(1464258);
            if (managerInitialized) {
                BuildBitmap();
            }
        }

        /// <summary>
        /// Same pattern as ResolveNetwork and ViewVector: store one flag, then rebuild the loaders
        /// if asked.
        /// </summary>
        internal void DetachRegistry(bool lineAvailable, bool managerInitialized) {
            nextWrapper = lineAvailable;
            if (managerInitialized) {
                BuildBitmap();
            }
        }

        internal void ResolveNetwork(bool lineAvailable, bool managerInitialized) {
            categorySet = lineAvailable;
            if (managerInitialized) {
                BuildBitmap();
            }
        }

        internal void ViewVector(bool lineAvailable, bool managerInitialized) {
            managerEnabled = lineAvailable;
            if (managerInitialized) {
                BuildBitmap();
            }
        }

        internal void LoadReference(LineService.ReferenceInfo lineAvailable) {
            categoryEnabled = lineAvailable;
        }

        internal void QuoteComponent(int lineAvailable) {
            sessionEnabled = lineAvailable;
        }

        internal void ChangeDomain(int lineAvailable) {
            dataHeader = lineAvailable;
            BuildBitmap();
        }

        /// <summary>
        /// Forwards the index to categoryEnabled.NavigateXmlFile unless the guard stops it. The
        /// guard needs a nonzero childAddress and a registered ReferenceInfo. It then lowers the
        /// settings counter and stops if the old value fails the read comparison. On stopping, it
        /// sets settings.SaveAspect and returns a fixed value.
        /// </summary>
        internal bool CleanComponent(int lineAvailable) {
            int done;
            if ((childAddress != 0) && (categoryEnabled != null)) {
                PackageSettings settings = this.lineAvailable;
                int depth = settings.managerInitialized;
                // The decrement stays in place whether or not the call goes on.
                settings.managerInitialized = depth - PaneManagerContextEditor.SaveLine(1464262);
                done = ((depth > PaneManagerContextEditor.SaveLine(1464266) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464270)) ? 1 : 0;
            } else {
                done = PaneManagerContextEditor.SaveLine(1464274);
            }
            if ((byte)done != 0) {
                this.lineAvailable.SaveAspect = PaneManagerContextEditor.SaveLine(1464278) != 0;
                return PaneManagerContextEditor.SaveLine(1464282) != 0;
            }
            // childAddress is lowered during the nested call and raised afterwards, so any
            // CleanComponent reached during the call sees the smaller count.
            childAddress -= PaneManagerContextEditor.SaveLine(1464286);
            bool result = categoryEnabled.NavigateXmlFile(this, lineAvailable);
            childAddress += PaneManagerContextEditor.SaveLine(1464290);
            return result;
        }

        /// <summary>
        /// Tests an entry's DetachStore against the caller's mask. A hit on the shared masked bits
        /// returns a fixed value. Otherwise, if a second flag group is set, ResolveImage decides
        /// using the entry's JoinEmulator.
        /// </summary>
        internal bool ClearResource(VectorTree lineAvailable, int managerInitialized) {
            int flags = lineAvailable.DetachStore;
            // The uint casts make a set sign bit count as a large value rather than a negative
            // one.
            if ((uint)(flags & managerInitialized & PaneManagerContextEditor.SaveLine(1464294)) > (uint)PaneManagerContextEditor.SaveLine(1464298)) {
                return PaneManagerContextEditor.SaveLine(1464302) != 0;
            }
            if ((uint)(flags & PaneManagerContextEditor.SaveLine(1464306)) > (uint)PaneManagerContextEditor.SaveLine(1464310)) {
                return ResolveImage(lineAvailable.JoinEmulator, flags, managerInitialized);
            }
            return PaneManagerContextEditor.SaveLine(1464314) != 0;
        }

        /// <summary>
        /// Receives the JoinEmulator, the entry flags and the caller mask, in that order. If one
        /// mask group is set, the mask shifted right indexes SortDisk.SaveMenuItem, and that item
        /// checks the JoinEmulator. If another group is set, the result is whether the masked parts
        /// of the mask and flags agree.
        /// </summary>
        internal bool ResolveImage(int lineAvailable, int managerInitialized, int activeMessage) {
            if ((uint)(activeMessage & PaneManagerContextEditor.SaveLine(1464318)) > (uint)PaneManagerContextEditor.SaveLine(1464322)) {
                return this.activeMessage.SortDisk.SaveMenuItem[activeMessage >> PaneManagerContextEditor.SaveLine(1464326)].ReplaceStream(lineAvailable);
            }
            if ((uint)(activeMessage & PaneManagerContextEditor.SaveLine(1464330)) > (uint)PaneManagerContextEditor.SaveLine(1464334)) {
                return (activeMessage & PaneManagerContextEditor.SaveLine(1464338)) == (managerInitialized & PaneManagerContextEditor.SaveLine(1464342));
            }
            return PaneManagerContextEditor.SaveLine(1464346) != 0;
        }

        /// <summary>
        /// SelectIcon, SaveDevice and AttachCommand differ only in the arguments to ExtractStub and
        /// in the settings call after it; the entry is written before settings get the index.
        /// </summary>
        internal void SelectIcon(int lineAvailable) {
            ExtractStub(lineAvailable, PaneManagerContextEditor.SaveLine(1464350), PaneManagerContextEditor.SaveLine(1464354) != 0, PaneManagerContextEditor.SaveLine(1464358) != 0);
            this.lineAvailable.FreeActivator(lineAvailable);
        }

        internal void SaveDevice(int lineAvailable, int managerInitialized) {
            ExtractStub(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1464362) != 0, PaneManagerContextEditor.SaveLine(1464366) != 0);
            this.lineAvailable.FreeActivator(lineAvailable);
        }

        /// <summary>
        /// Loads the next entry from settings and rebuilds its DetachStore from fixed bits, the
        /// activeMessage and lastPropStore switches, and a low part. That low part comes from the
        /// outline's AddPane when ToggleReference is true, or from managerInitialized when it
        /// passes the unsigned comparison.
        /// </summary>
        void ExtractStub(int lineAvailable, int managerInitialized, bool activeMessage, bool lastPropStore) {
            VectorTree entry = this.lineAvailable.LoadCommand();
            // ProcessMenu gets the low byte of currentName only when the comparison result matches
            // the read value.
            if ((currentName == PaneManagerContextEditor.SaveLine(1464370) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464374)) {
                entry.ProcessMenu = (byte)currentName;
            }
            short flags = entry.DetachStore;
            flags = (short)(flags | PaneManagerContextEditor.SaveLine(1464378));
            if (activeMessage) {
                flags = (short)(flags | PaneManagerContextEditor.SaveLine(1464382));
                flags = (short)(flags & PaneManagerContextEditor.SaveLine(1464386));
            }
            if (lastPropStore) {
                flags = (short)(flags | PaneManagerContextEditor.SaveLine(1464390));
            }
            if (this.activeMessage.ToggleReference) {
                flags = (short)(flags & PaneManagerContextEditor.SaveLine(1464394));
                entry.DetachStore = (short)(flags | this.activeMessage.AddPane(lineAvailable));
            } else if ((uint)managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1464398)) {
                flags = (short)(flags & PaneManagerContextEditor.SaveLine(1464402));
                // Casting to short keeps only the low 16 bits of managerInitialized.
                entry.DetachStore = (short)(flags | (short)managerInitialized);
            } else {
                entry.DetachStore = flags;
            }
        }

        internal void AttachCommand(int lineAvailable, int managerInitialized) {
            ExtractStub(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1464406) != 0, PaneManagerContextEditor.SaveLine(1464410) != 0);
            this.lineAvailable.OpenQueue(lineAvailable);
        }
    }
}
