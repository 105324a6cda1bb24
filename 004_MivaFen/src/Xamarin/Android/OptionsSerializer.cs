/*
 * Carries the state of one pass over a deployment: the lookup mask, a bookmark value, several
 * flags, and two PaneContext objects that are re-initialized from this state. Setters given
 * refresh true, and AllocateBookmark always, call CheckMenuItem so the contexts see the new
 * values. ReplaceDirectory runs nested passes through a TemplateScope, which swaps the bookmark
 * and active value for the nested call and then restores them. The insert methods mark a new
 * deployment item with bits 16, 32 or 64 in ShowMenu before handing the value to the deployment.
 */
namespace MivaFen.Xamarin.Android {
    internal class OptionsSerializer {
        private MivaFen.Xamarin.Android.Deployment deployment;
        private MivaFen.Graphics.Fonts.Otf.OtfFont font;
        private MivaFen.Xamarin.Android.BuilderSettings settings;
        private MivaFen.Xamarin.Android.TeltanexHelper pictureHelper;
        private bool settingsFlag;
        private MivaFen.Xamarin.Android.PaneContext resolveContext;
        private MivaFen.Xamarin.Android.PaneContext batchContext;
        private int insertIndex;
        private int formatIndex;
        private bool disconnected;
        /// <summary>
        /// Remaining nesting allowed for ReplaceDirectory; it is decremented around each nested
        /// call and restored afterwards.
        /// </summary>
        private int depthLimit = 64;
        private bool templateFlag = true;
        private bool methodFlag = true;
        private int childValue;
        /// <summary>
        /// Stays null until ReplaceAssistant sets it, and ReplaceDirectory fails while it is null.
        /// </summary>
        private MivaFen.Xamarin.Android.OptionsSerializer.TemplateScope scope;
        private int lookupMask;
        private int activeValue;
        private int bookmark;
        private bool connectFlag;
        private int kind;
        /// <summary>
        /// The CheckMenuItem call comes last, so the contexts are built after all fields hold their
        /// start values: lookupMask 1, bookmark 0, and -1 for activeValue, childValue and
        /// insertIndex.
        /// </summary>
        public OptionsSerializer(int kind, MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment, MivaFen.Xamarin.Android.PathQueue queue) {
            this.kind = kind;
            this.font = font;
            this.deployment = deployment;
            this.settings = font.FormatDatabase;
            this.pictureHelper = deployment.CheckMenuItem.childReason;
            this.settingsFlag = this.settings.RemoveSolution;
            this.resolveContext = new MivaFen.Xamarin.Android.PaneContext();
            this.batchContext = new MivaFen.Xamarin.Android.PaneContext();
            this.bookmark = 0;
            this.templateFlag = true;
            this.methodFlag = true;
            this.connectFlag = false;
            this.lookupMask = 1;
            this.activeValue = -1;
            this.childValue = -1;
            this.insertIndex = -1;
            this.formatIndex = 0;
            CheckMenuItem();
        }
        internal MivaFen.Xamarin.Android.Deployment ListServer {
            get {
                return deployment;
            }
        }
        internal MivaFen.Graphics.Fonts.Otf.OtfFont CloneLine {
            get {
                return font;
            }
        }
        internal MivaFen.Xamarin.Android.TeltanexHelper ConnectCommand {
            get {
                return pictureHelper;
            }
        }
        internal MivaFen.Xamarin.Android.PaneContext ResolveImage {
            get {
                return resolveContext;
            }
        }
        internal MivaFen.Xamarin.Android.PaneContext BatchBuildSelection {
            get {
                return batchContext;
            }
        }
        internal int InsertProcess {
            get {
                return insertIndex;
            }
            set {
                insertIndex = value;
            }
        }
        internal int FormatDatabase {
            get {
                return formatIndex;
            }
            set {
                formatIndex = value;
            }
        }
        internal int BatchBuildConfig {
            get {
                return lookupMask;
            }
        }
        internal int ChangeMemory {
            get {
                return bookmark;
            }
        }
        internal bool CloseTemplate {
            get {
                return templateFlag;
            }
            set {
                templateFlag = value;
            }
        }
        internal bool FindMethod {
            get {
                return methodFlag;
            }
            set {
                methodFlag = value;
            }
        }
        internal bool FindCommand {
            get {
                return connectFlag;
            }
        }
        internal int ShowMemory {
            get {
                return kind;
            }
        }
        internal bool DisconnectDockingPane {
            get {
                return disconnected;
            }
            set {
                disconnected = value;
            }
        }
        /// <summary>
        /// Re-initializes both contexts from the current state, resolveContext with false and
        /// batchContext with true.
        /// </summary>
        private void CheckMenuItem() {
            resolveContext.CheckComponent(this, false);
            batchContext.CheckComponent(this, true);
        }
        /// <summary>
        /// Switching the mask also resets insertIndex to -1 and formatIndex to 0, even when refresh
        /// is false and the contexts are left as they were.
        /// </summary>
        internal void PublishVector(int mask, bool refresh) {
            lookupMask = mask;
            insertIndex = -1;
            formatIndex = 0;
            if (refresh) {
                CheckMenuItem();
            }
        }
        internal void HideVector(bool value, bool refresh) {
            methodFlag = value;
            if (refresh) {
                CheckMenuItem();
            }
        }
        internal void BuildDrive(bool value, bool refresh) {
            templateFlag = value;
            if (refresh) {
                CheckMenuItem();
            }
        }
        internal void ConnectMenu(bool value, bool refresh) {
            connectFlag = value;
            if (refresh) {
                CheckMenuItem();
            }
        }
        internal void ReplaceAssistant(MivaFen.Xamarin.Android.OptionsSerializer.TemplateScope value) {
            scope = value;
        }
        internal void QuoteClient(int value) {
            activeValue = value;
        }
        /// <summary>
        /// Unlike the other setters, this always refreshes the contexts.
        /// </summary>
        internal void AllocateBookmark(int value) {
            bookmark = value;
            CheckMenuItem();
        }
        /// <summary>
        /// Guarded nested pass. It fails, setting the deployment's FormatDatabase to true, when 64
        /// levels are already open, no scope is set, or the deployment's childReason budget is used
        /// up. childReason is decremented by every call that reaches that test, failing ones too:
        /// starting from 1, the first call passes and leaves 0, and the next fails and leaves -1.
        /// </summary>
        internal bool ReplaceDirectory(int index) {
            if (depthLimit == 0 || scope == null || this.deployment.childReason-- <= 0) {
                this.deployment.FormatDatabase = true;
                return false;
            }
            depthLimit--;
            bool result = scope.ListMethod(this, index);
            depthLimit++;
            return result;
        }
        /// <summary>
        /// Rejects an item whose ShowMenu shares any of bits 2, 4 or 8 with mask, as flags 4 with
        /// mask 6 does. An item with bit 8 that passes this test is judged by CheckAspect; any
        /// other item passes.
        /// </summary>
        internal bool PrintConfig(MivaFen.Xamarin.Android.BookmarkFactory item, int mask) {
            int flags = item.ShowMenu;
            if ((flags & mask & 14) != 0) {
                return false;
            }
            if ((flags & 8) != 0) {
                return CheckAspect(item.DeleteEditor, flags, mask);
            }
            return true;
        }
        /// <summary>
        /// With mask bit 16 set, mask &gt;&gt; 16 selects the ExitDeployment set that decides.
        /// Otherwise, when any of bits 8 to 15 of mask are set, they must equal those of flags, so
        /// mask 0x0300 accepts flags 0x0308 but not 0x0208.
        /// </summary>
        internal bool CheckAspect(int value, int flags, int mask) {
            if ((mask & 16) != 0) {
                return this.settings.UpdateAddin.ExitDeployment[mask >> 16].CheckRegistry(value);
            }
            return (mask & 65280) == 0 || (mask & 65280) == (flags & 65280);
        }
        internal void RegisterClient(int value) {
            InsertToolbox(value, 0, false, false);
            this.deployment.UncheckDisk(value);
        }
        internal void AddAction(int value, int flags) {
            InsertToolbox(value, flags, true, false);
            this.deployment.UncheckDisk(value);
        }
        /// <summary>
        /// Marks the item that CleanControl returns: bit 16 always, bit 32 with bit 64 cleared for
        /// AddAction, and bit 64 for ShowCondition. When settings.RemoveSolution is set, or flags
        /// is non-zero, only bits 16, 32 and 64 are kept and the rest comes from SortPane(value) or
        /// flags; otherwise the item's other bits stay. Example: ShowMenu 10, AddAction with flags
        /// 4 and RemoveSolution false gives 58, masked to 48, then 52.
        /// </summary>
        private void InsertToolbox(int value, int flags, bool addFlag32, bool addFlag64) {
            MivaFen.Xamarin.Android.BookmarkFactory item = this.deployment.CleanControl();
            if (childValue != -1) {
                item.ListServer = (byte)childValue;
            }
            short bits = item.ShowMenu;
            bits |= 16;
            if (addFlag32) {
                bits |= 32;
                bits &= (-65);
            }
            if (addFlag64) {
                bits |= 64;
            }
            if (this.settings.RemoveSolution) {
                bits &= 112;
                item.ShowMenu = (short)(bits | this.settings.SortPane(value));
            }
            else {
                if (flags != 0) {
                    bits &= 112;
                    item.ShowMenu = (short)(bits | (short)flags);
                    return;
                }
                item.ShowMenu = bits;
            }
        }
        internal void ShowCondition(int value, int flags) {
            InsertToolbox(value, flags, false, true);
            this.deployment.HideFile(value);
        }
        /// <summary>
        /// Nested pass over one queue entry. Being a nested class, it reads and restores the
        /// serializer's private fields directly, and ListMethod is virtual so subclasses can
        /// replace the pass.
        /// </summary>
        internal class TemplateScope {
            private MivaFen.Xamarin.Android.PathQueue queue;
            internal TemplateScope(MivaFen.Xamarin.Android.PathQueue queue) {
                this.queue = queue;
            }
            internal virtual bool ListMethod(MivaFen.Xamarin.Android.OptionsSerializer serializer, int index) {
                MivaFen.Xamarin.Android.BuilderProvider provider = this.queue.CheckDatabase(index);
                int savedBookmark = serializer.bookmark;
                int savedValue = serializer.activeValue;
                serializer.QuoteClient(index);
                // AllocateBookmark refreshes the contexts both here and when restoring, so after
                // the nested pass the caller's contexts match its own bookmark again.
                serializer.AllocateBookmark(provider.DisconnectAssistant.AllocateCommand());
                bool result = provider.UpdateWindow(serializer);
                serializer.QuoteClient(savedValue);
                serializer.AllocateBookmark(savedBookmark);
                return result;
            }
        }
    }
}
