/*
 * Assigns bidirectional levels to a paragraph of classified characters held in a SelectionStream,
 * then reverses ranges of their ProcessFunction values level by level. OrderQueue runs a fixed
 * chain of stages that pass data forward through the stream's fields. The stages are: a base
 * level, explicit levels from a CommandResolver, dropping characters to level -1, splitting into
 * level runs, chaining runs into sequences, per-sequence rule passes from a static handler table,
 * implicit level raises, a reset of trailing characters, and the reversals. Stages also write
 * ResolveDeployment and a stage marker in RebuildIcon as they go. ExitEditor cuts the result into
 * same-level output runs.
 */
using System;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    /// <summary>
    /// UAX #9 / TR9 implementation.
    /// </summary>
    internal class ImageTree
    {
        #region Lines

        /// <summary>
        /// Handler table for EditAction. Each FunctionScope pairs a GroupHelper-wrapped handler
        /// with a rule name, a short rule code and a description. EditAction casts a ControlScope
        /// value to int and uses it as the index here, so the order of these entries must stay in
        /// step with that enum's numeric values; reordering or inserting an entry makes a caller
        /// run the wrong handler. Handlers take one AddinSite describing a run sequence and return
        /// an int that EditAction reads: 1 marks a change, -1 stops the walk.
        /// </summary>
        private static FunctionScope[] lineSet = new FunctionScope[]
        {
            new FunctionScope(new GroupHelper(UncheckAddin), "ResolveCombiningMarks", "W1", "resolving combining marks"),
            new FunctionScope(new GroupHelper(RemoveOptions), "ResolveEuropeanNumbers", "W2", "resolving European numbers"),
            new FunctionScope(new GroupHelper(FindSymbol), "ResolveAL", "W3", "resolving AL"),
            new FunctionScope(new GroupHelper(ExitPlugin), "ResolveSeparators", "W4", "resolving separators"),
            new FunctionScope(new GroupHelper(OrderToolbar), "ResolveTerminators", "W5", "resolving terminators"),
            new FunctionScope(new GroupHelper(UncheckSelection), "ResolveESCSET", "W6", "resolving ES, CS, ET"),
            new FunctionScope(new GroupHelper(SplitConfig), "ResolveEN", "W7", "resolving EN"),
            new FunctionScope(new GroupHelper(ResolveDeployment), "ResolvePairedBrackets", "N0", "resolving paired brackets"),
            new FunctionScope(new GroupHelper(BuildAspect), "ResolveNeutralsByContext", "N1", "resolving neutrals by context"),
            new FunctionScope(new GroupHelper(TestNetwork), "ResolveNeutralsByLevel", "N2", "resolving neutrals by level"),
            new FunctionScope(new GroupHelper(ConnectView), "Dummy", "ZZ", "Err")
        };

        /// <summary>
        /// Reports whether any code point in the array falls in class containerSet, firstNames or
        /// filterHeader, stopping at the first hit; an empty array returns false. Each code point
        /// is classified on its own through WindowStack.BuildAspect, so none of the pipeline state
        /// below is consulted.
        /// </summary>
        internal static bool OrderTextFile(int[] lineSet)
        {
            for (int colorInitialized = 0; colorInitialized < lineSet.Length; colorInitialized++)
            {
                // The mask keeps only the low five bits of the lookup result, so only values 0 to
                // 31 reach the cast and any higher bits are ignored in the comparison.
                OutlineSettings group = (OutlineSettings)(WindowStack.BuildAspect(lineSet[colorInitialized]) & 31);
                if (group == OutlineSettings.containerSet || group == OutlineSettings.firstNames || group == OutlineSettings.filterHeader)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Cuts a resolved paragraph into output runs. Characters whose level (ConnectView) is -1
        /// are left out. Each other character extends the current run when its level equals the
        /// previous kept character's level; otherwise it opens a new FormInfo holding its offset
        /// among kept characters, a count and a direction from the level's parity. Levels
        /// 0,0,-1,1,1,0 give three runs: offset 0 count 2 even, offset 2 count 2 odd, offset 4
        /// count 1 even. A dropped character between equal levels does not split a run.
        /// </summary>
        internal static System.Collections.Generic.List<FormInfo> ExitEditor(SelectionStream lineSet, PdfTextDirection colorInitialized)
        {
            // Sized for the whole paragraph, but only the first categoryID slots are filled, one
            // per kept character, with that character's CloneVector value.
            int[] cancelInitialized = new int[lineSet.ProcessFunction.Length];
            FormInfo generatorAvailable = null;
            System.Collections.Generic.List<FormInfo> firstNames = new System.Collections.Generic.List<FormInfo>();
            int categoryID = 0;
            // Starting at -1 means the first kept character always opens a run, since characters
            // at -1 are skipped before this comparison.
            int colorHandle = -1;

            for (int i = 0; i < lineSet.ProcessFunction.Length; i++)
            {
                // Skipped characters do not advance categoryID, so run offsets count kept
                // characters only.
                if (lineSet.ProcessFunction[i].ConnectView != -1)
                {
                    if (colorHandle != lineSet.ProcessFunction[i].ConnectView)
                    {
                        generatorAvailable = new FormInfo();
                        firstNames.Add(generatorAvailable);
                        generatorAvailable.lineSet = categoryID;
                        generatorAvailable.colorInitialized = 1;
                        // Even levels map to direction value 0 and odd levels to 1; level 2 gives
                        // 0, level 3 gives 1.
                        generatorAvailable.cancelInitialized = (PdfTextDirection)(lineSet.ProcessFunction[i].ConnectView % 2 == 0 ? 0 : 1);
                        colorHandle = lineSet.ProcessFunction[i].ConnectView;
                    }
                    else
                    {
                        generatorAvailable.colorInitialized++;
                    }

                    cancelInitialized[categoryID] = lineSet.ProcessFunction[i].CloneVector;
                    categoryID++;
                }
            }

            int j;
            // Runs are contiguous and in order, so their offsets and counts tile the first
            // categoryID slots of the buffer exactly; each run receives its own slice.
            for (j = 0; j < firstNames.Count; j++)
            {
                firstNames[j].generatorAvailable = new int[firstNames[j].colorInitialized];
                // Buffer.BlockCopy counts bytes, hence the factor 4 for int elements: a run at
                // offset 2 with count 2 copies bytes 8 through 15.
                Buffer.BlockCopy(cancelInitialized, 4 * firstNames[j].lineSet, firstNames[j].generatorAvailable, 0, 4 * firstNames[j].colorInitialized);
            }

            // Only the order of the runs in the list is reversed; the values inside each run's
            // array keep their logical order.
            if (colorInitialized == PdfTextDirection.RightToLeft)
                firstNames.Reverse();

            return firstNames;
        }

        /// <summary>
        /// Sets the level ceiling before running the shared pipeline. NavigatePackage and
        /// DetachComponent read RemoveOptions to refuse levels above it, so a caller of OrderQueue
        /// directly gets whatever ceiling the stream already holds.
        /// </summary>
        internal static int CloseLine(SelectionStream lineSet)
        {
            lineSet.RemoveOptions = 125;
            return OrderQueue(lineSet);
        }

        /// <summary>
        /// Runs the stages in a fixed order and returns -4 at the first stage that does not return
        /// 1, leaving the stream as that stage left it; full success returns 1. The order matters
        /// because each stage reads what earlier ones wrote. SortActivator writes the ConnectView
        /// levels that AllocateStream and FreeDeployment read. FreeDeployment builds the run list
        /// that CloseResource chains into the DisableDomain sequence list, which the rule passes
        /// walk. ExtractGroup needs the final levels left by JoinMenu and SplitOutline.
        /// </summary>
        internal static int OrderQueue(SelectionStream lineSet)
        {
            if (IncreaseServer(lineSet) != 1)
                return -4;
            if (SortActivator(lineSet) != 1)
                return -4;
            if (AllocateStream(lineSet) != 1)
                return -4;
            if (FreeDeployment(lineSet) != 1)
                return -4;
            if (CloseResource(lineSet) != 1)
                return -4;
            // FormatAssembly runs seven table handlers; the three EditAction calls after it run
            // three more entries chosen by these ControlScope values, each over every sequence
            // before the next starts.
            if (FormatAssembly(lineSet) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.valuesList) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.containerSet) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.outputAvailable) != 1)
                return -4;
            if (JoinMenu(lineSet) != 1)
                return -4;
            if (SplitOutline(lineSet) != 1)
                return -4;
            if (ExtractGroup(lineSet) != 1)
                return -4;

            return 1;
        }

        /// <summary>
        /// Applies one table handler to every run sequence on the DisableDomain list, in list
        /// order. The stream's ResolveDeployment ends as 1 if any call returned 1. A call returning
        /// -1 stops the walk and makes this method return 0, which its callers turn into -4. Any
        /// other result, 0 included, moves on to the next sequence. With no sequences the handler
        /// never runs and the method returns 1.
        /// </summary>
        private static int EditAction(SelectionStream lineSet, ControlScope colorInitialized)
        {
            // The enum value is used directly as the array index, so a value outside 0 to 10
            // throws IndexOutOfRangeException.
            FunctionScope colorHandle = ImageTree.lineSet[(int)colorInitialized];
            lineSet.ResolveDeployment = 0;
            int valuesList = 1;
            // One AddinSite is reused for all sequences. The five fields below are overwritten
            // before every call, so a handler sees the current sequence's character array and
            // length and the values taken from its RebuildIcon, ResolveDeployment and BuildAspect
            // fields.
            AddinSite containerSet = new AddinSite();

            ReferenceProvider outputAvailable;
            for (outputAvailable = lineSet.DisableDomain; outputAvailable != null; outputAvailable = outputAvailable.ShowBuilder)
            {
                containerSet.EditAction = outputAvailable.TestNetwork;
                containerSet.FormatAssembly = outputAvailable.SortActivator;
                containerSet.IncreaseServer = outputAvailable.RebuildIcon;
                containerSet.FindMenu = outputAvailable.ResolveDeployment;
                containerSet.ShowBuilder = outputAvailable.BuildAspect;

                // Each handler result replaces valuesList, so only -1 changes the control flow of
                // this loop.
                valuesList = colorHandle.OrderQueue(containerSet);

                if (valuesList == 1)
                    lineSet.ResolveDeployment = 1;
                else if (valuesList == -1)
                    break;
            }

            // Stores a marker for the rule just applied, even when the walk stopped early; a
            // ControlScope value not listed leaves RebuildIcon as it was.
            switch (colorInitialized)
            {
                case ControlScope.lineSet:
                    lineSet.RebuildIcon = ContextLoader.valuesList; break;
                case ControlScope.colorInitialized:
                    lineSet.RebuildIcon = ContextLoader.containerSet; break;
                case ControlScope.cancelInitialized:
                    lineSet.RebuildIcon = ContextLoader.outputAvailable; break;
                case ControlScope.generatorAvailable:
                    lineSet.RebuildIcon = ContextLoader.syncObjectToken; break;
                case ControlScope.firstNames:
                    lineSet.RebuildIcon = ContextLoader.rootAddress; break;
                case ControlScope.categoryID:
                    lineSet.RebuildIcon = ContextLoader.queryCache; break;
                case ControlScope.colorHandle:
                    lineSet.RebuildIcon = ContextLoader.filterHeader; break;

                case ControlScope.valuesList:
                    lineSet.RebuildIcon = ContextLoader.addressPosition; break;
                case ControlScope.containerSet:
                    lineSet.RebuildIcon = ContextLoader.containerLength; break;
                case ControlScope.outputAvailable:
                    lineSet.RebuildIcon = ContextLoader.nextVariable; break;
            }

            // valuesList holds only the last call's result, so a 0 from the final sequence does
            // not fail the stage; only -1 does.
            if (valuesList == -1)
                return 0;

            return 1;
        }

        /// <summary>
        /// Runs seven table handlers in this fixed order, each across all sequences before the next
        /// begins, so a later handler sees every class rewrite made by earlier ones. The first
        /// failure returns -4 and skips the rest.
        /// </summary>
        private static int FormatAssembly(SelectionStream lineSet)
        {
            if (EditAction(lineSet, ControlScope.lineSet) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.colorInitialized) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.cancelInitialized) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.generatorAvailable) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.firstNames) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.categoryID) != 1)
                return -4;
            if (EditAction(lineSet, ControlScope.colorHandle) != 1)
                return -4;

            return 1;
        }

        /// <summary>
        /// Sets the stream's base level ConnectView, which later seeds the CommandResolver and is
        /// the level SplitOutline resets characters to. A TestNetwork of
        /// ContextInfo.colorInitialized forces 1. ContextInfo.cancelInitialized scans for the first
        /// character of class cancelInitialized, firstNames or filterHeader, and forces 1 only for
        /// the latter two. Any other TestNetwork value leaves ConnectView untouched. Always returns
        /// 1.
        /// </summary>
        private static int IncreaseServer(SelectionStream lineSet)
        {
            if (lineSet.TestNetwork == ContextInfo.colorInitialized)
                lineSet.ConnectView = 1;
            else if (lineSet.TestNetwork == ContextInfo.cancelInitialized)
            {
                int i = 0;
                while (i < lineSet.ProcessFunction.Length)
                {
                    OutlineSettings group = lineSet.ProcessFunction[i].SortActivator;

                    if (group == OutlineSettings.cancelInitialized)
                        break;

                    if (group == OutlineSettings.firstNames || group == OutlineSettings.filterHeader)
                    {
                        lineSet.ConnectView = 1;
                        break;
                    }

                    // A character with the ResolveDeployment flag opens a group, and the scan
                    // jumps past its matching idList so classes inside are not consulted. With the
                    // flag at 0, firstNames at 1, idList at 2 and cancelInitialized at 3, index 1
                    // is skipped and ConnectView is left unchanged. A group with no closer ends
                    // the scan.
                    if (lineSet.ProcessFunction[i].ResolveDeployment)
                    {
                        int partEnd;
                        if (ShowBuilder(i, lineSet.ProcessFunction, out partEnd))
                            i = partEnd + 1;
                        else
                            break;
                    }
                    else
                        i++;
                }
            }

            lineSet.ResolveDeployment = 1;
            lineSet.RebuildIcon = ContextLoader.cancelInitialized;
            return 1;
        }

        private static int FindMenu(SelectionStream lineSet)
        {
            if (lineSet.TestNetwork == ContextInfo.colorInitialized)
                lineSet.ConnectView = 1;
            else if (lineSet.TestNetwork == ContextInfo.cancelInitialized)
            {
                DiskOptions[] lineList = lineSet.ProcessFunction;
                int lineCount = lineSet.JoinMenu;

                for (int i = 0; i < lineCount; i++)
                {
                    OutlineSettings group = lineList[i].SortActivator;

                    if (group == OutlineSettings.cancelInitialized)
                        break;

                    if (group == OutlineSettings.firstNames || group == OutlineSettings.filterHeader)
                    {
                        lineSet.ConnectView = 1;
                        break;
                    }
                }
            }

            lineSet.ResolveDeployment = 1;
            lineSet.RebuildIcon = ContextLoader.cancelInitialized;
            return 1;
        }

        /// <summary>
        /// Finds the idList character that closes the group opened at index lineSet. A depth
        /// counter starts at 1; each later flagged (ResolveDeployment) character raises it, each
        /// idList lowers it, and the index where it reaches 0 is returned through the out
        /// parameter. With the opener at 2, a flagged character at 4 and idList at 5 and 7, depth
        /// goes 2, 1, 0 and the result is 7. An idList that also carries the flag counts only as a
        /// closer. Returns false with -1 when the array ends first.
        /// </summary>
        private static bool ShowBuilder(int lineSet, DiskOptions[] colorInitialized, out int cancelInitialized)
        {
            cancelInitialized = -1;
            int generatorAvailable = 1;
            lineSet++;

            while (lineSet < colorInitialized.Length)
            {
                if (colorInitialized[lineSet].SortActivator == OutlineSettings.idList)
                {
                    generatorAvailable--;

                    if (generatorAvailable == 0)
                    {
                        cancelInitialized = lineSet;
                        return true;
                    }
                }
                else if (colorInitialized[lineSet].ResolveDeployment)
                    generatorAvailable++;

                lineSet++;
            }

            return false;
        }

        private static bool SearchToolbox(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized)
        {
            int generatorAvailable = 1;
            int colorHandle = colorInitialized;

            while (colorHandle > cancelInitialized)
            {
                colorHandle--;
                switch (lineSet[colorHandle].SortActivator)
                {
                    case OutlineSettings.nextVariable:
                        generatorAvailable++;
                        break;
                    case OutlineSettings.categoryList:
                    case OutlineSettings.childSyncObject:
                    case OutlineSettings.namesLength:
                    case OutlineSettings.captionToken:
                        generatorAvailable--;

                        if (generatorAvailable == 0)
                            return true;

                        break;
                }
            }

            return false;
        }

        private static int CloneVector(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            int itemCount = lineSet.ProcessFunction.Length;
            int itemList = lineSet.ConnectView;
            AspectService currentItem = AspectService.lineSet;
            CommandResolver resolver = new CommandResolver();

            for (int i = 0; i < itemCount; i++)
            {
                DiskOptions activeItem = lineSet.ProcessFunction[i];
                OutlineSettings listLayout = activeItem.SortActivator;

                switch (listLayout)
                {
                    case OutlineSettings.childSyncObject:
                        {
                            int viewSize = NavigatePackage(lineSet, itemList);

                            if (viewSize == -1)
                                continue;

                            DatabaseManager selectedItem = resolver.ExitEditor(itemList, currentItem);
                            resolver.OrderQueue(lineSet, selectedItem);
                            itemList = viewSize;
                            currentItem = AspectService.lineSet;
                            break;
                        }
                    case OutlineSettings.categoryList:
                        {
                            int viewSize = DetachComponent(lineSet, itemList);

                            if (viewSize == -1)
                                continue;

                            DatabaseManager selectedItem = resolver.ExitEditor(itemList, currentItem);
                            resolver.OrderQueue(lineSet, selectedItem);
                            itemList = viewSize;
                            currentItem = AspectService.lineSet;
                            break;
                        }
                    case OutlineSettings.captionToken:
                        {
                            int viewSize = NavigatePackage(lineSet, itemList);

                            if (viewSize == -1)
                                continue;

                            DatabaseManager selectedItem = resolver.ExitEditor(itemList, currentItem);
                            resolver.OrderQueue(lineSet, selectedItem);
                            itemList = viewSize;
                            currentItem = AspectService.cancelInitialized;
                            break;
                        }
                    case OutlineSettings.namesLength:
                        {
                            int viewSize = DetachComponent(lineSet, itemList);

                            if (viewSize == -1)
                                continue;

                            DatabaseManager selectedItem = resolver.ExitEditor(itemList, currentItem);
                            resolver.OrderQueue(lineSet, selectedItem);
                            itemList = viewSize;
                            currentItem = AspectService.colorInitialized;
                            break;
                        }
                    case OutlineSettings.nextVariable:
                        if (!SearchToolbox(lineSet.ProcessFunction, i, 0))
                            continue;

                        DatabaseManager itemSelection = resolver.EditAction();
                        itemList = itemSelection.CloseLine;
                        currentItem = itemSelection.OrderQueue;
                        break;
                    case OutlineSettings.syncObjectToken:
                        activeItem.ConnectView = lineSet.ConnectView;
                        lineSet.ResolveDeployment = 1;
                        break;
                    case OutlineSettings.containerLength:
                        break;
                    default:
                        activeItem.ConnectView = itemList;

                        if (currentItem == AspectService.cancelInitialized)
                        {
                            activeItem.SortActivator = OutlineSettings.firstNames;
                            activeItem.RebuildIcon = false;
                        }
                        else if (currentItem == AspectService.colorInitialized)
                        {
                            activeItem.SortActivator = OutlineSettings.cancelInitialized;
                            activeItem.RebuildIcon = false;
                        }

                        lineSet.ResolveDeployment = 1;
                        break;
                }
            }

            lineSet.RebuildIcon = ContextLoader.generatorAvailable;
            return 1;
        }

        /// <summary>
        /// Assigns explicit levels in one pass against a CommandResolver. Each character that gets
        /// a level takes the CloseLine value of the entry FormatAssembly returns. New entries are
        /// built with CloseLine and handed to OrderQueue. Three counters govern when that happens.
        /// rowCount counts requests not handed over from childSyncObject, categoryList,
        /// captionToken and namesLength. columnCount counts those not handed over from rootLock,
        /// parentOutput and previousVariable. clusterCount counts the latter three's accepted
        /// requests. While either refusal counter is nonzero, no new entry is handed over.
        /// </summary>
        private static int SortActivator(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            CommandResolver resolver = new CommandResolver();
            // The seed entry: the base level with override AspectService.lineSet, the override
            // under which characters keep their own class, and a false third argument.
            DatabaseManager switchResult = resolver.CloseLine(lineSet.ConnectView, AspectService.lineSet, false);
            resolver.OrderQueue(lineSet, switchResult);
            int viewSize = 0;
            int columnCount = 0;
            int rowCount = 0;
            int clusterCount = 0;
            OutlineSettings groupLayout;

            for (int i = 0; i < lineSet.ProcessFunction.Length; i++)
            {
                groupLayout = lineSet.ProcessFunction[i].SortActivator;

                switch (groupLayout)
                {
                    // The next level comes from the current entry's level; NavigatePackage gives
                    // the next odd level, so 0 yields 1 and 2 yields 3. The entry is handed over
                    // only when that level is within the ceiling and neither refusal counter is
                    // set. Otherwise rowCount grows, unless columnCount is already nonzero, in
                    // which case nothing is counted. This character's own ConnectView is not
                    // assigned here.
                    case OutlineSettings.childSyncObject:
                        switchResult = resolver.FormatAssembly();
                        viewSize = NavigatePackage(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            switchResult = resolver.CloseLine(viewSize, AspectService.lineSet, false);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else if (columnCount == 0)
                            rowCount++;

                        break;
                    // Same as the case above but with DetachComponent, the next even level: 0 or 1
                    // both yield 2.
                    case OutlineSettings.categoryList:
                        switchResult = resolver.FormatAssembly();
                        viewSize = DetachComponent(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            switchResult = resolver.CloseLine(viewSize, AspectService.lineSet, false);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else if (columnCount == 0)
                            rowCount++;

                        break;
                    // Odd-level case whose entry carries override AspectService.cancelInitialized,
                    // so the default case below turns characters under it into firstNames.
                    case OutlineSettings.captionToken:
                        switchResult = resolver.FormatAssembly();
                        viewSize = NavigatePackage(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            switchResult = resolver.CloseLine(viewSize, AspectService.cancelInitialized, false);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else if (columnCount == 0)
                            rowCount++;

                        break;
                    // Even-level case whose entry carries override AspectService.colorInitialized,
                    // so characters under it become class cancelInitialized in the default case.
                    case OutlineSettings.namesLength:
                        switchResult = resolver.FormatAssembly();
                        viewSize = DetachComponent(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            switchResult = resolver.CloseLine(viewSize, AspectService.colorInitialized, false);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else if (columnCount == 0)
                            rowCount++;

                        break;
                    // The character takes the current level before any new entry is built. When
                    // the current entry has an override, its class becomes sortHeader for
                    // AspectService.colorInitialized and filterLine otherwise. The new entry is
                    // built with true as its third argument and counts in clusterCount. A refusal
                    // counts in columnCount regardless of rowCount.
                    case OutlineSettings.rootLock:
                        switchResult = resolver.FormatAssembly();
                        lineSet.ProcessFunction[i].ConnectView = switchResult.CloseLine;

                        if (switchResult.OrderQueue != AspectService.lineSet)
                            lineSet.ProcessFunction[i].SortActivator = (switchResult.OrderQueue == AspectService.colorInitialized ? OutlineSettings.sortHeader : OutlineSettings.filterLine);

                        lineSet.ResolveDeployment = 1;
                        // Computed after the character took its level, so the character itself
                        // stays at the outer level.
                        viewSize = NavigatePackage(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            clusterCount++;
                            switchResult = resolver.CloseLine(viewSize, AspectService.lineSet, true);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else
                            columnCount++;

                        break;
                    // Even-level counterpart of the rootLock case, with the same level, class and
                    // counter handling.
                    case OutlineSettings.parentOutput:
                        switchResult = resolver.FormatAssembly();
                        lineSet.ProcessFunction[i].ConnectView = switchResult.CloseLine;

                        if (switchResult.OrderQueue != AspectService.lineSet)
                            lineSet.ProcessFunction[i].SortActivator = (switchResult.OrderQueue == AspectService.colorInitialized ? OutlineSettings.sortHeader : OutlineSettings.filterLine);

                        lineSet.ResolveDeployment = 1;
                        viewSize = DetachComponent(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            clusterCount++;
                            switchResult = resolver.CloseLine(viewSize, AspectService.lineSet, true);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else
                            columnCount++;

                        break;
                    // Picks odd or even from the content between this character and its matching
                    // idList, found with ShowBuilder, or up to the paragraph's end when there is
                    // none.
                    case OutlineSettings.previousVariable:
                        int viewEnd;
                        int setion;

                        if (ShowBuilder(i, lineSet.ProcessFunction, out viewEnd))
                            setion = IncreasePartition(lineSet.ProcessFunction, i + 1, viewEnd);
                        else
                            setion = IncreasePartition(lineSet.ProcessFunction, i + 1, lineSet.ProcessFunction.Length);

                        switchResult = resolver.FormatAssembly();
                        lineSet.ProcessFunction[i].ConnectView = switchResult.CloseLine;

                        if (switchResult.OrderQueue != AspectService.lineSet)
                            lineSet.ProcessFunction[i].SortActivator = (switchResult.OrderQueue == AspectService.colorInitialized ? OutlineSettings.sortHeader : OutlineSettings.filterLine);

                        lineSet.ResolveDeployment = 1;

                        // setion is 1 when IncreasePartition met firstNames or filterHeader first,
                        // which selects the odd step; anything else selects the even step.
                        if (setion == 1)
                            viewSize = NavigatePackage(lineSet, switchResult.CloseLine);
                        else
                            viewSize = DetachComponent(lineSet, switchResult.CloseLine);

                        if (viewSize != -1 && columnCount == 0 && rowCount == 0)
                        {
                            clusterCount++;
                            switchResult = resolver.CloseLine(viewSize, AspectService.lineSet, true);
                            resolver.OrderQueue(lineSet, switchResult);
                        }
                        else
                            columnCount++;

                        break;
                    // A closer first cancels one refusal counted in columnCount. Otherwise, when
                    // clusterCount is nonzero, rowCount is cleared. EditAction is then called
                    // until FormatAssembly returns an entry whose EditAction flag is set, and
                    // called once more, and clusterCount drops by one. Entries built with true as
                    // third argument come only from the rootLock, parentOutput and
                    // previousVariable cases above. In every case the character then takes the
                    // level and override of the entry now returned.
                    case OutlineSettings.idList:
                        {
                            if (columnCount > 0)
                                columnCount--;
                            else if (clusterCount != 0)
                            {
                                rowCount = 0;
                                bool searching = true;

                                while (searching)
                                {
                                    switchResult = resolver.FormatAssembly();

                                    if (!switchResult.EditAction)
                                        switchResult = resolver.EditAction();
                                    else
                                        searching = false;
                                }

                                switchResult = resolver.EditAction();
                                clusterCount--;
                            }

                            switchResult = resolver.FormatAssembly();
                            lineSet.ProcessFunction[i].ConnectView = switchResult.CloseLine;

                            if (switchResult.OrderQueue != AspectService.lineSet)
                                lineSet.ProcessFunction[i].SortActivator = (switchResult.OrderQueue == AspectService.colorInitialized ? OutlineSettings.sortHeader : OutlineSettings.filterLine);

                            lineSet.ResolveDeployment = 1;
                            break;
                        }
                    // Closes the four-class kind. It is ignored while columnCount is nonzero, and
                    // otherwise first cancels one refusal in rowCount. With neither counter set,
                    // nothing is removed when the current entry's EditAction flag is set or when
                    // OrderTextFile is below 2; only then is EditAction called. This character
                    // gets no level here.
                    case OutlineSettings.nextVariable:
                        if (columnCount > 0)
                            continue;
                        else if (rowCount > 0)
                            rowCount--;
                        else
                        {
                            switchResult = resolver.FormatAssembly();

                            if (switchResult.EditAction)
                                continue;
                            if (resolver.OrderTextFile < 2)
                                continue;

                            switchResult = resolver.EditAction();
                        }

                        break;
                    // Only the two joiner code points after position 0 copy the previous
                    // character's level; other characters of this class keep their ConnectView,
                    // and AllocateStream later sets it to -1. Using continue here has the same
                    // effect as break, since nothing follows the switch in the loop body.
                    case OutlineSettings.containerLength:
                        if (i <= 0 || (lineSet.ProcessFunction[i].CloneVector != 8204 && lineSet.ProcessFunction[i].CloneVector != 8205))
                            continue;

                        lineSet.ProcessFunction[i].ConnectView = lineSet.ProcessFunction[i - 1].ConnectView;
                        break;
                    // Characters of this class always take the base level, whatever entries are
                    // current.
                    case OutlineSettings.syncObjectToken:
                        lineSet.ProcessFunction[i].ConnectView = lineSet.ConnectView;
                        lineSet.ResolveDeployment = 1;
                        break;
                    // All other classes take the current level. Override
                    // AspectService.cancelInitialized turns the class into firstNames and
                    // AspectService.colorInitialized turns it into cancelInitialized, clearing the
                    // RebuildIcon flag in both cases.
                    default:
                        switchResult = resolver.FormatAssembly();
                        lineSet.ProcessFunction[i].ConnectView = switchResult.CloseLine;

                        if (switchResult.OrderQueue == AspectService.cancelInitialized)
                        {
                            lineSet.ProcessFunction[i].SortActivator = OutlineSettings.firstNames;
                            lineSet.ProcessFunction[i].RebuildIcon = false;
                        }
                        else if (switchResult.OrderQueue == AspectService.colorInitialized)
                        {
                            lineSet.ProcessFunction[i].SortActivator = OutlineSettings.cancelInitialized;
                            lineSet.ProcessFunction[i].RebuildIcon = false;
                        }

                        lineSet.ResolveDeployment = 1;
                        break;
                }
            }

            lineSet.RebuildIcon = ContextLoader.generatorAvailable;
            return 1;
        }

        /// <summary>
        /// Sets the level of characters that take no part in level resolution to -1. Later stages
        /// skip such characters, and ExitEditor leaves them out of its output. ResolveDeployment
        /// ends as 1 only when this pass drops a character.
        /// </summary>
        private static int AllocateStream(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            OutlineSettings groupLayout;

            for (int groupKind = 0; groupKind < lineSet.ProcessFunction.Length; groupKind++)
            {
                groupLayout = lineSet.ProcessFunction[groupKind].SortActivator;

                if (groupLayout == OutlineSettings.containerLength)
                {
                    // Characters of this class are dropped from level resolution, except the two
                    // joiner code points. The five classes starting at nextVariable are dropped too.
                    // Dropped characters get -1 in all three fields.
                    if (lineSet.ProcessFunction[groupKind].CloneVector != 8204 && lineSet.ProcessFunction[groupKind].CloneVector != 8205)
                    {
                        lineSet.ProcessFunction[groupKind].ConnectView = -1;
                        lineSet.ResolveDeployment = 1;
                    }
                }
                else if ((uint)(groupLayout - OutlineSettings.nextVariable) <= 4u)
                {
                    // Reached through one unsigned compare: subtracting nextVariable wraps any
                    // smaller class value to a large uint, so only the five values from
                    // nextVariable upward pass.
                    lineSet.ProcessFunction[groupKind].ConnectView = -1;
                    lineSet.ResolveDeployment = 1;
                }

                // Also catches characters already at -1 before this pass, so the three fields
                // always agree for dropped characters.
                if (lineSet.ProcessFunction[groupKind].ConnectView == -1)
                {
                    lineSet.ProcessFunction[groupKind].ProcessFunction = -1;
                    lineSet.ProcessFunction[groupKind].FreeDeployment = -1;
                }
            }

            lineSet.RebuildIcon = ContextLoader.firstNames;
            return 1;
        }

        /// <summary>
        /// Searches the StoreOptions for an entry matching the code point cancelInitialized, trying
        /// indexes 1 to 63 in order. OrderQueue fills firstNames for an index; when it returns 0,
        /// the search ends with 0. An entry matches when its ExitEditor equals the code point, and
        /// the values 9002 and 12297 also match each other in either order. On a match, a
        /// TreeNodeProvider built from the entry's CloseLine and position generatorAvailable goes
        /// into the collection, CloseLine is called on the store with that index, and 1 is
        /// returned.
        /// </summary>
        private static int RebuildIcon(StoreOptions lineSet, AssemblyCollection colorInitialized, int cancelInitialized, int generatorAvailable)
        {
            TextFileConverter firstNames = null;

            for (int categoryID = 1; categoryID <= 63; categoryID++)
            {
                if (lineSet.OrderQueue(ref firstNames, categoryID) == 0)
                    return 0;

                if (firstNames.ExitEditor == cancelInitialized || (firstNames.ExitEditor == 9002 && cancelInitialized == 12297) || (firstNames.ExitEditor == 12297 && cancelInitialized == 9002))
                {
                    TreeNodeProvider colorHandle = new TreeNodeProvider(firstNames.CloseLine, generatorAvailable);
                    colorInitialized.OrderTextFile(colorHandle);
                    lineSet.CloseLine(categoryID);
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Handler for the table entry labelled for paired brackets. It walks the sequence once. A
        /// character qualifies when its TestNetwork is not ProcessResolver.cancelInitialized and
        /// its class is generatorAvailable. Qualifying characters with TestNetwork
        /// ProcessResolver.lineSet are recorded in the StoreOptions with their BuildAspect value
        /// and position. The others are looked up through RebuildIcon, whose result is not checked,
        /// so an unmatched one is passed over. A failed recording, or a true CloseLine on the
        /// collection afterwards, returns 0 without applying the collection.
        /// </summary>
        private static int ResolveDeployment(AddinSite lineSet)
        {
            StoreOptions chunk = new StoreOptions();
            AssemblyCollection list = new AssemblyCollection();
            DiskOptions[] formList = lineSet.EditAction;
            int colorInitialized = 0;
            int cancelInitialized = lineSet.FormatAssembly - 1;
            bool generatorAvailable = false;

            for (int alias = colorInitialized, firstNames = 0; alias <= cancelInitialized; ++alias)
            {
                if (((formList[alias].TestNetwork != ProcessResolver.cancelInitialized) && (formList[alias].SortActivator == OutlineSettings.generatorAvailable)) || generatorAvailable)
                {
                    if (formList[alias].TestNetwork == ProcessResolver.lineSet)
                    {
                        if (chunk.ExitEditor(formList[alias].BuildAspect, firstNames) == 0)
                            return 0;
                    }
                    else
                    {
                        RebuildIcon(chunk, list, formList[alias].CloneVector, firstNames);
                    }
                }

                // firstNames advances for every position, qualifying or not, so it stays equal to
                // alias and is the index within the sequence.
                ++firstNames;
            }

            if (list.CloseLine)
                return 0;

            // The three collection calls run only after the whole sequence has been scanned, in
            // this order, with the sequence passed to EditAction.
            list.OrderQueue();
            list.EditAction(lineSet);
            list.ExitEditor();
            return 1;
        }

        /// <summary>
        /// Resolves neutral characters from their neighbours, left to right and in place. A
        /// character whose class DisableDomain accepts becomes cancelInitialized when DetachNode
        /// and DeployEmulator find that class on both sides, with the sequence's start and end
        /// classes at the edges. Otherwise it becomes firstNames when Exit and HideProject find
        /// firstNames or a RebuildIcon flag on both sides. Updates are in place: for
        /// cancelInitialized, neutral, neutral, cancelInitialized, index 1 matches both sides, and
        /// index 2 then finds index 1 on its left.
        /// </summary>
        private static int BuildAspect(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;
            int generatorAvailable = 0;

            for (int firstNames = generatorAvailable, categoryID = firstNames; categoryID <= lineSet.FormatAssembly - 1; ++categoryID)
            {
                if (DisableDomain(cancelInitialized[categoryID].SortActivator))
                {
                    if (DetachNode(cancelInitialized, generatorAvailable, categoryID, lineSet.FindMenu) && DeployEmulator(cancelInitialized, lineSet.FormatAssembly - 1, categoryID, lineSet.ShowBuilder))
                    {
                        cancelInitialized[categoryID].SortActivator = OutlineSettings.cancelInitialized;
                        colorInitialized = 1;
                    }
                    else if (Exit(cancelInitialized, generatorAvailable, categoryID, lineSet.FindMenu))
                    {
                        if (HideProject(cancelInitialized, lineSet.FormatAssembly - 1, categoryID, lineSet.ShowBuilder))
                        {
                            cancelInitialized[categoryID].SortActivator = OutlineSettings.firstNames;
                            colorInitialized = 1;
                        }
                    }
                }
            }

            return colorInitialized;
        }

        /// <summary>
        /// Gives each character whose class DisableDomain still accepts a class from its own
        /// level's parity: even levels become cancelInitialized and odd levels firstNames, so a
        /// neutral at level 3 becomes firstNames. Returns 1 when it rewrote anything.
        /// </summary>
        private static int TestNetwork(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;

            for (int firstNames = 0, generatorAvailable = firstNames; generatorAvailable <= lineSet.FormatAssembly - 1; ++generatorAvailable)
            {
                if (DisableDomain(cancelInitialized[generatorAvailable].SortActivator))
                {
                    if (cancelInitialized[generatorAvailable].ConnectView % 2 == 0)
                        cancelInitialized[generatorAvailable].SortActivator = OutlineSettings.cancelInitialized;
                    else
                        cancelInitialized[generatorAvailable].SortActivator = OutlineSettings.firstNames;

                    colorInitialized = 1;
                }
            }

            return colorInitialized;
        }

        private static int ConnectView(AddinSite lineSet)
        {
            return 1;
        }

        /// <summary>
        /// Raises levels from each kept character's final class. On an odd level, class
        /// cancelInitialized or a set RebuildIcon flag adds 1. On an even level, class firstNames
        /// adds 1, and otherwise a set RebuildIcon flag adds 2. Level 0 with firstNames becomes 1,
        /// level 0 with the flag becomes 2, and level 1 with cancelInitialized becomes 2.
        /// Characters at -1 are not touched.
        /// </summary>
        private static int JoinMenu(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;

            for (int i = 0; i < lineSet.ProcessFunction.Length; i++)
            {
                if (lineSet.ProcessFunction[i].ConnectView != -1)
                {
                    if (lineSet.ProcessFunction[i].ConnectView % 2 == 1)
                    {
                        if (lineSet.ProcessFunction[i].SortActivator == OutlineSettings.cancelInitialized || lineSet.ProcessFunction[i].RebuildIcon)
                        {
                            lineSet.ProcessFunction[i].ConnectView++;
                            lineSet.ResolveDeployment = 1;
                        }
                    }
                    else
                    {
                        switch (lineSet.ProcessFunction[i].SortActivator)
                        {
                            case OutlineSettings.firstNames:
                                lineSet.ProcessFunction[i].ConnectView++;
                                lineSet.ResolveDeployment = 1;
                                break;
                            default:
                                if (lineSet.ProcessFunction[i].RebuildIcon)
                                {
                                    lineSet.ProcessFunction[i].ConnectView += 2;
                                    lineSet.ResolveDeployment = 1;
                                }

                                break;
                        }
                    }
                }
            }

            lineSet.RebuildIcon = ContextLoader.categoryList;
            return 1;
        }

        /// <summary>
        /// Builds each sequence's character array by joining its runs. For every sequence on the
        /// list, the runs' TestNetwork counts are summed into SortActivator. Each run's characters
        /// from AllocateStream to ResolveDeployment are then copied in link order into a new array
        /// stored in TestNetwork. The copy relies on each count equalling its inclusive range
        /// length. A sequence totalling 0 returns 0 at once, leaving later sequences without
        /// arrays; a null list returns 1.
        /// </summary>
        private static int ProcessFunction(ReferenceProvider lineSet)
        {
            if (lineSet == null)
                return 1;

            for (ReferenceProvider group = lineSet; group != null; group = group.ShowBuilder)
            {
                int length = 0;
                for (AssemblyLoader descriptor = group.SearchToolbox; descriptor != null; descriptor = descriptor.ExitEditor)
                    length += descriptor.CloseLine.TestNetwork;

                group.SortActivator = length;

                if (length == 0)
                    return 0;

                DiskOptions[] options = new DiskOptions[length];
                EditorSerializer stream;
                int categoryID = 0;

                for (AssemblyLoader part = group.SearchToolbox; part != null; part = part.ExitEditor)
                {
                    stream = part.CloseLine;

                    // Run ranges are inclusive at both ends.
                    for (int colorHandle = stream.AllocateStream; colorHandle <= stream.ResolveDeployment; colorHandle++)
                    {
                        options[categoryID] = stream.SortActivator[colorHandle];
                        categoryID++;
                    }
                }

                group.TestNetwork = options;
            }

            return 1;
        }

        /// <summary>
        /// Splits the paragraph into level runs linked from FreeDeployment. SplitMenuItem measures
        /// one stretch at a time from valuesList and reports its level, its length, the next start
        /// and whether the end was reached. A stretch at level -1, holding only dropped characters,
        /// creates no run. Run numbers come from generatorAvailable, which grows every iteration,
        /// so a skipped stretch leaves a gap. SplitTextFile then gives each run its own array, and
        /// ExtractDockingPane sets its boundary classes.
        /// </summary>
        private static int FreeDeployment(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            int colorInitialized;
            EditorSerializer cancelInitialized;
            int generatorAvailable = 1;
            bool firstNames = false;

            for (int categoryID, colorHandle, valuesList = 0, containerSet = 0; !firstNames; valuesList = containerSet, generatorAvailable++)
            {
                firstNames = SplitMenuItem(lineSet.ProcessFunction, valuesList, lineSet.ProcessFunction.Length - 1, out containerSet, out categoryID, out colorHandle);

                if (categoryID != -1)
                {
                    // On the final stretch containerSet is -1, so the run is made to end at the
                    // paragraph's last index instead.
                    if (firstNames)
                        cancelInitialized = DisconnectDialog(generatorAvailable, lineSet.ProcessFunction, valuesList, lineSet.ProcessFunction.Length - 1, categoryID, colorHandle);
                    else
                        cancelInitialized = DisconnectDialog(generatorAvailable, lineSet.ProcessFunction, valuesList, containerSet - 1, categoryID, colorHandle);

                    if (cancelInitialized == null)
                        return 0;

                    FormatDevice(lineSet, cancelInitialized);
                }
            }

            colorInitialized = SplitTextFile(lineSet.FreeDeployment);

            if (colorInitialized != 1)
                return colorInitialized;

            ExtractDockingPane(lineSet);
            lineSet.ResolveDeployment = 1;
            lineSet.RebuildIcon = ContextLoader.categoryID;
            return 1;
        }

        /// <summary>
        /// Chains runs into sequences on the DisableDomain list, numbered from 1. A run not yet
        /// claimed (JoinMenu 0) starts a new sequence. If its BuildAspect character carries the
        /// ResolveDeployment flag, later unclaimed runs are appended one at a time. Such a run must
        /// have the same level and begin, ignoring dropped characters, with an idList character.
        /// Claiming marks a run with the sequence number, so no run joins two sequences.
        /// ProcessFunction and RebuildView then fill in each sequence's array and boundary classes.
        /// </summary>
        private static int CloseResource(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            int colorInitialized = 0;

            for (EditorSerializer cancelInitialized = lineSet.FreeDeployment; cancelInitialized != null; cancelInitialized = cancelInitialized.CloneVector)
            {
                if (cancelInitialized.JoinMenu == 0)
                {
                    colorInitialized++;
                    ReferenceProvider generatorAvailable = new ReferenceProvider(colorInitialized, cancelInitialized);

                    ResolveConnection(lineSet, generatorAvailable);
                    cancelInitialized.JoinMenu = colorInitialized;

                    if (cancelInitialized.BuildAspect.ResolveDeployment)
                    {
                        EditorSerializer firstNames = cancelInitialized;

                        while (firstNames.CloneVector != null)
                        {
                            firstNames = firstNames.CloneVector;

                            if (firstNames.JoinMenu == 0 && firstNames.ProcessFunction == cancelInitialized.ProcessFunction && DisableSymbol(firstNames) == OutlineSettings.idList)
                            {
                                AssemblyLoader categoryID = new AssemblyLoader();

                                firstNames.JoinMenu = colorInitialized;
                                categoryID.CloseLine = firstNames;
                                ClearDeployment(generatorAvailable, categoryID);

                                // Chaining stops at the first appended run that does not itself
                                // end on a flagged BuildAspect character.
                                if (!firstNames.BuildAspect.ResolveDeployment)
                                    break;
                            }
                        }
                    }
                }
            }

            ProcessFunction(lineSet.DisableDomain);
            RebuildView(lineSet);
            lineSet.ResolveDeployment = 1;
            lineSet.RebuildIcon = ContextLoader.colorHandle;
            return 1;
        }

        /// <summary>
        /// Classes treated as neutral by the neighbour scans and the neutral passes:
        /// generatorAvailable, queryCache, rootAddress, syncObjectToken, plus the four
        /// EditCondition accepts.
        /// </summary>
        private static bool DisableDomain(OutlineSettings lineSet)
        {
            if (lineSet == OutlineSettings.generatorAvailable || lineSet == OutlineSettings.queryCache || lineSet == OutlineSettings.rootAddress || lineSet == OutlineSettings.syncObjectToken)
                return true;
            if (EditCondition(lineSet))
                return true;

            return false;
        }

        /// <summary>
        /// Looks left from the index before cancelInitialized down to colorInitialized for the
        /// class passed as generatorAvailable. Characters at -1 of other classes are passed over,
        /// and the first kept character decides: true only if it has that class. Starting at
        /// colorInitialized, or running out of characters, gives false, with no edge class to fall
        /// back on.
        /// </summary>
        private static bool AddContext(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return false;

            for (int firstNames = cancelInitialized - 1; firstNames >= colorInitialized; firstNames--)
            {
                if (lineSet[firstNames].SortActivator == generatorAvailable)
                    return true;
                if (lineSet[firstNames].ConnectView != -1)
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Right-hand mirror of AddContext, scanning from the index after cancelInitialized up to
        /// colorInitialized inclusive, which ExitPlugin passes as the last index.
        /// </summary>
        private static bool FormatReference(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return false;

            for (int firstNames = cancelInitialized + 1; firstNames <= colorInitialized; firstNames++)
            {
                if (lineSet[firstNames].SortActivator == generatorAvailable)
                    return true;
                if (lineSet[firstNames].ConnectView != -1)
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Gives each addressPosition character the class of the nearest preceding kept character,
        /// or the sequence's start class FindMenu when none precedes it. The remembered class
        /// changes only at kept characters of other classes. So a row of addressPosition characters
        /// all take one class: firstNames followed by two addressPosition gives three firstNames.
        /// RebuildIcon is set when the new class is containerSet or categoryID.
        /// </summary>
        private static int UncheckAddin(AddinSite lineSet)
        {
            int colorInitialized = 0;
            OutlineSettings cancelInitialized;

            cancelInitialized = lineSet.FindMenu;
            DiskOptions[] generatorAvailable = lineSet.EditAction;

            for (int firstNames = 0, categoryID = lineSet.FormatAssembly; firstNames < categoryID; firstNames++)
            {
                if (generatorAvailable[firstNames].SortActivator == OutlineSettings.addressPosition)
                {
                    generatorAvailable[firstNames].SortActivator = cancelInitialized;

                    if (cancelInitialized == OutlineSettings.containerSet || cancelInitialized == OutlineSettings.categoryID)
                        generatorAvailable[firstNames].RebuildIcon = true;

                    colorInitialized = 1;
                }
                else if (generatorAvailable[firstNames].ConnectView != -1)
                    cancelInitialized = generatorAvailable[firstNames].SortActivator;
            }

            return colorInitialized;
        }

        /// <summary>
        /// For each categoryID character, found right to left, looks back for the nearest character
        /// of class cancelInitialized, firstNames or filterHeader, at any level including -1,
        /// falling back to the sequence's start class. Only when that class is filterHeader does
        /// the character become containerSet; its RebuildIcon flag is not touched here.
        /// </summary>
        private static int RemoveOptions(AddinSite lineSet)
        {
            int colorInitialized = 0;
            OutlineSettings cancelInitialized;

            DiskOptions[] generatorAvailable = lineSet.EditAction;

            for (int firstNames = lineSet.FormatAssembly - 1; firstNames >= 0; firstNames--)
            {
                if (generatorAvailable[firstNames].SortActivator == OutlineSettings.categoryID)
                {
                    cancelInitialized = lineSet.FindMenu;

                    if (firstNames > 0)
                    {
                        for (int categoryID = firstNames - 1; categoryID >= 0; categoryID--)
                        {
                            if (generatorAvailable[categoryID].SortActivator == OutlineSettings.cancelInitialized || generatorAvailable[categoryID].SortActivator == OutlineSettings.firstNames || generatorAvailable[categoryID].SortActivator == OutlineSettings.filterHeader)
                            {
                                cancelInitialized = generatorAvailable[categoryID].SortActivator;
                                break;
                            }
                        }
                    }

                    if (cancelInitialized == OutlineSettings.filterHeader)
                    {
                        generatorAvailable[firstNames].SortActivator = OutlineSettings.containerSet;
                        colorInitialized = 1;
                    }
                }
            }

            return colorInitialized;
        }

        /// <summary>
        /// Rewrites filterHeader to firstNames, and gives each of the two joiner code points of
        /// class containerLength after position 0 the class of the character before it. Going left
        /// to right, a joiner after a rewritten filterHeader gets firstNames, and consecutive
        /// joiners all take the first one's new class.
        /// </summary>
        private static int FindSymbol(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;

            for (int firstNames = lineSet.FormatAssembly - 1, generatorAvailable = 0; generatorAvailable <= firstNames; generatorAvailable++)
            {
                if (cancelInitialized[generatorAvailable].SortActivator == OutlineSettings.filterHeader)
                {
                    cancelInitialized[generatorAvailable].SortActivator = OutlineSettings.firstNames;
                    colorInitialized = 1;
                }
                else if (cancelInitialized[generatorAvailable].SortActivator == OutlineSettings.containerLength && generatorAvailable > 0 && (cancelInitialized[generatorAvailable].CloneVector == 8204 || cancelInitialized[generatorAvailable].CloneVector == 8205))
                {
                    cancelInitialized[generatorAvailable].SortActivator = cancelInitialized[generatorAvailable - 1].SortActivator;
                    colorInitialized = 1;
                }
            }

            return colorInitialized;
        }

        /// <summary>
        /// A colorHandle character becomes categoryID when the nearest kept characters on both
        /// sides are categoryID. An outputAvailable character becomes categoryID in the same case,
        /// or containerSet when both sides are containerSet. Dropped characters in between do not
        /// block the match, and converted characters get the RebuildIcon flag. Rewrites happen in
        /// place from left to right. So in categoryID, colorHandle, categoryID, colorHandle,
        /// categoryID both colorHandle characters convert.
        /// </summary>
        private static int ExitPlugin(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;

            for (int firstNames = 0, generatorAvailable = lineSet.FormatAssembly - 1; firstNames <= generatorAvailable; firstNames++)
            {
                if (cancelInitialized[firstNames].SortActivator == OutlineSettings.colorHandle)
                {
                    if (AddContext(cancelInitialized, 0, firstNames, OutlineSettings.categoryID) && FormatReference(cancelInitialized, generatorAvailable, firstNames, OutlineSettings.categoryID))
                    {
                        cancelInitialized[firstNames].SortActivator = OutlineSettings.categoryID;
                        cancelInitialized[firstNames].RebuildIcon = true;
                        colorInitialized = 1;
                    }
                }
                else if (cancelInitialized[firstNames].SortActivator == OutlineSettings.outputAvailable)
                {
                    if (AddContext(cancelInitialized, 0, firstNames, OutlineSettings.categoryID) && FormatReference(cancelInitialized, generatorAvailable, firstNames, OutlineSettings.categoryID))
                    {
                        cancelInitialized[firstNames].SortActivator = OutlineSettings.categoryID;
                        cancelInitialized[firstNames].RebuildIcon = true;
                        colorInitialized = 1;
                    }
                    else if (AddContext(cancelInitialized, 0, firstNames, OutlineSettings.containerSet) && FormatReference(cancelInitialized, generatorAvailable, firstNames, OutlineSettings.containerSet))
                    {
                        cancelInitialized[firstNames].SortActivator = OutlineSettings.containerSet;
                        cancelInitialized[firstNames].RebuildIcon = true;
                        colorInitialized = 1;
                    }
                }
            }

            return colorInitialized;
        }

        /// <summary>
        /// Spreads categoryID into adjacent valuesList characters on both sides, passing over
        /// dropped characters and stopping at the first kept character of any other class. After
        /// the forward spread, the scan resumes at the character that stopped it, so converted
        /// characters are not revisited. For valuesList, categoryID, valuesList, valuesList,
        /// firstNames, indexes 0, 2 and 3 become categoryID with RebuildIcon set, and the scan
        /// continues at 4.
        /// </summary>
        private static int OrderToolbar(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;
            int generatorAvailable = 0;
            int firstNames = lineSet.FormatAssembly - 1;
            int categoryID = 0;

            while (categoryID <= firstNames)
            {
                if (cancelInitialized[categoryID].SortActivator == OutlineSettings.categoryID)
                {
                    int colorHandle;
                    if (categoryID > 0)
                    {
                        colorHandle = categoryID - 1;
                        for (; colorHandle >= generatorAvailable; colorHandle--)
                        {
                            if (cancelInitialized[colorHandle].SortActivator == OutlineSettings.valuesList)
                            {
                                cancelInitialized[colorHandle].SortActivator = OutlineSettings.categoryID;
                                cancelInitialized[colorHandle].RebuildIcon = true;
                                colorInitialized = 1;
                            }
                            else if (cancelInitialized[colorHandle].ConnectView != -1)
                                break;
                        }
                    }

                    // At the last index there is nothing to the right, so the scan simply steps
                    // past it.
                    if (categoryID < firstNames)
                    {
                        colorHandle = categoryID + 1;

                        for (; colorHandle <= firstNames; colorHandle++)
                        {
                            if (cancelInitialized[colorHandle].SortActivator == OutlineSettings.valuesList)
                            {
                                cancelInitialized[colorHandle].SortActivator = OutlineSettings.categoryID;
                                cancelInitialized[colorHandle].RebuildIcon = true;
                                colorInitialized = 1;
                            }
                            else if (cancelInitialized[colorHandle].ConnectView != -1)
                                break;
                        }

                        categoryID = colorHandle;
                    }
                    else
                        categoryID += 1;
                }
                else
                    ++categoryID;
            }

            return colorInitialized;
        }

        /// <summary>
        /// Turns every remaining colorHandle, outputAvailable or valuesList character, dropped or
        /// not, into generatorAvailable, which DisableDomain counts as neutral for the later
        /// passes; RebuildIcon flags are left as they were.
        /// </summary>
        private static int UncheckSelection(AddinSite lineSet)
        {
            int colorInitialized = 0;
            DiskOptions[] cancelInitialized = lineSet.EditAction;

            for (int firstNames = lineSet.FormatAssembly - 1, generatorAvailable = 0; generatorAvailable <= firstNames; generatorAvailable++)
            {
                if (cancelInitialized[generatorAvailable].SortActivator == OutlineSettings.colorHandle || cancelInitialized[generatorAvailable].SortActivator == OutlineSettings.outputAvailable || cancelInitialized[generatorAvailable].SortActivator == OutlineSettings.valuesList)
                {
                    cancelInitialized[generatorAvailable].SortActivator = OutlineSettings.generatorAvailable;
                    colorInitialized = 1;
                }
            }

            return colorInitialized;
        }

        /// <summary>
        /// For each categoryID character, right to left, finds the nearest earlier character of
        /// class cancelInitialized or firstNames at any level. It falls back to the start class
        /// FindMenu at position 0 or when none is found. Only a cancelInitialized result rewrites
        /// the character to cancelInitialized and clears its RebuildIcon flag. For
        /// cancelInitialized, generatorAvailable, categoryID, the last character becomes
        /// cancelInitialized.
        /// </summary>
        private static int SplitConfig(AddinSite lineSet)
        {
            int colorInitialized = 0;
            OutlineSettings cancelInitialized;

            DiskOptions[] generatorAvailable = lineSet.EditAction;

            for (int firstNames = 0, categoryID = lineSet.FormatAssembly - 1; categoryID >= firstNames; categoryID--)
            {
                if (generatorAvailable[categoryID].SortActivator == OutlineSettings.categoryID)
                {
                    cancelInitialized = OutlineSettings.lineSet;

                    if (categoryID == firstNames)
                        cancelInitialized = lineSet.FindMenu;
                    else
                    {
                        for (int colorHandle = categoryID - 1; colorHandle >= firstNames; colorHandle--)
                        {
                            cancelInitialized = generatorAvailable[colorHandle].SortActivator;

                            if (cancelInitialized == OutlineSettings.cancelInitialized || cancelInitialized == OutlineSettings.firstNames)
                                break;

                            if (colorHandle == firstNames)
                            {
                                cancelInitialized = lineSet.FindMenu;
                                break;
                            }
                        }
                    }

                    if (cancelInitialized == OutlineSettings.cancelInitialized)
                    {
                        generatorAvailable[categoryID].SortActivator = OutlineSettings.cancelInitialized;
                        generatorAvailable[categoryID].RebuildIcon = false;
                        colorInitialized = 1;
                    }
                }
            }

            return colorInitialized;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Checks whether class OutlineSettings.cancelInitialized decides to the left of the index
        /// passed as cancelInitialized, scanning down to colorInitialized. A character of that
        /// class returns true at once, even at level -1. A kept character of a DisableDomain class
        /// is passed over, and any other kept character returns false. When the scan runs out, or
        /// starts at colorInitialized, the answer is whether the edge class generatorAvailable is
        /// OutlineSettings.cancelInitialized.
        /// </summary>
        internal static bool DetachNode(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.cancelInitialized;

            for (int firstNames = cancelInitialized - 1; firstNames >= colorInitialized; firstNames--)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.cancelInitialized)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.cancelInitialized;
        }

        /// <summary>
        /// Right-hand mirror of DetachNode, scanning up to colorInitialized inclusive and falling
        /// back to the edge class the same way.
        /// </summary>
        private static bool DeployEmulator(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.cancelInitialized;

            for (int firstNames = cancelInitialized + 1; firstNames <= colorInitialized; firstNames++)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.cancelInitialized)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.cancelInitialized;
        }

        private static bool OpenPartition(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.firstNames;

            for (int firstNames = cancelInitialized - 1; firstNames >= colorInitialized; firstNames--)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.firstNames)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.firstNames;
        }

        private static bool DeployLine(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.firstNames;

            for (int firstNames = cancelInitialized + 1; firstNames <= colorInitialized; firstNames++)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.firstNames)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.firstNames;
        }

        /// <summary>
        /// Left-hand scan built like DetachNode but looking for OutlineSettings.firstNames, where a
        /// character with the RebuildIcon flag set also counts as a match.
        /// </summary>
        internal static bool Exit(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.firstNames;

            for (int firstNames = cancelInitialized - 1; firstNames >= colorInitialized; firstNames--)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.firstNames || lineSet[firstNames].RebuildIcon)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.firstNames;
        }

        /// <summary>
        /// Right-hand mirror of Exit, scanning up to colorInitialized inclusive.
        /// </summary>
        private static bool HideProject(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, OutlineSettings generatorAvailable)
        {
            if (cancelInitialized == colorInitialized)
                return generatorAvailable == OutlineSettings.firstNames;

            for (int firstNames = cancelInitialized + 1; firstNames <= colorInitialized; firstNames++)
            {
                if (lineSet[firstNames].SortActivator == OutlineSettings.firstNames || lineSet[firstNames].RebuildIcon)
                    return true;
                else if (lineSet[firstNames].ConnectView != -1)
                {
                    if (DisableDomain(lineSet[firstNames].SortActivator))
                        continue;
                    else
                        return false;
                }
            }

            return generatorAvailable == OutlineSettings.firstNames;
        }

        /// <summary>
        /// Appends a run after the tail CloseResource through its CloneVector link; FreeDeployment
        /// is set only while the list is empty and stays the head.
        /// </summary>
        private static void FormatDevice(SelectionStream lineSet, EditorSerializer colorInitialized)
        {
            if (lineSet.FreeDeployment == null)
                lineSet.FreeDeployment = colorInitialized;
            else
                lineSet.CloseResource.CloneVector = colorInitialized;

            lineSet.CloseResource = colorInitialized;
        }

        /// <summary>
        /// Appends a sequence through ShowBuilder links, with DisableDomain as head and AddContext
        /// as tail, the same pattern as FormatDevice.
        /// </summary>
        private static void ResolveConnection(SelectionStream lineSet, ReferenceProvider colorInitialized)
        {
            if (lineSet.DisableDomain == null)
                lineSet.DisableDomain = colorInitialized;
            else
                lineSet.AddContext.ShowBuilder = colorInitialized;

            lineSet.AddContext = colorInitialized;
        }

        /// <summary>
        /// Appends a run link to a sequence's own list, with SearchToolbox as head and CloneVector
        /// as tail, linked through ExitEditor.
        /// </summary>
        private static void ClearDeployment(ReferenceProvider lineSet, AssemblyLoader colorInitialized)
        {
            if (lineSet.SearchToolbox == null)
                lineSet.SearchToolbox = colorInitialized;
            else
                lineSet.CloneVector.ExitEditor = colorInitialized;

            lineSet.CloneVector = colorInitialized;
        }

        /// <summary>
        /// Measures one stretch from colorInitialized. The first kept character fixes its level.
        /// The stretch ends before the next kept character of another level, or just after a kept
        /// character with the ResolveDeployment flag; dropped characters join whatever stretch they
        /// fall in. Outputs are the level (-1 if only dropped characters were seen), the length,
        /// and the next start, or -1 with true once past cancelInitialized. For levels 0,0,1 over 0
        /// to 2: level 0, length 2, next 2, false; then level 1, length 1, -1, true.
        /// </summary>
        private static bool SplitMenuItem(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized, out int generatorAvailable, out int firstNames, out int categoryID)
        {
            bool colorHandle;
            int valuesList;
            int outputAvailable = -1;
            int connectView = colorInitialized;

            while (connectView <= cancelInitialized)
            {
                valuesList = lineSet[connectView].ConnectView;
                colorHandle = false;

                if (valuesList != -1)
                {
                    if (lineSet[connectView].ResolveDeployment)
                        colorHandle = true;

                    if (outputAvailable == -1)
                        outputAvailable = valuesList;
                    else if (valuesList != outputAvailable)
                        break;
                }

                connectView++;

                // The flag check comes after the increment, so a flagged character is counted as
                // the stretch's last one.
                if (colorHandle)
                    break;
            }

            firstNames = outputAvailable;
            categoryID = connectView - colorInitialized;

            if (connectView > cancelInitialized)
            {
                generatorAvailable = -1;
                return true;
            }

            generatorAvailable = connectView;
            return false;
        }

        /// <summary>
        /// Gives each run a start and an end class from the parity of the higher of two levels: odd
        /// gives filterLine, even sortHeader. The start compares with the previous run's level, or
        /// the base level for the first run. The end compares with the next run's level, or the
        /// base level for the last run. With base 0 and run levels 0, 1, 0, the starts are
        /// sortHeader, filterLine, filterLine and the ends filterLine, filterLine, sortHeader.
        /// </summary>
        private static void ExtractDockingPane(SelectionStream lineSet)
        {
            int clusterStart, clusterLevel, rowEnd;
            EditorSerializer containerSet = lineSet.FreeDeployment;

            if (containerSet == null)
                return;

            clusterLevel = lineSet.ConnectView;

            while (containerSet != null)
            {
                // Read before containerSet moves on, so only the last run falls back to the base
                // level here.
                clusterStart = containerSet.CloneVector == null ? lineSet.ConnectView : containerSet.CloneVector.ProcessFunction;
                rowEnd = clusterLevel > containerSet.ProcessFunction ? clusterLevel : containerSet.ProcessFunction;
                containerSet.FreeDeployment = (rowEnd % 2 == 1 ? OutlineSettings.filterLine : OutlineSettings.sortHeader);
                rowEnd = clusterStart > containerSet.ProcessFunction ? clusterStart : containerSet.ProcessFunction;
                containerSet.CloseResource = (rowEnd % 2 == 1 ? OutlineSettings.filterLine : OutlineSettings.sortHeader);

                clusterLevel = containerSet.ProcessFunction;
                containerSet = containerSet.CloneVector;
            }
        }

        /// <summary>
        /// Copies each sequence's start class from its first run and its end class from its last
        /// run. When the last run's BuildAspect character carries the ResolveDeployment flag, the
        /// end class instead follows the parity of the higher of the base level and the sequence's
        /// RebuildIcon value. Both ends of each sequence's run list are dereferenced, so every
        /// sequence needs at least one run link.
        /// </summary>
        private static void RebuildView(SelectionStream lineSet)
        {
            for (ReferenceProvider colorInitialized = lineSet.DisableDomain; colorInitialized != null; colorInitialized = colorInitialized.ShowBuilder)
            {
                colorInitialized.ResolveDeployment = colorInitialized.SearchToolbox.CloseLine.FreeDeployment;
                colorInitialized.BuildAspect = colorInitialized.CloneVector.CloseLine.CloseResource;

                if (colorInitialized.CloneVector.CloseLine.BuildAspect.ResolveDeployment)
                {
                    int cancelInitialized = lineSet.ConnectView;
                    int generatorAvailable = cancelInitialized > colorInitialized.RebuildIcon ? cancelInitialized : colorInitialized.RebuildIcon;
                    colorInitialized.BuildAspect = (generatorAvailable % 2 == 1 ? OutlineSettings.filterLine : OutlineSettings.sortHeader);
                }
            }
        }

        private static EditorSerializer DisconnectDialog(int lineSet, DiskOptions[] colorInitialized, int cancelInitialized, int generatorAvailable, int firstNames, int categoryID)
        {
            return new EditorSerializer(lineSet, colorInitialized, cancelInitialized, generatorAvailable, firstNames, categoryID);
        }

        /// <summary>
        /// The four classes SortActivator handles as rootLock, parentOutput and previousVariable,
        /// which build entries with true, plus idList, which closes them; DisableDomain counts them
        /// as neutral and SplitOutline resets their levels.
        /// </summary>
        private static bool EditCondition(OutlineSettings lineSet)
        {
            return lineSet == OutlineSettings.parentOutput || lineSet == OutlineSettings.rootLock || lineSet == OutlineSettings.previousVariable || lineSet == OutlineSettings.idList;
        }

        /// <summary>
        /// Returns the class of the first kept character in the run's range AllocateStream to
        /// ResolveDeployment, or OutlineSettings.lineSet when every character there is at -1.
        /// </summary>
        internal static OutlineSettings DisableSymbol(EditorSerializer lineSet)
        {
            for (int colorInitialized = lineSet.AllocateStream; colorInitialized <= lineSet.ResolveDeployment; colorInitialized++)
            {
                if (lineSet.SortActivator[colorInitialized].ConnectView != -1)
                    return lineSet.SortActivator[colorInitialized].SortActivator;
            }

            return OutlineSettings.lineSet;
        }

        /// <summary>
        /// Next odd level above colorInitialized: odd levels step by 2, even by 1, so 0 gives 1 and
        /// both 1 and 2 give 3. Returns -1 past RemoveOptions; with 125 from CloseLine, 124 gives
        /// 125 but 125 would give 127 and is refused.
        /// </summary>
        private static int NavigatePackage(SelectionStream lineSet, int colorInitialized)
        {
            int cancelInitialized;

            if (colorInitialized % 2 == 1)
                cancelInitialized = colorInitialized + 2;
            else
                cancelInitialized = colorInitialized + 1;

            if (cancelInitialized <= lineSet.RemoveOptions)
                return cancelInitialized;

            return -1;
        }

        /// <summary>
        /// Next even level above colorInitialized: 0 and 1 give 2, 2 gives 4. The ceiling is one
        /// below RemoveOptions, so with 125 the highest result is 124, and 124 itself is refused.
        /// </summary>
        private static int DetachComponent(SelectionStream lineSet, int colorInitialized)
        {
            int cancelInitialized;
            if (colorInitialized % 2 == 0)
                cancelInitialized = colorInitialized + 2;
            else
                cancelInitialized = colorInitialized + 1;

            if (cancelInitialized <= lineSet.RemoveOptions - 1)
                return cancelInitialized;

            return -1;
        }

        /// <summary>
        /// Looks from colorInitialized up to, but not including, cancelInitialized for the first
        /// deciding class, at any level: 0 for cancelInitialized, 1 for firstNames or filterHeader.
        /// Groups opened by flagged characters are skipped whole via ShowBuilder. An unclosed
        /// group, or no deciding class, gives 0.
        /// </summary>
        private static int IncreasePartition(DiskOptions[] lineSet, int colorInitialized, int cancelInitialized)
        {
            OutlineSettings groupLayout;
            int clusterStart = colorInitialized;

            while (clusterStart < cancelInitialized)
            {
                groupLayout = lineSet[clusterStart].SortActivator;

                switch (groupLayout)
                {
                    case OutlineSettings.cancelInitialized:
                        return 0;
                    case OutlineSettings.firstNames:
                    case OutlineSettings.filterHeader:
                        return 1;
                }

                if (lineSet[clusterStart].ResolveDeployment)
                {
                    int rowEnd;
                    if (ShowBuilder(clusterStart, lineSet, out rowEnd))
                        clusterStart = rowEnd + 1;
                    else
                        return 0;
                }
                else
                    clusterStart++;
            }

            return 0;
        }

        /// <summary>
        /// Gives each run its own array of TestNetwork elements holding its characters, shifted so
        /// slot 0 is index AllocateStream: a run over 4 to 6 fills slots 0 to 2. Always returns 1.
        /// </summary>
        private static int SplitTextFile(EditorSerializer lineSet)
        {
            for (; lineSet != null; lineSet = lineSet.CloneVector)
            {
                lineSet.DisableDomain = new DiskOptions[lineSet.TestNetwork];

                for (int colorInitialized = lineSet.AllocateStream; colorInitialized <= lineSet.ResolveDeployment; colorInitialized++)
                    lineSet.DisableDomain[colorInitialized - lineSet.AllocateStream] = lineSet.SortActivator[colorInitialized];
            }

            return 1;
        }

        /// <summary>
        /// Resets levels of trailing characters to the base level, judged by each character's
        /// AllocateStream class, which nothing in this class writes. Within the first JoinMenu
        /// characters, every rootAddress or syncObjectToken character gets the base level. So do
        /// the queryCache and EditCondition characters just before it, back to a character of
        /// another class whose JoinMenu is not -1. For base 0 and a tail of firstNames, queryCache,
        /// queryCache at level 1, the last two drop to 0.
        /// </summary>
        private static int SplitOutline(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;
            DiskOptions[] cancelInitialized = lineSet.ProcessFunction;

            for (int firstNames = 0, categoryID = lineSet.JoinMenu; firstNames < categoryID; firstNames++)
            {
                if (cancelInitialized[firstNames].AllocateStream == OutlineSettings.rootAddress || cancelInitialized[firstNames].AllocateStream == OutlineSettings.syncObjectToken)
                {
                    if (cancelInitialized[firstNames].ConnectView != lineSet.ConnectView)
                    {
                        cancelInitialized[firstNames].ConnectView = lineSet.ConnectView;
                        lineSet.ResolveDeployment = 1;
                    }

                    if (firstNames > 0)
                    {
                        int colorHandle = firstNames - 1;

                        for (; colorHandle >= 0; colorHandle--)
                        {
                            if (cancelInitialized[colorHandle].AllocateStream == OutlineSettings.queryCache)
                                cancelInitialized[colorHandle].ConnectView = lineSet.ConnectView;
                            else if (EditCondition(cancelInitialized[colorHandle].AllocateStream))
                                cancelInitialized[colorHandle].ConnectView = lineSet.ConnectView;
                            else if (cancelInitialized[colorHandle].JoinMenu != -1)
                                break;
                        }
                    }
                }

                // Runs once, at the final position, walking back over the paragraph's tail and
                // stopping at the first kept character of another class.
                if (firstNames == categoryID - 1)
                {
                    int colorHandle = firstNames;

                    for (; colorHandle >= 0; colorHandle--)
                    {
                        if (cancelInitialized[colorHandle].AllocateStream == OutlineSettings.queryCache)
                        {
                            cancelInitialized[colorHandle].ConnectView = lineSet.ConnectView;
                            lineSet.ResolveDeployment = 1;
                        }
                        else if (EditCondition(cancelInitialized[colorHandle].AllocateStream))
                        {
                            cancelInitialized[colorHandle].ConnectView = lineSet.ConnectView;
                            lineSet.ResolveDeployment = 1;
                        }
                        else if (cancelInitialized[colorHandle].ConnectView != -1)
                            break;
                    }
                }
            }

            lineSet.RebuildIcon = ContextLoader.namesLength;
            return 1;
        }

        /// <summary>
        /// Reverses ProcessFunction values over colorInitialized to cancelInitialized inclusive,
        /// using FreeDeployment as scratch. The first loop writes each mirrored value there and the
        /// second copies them back, so FreeDeployment's earlier contents in that range are lost.
        /// Values 2, 3, 4 at indexes 2 to 4 become 4, 3, 2.
        /// </summary>
        private static void ViewAddin(SelectionStream lineSet, int colorInitialized, int cancelInitialized)
        {
            for (int firstNames = colorInitialized, categoryID = cancelInitialized; firstNames <= cancelInitialized; firstNames++, categoryID--)
                lineSet.ProcessFunction[firstNames].FreeDeployment = lineSet.ProcessFunction[categoryID].ProcessFunction;

            for (int colorHandle = colorInitialized; colorHandle <= cancelInitialized; colorHandle++)
                lineSet.ProcessFunction[colorHandle].ProcessFunction = lineSet.ProcessFunction[colorHandle].FreeDeployment;
        }

        /// <summary>
        /// Reverses ProcessFunction ranges level by level. It first finds the highest level and the
        /// lowest odd level among kept characters in the first JoinMenu positions, and returns
        /// early when none is kept. Then, for each level from the highest down to that odd level,
        /// stretches at that level or above are reversed, with dropped characters inside or
        /// trailing a stretch included. For levels 0,1,1,2,2,0, the level-2 pass reverses 3 to 4
        /// and the level-1 pass reverses 1 to 4.
        /// </summary>
        private static int ExtractGroup(SelectionStream lineSet)
        {
            lineSet.ResolveDeployment = 0;

            int clusterKind;
            int length;
            bool valuesList;
            bool containerSet;
            int outputAvailable;
            int columnStart;
            DiskOptions[] cancelInitialized = lineSet.ProcessFunction;
            int firstNames = 0;
            int categoryID = lineSet.JoinMenu;
            int levelMax = 0;
            // If no kept character has an odd level, levelMin stays 126 and the descending loop
            // runs only for levels of 126 or more.
            int levelMin = 126;
            bool partitionKind = true;

            for (; firstNames < categoryID; firstNames++)
            {
                if (cancelInitialized[firstNames].ConnectView != -1)
                {
                    partitionKind = false;
                    if (cancelInitialized[firstNames].ConnectView > levelMax)
                        levelMax = cancelInitialized[firstNames].ConnectView;

                    if (cancelInitialized[firstNames].ConnectView % 2 == 1)
                    {
                        if (cancelInitialized[firstNames].ConnectView < levelMin)
                            levelMin = cancelInitialized[firstNames].ConnectView;
                    }
                }
            }

            if (partitionKind)
            {
                lineSet.RebuildIcon = ContextLoader.childSyncObject;
                return 1;
            }

            for (length = levelMax; length >= levelMin; length--)
            {
                clusterKind = 0;
                cancelInitialized = lineSet.ProcessFunction;
                firstNames = 0;
                valuesList = false;
                containerSet = false;
                outputAvailable = -1;
                columnStart = -1;

                while (clusterKind < lineSet.JoinMenu)
                {
                    if (cancelInitialized[firstNames].ConnectView >= length)
                    {
                        // The first character at this level or above fixes the stretch's start;
                        // each further one moves its end and records that a second such character
                        // was seen.
                        if (!valuesList)
                        {
                            valuesList = true;
                            outputAvailable = clusterKind;
                        }
                        else
                        {
                            containerSet = true;
                            columnStart = clusterKind;
                        }
                    }
                    else if (cancelInitialized[firstNames].ConnectView == -1)
                    {
                        // A dropped character extends an open stretch's end but never starts one.
                        if (valuesList)
                            columnStart = clusterKind;
                    }
                    else
                    {
                        // A lower level closes the stretch, which is reversed only when its end
                        // lies past its start and a second character was recorded.
                        valuesList = false;

                        if (columnStart > outputAvailable & containerSet)
                        {
                            ViewAddin(lineSet, outputAvailable, columnStart);
                            lineSet.ResolveDeployment = 1;
                        }

                        outputAvailable = -1;
                        columnStart = -1;
                    }

                    clusterKind++;
                    firstNames++;
                }

                // A stretch still open when the paragraph ends is closed here with the same test.
                if ((valuesList && columnStart > outputAvailable) & containerSet)
                {
                    ViewAddin(lineSet, outputAvailable, columnStart);
                    lineSet.ResolveDeployment = 1;
                }
            }

            lineSet.RebuildIcon = ContextLoader.childSyncObject;
            return 1;
        }
        #endregion
    }
}
