/*
 * Sets up a PaneToken subclass: the constructor fixes the base flags, and ClearResource and
 * IncreaseCondition push packages, registry entries and ordering objects into the OutlineSet's
 * ListMenu. RegisterAssembly stamps each OptionsSet with two bytes computed by
 * LineEditor.GenerateTextFile. AttachFunction is the field that the bitmask tests in
 * PublishToolbar and its three wrappers read, and PrintMemory is the sort key used by
 * BitmapAttribute. DisconnectTreeNode and ViewTextFile settle a few specific codes themselves and
 * pass every other code on to VectorDesigner.
 */
namespace MivaFen.Wpf {
    using System.Collections.Generic;

    internal class ToolboxList : PaneToken {
        internal const int rootCaption = 0;
        internal const int lineInstance = 1;
        internal const int currentLine = 2;
        internal const int firstLog = 3;
        internal const int childContainer = 4;
        internal const int currentLock = 5;
        internal const int valuesAvailable = 6;
        internal const int firstPropStore = 7;
        internal const int propStoreSet = 8;
        internal const int lastFont = 9;
        internal const int keywordsID = 10;
        internal const int propStoreCollection = 11;
        internal const int cancelList = 12;
        internal const int firstManager = 13;
        internal const int urlInitialized = 14;
        internal const int logPosition = 15;
        internal const int urlLength = 16;
        internal const int parentVersion = 17;
        /// <summary>
        /// Equals the literal 11 that ClearResource uses to split rootManager into its two groups,
        /// but ClearResource does not read this constant.
        /// </summary>
        internal const int logLength = 11;
        /// <summary>
        /// Only sets inherited fields; no per-instance state of this class is created here.
        /// </summary>
        internal ToolboxList() {
            this.syncObjectHeader = true;
            this.parentLock = true;
            this.queryCache = true;
            this.currentReason = true;
            this.pathSet = false;
            this.reasonHandle = true;
            this.syncObjectList = true;
            this.sessionToken = false;
            this.reasonPosition = true;
            this.previousVersion = BitmapSettings.firstUserData;
            this.activeNode = EmulatorResolver.dataPosition;
        }

        /// <summary>
        /// Seventeen entries, each pairing a value built from four characters with a set of
        /// AssistantStack flags. Indices 2, 4, 5, 6, 7, 8 and 11 omit AssistantStack.activeNode;
        /// every other entry carries all four flags. Array order matters, because ClearResource
        /// adds the entries in sequence and treats the first 11 differently from the rest.
        /// </summary>
        internal static MenuSite[] rootManager = new MenuSite[]{
                new MenuSite(AddinInvoker.NavigateMemory((uint)'n', (uint)'u', (uint)'k', (uint)'t'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'a', (uint)'k', (uint)'h', (uint)'n'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'r', (uint)'p', (uint)'h', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'r', (uint)'k', (uint)'r', (uint)'f'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'p', (uint)'r', (uint)'e', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'b', (uint)'l', (uint)'w', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'a', (uint)'b', (uint)'v', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'h', (uint)'a', (uint)'l', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'p', (uint)'s', (uint)'t', (uint)'f'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'v', (uint)'a', (uint)'t', (uint)'u'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'c', (uint)'j', (uint)'c', (uint)'t'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'i', (uint)'n', (uint)'i', (uint)'t'), AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'p', (uint)'r', (uint)'e', (uint)'s'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'a', (uint)'b', (uint)'v', (uint)'s'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'b', (uint)'l', (uint)'w', (uint)'s'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'p', (uint)'s', (uint)'t', (uint)'s'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList),
                new MenuSite(AddinInvoker.NavigateMemory((uint)'h', (uint)'a', (uint)'l', (uint)'n'), AssistantStack.activeNode | AssistantStack.firstUserData | AssistantStack.syncObjectHeader | AssistantStack.syncObjectList) };

        /// <summary>
        /// Step order is significant: every OrderMenu call sets what the AddPackage or AddRegistry
        /// calls that follow it are applied under. Two packages go in first under a
        /// VectorCollection, then the two groups of rootManager entries.
        /// </summary>
        internal override void ClearResource(OutlineSet dataPosition) {
            dataPosition.ListMenu.OrderMenu(new VectorCollection());
            dataPosition.ListMenu.AddPackage(AddinInvoker.NavigateMemory((uint)'l', (uint)'o', (uint)'c', (uint)'l'), AssistantStack.syncObjectList, 1u);
            dataPosition.ListMenu.AddPackage(AddinInvoker.NavigateMemory((uint)'c', (uint)'c', (uint)'m', (uint)'p'), AssistantStack.syncObjectList, 1u);
            // Declared outside both loops so that the second loop resumes at index 11, where the
            // first one stopped. Scoping it to each loop would re-add entries 0 to 10 under the
            // AspectManager ordering.
            int featureIndex = 0;
            dataPosition.ListMenu.OrderMenu(new StreamHelper());
            // Assumes rootManager holds at least 11 entries; a shorter array would throw an
            // IndexOutOfRangeException before the second loop starts.
            for (; featureIndex < 11; featureIndex++){
                dataPosition.ListMenu.AddRegistry(rootManager[featureIndex].UncheckActivity, rootManager[featureIndex].BatchBuildTemplate, 1u);
                // Runs after each of the first 11 entries, so every one of them is followed by its
                // own OrderMenu(null) call. The second group gets no such call between entries.
                dataPosition.ListMenu.OrderMenu(null);
            }
            dataPosition.ListMenu.OrderMenu(new AspectManager());
            // Covers indices 11 to 16 of the current 17-entry array, so adding to the array
            // extends only this group.
            for (; featureIndex < rootManager.Length; featureIndex++){
                dataPosition.ListMenu.AddRegistry(rootManager[featureIndex].UncheckActivity, rootManager[featureIndex].BatchBuildTemplate, 1u);
            }
        }

        /// <summary>
        /// Adds one project value and then an ordering object nested in PaneToken, in that order.
        /// </summary>
        internal override void IncreaseCondition(OutlineSet dataPosition) {
            dataPosition.ListMenu.BatchBuildProject(AddinInvoker.NavigateMemory((uint)'l', (uint)'i', (uint)'g', (uint)'a'));
            dataPosition.ListMenu.OrderMenu(new PaneToken.DeploymentEditor());
        }

        internal override object AllocateForm(AddinHelper dataPosition) {
            return new CommandScope(dataPosition);
        }

        /// <summary>
        /// Forwards all three arguments unchanged to the inherited SplitWindow.
        /// </summary>
        internal override void UnregisterXmlFile(AddinHelper dataPosition, SolutionResolver activeNode, MivaFen.Graphics.Fonts.Otf.OtfFont previousVersion) {
            OfflinePerformer performer = dataPosition.SaveLine;
            this.SplitWindow(dataPosition, activeNode, previousVersion);
        }

        /// <summary>
        /// Both out values are zeroed before anything else, so every early false return leaves them
        /// at 0. For example, activeNode 2525 returns false with both outputs at 0, and
        /// VectorDesigner is never reached. Only codes other than 2964, 2525, 2524 and 2353 are
        /// passed on.
        /// </summary>
        internal override bool DisconnectTreeNode(DiskEventArgs dataPosition, int activeNode, out int previousVersion, out int firstUserData) {
            previousVersion = firstUserData = 0;
            switch (activeNode) {
                case 2964:
                case 2525:
                    return false;
            }
            switch (activeNode) {
                case 2524:
                case 2353:
                    return false;
            }
            return VectorDesigner.BatchBuildProject(dataPosition, activeNode, out previousVersion, out firstUserData);
        }

        /// <summary>
        /// Checks run in order. First, a code whose UncheckBookmark result satisfies
        /// AssemblyScope.SearchProcess is refused. Next, one exact pair is answered directly.
        /// Anything else goes to VectorDesigner.OrderMenu.
        /// </summary>
        internal override bool ViewTextFile(DiskEventArgs dataPosition, int activeNode, int previousVersion, out int firstUserData) {
            firstUserData = 0;
            if (AssemblyScope.SearchProcess(VectorDesigner.UncheckBookmark(activeNode))) {
                return false;
            }
            // Needs both values to match. For example, activeNode 0x9AF with previousVersion 0x9BC
            // yields true and firstUserData 0x9DF, while 0x9AF paired with any other value falls
            // through.
            if (activeNode == 0x9AF && previousVersion == 0x9BC) {
                firstUserData = 0x9DF;
                return true;
            }
            return VectorDesigner.OrderMenu(dataPosition, activeNode, previousVersion, out firstUserData);
        }

        /// <summary>
        /// Walks only the first DisposeTreeNode elements of DetachRegistry, so the array may be
        /// longer than the count of live entries. Each entry is rewritten in place by
        /// IncreaseDevice.
        /// </summary>
        internal override void RegisterAssembly(AddinHelper dataPosition, SolutionResolver activeNode, MivaFen.Graphics.Fonts.Otf.OtfFont previousVersion) {
            int localOOElementsCount = activeNode.DisposeTreeNode;
            OptionsSet[] localOOElements = activeNode.DetachRegistry;
            for(int i=0; i<localOOElementsCount; i++){
                this.IncreaseDevice(localOOElements[i]);
            }
        }

        /// <summary>
        /// Splits the GenerateTextFile result into bytes. The low byte goes to AttachFunction and
        /// the next byte to PrintMemory; bits above 16 are dropped. For example, 0x0305 gives
        /// AttachFunction 5 and PrintMemory 3.
        /// </summary>
        private void IncreaseDevice(OptionsSet dataPosition) {
            int type = LineEditor.GenerateTextFile(dataPosition.AddRegistry);
            dataPosition.AttachFunction = (byte)(type & 0xff);
            dataPosition.PrintMemory = (byte)((type >> 0x08) & 0xff);
        }

        /// <summary>
        /// Returns false whenever RegisterAddin reports true, regardless of the mask. Otherwise the
        /// result is true if the mask derived from AttachFunction shares at least one bit with
        /// activeNode, so passing several OR-ed masks means "any of these".
        /// </summary>
        internal static bool PublishToolbar(OptionsSet dataPosition, int activeNode) {
            if (dataPosition.RegisterAddin()) {
                return false;
            }

            return (BookmarkQueue.CloneSelection(dataPosition.AttachFunction) & activeNode) != 0;
        }

        /// <summary>
        /// Orders OptionsSet entries by their PrintMemory byte, which IncreaseDevice fills in.
        /// </summary>
        internal class BitmapAttribute : System.Collections.Generic.IComparer<OptionsSet> {
            public BitmapAttribute() {
            }

            /// <summary>
            /// Never returns 0. Equal keys give -1 whichever argument comes first. For example,
            /// PrintMemory values 4 and 4 return -1, and 4 against 2 returns 1.
            /// </summary>
            public int Compare(OptionsSet x, OptionsSet y) {
                int xOrder = x.PrintMemory;
                int yOrder = y.PrintMemory;
                if (xOrder > yOrder) {
                    return 1;
                }
                return -1;
            }
        }

        /// <summary>
        /// True when the entry's mask overlaps either of the two masks built from 0x06 and 0x05.
        /// </summary>
        internal static bool ShowCondition(OptionsSet dataPosition) {
            return ToolboxList.PublishToolbar(dataPosition, BookmarkQueue.NavigateMemory(0x06) | BookmarkQueue.NavigateMemory(0x05));
        }

        /// <summary>
        /// True when the entry's mask overlaps any of the seven masks OR-ed here.
        /// </summary>
        internal static bool ExitMenu(OptionsSet dataPosition) {
            return ToolboxList.PublishToolbar(dataPosition, BookmarkQueue.NavigateMemory(0x01) | BookmarkQueue.NavigateMemory(0x12) | BookmarkQueue.NavigateMemory(0x0f) | BookmarkQueue.NavigateMemory(0x10) | BookmarkQueue.NavigateMemory(0x02) | BookmarkQueue.NavigateMemory(0x0a) | BookmarkQueue.NavigateMemory(0x0b));
        }

        /// <summary>
        /// Tests a single mask, so the result is true only when that one bit group is present.
        /// </summary>
        internal static bool JoinGroup(OptionsSet dataPosition) {
            return ToolboxList.PublishToolbar(dataPosition, BookmarkQueue.NavigateMemory(0x04));
        }
    }
}
