/*
 * Adapts an OutlineManager and a FunctionSettings to TemplateContext: the explicit interface
 * members forward to internal virtual ones, and most of those either pass straight to the manager
 * or first look up a node's lastVersion through BatchBuildDisk. The main work is building one
 * buffer per index. ChangeDatabase builds and caches it by walking a TeltanexType tree in
 * ViewToolbox, which copies leaf blocks and runs SplitPackage on qualifying inner nodes. AddServer
 * and FreeTreeNode store each index's lastVersion in reasonHandle, which sets ViewToolbox's level
 * threshold, and drop the cached buffers. TestBookmark separately caches, per key, whether each
 * tree passes DeployDockingPane.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Each explicit TemplateContext member below calls the matching internal virtual member, so
    /// overriding one of those in a subclass also changes what the interface returns.
    /// </summary>
    internal class ActionConverter : TemplateContext
    {
        /// <summary>
        /// Returned by ClearBuilder whatever its argument.
        /// </summary>
        internal static readonly int userDataCount = 2;
        internal static readonly int previousUserData = 0;

        /// <summary>
        /// Total set by AddServer: it is reset to 0, then gains the product of the two
        /// DirectoryDesigner counts in windowPosition for each child it finds on each index's tree.
        /// </summary>
        private int propStoreID;

        /// <summary>
        /// Kind code of the tree being built: ReplaceDrive.DeployClient, or 3 when ReplaceDrive is
        /// null. Code 3 selects OutlineStack with int data and 4 selects MenuItemAttribute with
        /// double data. ChangeDatabase writes it and ViewToolbox reads it, so ViewToolbox relies on
        /// ChangeDatabase having set it for the same index first.
        /// </summary>
        private int optionsPosition;

        internal FunctionSettings firstHandler;

        /// <summary>
        /// Copied once from the settings' TestSymbol in the constructor. It is subtracted in the
        /// level bound nextData - activeColor + lastVersion that AddServer and ViewToolbox both
        /// use.
        /// </summary>
        internal int activeColor;

        /// <summary>
        /// Holds the same OutlineManager as currentCaption, through its TreeNodeToken type; most
        /// forwarding members call through this field.
        /// </summary>
        internal TreeNodeToken userDataInitialized;

        /// <summary>
        /// Set only through ListIcon, which rejects negatives. A larger value raises the level
        /// bound, so AddServer and ViewToolbox go deeper into the tree.
        /// </summary>
        internal int nextData;

        /// <summary>
        /// Per-index lastVersion snapshot whose length is OpenSelection as read in the constructor.
        /// AddServer and FreeTreeNode refresh it; every entry is 0 until one of them runs.
        /// </summary>
        private readonly int[] reasonHandle;

        /// <summary>
        /// Per-index cache of built editors, filled by ChangeDatabase. AddServer and FreeTreeNode
        /// set every entry to null so the next ChangeDatabase rebuilds it.
        /// </summary>
        private readonly QueueEditor[] parentMessage;

        private readonly OutlineManager currentCaption;

        /// <summary>
        /// Per-key cache for TestBookmark; each array holds one DeployDockingPane result per index.
        /// </summary>
        private readonly Dictionary<int, bool[]> windowPosition = new Dictionary<int, bool[]>();

        /// <summary>
        /// The same manager goes into both the TreeNodeToken field and the OutlineManager field.
        /// OpenSelection is read once here to size both per-index arrays.
        /// </summary>
        internal ActionConverter(OutlineManager userDataCount, FunctionSettings previousUserData)
        {
            userDataInitialized = userDataCount;
            firstHandler = previousUserData;
            activeColor = previousUserData.propStoreID.TestSymbol;
            currentCaption = userDataCount;
            int openSelection = userDataCount.OpenSelection;
            parentMessage = new QueueEditor[openSelection];
            reasonHandle = new int[openSelection];
        }

        internal virtual int ListIcon
        {
            set
            {
                // Zero is accepted; a negative value throws and leaves nextData unchanged.
                if (value < 0)
                {
                    throw new ArgumentException(StubSettings.ConnectConfig(541315));
                }
                nextData = value;
            }
        }

        internal virtual int HidePlugin
        {
            get
            {
                // Finds the smallest lastVersion among all indexes under AttachDirectory, starting
                // from a ceiling of 10000, and passes it to OrderConfig. For example, values 4, 2
                // and 7 give 2. With OpenSelection 0 the loop never runs and 10000 is passed.
                int attachDirectory = AttachDirectory;
                int num = 10000;
                for (int i = userDataInitialized.OpenSelection, j = 0; j < i; j++)
                {
                    int lastVersion = userDataInitialized.BatchBuildDisk(attachDirectory, j).lastVersion;
                    if (lastVersion < num)
                    {
                        num = lastVersion;
                    }
                }
                return userDataInitialized.OrderConfig(num);
            }
        }

        internal virtual int FreeQueue
        {
            get
            {
                // Same minimum search as HidePlugin, including the 10000 ceiling, but the result
                // goes to RebuildSelection.
                int attachDirectory = AttachDirectory;
                int num = 10000;
                for (int i = userDataInitialized.OpenSelection, j = 0; j < i; j++)
                {
                    int lastVersion = userDataInitialized.BatchBuildDisk(attachDirectory, j).lastVersion;
                    if (lastVersion < num)
                    {
                        num = lastVersion;
                    }
                }
                return userDataInitialized.RebuildSelection(num);
            }
        }

        internal virtual int QuoteGroup
        {
            get
            {
                return userDataInitialized.AddActivator;
            }
        }

        internal virtual int RemovePackage
        {
            get
            {
                return userDataInitialized.UnregisterOutline;
            }
        }

        /// <summary>
        /// This property, RemoveTeltanex, AddImage and ReplaceView all pass the current nextData,
        /// so their results follow the last value set through ListIcon.
        /// </summary>
        internal virtual int DisconnectToolbox
        {
            get
            {
                return userDataInitialized.SaveMenuItem(nextData);
            }
        }

        internal virtual int RemoveTeltanex
        {
            get
            {
                return userDataInitialized.BatchBuildPage(nextData);
            }
        }

        /// <summary>
        /// Also the length TestBookmark gives each array it caches.
        /// </summary>
        internal virtual int ClearTreeNode
        {
            get
            {
                return userDataInitialized.OpenSelection;
            }
        }

        /// <summary>
        /// The manager's DisposePane, used as the first BatchBuildDisk argument when this class
        /// looks up an index's node. AddServer and FreeTreeNode read DisposePane from the same
        /// manager directly.
        /// </summary>
        internal virtual int AttachDirectory
        {
            get
            {
                return userDataInitialized.DisposePane;
            }
        }

        internal virtual int AddImage
        {
            get
            {
                return userDataInitialized.DisableImage(nextData);
            }
        }

        internal virtual int ReplaceView
        {
            get
            {
                return userDataInitialized.QuoteMethod(nextData);
            }
        }

        internal virtual int ReplacePath
        {
            get
            {
                return userDataInitialized.ViewCommand;
            }
        }

        internal virtual int ClearImage
        {
            get
            {
                return userDataInitialized.AllocatePage;
            }
        }

        internal virtual int CopyMethod(int userDataCount)
        {
            return userDataInitialized.ToggleTreeNode(userDataCount);
        }

        internal virtual int NavigateProcess(int userDataCount)
        {
            return userDataInitialized.AddFile(userDataCount);
        }

        /// <summary>
        /// Looks up node (a, b) through BatchBuildDisk and passes its lastVersion to OpenPage as a
        /// third argument. ChangeDatabase calls this, together with AttachSymbol, when it creates a
        /// cached editor.
        /// </summary>
        internal virtual int CleanNetwork(int userDataCount, int previousUserData)
        {
            int lastVersion = userDataInitialized.BatchBuildDisk(userDataCount, previousUserData).lastVersion;
            return userDataInitialized.OpenPage(userDataCount, previousUserData, lastVersion);
        }

        /// <summary>
        /// Same lookup as CleanNetwork, but the lastVersion goes to ShowEmulator.
        /// </summary>
        internal virtual int AttachSymbol(int userDataCount, int previousUserData)
        {
            int lastVersion = userDataInitialized.BatchBuildDisk(userDataCount, previousUserData).lastVersion;
            return userDataInitialized.ShowEmulator(userDataCount, previousUserData, lastVersion);
        }

        /// <summary>
        /// The second argument comes from the settings' propStoreID applying SplitGroup to the same
        /// input; ReplaceProcess does the same before calling GenerateReference.
        /// </summary>
        internal virtual int ShowRegistry(int userDataCount)
        {
            int num = firstHandler.propStoreID.SplitGroup(userDataCount);
            return userDataInitialized.UpdateStore(userDataCount, num);
        }

        internal virtual int ReplaceProcess(int userDataCount)
        {
            int num = firstHandler.propStoreID.SplitGroup(userDataCount);
            return userDataInitialized.GenerateReference(userDataCount, num);
        }

        internal virtual DirectoryDesigner AttachClient(DirectoryDesigner userDataCount)
        {
            return userDataInitialized.UnregisterGroup(userDataCount);
        }

        /// <summary>
        /// Looks up the node under AttachDirectory with the argument as its index, then passes that
        /// index and the node's lastVersion to BatchBuildPath; ChangeBookmark does the same with
        /// ShowTreeNode.
        /// </summary>
        internal virtual int CopyStub(int userDataCount)
        {
            int attachDirectory = AttachDirectory;
            int lastVersion = userDataInitialized.BatchBuildDisk(attachDirectory, userDataCount).lastVersion;
            return userDataInitialized.BatchBuildPath(userDataCount, lastVersion);
        }

        internal virtual int ChangeBookmark(int userDataCount)
        {
            int attachDirectory = AttachDirectory;
            int lastVersion = userDataInitialized.BatchBuildDisk(attachDirectory, userDataCount).lastVersion;
            return userDataInitialized.ShowTreeNode(userDataCount, lastVersion);
        }

        internal virtual DirectoryDesigner SaveActivity(DirectoryDesigner userDataCount)
        {
            return userDataInitialized.EditDialog(userDataCount);
        }

        internal virtual int SaveActivity()
        {
            return userDataInitialized.EditDialog();
        }

        /// <summary>
        /// Direct node access with no lastVersion step, unlike the lookups above.
        /// </summary>
        internal virtual TeltanexType BuildComponent(int userDataCount, int previousUserData)
        {
            return userDataInitialized.BatchBuildDisk(userDataCount, previousUserData);
        }

        /// <summary>
        /// The new instance starts with nextData 0 and an all-zero reasonHandle until ListIcon, and
        /// AddServer or FreeTreeNode, are used.
        /// </summary>
        internal static ActionConverter ToggleDeployment(OutlineManager userDataCount, FunctionSettings previousUserData)
        {
            ActionConverter actionConverter = new ActionConverter(userDataCount, previousUserData);
            return actionConverter;
        }

        internal bool TestBookmark(int userDataCount, int previousUserData)
        {
            // A missing key or a null entry causes a build of ClearTreeNode results, each one
            // DeployDockingPane applied to node (key, i). Later calls with that key reuse the
            // stored array without evaluating again. An index outside 0 to ClearTreeNode - 1
            // throws IndexOutOfRangeException.
            if (!windowPosition.ContainsKey(userDataCount) || windowPosition[userDataCount] == null)
            {
                windowPosition[userDataCount] = new bool[ClearTreeNode];
                for (int i = windowPosition[userDataCount].Length - 1; i >= 0; i--)
                {
                    windowPosition[userDataCount][i] = DeployDockingPane(currentCaption.BatchBuildDisk(userDataCount, i));
                }
            }
            return windowPosition[userDataCount][previousUserData];
        }

        int TemplateContext.HidePlugin
        {
            get
            {
                return HidePlugin;
            }
        }

        int TemplateContext.FreeQueue
        {
            get
            {
                return FreeQueue;
            }
        }

        int TemplateContext.QuoteGroup
        {
            get
            {
                return QuoteGroup;
            }
        }

        int TemplateContext.RemovePackage
        {
            get
            {
                return RemovePackage;
            }
        }

        int TemplateContext.DisconnectToolbox
        {
            get
            {
                return DisconnectToolbox;
            }
        }

        int TemplateContext.RemoveTeltanex
        {
            get
            {
                return RemoveTeltanex;
            }
        }

        int TemplateContext.ClearTreeNode
        {
            get
            {
                return ClearTreeNode;
            }
        }

        int TemplateContext.AttachDirectory
        {
            get
            {
                return AttachDirectory;
            }
        }

        int TemplateContext.ReplacePath
        {
            get
            {
                return ReplacePath;
            }
        }

        int TemplateContext.ClearImage
        {
            get
            {
                return ClearImage;
            }
        }

        int TemplateContext.AddImage
        {
            get
            {
                return AddImage;
            }
        }

        int TemplateContext.ReplaceView
        {
            get
            {
                return ReplaceView;
            }
        }

        int TemplateContext.CopyMethod(int userDataCount)
        {
            return CopyMethod(userDataCount);
        }

        int TemplateContext.NavigateProcess(int userDataCount)
        {
            return NavigateProcess(userDataCount);
        }

        int TemplateContext.CleanNetwork(int userDataCount, int previousUserData)
        {
            return CleanNetwork(userDataCount, previousUserData);
        }

        int TemplateContext.AttachSymbol(int userDataCount, int previousUserData)
        {
            return AttachSymbol(userDataCount, previousUserData);
        }

        int TemplateContext.ShowRegistry(int userDataCount)
        {
            return ShowRegistry(userDataCount);
        }

        int TemplateContext.ReplaceProcess(int userDataCount)
        {
            return ReplaceProcess(userDataCount);
        }

        int TemplateContext.FindDatabase(int userDataCount)
        {
            return FindDatabase(userDataCount);
        }

        void TemplateContext.AddServer(int userDataCount, int previousUserData)
        {
            AddServer(userDataCount, previousUserData);
        }

        void TemplateContext.FreeTreeNode()
        {
            FreeTreeNode();
        }

        DirectoryDesigner TemplateContext.AttachClient(DirectoryDesigner userDataCount)
        {
            return AttachClient(userDataCount);
        }

        int TemplateContext.CopyStub(int userDataCount)
        {
            return CopyStub(userDataCount);
        }

        int TemplateContext.ChangeBookmark(int userDataCount)
        {
            return ChangeBookmark(userDataCount);
        }

        DirectoryDesigner TemplateContext.SaveActivity(DirectoryDesigner userDataCount)
        {
            return SaveActivity(userDataCount);
        }

        int TemplateContext.SaveActivity()
        {
            return SaveActivity();
        }

        int TemplateContext.DeployQueue(int userDataCount)
        {
            return DeployQueue(userDataCount);
        }

        QueueEditor TemplateContext.ChangeDatabase(QueueEditor userDataCount, int previousUserData)
        {
            return ChangeDatabase(userDataCount, previousUserData);
        }

        QueueEditor TemplateContext.TestActivity(QueueEditor userDataCount, int previousUserData)
        {
            return TestActivity(userDataCount, previousUserData);
        }

        internal int FindDatabase(int userDataCount)
        {
            return currentCaption.DeleteClient(userDataCount);
        }

        internal int DeployQueue(int userDataCount)
        {
            return currentCaption.AttachImage(userDataCount);
        }

        internal QueueEditor ChangeDatabase(QueueEditor userDataCount, int previousUserData)
        {
            // The index's node is looked up under AttachDirectory, and its ReplaceDrive sets the
            // kind code (3 when ReplaceDrive is null).
            int attachDirectory = AttachDirectory;
            optionsPosition = ((currentCaption.BatchBuildDisk(attachDirectory, previousUserData).ReplaceDrive == null) ? 3 : currentCaption.BatchBuildDisk(attachDirectory, previousUserData).ReplaceDrive.DeployClient);
            // The full-size editor for an index is built only on first use: an OutlineStack for
            // code 3 or a MenuItemAttribute for code 4, given CleanNetwork and AttachSymbol
            // values, then filled from the tree by ViewToolbox.
            if (parentMessage[previousUserData] == null)
            {
                int num = optionsPosition;
                if (num != 3)
                {
                    if (num == 4)
                    {
                        parentMessage[previousUserData] = new MenuItemAttribute(0, 0, CleanNetwork(attachDirectory, previousUserData), AttachSymbol(attachDirectory, previousUserData));
                    }
                }
                else
                {
                    parentMessage[previousUserData] = new OutlineStack(0, 0, CleanNetwork(attachDirectory, previousUserData), AttachSymbol(attachDirectory, previousUserData));
                }
                // ViewToolbox reads optionsPosition, which is why that field is assigned before
                // this call.
                ViewToolbox(parentMessage[previousUserData], currentCaption.BatchBuildDisk(attachDirectory, previousUserData), previousUserData);
            }
            // An editor of the other kind is replaced by a new one of the matching kind with the
            // same four position and size fields, so the returned object can differ from the one
            // passed in.
            if (userDataCount.EnableAspect != optionsPosition)
            {
                if (optionsPosition == 3)
                {
                    userDataCount = new OutlineStack(userDataCount.parentMessage, userDataCount.windowPosition, userDataCount.activeColor, userDataCount.firstHandler);
                }
                else
                {
                    userDataCount = new MenuItemAttribute(userDataCount.parentMessage, userDataCount.windowPosition, userDataCount.activeColor, userDataCount.firstHandler);
                }
            }
            // The returned editor shares the cached buffer instead of holding a copy. Its start
            // offset is its row (windowPosition) times the cache's row length, plus its column
            // (parentMessage); row length 64, row 3 and column 5 give 197. Its stride becomes the
            // cache's row length.
            userDataCount.DisableDialog = parentMessage[previousUserData].DisableDialog;
            userDataCount.userDataInitialized = parentMessage[previousUserData].activeColor * userDataCount.windowPosition + userDataCount.parentMessage;
            userDataCount.reasonHandle = parentMessage[previousUserData].activeColor;
            userDataCount.nextData = false;
            return userDataCount;
        }

        internal QueueEditor TestActivity(QueueEditor userDataCount, int previousUserData)
        {
            // Prepares a separate buffer of at least activeColor times firstHandler elements:
            // int[] for kind 3, double[] for kind 4. The current buffer is kept if it is large
            // enough; for 8 by 4 (32 needed) a 40-element buffer is kept and a 16-element one
            // replaced. The cast throws InvalidCastException if the current buffer holds the other
            // element type.
            Array array = null;
            int enableAspect = userDataCount.EnableAspect;
            if (enableAspect != 3)
            {
                if (enableAspect == 4)
                {
                    double[] array2 = (double[])userDataCount.DisableDialog;
                    if (array2 == null || array2.Length < userDataCount.activeColor * userDataCount.firstHandler)
                    {
                        array2 = new double[userDataCount.activeColor * userDataCount.firstHandler];
                    }
                    array = array2;
                }
            }
            else
            {
                int[] array3 = (int[])userDataCount.DisableDialog;
                if (array3 == null || array3.Length < userDataCount.activeColor * userDataCount.firstHandler)
                {
                    array3 = new int[userDataCount.activeColor * userDataCount.firstHandler];
                }
                array = array3;
            }
            // ChangeDatabase still runs, so the index's cache exists and the editor's kind matches
            // it. Its shared-buffer view is then overwritten: the editor gets the separate buffer,
            // offset 0, and a stride equal to its own row length.
            userDataCount = ChangeDatabase(userDataCount, previousUserData);
            userDataCount.DisableDialog = array;
            userDataCount.userDataInitialized = 0;
            userDataCount.reasonHandle = userDataCount.activeColor;
            return userDataCount;
        }

        internal int ClearBuilder(int userDataCount)
        {
            // The parameter hides the static field of the same name, hence the class-qualified
            // read; the result is 2 for any argument.
            return ActionConverter.userDataCount;
        }

        internal void AddServer(int userDataCount, int previousUserData)
        {
            // PublishFile runs first, so the snapshot and totals below read the manager as it
            // stands after that call.
            userDataInitialized.PublishFile(userDataCount, previousUserData);
            int openSelection = currentCaption.OpenSelection;
            int disposePane = currentCaption.DisposePane;
            // Snapshot of each index's current lastVersion, which ViewToolbox uses in its level
            // threshold.
            for (int i = 0; i < openSelection; i++)
            {
                reasonHandle[i] = currentCaption.BatchBuildDisk(disposePane, i).lastVersion;
            }
            // Cached editors are dropped so that the next ChangeDatabase rebuilds each one against
            // the new snapshot.
            if (parentMessage != null)
            {
                for (int j = parentMessage.Length - 1; j >= 0; j--)
                {
                    parentMessage[j] = null;
                }
            }
            propStoreID = 0;
            // For each index, visits levels 0 through nextData - activeColor + lastVersion: one
            // child lookup at level 0 and three at every other level. With nextData 2, activeColor
            // 1 and lastVersion 3 that is levels 0 to 4, or 13 lookups. A negative bound gives no
            // levels, and null children add nothing.
            for (int i = 0; i < openSelection; i++)
            {
                TeltanexType teltanexType = currentCaption.BatchBuildDisk(disposePane, i);
                for (int j = 0; j <= nextData - activeColor + teltanexType.lastVersion; j++)
                {
                    if (j == 0)
                    {
                        TeltanexType teltanexType2 = teltanexType.RemoveActivator(0, 0);
                        if (teltanexType2 != null)
                        {
                            propStoreID += teltanexType2.windowPosition.userDataCount * teltanexType2.windowPosition.previousUserData;
                        }
                    }
                    else
                    {
                        TeltanexType teltanexType2 = teltanexType.RemoveActivator(j, 1);
                        if (teltanexType2 != null)
                        {
                            propStoreID += teltanexType2.windowPosition.userDataCount * teltanexType2.windowPosition.previousUserData;
                        }
                        teltanexType2 = teltanexType.RemoveActivator(j, 2);
                        if (teltanexType2 != null)
                        {
                            propStoreID += teltanexType2.windowPosition.userDataCount * teltanexType2.windowPosition.previousUserData;
                        }
                        teltanexType2 = teltanexType.RemoveActivator(j, 3);
                        if (teltanexType2 != null)
                        {
                            propStoreID += teltanexType2.windowPosition.userDataCount * teltanexType2.windowPosition.previousUserData;
                        }
                    }
                }
            }
        }

        internal void FreeTreeNode()
        {
            // Same snapshot refresh and cache drop as AddServer, but after UnregisterIcon instead
            // of PublishFile, and propStoreID is not recomputed.
            userDataInitialized.UnregisterIcon();
            int openSelection = currentCaption.OpenSelection;
            int disposePane = currentCaption.DisposePane;
            for (int i = 0; i < openSelection; i++)
            {
                reasonHandle[i] = currentCaption.BatchBuildDisk(disposePane, i).lastVersion;
            }
            if (parentMessage != null)
            {
                for (int j = parentMessage.Length - 1; j >= 0; j--)
                {
                    parentMessage[j] = null;
                }
            }
        }

        private void ViewToolbox(QueueEditor userDataCount, TeltanexType previousUserData, int propStoreID)
        {
            // A node whose userDataInitialized is false is handled as a leaf and its blocks are
            // copied into the target. A leaf with zero captionHandle or activeColor contributes
            // nothing.
            if (!previousUserData.userDataInitialized)
            {
                if (previousUserData.captionHandle == 0 || previousUserData.activeColor == 0)
                {
                    return;
                }
                QueueEditor queueEditor;
                // The scratch editor's kind follows optionsPosition. NavigateIcon receives it and
                // returns it for every block, so one object can serve the whole leaf.
                if (optionsPosition == 3)
                {
                    queueEditor = new OutlineStack();
                }
                else
                {
                    queueEditor = new MenuItemAttribute();
                }
                DirectoryDesigner windowPosition = previousUserData.windowPosition;
                object disableDialog = userDataCount.DisableDialog;
                // Walks the leaf's windowPosition grid: previousUserData rows by userDataCount
                // columns, one NavigateIcon call per block.
                for (int i = 0; i < windowPosition.previousUserData; i++)
                {
                    for (int j = 0; j < windowPosition.userDataCount; j++)
                    {
                        queueEditor = currentCaption.NavigateIcon(propStoreID, i, j, previousUserData, queueEditor);
                        object disableDialog2 = queueEditor.DisableDialog;
                        // Copies each of the block's firstHandler rows, each activeColor long,
                        // from its buffer at userDataInitialized + k * reasonHandle. It writes to
                        // the target at row windowPosition + k and column parentMessage, using the
                        // target's activeColor as row length.
                        for (int k = queueEditor.firstHandler - 1; k >= 0; k--)
                        {
                            Array.Copy((Array)disableDialog2, queueEditor.userDataInitialized + k * queueEditor.reasonHandle, (Array)disableDialog, (queueEditor.windowPosition + k) * userDataCount.activeColor + queueEditor.parentMessage, queueEditor.activeColor);
                        }
                    }
                }
                return;
            }
            // For an inner node, SelectDomain is always filled. The other three children and
            // SplitPackage run only if lastVersion is at most nextData - activeColor + this
            // index's snapshot; 3 - 1 + 4 = 6 admits lastVersion 6 but not 7.
            if (previousUserData.userDataInitialized)
            {
                ViewToolbox(userDataCount, previousUserData.SelectDomain, propStoreID);
                if (previousUserData.lastVersion <= nextData - activeColor + reasonHandle[propStoreID])
                {
                    ViewToolbox(userDataCount, previousUserData.SortClient, propStoreID);
                    ViewToolbox(userDataCount, previousUserData.InsertStream, propStoreID);
                    ViewToolbox(userDataCount, previousUserData.CloseNode, propStoreID);
                    // Runs after all four children have written their regions, so it works on
                    // filled data.
                    SplitPackage(userDataCount, previousUserData);
                }
            }
        }

        private static void SplitPackage(QueueEditor userDataCount, TeltanexType previousUserData)
        {
            // A region with zero width or height is left unchanged.
            if (previousUserData.captionHandle == 0 || previousUserData.activeColor == 0)
            {
                return;
            }
            object disableDialog = userDataCount.DisableDialog;
            // Judging by how they index the target, firstContainer and categoryInitialized are the
            // region's column and row, captionHandle its width and activeColor its height.
            int firstContainer = previousUserData.firstContainer;
            int categoryInitialized = previousUserData.categoryInitialized;
            int captionHandle = previousUserData.captionHandle;
            int activeColor = previousUserData.activeColor;
            object obj = null;
            // The scratch array's element type follows ReplaceDrive's kind code (int[] for 3,
            // double[] for 4). Its length is the larger of width and height, so it can hold either
            // a row or a column.
            int num = previousUserData.ReplaceDrive.DeployClient;
            switch (num)
            {
            case 3:
                obj = new int[((captionHandle >= activeColor) ? captionHandle : activeColor)];
                break;
            case 4:
                obj = new double[((captionHandle >= activeColor) ? captionHandle : activeColor)];
                break;
            }
            // Top-left index of the region in the target, relative to the target's own origin.
            // With the target at row 0, column 0, row length 16, and the node at row 2, column 4,
            // this gives 36.
            int i = (categoryInitialized - userDataCount.windowPosition) * userDataCount.activeColor + firstContainer - userDataCount.parentMessage;
            int j;
            // Row pass: each row is copied to scratch, then nextUserData's method gets the two
            // halves of scratch as separate segments, with the row's start and step 1 as the
            // destination. The parity of uriCollection decides which half is longer: for width 5,
            // even splits 3 then 2, odd splits 2 then 3.
            if (previousUserData.uriCollection % 2 == 0)
            {
                for (j = 0; j < activeColor; j++)
                {
                    Array.Copy((Array)disableDialog, i, (Array)obj, 0, captionHandle);
                    previousUserData.nextUserData.RemoveDeployment(obj, 0, (captionHandle + 1) / 2, 1, obj, (captionHandle + 1) / 2, captionHandle / 2, 1, disableDialog, i, 1);
                    i += userDataCount.activeColor;
                }
            }
            else
            {
                for (j = 0; j < activeColor; j++)
                {
                    Array.Copy((Array)disableDialog, i, (Array)obj, 0, captionHandle);
                    previousUserData.nextUserData.LoadComponent(obj, 0, captionHandle / 2, 1, obj, captionHandle / 2, (captionHandle + 1) / 2, 1, disableDialog, i, 1);
                    i += userDataCount.activeColor;
                }
            }
            // Column pass over the same region, typed by ChangeStub's kind code. Each column is
            // gathered into scratch, filling from the last row upward. previousValues' method then
            // gets its halves, with the column start and a step of the target's row length. The
            // parity of keywordsInitialized sets the split, as uriCollection does for rows.
            i = (categoryInitialized - userDataCount.windowPosition) * userDataCount.activeColor + firstContainer - userDataCount.parentMessage;
            num = previousUserData.ChangeStub.DeployClient;
            switch (num)
            {
            case 3:
            {
                int[] array = (int[])disableDialog;
                int[] array2 = (int[])obj;
                if (previousUserData.keywordsInitialized % 2 == 0)
                {
                    for (j = 0; j < captionHandle; j++)
                    {
                        int num2 = activeColor - 1;
                        for (int k = i + num2 * userDataCount.activeColor; num2 >= 0; k -= userDataCount.activeColor)
                        {
                            if (array2 != null)
                            {
                                array2[num2] = array[k];
                            }
                            num2--;
                        }
                        previousUserData.previousValues.RemoveDeployment(obj, 0, (activeColor + 1) / 2, 1, obj, (activeColor + 1) / 2, activeColor / 2, 1, disableDialog, i, userDataCount.activeColor);
                        i++;
                    }
                }
                else
                {
                    for (j = 0; j < captionHandle; j++)
                    {
                        int num2 = activeColor - 1;
                        for (int k = i + num2 * userDataCount.activeColor; num2 >= 0; k -= userDataCount.activeColor)
                        {
                            if (array2 != null)
                            {
                                array2[num2] = array[k];
                            }
                            num2--;
                        }
                        previousUserData.previousValues.LoadComponent(obj, 0, activeColor / 2, 1, obj, activeColor / 2, (activeColor + 1) / 2, 1, disableDialog, i, userDataCount.activeColor);
                        i++;
                    }
                }
                break;
            }
            case 4:
            {
                double[] array3 = (double[])disableDialog;
                double[] array4 = (double[])obj;
                if (previousUserData.keywordsInitialized % 2 == 0)
                {
                    for (j = 0; j < captionHandle; j++)
                    {
                        int num3 = activeColor - 1;
                        for (int l = i + num3 * userDataCount.activeColor; num3 >= 0; l -= userDataCount.activeColor)
                        {
                            if (array4 != null)
                            {
                                array4[num3] = array3[l];
                            }
                            num3--;
                        }
                        previousUserData.previousValues.RemoveDeployment(obj, 0, (activeColor + 1) / 2, 1, obj, (activeColor + 1) / 2, activeColor / 2, 1, disableDialog, i, userDataCount.activeColor);
                        i++;
                    }
                }
                else
                {
                    for (j = 0; j < captionHandle; j++)
                    {
                        int num3 = activeColor - 1;
                        for (int l = i + num3 * userDataCount.activeColor; num3 >= 0; l -= userDataCount.activeColor)
                        {
                            if (array4 != null)
                            {
                                array4[num3] = array3[l];
                            }
                            num3--;
                        }
                        previousUserData.previousValues.LoadComponent(obj, 0, activeColor / 2, 1, obj, activeColor / 2, (activeColor + 1) / 2, 1, disableDialog, i, userDataCount.activeColor);
                        i++;
                    }
                }
                break;
            }
            }
        }

        private static bool DeployDockingPane(TeltanexType userDataCount)
        {
            // A leaf passes. An inner node passes only if all four children pass in turn and both
            // nextUserData.JoinPath and previousValues.JoinPath are true. Evaluation stops at the
            // first failure, so later children are not visited.
            if (userDataCount.userDataInitialized)
            {
                if (DeployDockingPane(userDataCount.SelectDomain))
                {
                    if (DeployDockingPane(userDataCount.SortClient))
                    {
                        if (DeployDockingPane(userDataCount.InsertStream) && DeployDockingPane(userDataCount.CloseNode) && userDataCount.nextUserData.JoinPath)
                        {
                            return userDataCount.previousValues.JoinPath;
                        }
                    }
                }
                return false;
            }
            return true;
        }
    }
}
