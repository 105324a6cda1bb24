/*
 * Runs a chain of lookups against component tables and, when one succeeds, records positions in a
 * shared buffer of up to 64 offsets. BitmapTree scans new entries of a FunctionDesigner from the
 * back, picks an entry whose ToggleDisk result is zero, looks it up in several tables and passes
 * the result to DockingPaneStack.SortCommand. ReferenceSite.BatchBuildPane picks ActivityStack,
 * ToolbarLayout or CommandList from QuoteDialog. ActivityStack and CommandList then call
 * GenerateDevice. GenerateDevice runs SymbolList.InsertStub, InsertStub and CheckBookmark in that
 * order over the DiskFactory from HideTextFile. On success, FreeDomain rebases and resizes the
 * offsets in the buffer.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class BitmapTree : PathList
    {
        /// <summary>
        /// Tables used for every lookup in ProcessVector; this field shares its name with the
        /// ControlResolver parameter, so this.handlerID means the table and plain handlerID means
        /// the resolver.
        /// </summary>
        AssemblyTable handlerID;
        internal BitmapTree(AssemblyTable handlerID)
           : base(QueueTree.EditDockingPane(82368))
        {
            this.handlerID = handlerID;
        }
        /// <summary>
        /// Returns false as soon as any lookup misses, calling FormatPlugin on most of those paths
        /// first; otherwise the result of SortCommand is returned.
        /// </summary>
        public override bool ProcessVector(ControlResolver handlerID)
        {
            FunctionDesigner wrapperHandle = handlerID.FreeDomain;
            // Index into HideStream used at the end; any negative result means the current
            // component is unknown.
            int previousReason = this.handlerID.Allocate.CopyMenuItem(wrapperHandle.DisableCondition().RegisterComponent);
            if (previousReason < 0)
                return false;
            DiskFactory fontHeader = handlerID.SplitActivator;
            fontHeader.OpenImage(8);
            // BatchBuildProject is the count of entries already scanned; if it is ahead of the
            // list (the list shrank), the scan restarts from zero and any earlier pick is dropped.
            if (handlerID.BatchBuildProject > wrapperHandle.ListControl)
            {
                handlerID.BatchBuildProject = 0;
                handlerID.ClearSolution = -1;
            }
            int pathCount;
            // Scans backwards, from the newest entry down to the first unscanned one, so the
            // latest entry whose ToggleDisk result is zero wins. An entry picked in an earlier
            // call is kept if no newer one qualifies.
            for (pathCount = wrapperHandle.ListControl; pathCount > handlerID.BatchBuildProject; pathCount--)
            {
                DiskFactory.IconDictionary idPosition = fontHeader.ToggleDisk(wrapperHandle.BatchBuildProject[pathCount - 1]);
                if (idPosition == 0)
                {
                    handlerID.ClearSolution = pathCount - 1;
                    break;
                }
            }
            // Marks every current entry as scanned, so the next call only looks at entries added
            // after this one.
            handlerID.BatchBuildProject = wrapperHandle.ListControl;
            // No entry has qualified in this call or any earlier one since the last reset, so the
            // whole range up to ListControl + 1 is handed to FormatPlugin.
            if (handlerID.ClearSolution == -1)
            {
                wrapperHandle.FormatPlugin(0, wrapperHandle.ListControl + 1);
                return false;
            }
            int activeOptions = handlerID.ClearSolution;
            // Unlike the first lookup, only -1 counts as a miss here.
            int sessionDisposed = this.handlerID.EditDomain.CopyMenuItem(wrapperHandle.BatchBuildProject[activeOptions].RegisterComponent);
            if (sessionDisposed == -1)
            {
                wrapperHandle.FormatPlugin(activeOptions, wrapperHandle.ListControl + 1);
                return false;
            }
            // Number of candidates for the matched entry; an empty set ends the call.
            int keywordsSet = this.handlerID.UnregisterAssembly[sessionDisposed].Length;
            if (keywordsSet == 0)
            {
                wrapperHandle.FormatPlugin(activeOptions, wrapperHandle.ListControl + 1);
                return false;
            }
            int wrapperWidth = wrapperHandle.BatchBuildProject[activeOptions].ReplaceNode();
            int widget_X_End = wrapperHandle.DisableCondition().ReplaceNode();
            int ReplaceConditionCount = wrapperHandle.DisableCondition().CopyReference();
            int dataList;
            // When the chosen entry and the current one give the same nonzero ReplaceNode value,
            // the last index is capped by CopyReference. For example, 5 candidates and a
            // CopyReference of 3 give index 2; otherwise it is 4.
            if (wrapperWidth != 0 && wrapperWidth == widget_X_End && ReplaceConditionCount > 0)
                dataList = Math.Min(keywordsSet, wrapperHandle.DisableCondition().CopyReference()) - 1;
            else
                dataList = keywordsSet - 1;
            ClientStack Station_ID = this.handlerID.HideStream[previousReason];
            int KeyStation_ID = Station_ID.FreeLine;
            // Uses the candidate set from the second lookup, the capped last index and FreeLine of
            // the slot from the first lookup.
            BitmapStream scopeName = this.handlerID.ExitSolution(sessionDisposed, dataList, KeyStation_ID);
            return DockingPaneStack.SortCommand(handlerID, Station_ID, scopeName, this.handlerID.ViewDrive, activeOptions);
        }
    }
    internal class ReferenceSite : ImageInfo
    {
        /// <summary>
        /// Scratch buffer of up to 64 offsets that SymbolList.InsertStub fills in GenerateDevice
        /// and FreeDomain then adjusts. FreeDomain stops growing it past 64 entries.
        /// </summary>
        protected int[] fontHeader = new int[64];
        public ReferenceSite()
        {
        }
        /// <summary>
        /// Returns null for any QuoteDialog value other than 1, 2 or 3. The casts through object
        /// throw InvalidCastException if the argument is not the type that the value implies.
        /// </summary>
        internal static ReferenceSite BatchBuildPane(SelectionTable handlerID)
        {
            ReferenceSite wrapperHandle = null;
            switch (handlerID.QuoteDialog)
            {
                case 1:
                    wrapperHandle = new ActivityStack((FunctionTree)(object)handlerID);
                    break;
                case 2:
                    wrapperHandle = new ToolbarLayout((ViewSite)(object)handlerID);
                    break;
                case 3:
                    wrapperHandle = new CommandList((ConditionLoader)(object)handlerID);
                    break;
            }
            return wrapperHandle;
        }
        protected bool RemoveDrive(MenuItemDictionary handlerID, int wrapperHandle, int[] previousReason, int fontHeader, int pathCount, int idPosition, int[] activeOptions, ControlQueue sessionDisposed)
        {
            // When CheckBookmark is set, both counts must be zero to go on; when it is not set,
            // the call always proceeds to SymbolList.GenerateDevice.
            bool wrapperWidth = handlerID.CheckBookmark ? pathCount == 0 && idPosition == 0 : true;
            if (wrapperWidth)
                return SymbolList.GenerateDevice(handlerID, wrapperHandle, previousReason, fontHeader, sessionDisposed.OpenImage, sessionDisposed.CheckBookmark);
            return false;
        }
        /// <summary>
        /// Runs three stages in order. If a stage fails, DisposeProject or FormatPlugin is called
        /// on the range reached so far, and the method returns false.
        /// </summary>
        protected bool GenerateDevice(ControlResolver handlerID, int wrapperHandle, int[] previousReason, int fontHeader, int[] pathCount, int idPosition, int[] activeOptions, int sessionDisposed, int[] keywordsSet, ControlQueue dataList)
        {
            int scopeName = handlerID.FreeDomain.ListControl;
            int wrapperWidth = 0;
            // Short-circuit order matters. If SymbolList.InsertStub fails, scopeName stays at
            // ListControl. If it succeeds, scopeName takes the width it wrote, and a zero width
            // fails. The instance InsertStub then moves scopeName to the end it reached.
            if (!SymbolList.InsertStub(handlerID, wrapperHandle, previousReason, fontHeader, dataList.OpenImage, dataList.CheckBookmark, ref wrapperWidth, this.fontHeader, null) || (scopeName = wrapperWidth) == 0 || !InsertStub(handlerID, dataList, activeOptions, sessionDisposed, wrapperWidth, ref scopeName))
            {
                handlerID.FreeDomain.DisposeProject(handlerID.FreeDomain.ListControl, scopeName);
                return false;
            }
            // Start position that CheckBookmark advances by ref; it marks the start of the range
            // given to FormatPlugin or SplitQueue.
            int technologyList = handlerID.FreeDomain.CopyOutline;
            if (!CheckBookmark(handlerID, dataList, pathCount, idPosition, ref technologyList))
            {
                handlerID.FreeDomain.FormatPlugin(technologyList, scopeName);
                return false;
            }
            handlerID.FreeDomain.SplitQueue(technologyList, scopeName);
            // Rebases wrapperHandle + 1 offsets in the shared buffer that SymbolList.InsertStub
            // filled, using the width from the first stage.
            FreeDomain(handlerID, wrapperHandle + 1, this.fontHeader, keywordsSet, wrapperWidth);
            return true;
        }
        /// <summary>
        /// Base versions return null; CommandList overrides all three to return a fresh
        /// DockingPaneFactory over one of its arrays.
        /// </summary>
        protected virtual SymbolList.PaneTree ViewServer()
        {
            return null;
        }
        protected virtual SymbolList.PaneTree SearchImage()
        {
            return null;
        }
        protected virtual SymbolList.PaneTree OpenImage()
        {
            return null;
        }
        /// <summary>
        /// Positions the reader at pathCount - 1 and loads the candidates. It then needs fontHeader
        /// successful BatchBuildPane steps. On a failure, idPosition takes the value that step
        /// wrote into its one-slot array. On success, idPosition is SearchImage + 1.
        /// </summary>
        protected bool InsertStub(ControlResolver handlerID, ControlQueue wrapperHandle, int[] previousReason, int fontHeader, int pathCount, ref int idPosition)
        {
            DiskFactory wrapperWidth = handlerID.HideTextFile;
            wrapperWidth.DisposeStub(pathCount - 1);
            wrapperWidth.CheckBookmark(wrapperHandle.ExtractSelection, wrapperHandle.DisposeStub);
            wrapperWidth.ExtractSelection(previousReason, 0);
            int[] scopeName = new int[1];
            for (int technologyList = 0; technologyList < fontHeader; technologyList++)
                if (!wrapperWidth.BatchBuildPane(scopeName))
                {
                    idPosition = scopeName[0];
                    return false;
                }
            idPosition = wrapperWidth.SearchImage + 1;
            return true;
        }
        /// <summary>
        /// Same pattern as InsertStub, with three differences: it starts at GeneratePlugin, each
        /// step is RemoveDrive, and the end it reports is SearchImage with no + 1.
        /// </summary>
        protected virtual bool CheckBookmark(ControlResolver handlerID, ControlQueue wrapperHandle, int[] previousReason, int fontHeader, ref int pathCount)
        {
            DiskFactory wrapperWidth = handlerID.HideTextFile;
            wrapperWidth.DisposeStub(handlerID.FreeDomain.GeneratePlugin);
            wrapperWidth.CheckBookmark(wrapperHandle.ViewServer, wrapperHandle.SearchImage);
            wrapperWidth.ExtractSelection(previousReason, 0);
            int[] scopeName = new int[1];
            for (int technologyList = 0; technologyList < fontHeader; technologyList++)
                if (!wrapperWidth.RemoveDrive(scopeName))
                {
                    pathCount = scopeName[0];
                    return false;
                }
            pathCount = wrapperWidth.SearchImage;
            return true;
        }
        /// <summary>
        /// previousReason holds wrapperHandle offsets. The function first shifts them all by
        /// GeneratePlugin - ListControl; for example, 10 and 4 add 6 to each. It then walks
        /// fontHeader in pairs: the low 16 bits of the first value of a pair give an offset index,
        /// and the low 16 bits of the second are passed to ReplaceView.
        /// </summary>
        internal static void FreeDomain(ControlResolver handlerID, int wrapperHandle, int[] previousReason, int[] fontHeader, int pathCount)
        {
            FunctionDesigner wrapperWidth = handlerID.FreeDomain;
            int scopeName;
            int technologyList = wrapperWidth.GeneratePlugin;
            // Running end position, which is moved by each size change below and finally passed to
            // CopyReference.
            scopeName = technologyList + pathCount - wrapperWidth.ListControl;
            int homeList = technologyList - wrapperWidth.ListControl;
            for (int heading_DTO = 0; heading_DTO < wrapperHandle; heading_DTO++)
                previousReason[heading_DTO] += homeList;
            for (int HeadingDTO = 0; HeadingDTO < fontHeader.Length; HeadingDTO += 2)
            {
                int fontCount = fontHeader[HeadingDTO] & 65535;
                if (fontCount < wrapperHandle)
                {
                    int typefaceList = wrapperWidth.GeneratePlugin + wrapperWidth.SearchStream;
                    // Offsets at or past the current end are skipped, and a failing CopyReference
                    // stops the walk.
                    if (previousReason[fontCount] < typefaceList)
                    {
                        if (!wrapperWidth.CopyReference(previousReason[fontCount]))
                            break;
                        if (handlerID.ReplaceView(fontHeader[HeadingDTO + 1] & 65535))
                        {
                            int HeadingTO = wrapperWidth.GeneratePlugin + wrapperWidth.SearchStream;
                            // How much the end moved during ReplaceView; a change of zero leaves
                            // the offsets as they are.
                            int HeadingTOList = HeadingTO - typefaceList;
                            if (HeadingTOList != 0)
                            {
                                scopeName += HeadingTOList;
                                // The end may not fall before the offset being edited, so the
                                // change is raised to keep it there.
                                if (scopeName < previousReason[fontCount])
                                {
                                    HeadingTOList += previousReason[fontCount] - scopeName;
                                    scopeName = previousReason[fontCount];
                                }
                                int HTOList = fontCount + 1;
                                if (HeadingTOList > 0)
                                {
                                    if (HeadingTOList + wrapperHandle > 64)
                                        break;
                                }
                                else
                                {
                                    // A shrink is capped at the number of entries after fontCount,
                                    // and HTOList moves right to the first entry that survives.
                                    HeadingTOList = Math.Max(HeadingTOList, HTOList - wrapperHandle);
                                    HTOList -= HeadingTOList;
                                }
                                // Copies the tail backwards when growing and forwards when
                                // shrinking, so no entry is overwritten before it moves. For
                                // example, fontCount 2, six entries and a change of 2 move entries
                                // 3 to 5 up into 5 to 7.
                                if (HeadingTOList > 0)
                                    for (int HTList = wrapperHandle - HTOList - 1; HTList >= 0; HTList--)
                                        previousReason[HTOList + HeadingTOList + HTList] = previousReason[HTOList + HTList];
                                else
                                    for (int HTList = 0; HTList < wrapperHandle - HTOList; HTList++)
                                        previousReason[HTOList + HeadingTOList + HTList] = previousReason[HTOList + HTList];
                                HTOList += HeadingTOList;
                                wrapperHandle += HeadingTOList;
                                // Slots opened by growth get consecutive offsets after the edited
                                // one; the entries after them are shifted by the same change.
                                for (int Html = fontCount + 1; Html < HTOList; Html++)
                                    previousReason[Html] = previousReason[Html - 1] + 1;
                                for (; HTOList < wrapperHandle; HTOList++)
                                    previousReason[HTOList] += HeadingTOList;
                            }
                        }
                    }
                }
            }
            bool FDList = wrapperWidth.CopyReference(scopeName);
        }
        /// <summary>
        /// Wraps an array of ComponentList and an identity index map 0..n-1. ExitTreeNode returns
        /// that same array, not a copy, so writes through it change this instance's map.
        /// </summary>
        internal class DockingPaneFactory : SymbolList.PaneTree
        {
            ComponentList[] handlerID;
            int[] wrapperHandle;
            internal DockingPaneFactory(ComponentList[] handlerID)
            {
                this.handlerID = handlerID;
                wrapperHandle = new int[handlerID.Length];
                for (int previousReason = 0; previousReason < wrapperHandle.Length; previousReason++)
                    wrapperHandle[previousReason] = previousReason;
            }
            internal int[] ExitTreeNode
            {
                get
                {
                    return wrapperHandle;
                }
            }
            /// <summary>
            /// wrapperHandle must be a valid index into the wrapped array.
            /// </summary>
            internal override bool ReplaceVector(ToolboxScope handlerID, int wrapperHandle, object previousReason)
            {
                return this.handlerID[wrapperHandle].ResolveBitmap(handlerID.RegisterComponent);
            }
        }
        internal class BookmarkList : SymbolList.PaneTree
        {
            internal BookmarkList()
            {
            }
            internal override bool ReplaceVector(ToolboxScope handlerID, int wrapperHandle, object previousReason)
            {
                // Throws InvalidCastException unless the state object is a DeploymentAttribute;
                // matches when its BatchBuildProcess result equals the given index.
                DeploymentAttribute fontHeader = (DeploymentAttribute)previousReason;
                return fontHeader.BatchBuildProcess(handlerID.RegisterComponent) == wrapperHandle;
            }
        }
        enum NodeAttribute
        {
            handlerID,
            wrapperHandle,
            previousReason
        }
    }
    internal class ActivityStack : ReferenceSite
    {
        FunctionTree previousReason;
        internal ActivityStack(FunctionTree handlerID)
        {
            previousReason = handlerID;
        }
        public override bool ProcessVector(ControlResolver handlerID)
        {
            // -1 means the current component has no entry; the bounds check below guards the table
            // index.
            int wrapperHandle = previousReason.BuildConfig.CopyMenuItem(handlerID.FreeDomain.DisableCondition().RegisterComponent);
            if (wrapperHandle == -1)
                return false;
            SymbolList.OutlineLayout outlineLayout = new SymbolList.OutlineLayout();
            // The same OutlineLayout fills all three slots of the queue.
            ControlQueue fontHeader = new ControlQueue(outlineLayout, null, outlineLayout, null, outlineLayout, null);
            if (wrapperHandle >= this.previousReason.ResolveDeployment.Length)
                return false;
            DirectoryToken[] pathCount = previousReason.ResolveDeployment[wrapperHandle];
            return RemoveFunction(pathCount, handlerID, fontHeader);
        }
        /// <summary>
        /// Tries each DirectoryToken in order and returns true at the first one for which
        /// GenerateDevice succeeds.
        /// </summary>
        bool RemoveFunction(DirectoryToken[] handlerID, ControlResolver wrapperHandle, ControlQueue previousReason)
        {
            int fontHeader = 0;
            for (; fontHeader < handlerID.Length; fontHeader++)
                if (GenerateDevice(wrapperHandle, handlerID[fontHeader].PublishQueue.Length, handlerID[fontHeader].PublishQueue, 0, handlerID[fontHeader].DetachTemplate, handlerID[fontHeader].DetachTemplate.Length, handlerID[fontHeader].DisableStore, handlerID[fontHeader].DisableStore.Length, handlerID[fontHeader].QuoteSolution, previousReason))
                    return true;
            return false;
        }
    }
    internal class CommandList : ReferenceSite
    {
        ConditionLoader previousReason;
        internal CommandList(ConditionLoader handlerID)
        {
            previousReason = handlerID;
        }
        public override bool RemoveVector(MenuItemDictionary handlerID)
        {
            // The CloseControl factory serves both as the middle queue slot and as the source of
            // the identity indices passed in, with CloseControl.Length - 1 as the count.
            ReferenceSite.DockingPaneFactory fontHeader = new ReferenceSite.DockingPaneFactory(previousReason.CloseControl);
            ControlQueue pathCount = new ControlQueue(new ReferenceSite.DockingPaneFactory(previousReason.AttachAction), null, fontHeader, null, new ReferenceSite.DockingPaneFactory(previousReason.RebuildAssembly), null);
            return RemoveDrive(handlerID, previousReason.CloseControl.Length - 1, fontHeader.ExitTreeNode, 1, previousReason.AttachAction.Length, previousReason.RebuildAssembly.Length, previousReason.QuoteSolution, pathCount);
        }
        public override bool ProcessVector(ControlResolver handlerID)
        {
            // Checks the current component against ResolveBitmap first and returns false before
            // building anything if it does not match.
            if (!previousReason.ResolveBitmap(handlerID.FreeDomain.DisableCondition().RegisterComponent))
                return false;
            ReferenceSite.DockingPaneFactory fontHeader = new ReferenceSite.DockingPaneFactory(previousReason.CloseControl);
            ReferenceSite.DockingPaneFactory pathCount = new ReferenceSite.DockingPaneFactory(previousReason.AttachAction);
            ReferenceSite.DockingPaneFactory idPosition = new ReferenceSite.DockingPaneFactory(previousReason.RebuildAssembly);
            ControlQueue activeOptions = new ControlQueue(pathCount, null, fontHeader, null, idPosition, null);
            return GenerateDevice(handlerID, previousReason.CloseControl.Length - 1, fontHeader.ExitTreeNode, 1, pathCount.ExitTreeNode, previousReason.AttachAction.Length, idPosition.ExitTreeNode, previousReason.RebuildAssembly.Length, previousReason.QuoteSolution, activeOptions);
        }
        /// <summary>
        /// Each call returns a new factory, so its index array is never shared between calls.
        /// </summary>
        protected override SymbolList.PaneTree ViewServer()
        {
            return new ReferenceSite.DockingPaneFactory(previousReason.CloseControl);
        }
        protected override SymbolList.PaneTree SearchImage()
        {
            return new ReferenceSite.DockingPaneFactory(previousReason.RebuildAssembly);
        }
        protected override SymbolList.PaneTree OpenImage()
        {
            return new ReferenceSite.DockingPaneFactory(previousReason.AttachAction);
        }
    }
    internal class RegistryStack
    {
        protected TeltanexEventArgs wrapperHandle;
        public RegistryStack()
        {
        }
        /// <summary>
        /// Read-only view of a protected field that only subclasses can assign.
        /// </summary>
        internal TeltanexEventArgs RemoveVector
        {
            get
            {
                return wrapperHandle;
            }
        }
    }
}
