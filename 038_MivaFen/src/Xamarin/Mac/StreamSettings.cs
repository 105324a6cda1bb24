/*
 * Computes a level for every GroupScope item of a StubManager through a fixed chain of passes,
 * then turns those levels into direction runs. TestCommand sets the level ceiling AttachFunction
 * to 125 and calls QuoteDomain, which runs the passes in order and returns -4 as soon as one does
 * not return 1. Each pass clears SortBookmark, sets it back to 1 when it changes something, and
 * records its stage in FreeComponent. The level passes fill ShowTreeNode, where -1 marks an item
 * that later steps skip. SortStream and ReplaceRegistry group same-level items into a
 * QueueResolver chain and then into ConnectionTree chains, and SearchImage runs the static
 * BitmapProvider table over each tree to rewrite LoadGroup types before TestView, UpdateDomain and
 * JoinToolbar settle the final levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// The class keeps only the static provider table; all working state lives in the StubManager,
    /// BitmapTree and chain objects passed to its methods, so calls on different StubManager
    /// instances do not share data.
    /// </summary>
    class StreamSettings
    {
        /// <summary>
        /// Each BitmapProvider pairs one rewrite method of this class with three values from
        /// FileSerializer.ExtractTreeNode. SearchImage picks an entry by the int value of a
        /// DomainConverter, so reordering these entries changes which method each DomainConverter
        /// runs.
        /// </summary>
        static BitmapProvider[] variableID = new BitmapProvider[] {
                new BitmapProvider(AttachFunction, FileSerializer.ExtractTreeNode(83086), FileSerializer.ExtractTreeNode(83129), FileSerializer.ExtractTreeNode(83134)),
                new BitmapProvider(ClearMenuItem, FileSerializer.ExtractTreeNode(83185), FileSerializer.ExtractTreeNode(83230), FileSerializer.ExtractTreeNode(83235)),
                new BitmapProvider(PrintView, FileSerializer.ExtractTreeNode(83288), FileSerializer.ExtractTreeNode(83307), FileSerializer.ExtractTreeNode(83312)),
                new BitmapProvider(InsertBookmark, FileSerializer.ExtractTreeNode(83337), FileSerializer.ExtractTreeNode(83372), FileSerializer.ExtractTreeNode(83377)),
                new BitmapProvider(TestServer, FileSerializer.ExtractTreeNode(83418), FileSerializer.ExtractTreeNode(83455), FileSerializer.ExtractTreeNode(83460)),
                new BitmapProvider(TestAspect, FileSerializer.ExtractTreeNode(83503), FileSerializer.ExtractTreeNode(83530), FileSerializer.ExtractTreeNode(83535)),
                new BitmapProvider(BatchBuildTemplate, FileSerializer.ExtractTreeNode(83576), FileSerializer.ExtractTreeNode(83595), FileSerializer.ExtractTreeNode(83600)),
                new BitmapProvider(DeployNetwork, FileSerializer.ExtractTreeNode(83625), FileSerializer.ExtractTreeNode(83668), FileSerializer.ExtractTreeNode(83673)),
                new BitmapProvider(SaveNetwork, FileSerializer.ExtractTreeNode(83724), FileSerializer.ExtractTreeNode(83773), FileSerializer.ExtractTreeNode(83778)),
                new BitmapProvider(RegisterControl, FileSerializer.ExtractTreeNode(83837), FileSerializer.ExtractTreeNode(83882), FileSerializer.ExtractTreeNode(83887)),
                new BitmapProvider(ShowTreeNode, FileSerializer.ExtractTreeNode(83942), FileSerializer.ExtractTreeNode(83953), FileSerializer.ExtractTreeNode(83958))
        };
        /// <summary>
        /// Returns true as soon as any value in the array maps to nextLog, activeUrl or
        /// previousOptions, and false for an empty array or when none does.
        /// </summary>
        internal static bool ExtractTreeNode(int[] variableID)
        {
            for (int index = 0; index < variableID.Length; index++)
            {
                // Only the low five bits of ClientFactory.DeployNetwork's result are kept, so the
                // cast always sees a value from 0 to 31.
                ActionTable type = (ActionTable)(ClientFactory.DeployNetwork(variableID[index]) & 0x1f);
                if (type == ActionTable.nextLog || type == ActionTable.activeUrl || type == ActionTable.previousOptions)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Turns the computed levels into Component runs. Items at -1 are left out and do not split
        /// a run, each run covers consecutive kept items of one level, and the SelectBookmark
        /// values of the kept items are packed into one array that each run then slices.
        /// </summary>
        internal static List<Component> RemoveXmlFile(StubManager variableID, PdfTextDirection categoryHeader)
        {
            // Sized for every item, though only the first count slots get filled, one per kept
            // item.
            int[] values = new int[variableID.TestView.Length];
            Component run = null;
            List<Component> runs = new List<Component>();
            // lastLevel starts at -1, which no kept item can have, so the first kept item always
            // opens a new run.
            int count = 0, lastLevel = -1;
            for (int index = 0; index < variableID.TestView.Length; index++)
            {
                if (variableID.TestView[index].ShowTreeNode != -1)
                {
                    // Trace for levels [0,0,-1,1,1,0]: index 0 opens run (start 0), index 1
                    // extends it to 2, index 2 is skipped, index 3 opens run (start 2), index 4
                    // extends it, and index 5 opens run (start 4, length 1) because lastLevel is
                    // 1.
                    if (lastLevel != variableID.TestView[index].ShowTreeNode)
                    {
                        run = new Component();
                        runs.Add(run);
                        run.variableID = count;
                        run.categoryHeader = 1;
                        // Even levels give LeftToRight and odd levels give RightToLeft; for
                        // example, level 2 maps to LeftToRight and level 3 to RightToLeft.
                        run.urlID = variableID.TestView[index].ShowTreeNode % 2 == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                        lastLevel = variableID.TestView[index].ShowTreeNode;
                    }
                    else
                    {
                        run.categoryHeader++;
                    }
                    // count is both the index into values and the start offset the next run will
                    // record, which keeps every run's variableID aligned with its slice of values.
                    values[count] = variableID.TestView[index].SelectBookmark;
                    count++;
                }
            }
            for (int index = 0; index < runs.Count; index++)
            {
                runs[index].parentKeywords = new int[runs[index].categoryHeader];
                // Buffer.BlockCopy counts bytes, not elements, so offset and length are multiplied
                // by 4, the size of an int. A run starting at value 2 with 2 values copies bytes 8
                // through 15.
                Buffer.BlockCopy(values, 4 * runs[index].variableID, runs[index].parentKeywords, 0, 4 * runs[index].categoryHeader);
            }
            // For a RightToLeft request only the order of the runs is reversed; the values inside
            // each run keep their item order.
            if (categoryHeader == PdfTextDirection.RightToLeft)
            {
                runs.Reverse();
            }
            return runs;
        }
        /// <summary>
        /// Entry point: sets the ceiling that RebuildSymbol and DeployNode check, then runs the
        /// full pass chain.
        /// </summary>
        internal static int TestCommand(StubManager variableID)
        {
            // Odd levels may reach 125 and even levels 124, because DeployNode compares against
            // AttachFunction - 1.
            variableID.AttachFunction = 125;
            return QuoteDomain(variableID);
        }
        /// <summary>
        /// Runs the passes in a fixed order, since each one reads what the one before it wrote:
        /// levels first, then run grouping, then type rewrites, then the level fixes. Any result
        /// other than 1 becomes -4, and later passes are not run.
        /// </summary>
        internal static int QuoteDomain(StubManager variableID)
        {
            if (CleanNode(variableID) != 1)
            {
                return -4;
            }
            if (LoadGroup(variableID) != 1)
            {
                return -4;
            }
            if (FreeComponent(variableID) != 1)
            {
                return -4;
            }
            if (SortStream(variableID) != 1)
            {
                return -4;
            }
            if (ReplaceRegistry(variableID) != 1)
            {
                return -4;
            }
            if (ToggleDockingPane(variableID) != 1)
            {
                return -4;
            }
            // These three table entries run only after ToggleDockingPane has completed the first
            // seven, so they see the types those seven wrote.
            if (SearchImage(variableID, DomainConverter.previousUri) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.nextLog) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.currentVersion) != 1)
            {
                return -4;
            }
            // The level adjustments in TestView depend on the final LoadGroup types and
            // SortBookmark flags that the table passes above leave on each item.
            if (TestView(variableID) != 1)
            {
                return -4;
            }
            if (UpdateDomain(variableID) != 1)
            {
                return -4;
            }
            if (JoinToolbar(variableID) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Applies one provider from the static table to every ConnectionTree in the StubManager's
        /// chain. Returns 1 unless the last provider result was -1, which also ends the walk early.
        /// Trees after the one that returned -1 are left untouched.
        /// </summary>
        static int SearchImage(StubManager variableID, DomainConverter categoryHeader)
        {
            BitmapProvider provider;
            // One BitmapTree is reused across trees. The five fields copied in the loop are
            // overwritten for every connection, so those values never carry over from the previous
            // tree.
            BitmapTree tree = new BitmapTree();
            // The class name is needed here because the parameter named variableID hides the
            // static table of the same name.
            provider = StreamSettings.variableID[(int)categoryHeader];
            variableID.SortBookmark = 0;
            int result = 1;
            // An empty chain skips the loop, result stays 1 and the pass reports success with
            // SortBookmark at 0.
            for (ConnectionTree connection = variableID.ReplaceRegistry; connection != null; connection = connection.DisposeResource)
            {
                tree.SearchImage = connection.RegisterControl;
                tree.ToggleDockingPane = connection.LoadGroup;
                tree.CleanNode = connection.SortBookmark;
                tree.ProcessTemplate = connection.DeployNetwork;
                tree.DisposeResource = connection.SaveNetwork;
                // A result of 1 marks the pass as changed. A result of -1 stops the walk. Any
                // other result, including 0, lets the walk continue.
                result = provider.QuoteDomain(tree);
                if (result == 1)
                {
                    variableID.SortBookmark = 1;
                }
                else if (result == -1)
                {
                    break;
                }
            }
            // Records which table entry ran last as the stage in FreeComponent. A DomainConverter
            // value outside the listed cases leaves FreeComponent unchanged.
            switch (categoryHeader)
            {
                case DomainConverter.variableID:
                    variableID.FreeComponent = ToolbarStream.previousUri;
                    break;
                case DomainConverter.categoryHeader:
                    variableID.FreeComponent = ToolbarStream.nextLog;
                    break;
                case DomainConverter.urlID:
                    variableID.FreeComponent = ToolbarStream.currentVersion;
                    break;
                case DomainConverter.parentKeywords:
                    variableID.FreeComponent = ToolbarStream.keywordsAvailable;
                    break;
                case DomainConverter.activeUrl:
                    variableID.FreeComponent = ToolbarStream.containerList;
                    break;
                case DomainConverter.childColor:
                    variableID.FreeComponent = ToolbarStream.currentQuery;
                    break;
                case DomainConverter.firstAddress:
                    variableID.FreeComponent = ToolbarStream.previousOptions;
                    break;
                case DomainConverter.previousUri:
                    variableID.FreeComponent = ToolbarStream.windowLength;
                    break;
                case DomainConverter.nextLog:
                    variableID.FreeComponent = ToolbarStream.userDataEnabled;
                    break;
                case DomainConverter.currentVersion:
                    variableID.FreeComponent = ToolbarStream.nextHandler;
                    break;
            }
            // Only the result of the last provider call counts here. A 0 from an earlier tree
            // still gives 1 if the walk went on to the end.
            if (result != -1)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Runs the first seven table entries in order over all trees and stops with -4 at the
        /// first one that fails.
        /// </summary>
        static int ToggleDockingPane(StubManager variableID)
        {
            if (SearchImage(variableID, DomainConverter.variableID) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.categoryHeader) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.urlID) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.parentKeywords) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.activeUrl) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.childColor) != 1)
            {
                return -4;
            }
            if (SearchImage(variableID, DomainConverter.firstAddress) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Chooses the base level RegisterControl. With DirectoryContext.categoryHeader it forces
        /// 1. With DirectoryContext.urlID it scans for the first deciding item, skipping bracketed
        /// groups, and sets 1 only if that item is activeUrl or previousOptions. Otherwise the
        /// existing value stays. Always returns 1.
        /// </summary>
        static int CleanNode(StubManager variableID)
        {
            if (variableID.SaveNetwork == DirectoryContext.categoryHeader)
            {
                variableID.RegisterControl = 1;
            }
            else if (variableID.SaveNetwork == DirectoryContext.urlID)
            {
                ActionTable type;
                int closeIndex;
                int position = 0;
                while (position < variableID.TestView.Length)
                {
                    type = variableID.TestView[position].LoadGroup;
                    // A leading urlID item ends the scan with RegisterControl left as it was.
                    if (type == ActionTable.urlID)
                    {
                        break;
                    }
                    if (type == ActionTable.activeUrl || type == ActionTable.previousOptions)
                    {
                        variableID.RegisterControl = 1;
                        break;
                    }
                    // An item with DeployNetwork set starts a bracketed group. The scan jumps past
                    // its matching childAddress, so types inside the group cannot decide the base
                    // level.
                    if (variableID.TestView[position].DeployNetwork)
                    {
                        if (DisposeResource(position, variableID.TestView, out closeIndex))
                        {
                            position = closeIndex + 1;
                        }
                        else
                        {
                            // A group with no matching close hides everything after it, so the
                            // scan stops without a decision.
                            break;
                        }
                    }
                    else
                    {
                        position++;
                    }
                }
            }
            // The pass counts as changed even when RegisterControl was not touched.
            variableID.SortBookmark = 1;
            variableID.FreeComponent = ToolbarStream.urlID;
            return 1;
        }
        /// <summary>
        /// Same base-level choice as CleanNode, but with a plain scan that does not skip bracketed
        /// groups, limited to the first StubManager.ShowTreeNode items.
        /// </summary>
        static int ProcessTemplate(StubManager variableID)
        {
            if (variableID.SaveNetwork == DirectoryContext.categoryHeader)
            {
                variableID.RegisterControl = 1;
            }
            else if (variableID.SaveNetwork == DirectoryContext.urlID)
            {
                ActionTable type;
                GroupScope[] items = variableID.TestView;
                // The count comes from StubManager.ShowTreeNode, not from the array length, so it
                // must not exceed TestView.Length.
                for (int position = 0, count = variableID.ShowTreeNode; position < count; position++)
                {
                    type = items[position].LoadGroup;
                    if (type == ActionTable.urlID)
                    {
                        break;
                    }
                    if (type == ActionTable.activeUrl || type == ActionTable.previousOptions)
                    {
                        variableID.RegisterControl = 1;
                        break;
                    }
                }
            }
            variableID.SortBookmark = 1;
            variableID.FreeComponent = ToolbarStream.urlID;
            return 1;
        }
        /// <summary>
        /// Finds the close matching the opener at the given index by depth counting. Returns true
        /// with its index in urlID, or false with urlID at -1 when the array ends first.
        /// </summary>
        static bool DisposeResource(int variableID, GroupScope[] categoryHeader, out int urlID)
        {
            urlID = -1;
            int depth = 1;
            // Counting starts after the opener, which is already counted by the starting depth of
            // 1.
            variableID++;
            for (; variableID < categoryHeader.Length; variableID++)
            {
                // The childAddress test comes first, so an item that is both childAddress and
                // DeployNetwork counts only as a close. Example: opener at 2, openers at 3, close
                // at 5, close at 7 gives depth 2, 1, 0 and returns 7.
                if (categoryHeader[variableID].LoadGroup == ActionTable.childAddress)
                {
                    depth--;
                    if (depth == 0)
                    {
                        urlID = variableID;
                        return true;
                    }
                }
                else if (categoryHeader[variableID].DeployNetwork)
                {
                    depth++;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans backward from just before categoryHeader down to urlID. Each nextHandler adds one
        /// level of depth and each of the four opener types removes one. Returns true when an
        /// opener matching the item at categoryHeader is found.
        /// </summary>
        static bool CloneVector(GroupScope[] variableID, int categoryHeader, int urlID)
        {
            ActionTable type;
            int depth = 1;
            // The decrement happens at the top of the loop, so the lowest index examined is urlID
            // itself and the start index is never read.
            for (int position = categoryHeader; position > urlID;)
            {
                position--;
                type = variableID[position].LoadGroup;
                if (type == ActionTable.nextHandler)
                {
                    depth++;
                }
                else
                {
                    switch (type)
                    {
                        case ActionTable.categoryHandle:
                        case ActionTable.logInstance:
                        case ActionTable.activeVariable:
                        case ActionTable.activeSession:
                            break;
                        // Every other type is ignored and does not change the depth. Example from
                        // index 6: nextHandler at 5, logInstance at 4 and categoryHandle at 2 give
                        // depth 2, 1, 0, so the method returns true.
                        default: continue;
                    }
                    depth--;
                    if (depth == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// A stack-based level pass without isolate handling. Opener types push the current level
        /// and status and switch to a new level. nextHandler pops back when a matching opener
        /// exists. Every other item takes the current level, and its type may be overridden by the
        /// status.
        /// </summary>
        static int SelectBookmark(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            ActionTable type;
            GroupScope item;
            int nextLevel;
            // The walk starts at the base level chosen by CleanNode or ProcessTemplate.
            int level = variableID.RegisterControl;
            SolutionInfo status = SolutionInfo.variableID;
            PageConverter entry;
            ConditionType stack = new ConditionType();
            for (int index = 0; index < variableID.TestView.Length; index++)
            {
                item = variableID.TestView[index];
                type = item.LoadGroup;
                switch (type)
                {
                    // These items get no level here and keep their previous ShowTreeNode.
                    case ActionTable.userDataEnabled: continue;
                    case ActionTable.logInstance:
                        // RebuildSymbol gives the next odd level above the current one, DeployNode
                        // the next even one. From level 0 they give 1 and 2, and from level 1 they
                        // give 3 and 2.
                        nextLevel = RebuildSymbol(variableID, level);
                        // An opener past the ceiling is ignored: nothing is pushed and the current
                        // level stays.
                        if (nextLevel == -1) continue;
                        entry = stack.RemoveXmlFile(level, status);
                        stack.QuoteDomain(variableID, entry);
                        level = nextLevel;
                        status = SolutionInfo.variableID;
                        continue;
                    case ActionTable.categoryHandle:
                        nextLevel = DeployNode(variableID, level);
                        if (nextLevel == -1) continue;
                        entry = stack.RemoveXmlFile(level, status);
                        stack.QuoteDomain(variableID, entry);
                        level = nextLevel;
                        status = SolutionInfo.variableID;
                        continue;
                    // Besides changing the level, this opener sets a status that forces the type
                    // of later items until the matching pop.
                    case ActionTable.activeSession:
                        nextLevel = RebuildSymbol(variableID, level);
                        if (nextLevel == -1) continue;
                        entry = stack.RemoveXmlFile(level, status);
                        stack.QuoteDomain(variableID, entry);
                        level = nextLevel;
                        status = SolutionInfo.urlID;
                        continue;
                    case ActionTable.activeVariable:
                        nextLevel = DeployNode(variableID, level);
                        if (nextLevel == -1) continue;
                        entry = stack.RemoveXmlFile(level, status);
                        stack.QuoteDomain(variableID, entry);
                        level = nextLevel;
                        status = SolutionInfo.categoryHeader;
                        continue;
                    // The pop happens only if a matching opener exists earlier in the array. A
                    // stray nextHandler leaves the stack and the level unchanged.
                    case ActionTable.nextHandler:
                        if (CloneVector(variableID.TestView, index, 0))
                        {
                            entry = stack.SearchImage();
                            level = entry.TestCommand;
                            status = entry.QuoteDomain;
                        }
                        continue;
                    // These items always take the base level, whatever is nested around them.
                    case ActionTable.keywordsAvailable:
                        item.ShowTreeNode = variableID.RegisterControl;
                        variableID.SortBookmark = 1;
                        continue;
                }
                item.ShowTreeNode = level;
                // A status set by activeSession forces activeUrl, and one set by activeVariable
                // forces urlID. Either override clears the item's SortBookmark flag.
                if (status == SolutionInfo.urlID)
                {
                    item.LoadGroup = ActionTable.activeUrl;
                    item.SortBookmark = false;
                }
                else if (status == SolutionInfo.categoryHeader)
                {
                    item.LoadGroup = ActionTable.urlID;
                    item.SortBookmark = false;
                }
                variableID.SortBookmark = 1;
            }
            variableID.FreeComponent = ToolbarStream.parentKeywords;
            return 1;
        }
        /// <summary>
        /// The main level pass. It keeps a stack of entries holding a level, a status and a flag,
        /// and tracks three counters. Openers push new levels while no overflow is pending. Group
        /// openers give the item the level outside the group, and closes pop back to the matching
        /// flagged entry. Other items take the level and forced type of the top entry.
        /// </summary>
        static int LoadGroup(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            ActionTable type;
            int nextLevel, overflowIsolates, overflowEmbeddings, validIsolates;
            PageConverter entry;
            ConditionType stack = new ConditionType();
            // The bottom entry holds the base level with no status and a false flag. It is pushed
            // before the loop, so every later peek finds an entry.
            entry = stack.TestCommand(variableID.RegisterControl, SolutionInfo.variableID, false);
            stack.QuoteDomain(variableID, entry);
            // overflowIsolates counts group openers that could not push, overflowEmbeddings counts
            // plain openers that could not push, and validIsolates counts group openers currently
            // on the stack.
            overflowIsolates = 0;
            overflowEmbeddings = 0;
            validIsolates = 0;
            for (int index = 0; index < variableID.TestView.Length; index++)
            {
                type = variableID.TestView[index].LoadGroup;
                switch (type)
                {
                    case ActionTable.logInstance:
                        // The new level is derived from the top entry's level, not from the item's
                        // own ShowTreeNode.
                        entry = stack.ToggleDockingPane();
                        nextLevel = RebuildSymbol(variableID, entry.TestCommand);
                        // Once any overflow is pending, even an opener that fits under the ceiling
                        // is not pushed. This keeps later nextHandler items paired with the right
                        // openers.
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.TestCommand(nextLevel, SolutionInfo.variableID, false);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            // While a group overflow is pending, plain openers are not counted, so
                            // the nextHandler items inside that group do not consume embedding
                            // overflow counts.
                            if (overflowIsolates == 0)
                            {
                                overflowEmbeddings++;
                            }
                        }
                        continue;
                    case ActionTable.categoryHandle:
                        entry = stack.ToggleDockingPane();
                        nextLevel = DeployNode(variableID, entry.TestCommand);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.TestCommand(nextLevel, SolutionInfo.variableID, false);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            if (overflowIsolates == 0)
                            {
                                overflowEmbeddings++;
                            }
                        }
                        continue;
                    case ActionTable.activeSession:
                        entry = stack.ToggleDockingPane();
                        nextLevel = RebuildSymbol(variableID, entry.TestCommand);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.TestCommand(nextLevel, SolutionInfo.urlID, false);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            if (overflowIsolates == 0)
                            {
                                overflowEmbeddings++;
                            }
                        }
                        continue;
                    case ActionTable.activeVariable:
                        entry = stack.ToggleDockingPane();
                        nextLevel = DeployNode(variableID, entry.TestCommand);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.TestCommand(nextLevel, SolutionInfo.categoryHeader, false);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            if (overflowIsolates == 0)
                            {
                                overflowEmbeddings++;
                            }
                        }
                        continue;
                    // The group opener itself takes the level and forced type of the enclosing
                    // entry before the new level is pushed.
                    case ActionTable.activePropStore:
                        entry = stack.ToggleDockingPane();
                        variableID.TestView[index].ShowTreeNode = entry.TestCommand;
                        if (entry.QuoteDomain != 0)
                        {
                            variableID.TestView[index].LoadGroup =
                                entry.QuoteDomain == SolutionInfo.categoryHeader ? ActionTable.urlID : ActionTable.activeUrl;
                        }
                        variableID.SortBookmark = 1;
                        nextLevel = RebuildSymbol(variableID, entry.TestCommand);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            // A successful group push raises validIsolates, and childAddress later
                            // uses that count to decide whether to pop.
                            validIsolates++;
                            // The true flag marks this entry as a group boundary, which the
                            // popping at childAddress searches for.
                            entry = stack.TestCommand(nextLevel, SolutionInfo.variableID, true);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            // A group opener that cannot push is counted here so that its
                            // childAddress can be matched without popping.
                            overflowIsolates++;
                        }
                        continue;
                    case ActionTable.activeQuery:
                        entry = stack.ToggleDockingPane();
                        variableID.TestView[index].ShowTreeNode = entry.TestCommand;
                        if (entry.QuoteDomain != 0)
                        {
                            variableID.TestView[index].LoadGroup =
                                entry.QuoteDomain == SolutionInfo.categoryHeader ? ActionTable.urlID : ActionTable.activeUrl;
                        }
                        variableID.SortBookmark = 1;
                        nextLevel = DeployNode(variableID, entry.TestCommand);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            validIsolates++;
                            entry = stack.TestCommand(nextLevel, SolutionInfo.variableID, true);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            overflowIsolates++;
                        }
                        continue;
                    // The direction comes from the first deciding type inside the group, searched
                    // up to the matching close or to the end of the array when there is none.
                    case ActionTable.captionSet:
                        int closeIndex, direction;
                        if (DisposeResource(index, variableID.TestView, out closeIndex))
                        {
                            direction = QuoteBitmap(variableID.TestView, index + 1, closeIndex);
                        }
                        else
                        {
                            direction = QuoteBitmap(variableID.TestView, index + 1, variableID.TestView.Length);
                        }
                        entry = stack.ToggleDockingPane();
                        variableID.TestView[index].ShowTreeNode = entry.TestCommand;
                        if (entry.QuoteDomain != 0)
                        {
                            variableID.TestView[index].LoadGroup =
                                entry.QuoteDomain == SolutionInfo.categoryHeader ? ActionTable.urlID : ActionTable.activeUrl;
                        }
                        variableID.SortBookmark = 1;
                        // A result of 1 means the group's first deciding type was activeUrl or
                        // previousOptions, so the next odd level is used. Otherwise the next even
                        // level is used.
                        if (direction == 1)
                        {
                            nextLevel = RebuildSymbol(variableID, entry.TestCommand);
                        }
                        else
                        {
                            nextLevel = DeployNode(variableID, entry.TestCommand);
                        }

                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            validIsolates++;
                            entry = stack.TestCommand(nextLevel, SolutionInfo.variableID, true);
                            stack.QuoteDomain(variableID, entry);
                        }
                        else
                        {
                            overflowIsolates++;
                        }
                        continue;
                    // Pairs the close with an overflowed group opener first. Otherwise, if a valid
                    // group is open, it drops every entry pushed inside that group plus the
                    // group's own entry. The close then takes the level of what is left on top.
                    case ActionTable.childAddress:
                        if (overflowIsolates > 0)
                        {
                            overflowIsolates--;
                        }
                        else if (validIsolates != 0)
                        {
                            // Plain opener overflows inside the closed group are discarded with
                            // it.
                            overflowEmbeddings = 0;
                            bool popping = true;
                            // Peeks after each pop and stops when the top entry is flagged. The
                            // statement after the loop then pops that flagged entry itself.
                            while (popping)
                            {
                                entry = stack.ToggleDockingPane();
                                if (!entry.SearchImage)
                                {
                                    entry = stack.SearchImage();
                                }
                                else
                                {
                                    popping = false;
                                }
                            }
                            entry = stack.SearchImage();
                            validIsolates--;
                        }
                        // With no open group, no entry is popped and the close simply takes the
                        // current top level.
                        entry = stack.ToggleDockingPane();
                        variableID.TestView[index].ShowTreeNode = entry.TestCommand;
                        if (entry.QuoteDomain != 0)
                        {
                            variableID.TestView[index].LoadGroup =
                                entry.QuoteDomain == SolutionInfo.categoryHeader ? ActionTable.urlID : ActionTable.activeUrl;
                        }
                        variableID.SortBookmark = 1;
                        continue;
                    // A plain close is ignored inside an overflowed group. Otherwise it first
                    // consumes a pending embedding overflow, and it never pops a flagged group
                    // entry.
                    case ActionTable.nextHandler:
                        if (overflowIsolates > 0)
                        {
                            continue;
                        }
                        if (overflowEmbeddings > 0)
                        {
                            overflowEmbeddings--;
                            continue;
                        }
                        entry = stack.ToggleDockingPane();
                        if (entry.SearchImage)
                        {
                            continue;
                        }
                        // Skips the pop when stack.ExtractTreeNode is below 2.
                        if (stack.ExtractTreeNode < 2)
                        {
                            continue;
                        }
                        entry = stack.SearchImage();
                        continue;
                    // Only items with SelectBookmark 0x200C or 0x200D copy the level of the item
                    // before them. Other such items, and one at index 0, keep their previous
                    // ShowTreeNode.
                    case ActionTable.userDataEnabled:
                        if (index <= 0)
                        {
                            continue;
                        }
                        if (variableID.TestView[index].SelectBookmark != 0x200C)
                        {
                            if (variableID.TestView[index].SelectBookmark != 0x200D)
                            {
                                continue;
                            }
                        }
                        variableID.TestView[index].ShowTreeNode = variableID.TestView[index - 1].ShowTreeNode;
                        continue;
                    // These items always take the base level.
                    case ActionTable.keywordsAvailable:
                        variableID.TestView[index].ShowTreeNode = variableID.RegisterControl;
                        variableID.SortBookmark = 1;
                        continue;
                }
                // Every type not handled above takes the top entry's level, and its type may be
                // forced by that entry's status.
                entry = stack.ToggleDockingPane();
                variableID.TestView[index].ShowTreeNode = entry.TestCommand;
                if (entry.QuoteDomain == SolutionInfo.urlID)
                {
                    variableID.TestView[index].LoadGroup = ActionTable.activeUrl;
                    variableID.TestView[index].SortBookmark = false;
                }
                else if (entry.QuoteDomain == SolutionInfo.categoryHeader)
                {
                    variableID.TestView[index].LoadGroup = ActionTable.urlID;
                    variableID.TestView[index].SortBookmark = false;
                }
                variableID.SortBookmark = 1;
            }
            variableID.FreeComponent = ToolbarStream.parentKeywords;
            return 1;
        }
        /// <summary>
        /// Marks items to be left out of later passes: the opener and close types of the level
        /// passes, plus userDataEnabled items other than the two listed values. Every item at -1,
        /// whether marked here or earlier, also gets SaveTemplate and SortStream set to -1.
        /// </summary>
        static int FreeComponent(StubManager variableID)
        {
            variableID.SortBookmark = 0;

            ActionTable type;
            for (int index = 0; index < variableID.TestView.Length; index++)
            {
                type = variableID.TestView[index].LoadGroup;
                switch (type)
                {
                    case ActionTable.userDataEnabled:
                        {
                            // Items with SelectBookmark 0x200C or 0x200D keep the level LoadGroup
                            // copied to them from the previous item.
                            if (variableID.TestView[index].SelectBookmark != 0x200C)
                            {
                                if (variableID.TestView[index].SelectBookmark != 0x200D)
                                {
                                    variableID.TestView[index].ShowTreeNode = -1;
                                    variableID.SortBookmark = 1;
                                }
                            }
                            break;
                        }
                    case ActionTable.logInstance:
                    case ActionTable.categoryHandle:
                    case ActionTable.activeSession:
                    case ActionTable.activeVariable:
                    case ActionTable.nextHandler:
                        {
                            variableID.TestView[index].ShowTreeNode = -1;
                            variableID.SortBookmark = 1;
                            break;
                        }
                }
                // Applies to items that were already at -1 before this pass as well.
                if (variableID.TestView[index].ShowTreeNode == -1)
                {
                    variableID.TestView[index].SaveTemplate = -1;
                    variableID.TestView[index].SortStream = -1;
                }
            }
            variableID.FreeComponent = ToolbarStream.activeUrl;
            return 1;
        }
        /// <summary>
        /// Looks through slots 1 to 63 of the serializer for an entry whose RemoveXmlFile value
        /// matches urlID. When it finds one, it records a pair of that entry's TestCommand and the
        /// offset in the resolver, then calls TestCommand on the serializer with the slot. Returns
        /// 1 on a match, and 0 when a slot lookup fails or no slot matches.
        /// </summary>
        static int SortBookmark(ConnectionSerializer variableID, AssistantResolver categoryHeader, int urlID, int parentKeywords)
        {
            int slot;
            WindowResolver pair;
            DialogInvoker entry = null;
            for (slot = 1; slot <= 63; slot++)
            {
                // A failed lookup ends the search at once, so later slots are not tried.
                if (variableID.QuoteDomain(ref entry, slot) == 0)
                {
                    return 0;
                }
                if (entry.RemoveXmlFile != urlID)
                {
                    // Besides exact equality, the values 0x232A and 0x3009 are accepted as
                    // matching each other in either order.
                    if ((entry.RemoveXmlFile != 0x232A || urlID != 0x3009) && (entry.RemoveXmlFile != 0x3009 || urlID != 0x232A))
                    {
                        continue;
                    }
                }
                pair = new WindowResolver(entry.TestCommand, parentKeywords);
                categoryHeader.ExtractTreeNode(pair);
                variableID.TestCommand(slot);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Walks the tree's items, recording some of them in the serializer and pairing others
        /// through SortBookmark. If the resolver ends in the state reported by TestCommand, it
        /// returns 0 without touching the tree. Otherwise it runs the resolver's three steps on the
        /// tree and returns 1.
        /// </summary>
        static int DeployNetwork(BitmapTree variableID)
        {
            ConnectionSerializer serializer = new ConnectionSerializer();
            AssistantResolver resolver = new AssistantResolver();

            GroupScope[] items = variableID.SearchImage;
            // end is an inclusive index, one less than the tree's item count.
            int start = 0,
                end = variableID.ToggleDockingPane - 1;
            bool flag = false;
            int position = start,
                offset = 0;
            while (position <= end)
            {
                // Only items whose LoadGroup is parentKeywords and whose RegisterControl is not
                // ActivitySet.urlID are considered.
                if ((items[position].RegisterControl != ActivitySet.urlID &&
                    items[position].LoadGroup == ActionTable.parentKeywords) ||
                    flag)
                {
                    // A RegisterControl of 0 sends the item to the serializer, and a 0 result
                    // aborts the whole method. Other items go to SortBookmark, whose result is
                    // ignored.
                    if (items[position].RegisterControl == 0)
                    {
                        if (serializer.RemoveXmlFile(items[position].SaveNetwork,
                            offset) == 0)
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        SortBookmark(serializer, resolver, items[position].SelectBookmark, offset);
                    }
                }
                position++;
                offset++;
            }
            // The resolver's three steps run only when TestCommand is false, and the tree is
            // changed only through resolver.SearchImage.
            if (resolver.TestCommand)
            {
                return 0;
            }
            resolver.QuoteDomain();
            resolver.SearchImage(variableID);
            resolver.RemoveXmlFile();
            return 1;
        }
        /// <summary>
        /// Rewrites BuildControl-type items to urlID when the nearest deciding items on both sides
        /// are urlID, or to activeUrl when both sides are activeUrl or flagged. Missing sides fall
        /// back to the tree's ProcessTemplate and DisposeResource types. Returns 1 if any item
        /// changed.
        /// </summary>
        static int SaveNetwork(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            int start = 0,
                end = variableID.ToggleDockingPane - 1;
            for (int position = start; position <= end; position++)
            {
                if (BuildControl(items[position].LoadGroup))
                {
                    // The scans step over items at -1 and other BuildControl types. Because items
                    // are rewritten in place from left to right, in [urlID, X, X, urlID] the first
                    // X becomes urlID and the second X then finds it at once when scanning
                    // backward.
                    if (ReduceStream(items, start, position, variableID.ProcessTemplate))
                    {
                        if (ReplaceDatabase(items, end, position, variableID.DisposeResource))
                        {
                            items[position].LoadGroup = ActionTable.urlID;
                            changed = 1;
                            continue;
                        }
                    }
                    // Tried only when the urlID test fails on either side. An item can still be
                    // left unchanged when its two sides disagree.
                    if (RebuildImage(items, start, position, variableID.ProcessTemplate))
                    {
                        if (ToggleComponent(items, end, position, variableID.DisposeResource))
                        {
                            items[position].LoadGroup = ActionTable.activeUrl;
                            changed = 1;
                        }
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Sets every BuildControl-type item from the parity of its level: even gives urlID and odd
        /// gives activeUrl. Returns 1 if the tree had any such item.
        /// </summary>
        static int RegisterControl(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            for (int
                start = 0,
                end = variableID.ToggleDockingPane - 1,
                position = start;
                position <= end;
                position++)
            {
                if (BuildControl(items[position].LoadGroup))
                {
                    if (items[position].ShowTreeNode % 2 == 0)
                    {
                        items[position].LoadGroup = ActionTable.urlID;
                    }
                    else
                    {
                        items[position].LoadGroup = ActionTable.activeUrl;
                    }
                    changed = 1;
                }
            }
            return changed;
        }
        /// <summary>
        /// Returns 1 without reading or changing the tree.
        /// </summary>
        static int ShowTreeNode(BitmapTree variableID)
        {
            return 1;
        }
        /// <summary>
        /// Raises levels so that they agree with the final types: an odd level with urlID or the
        /// flag set goes up by 1, an even level with activeUrl goes up by 1, and any other even
        /// level with the flag set goes up by 2. Items at -1 are not touched.
        /// </summary>
        static int TestView(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            for (int index = 0; index < variableID.TestView.Length; index++)
            {
                if (variableID.TestView[index].ShowTreeNode != -1)
                {
                    // Example: level 1 with urlID becomes 2, level 0 with activeUrl becomes 1, and
                    // level 0 with only the flag set becomes 2.
                    if (variableID.TestView[index].ShowTreeNode % 2 == 1)
                    {
                        if (variableID.TestView[index].LoadGroup == ActionTable.urlID || variableID.TestView[index].SortBookmark)
                        {
                            variableID.TestView[index].ShowTreeNode += 1;
                            variableID.SortBookmark = 1;
                        }
                    }
                    else if (variableID.TestView[index].LoadGroup == ActionTable.activeUrl)
                    {
                        variableID.TestView[index].ShowTreeNode += 1;
                        variableID.SortBookmark = 1;
                    }
                    else if (variableID.TestView[index].SortBookmark)
                    {
                        variableID.TestView[index].ShowTreeNode += 2;
                        variableID.SortBookmark = 1;
                    }
                }
            }
            variableID.FreeComponent = ToolbarStream.categoryHandle;
            return 1;
        }
        /// <summary>
        /// For each tree in the chain, it counts the items of all its PathEditor sequences, stores
        /// the count in tree.LoadGroup, and copies the items into one new array on
        /// tree.RegisterControl. Returns 1 for a null chain or when every tree has items, and 0 at
        /// the first tree with none.
        /// </summary>
        static int SaveTemplate(ConnectionTree variableID)
        {
            if (variableID == null)
            {
                return 1;
            }

            QueueResolver sequence;
            GroupScope[] items;
            for (ConnectionTree tree = variableID, nextTree;
                tree != null;
                tree = nextTree)
            {
                // The total is the sum of each sequence's RegisterControl. The copy below fills
                // exactly total slots only when each RegisterControl equals DeployNetwork -
                // FreeComponent + 1.
                int total = 0;
                PathEditor editor = tree.CloneVector, nextEditor;
                while (editor != null)
                {
                    total += editor.TestCommand.RegisterControl;
                    nextEditor = editor.RemoveXmlFile;
                    editor = nextEditor;
                }
                tree.LoadGroup = total;
                // Returning here leaves the remaining trees without a filled item array.
                if (total == 0)
                {
                    return 0;
                }
                items = new GroupScope[total];
                editor = tree.CloneVector;
                int position = 0;
                while (editor != null)
                {
                    sequence = editor.TestCommand;
                    int inner = sequence.FreeComponent;
                    // Both bounds are inclusive, so a sequence covering indexes 4 to 6 adds three
                    // items.
                    while (inner <= sequence.DeployNetwork)
                    {
                        items[position] = sequence.LoadGroup[inner];
                        position++;
                        inner++;
                    }
                    nextEditor = editor.RemoveXmlFile;
                    editor = nextEditor;
                }
                tree.RegisterControl = items;
                nextTree = tree.DisposeResource;
            }
            return 1;
        }
        /// <summary>
        /// Splits TestView into segments, each ending at a level change or just after an opener
        /// item. It wraps each segment that has a kept item in a QueueResolver and appends it to
        /// the chain. It then copies each sequence's items and sets the boundary types of every
        /// sequence.
        /// </summary>
        static int SortStream(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            int result;
            QueueResolver sequence;
            int counter = 1;
            bool finished = false;
            int level,
                length;
            int start = 0,
                next = 0;
            while (finished == false)
            {
                // Example with levels [0,0,1,1,-1,0]: the first call stops at index 2 with level 0
                // and length 2, the second at index 5 with level 1 and length 3 (the -1 item is
                // kept inside), and the third reaches the end with level 0 and length 1.
                finished = HideControl(variableID.TestView, start, variableID.TestView.Length - 1, out next, out level, out length);
                // A segment whose items are all at -1 reports level -1 and gets no sequence, but
                // the loop still moves past it.
                if (level != -1)
                {
                    if (finished)
                    {
                        // The last segment runs to the end of the array, and earlier segments end
                        // just before the next start.
                        sequence = DisposeReference(counter, variableID.TestView, start, variableID.TestView.Length - 1, level, length);
                    }
                    else
                    {
                        sequence = DisposeReference(counter, variableID.TestView, start, next - 1, level, length);
                    }
                    if (sequence == null)
                    {
                        return 0;
                    }
                    UnregisterAssistant(variableID, sequence);
                }
                // The counter numbers the segments and goes up only when another segment follows.
                if (!finished)
                {
                    start = next;
                    counter++;
                }
            }
            result = RegisterAspect(variableID.SaveTemplate);
            if (result != 1)
            {
                return result;
            }
            // Boundary types can be set only after the whole chain exists, because each sequence
            // looks at the levels of the sequences before and after it.
            ProcessTreeNode(variableID);
            variableID.SortBookmark = 1;
            variableID.FreeComponent = ToolbarStream.childColor;
            return 1;
        }
        /// <summary>
        /// Groups sequences into ConnectionTree chains. Each sequence not yet assigned starts a
        /// tree. When a sequence ends in an opener, later unassigned sequences at the same level
        /// that begin with childAddress are appended to the same tree, until one of them no longer
        /// ends in an opener. It then fills item arrays and edge types.
        /// </summary>
        static int ReplaceRegistry(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            ConnectionTree tree;
            QueueResolver sequence;
            PathEditor editor;
            int level;
            int count = 0;
            QueueResolver current = variableID.SaveTemplate, nextSequence;
            while (current != null)
            {
                // A TestView value of 0 means the sequence is not yet in any tree. Setting it to
                // the tree number stops the outer loop from starting a second tree with it.
                if (current.TestView == 0)
                {
                    count++;
                    // Tree numbers start at 1, so they never collide with the 0 used for
                    // unassigned sequences.
                    tree = new ConnectionTree(count, current);
                    if (tree == null)
                    {
                        return 0;
                    }
                    SelectOutline(variableID, tree);
                    current.TestView = count;
                    // Only a sequence whose SaveNetwork item has DeployNetwork set searches ahead
                    // for its continuation.
                    if (current.SaveNetwork.DeployNetwork)
                    {
                        sequence = current;
                        level = current.SaveTemplate;
                        while (sequence.SelectBookmark != null)
                        {
                            sequence = sequence.SelectBookmark;
                            if (sequence.TestView == 0)
                            {
                                // The continuation must sit at the same level and start, ignoring
                                // items at -1, with a childAddress close.
                                if (sequence.SaveTemplate == level)
                                {
                                    if (IncreaseVector(sequence) == ActionTable.childAddress)
                                    {
                                        editor = new PathEditor();
                                        if (editor == null)
                                        {
                                            return 0;
                                        }
                                        sequence.TestView = count;
                                        editor.TestCommand = sequence;
                                        RebuildControl(tree, editor);
                                        // A continuation that does not end in another opener
                                        // completes the tree, so the search ends there.
                                        if (sequence.SaveNetwork.DeployNetwork == false)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                nextSequence = current.SelectBookmark;
                current = nextSequence;
            }
            level = SaveTemplate(variableID.ReplaceRegistry);
            // Runs after SaveTemplate, and reads the first and last PathEditor of each tree.
            RebuildAddin(variableID);
            variableID.SortBookmark = 1;
            variableID.FreeComponent = ToolbarStream.firstAddress;
            return 1;
        }
        /// <summary>
        /// Returns true for the four listed types and for the four types in AddSymbol. The
        /// neighbour scans use this to step over such items.
        /// </summary>
        static bool BuildControl(ActionTable variableID)
        {
            if (variableID == ActionTable.parentKeywords ||
                variableID == ActionTable.currentQuery ||
                variableID == ActionTable.containerList ||
                variableID == ActionTable.keywordsAvailable)
            {
                return true;
            }
            if (AddSymbol(variableID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Scans backward from just before urlID to categoryHeader, skipping only items at -1, and
        /// reports whether the first kept item has the type parentKeywords. It is false when urlID
        /// is already the range start or the range runs out.
        /// </summary>
        static bool InsertLine(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return false;
            }
            int position = urlID - 1;
            while (position >= categoryHeader)
            {
                if (variableID[position].LoadGroup == parentKeywords)
                {
                    return true;
                }
                // Unlike ReduceStream, any kept item of another type ends the scan, and types in
                // BuildControl are not stepped over.
                if (variableID[position].ShowTreeNode == -1)
                {
                    position--;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// The forward version of InsertLine: categoryHeader is the inclusive end, and items at -1
        /// are skipped.
        /// </summary>
        static bool ExitStream(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return false;
            }
            int position = urlID + 1;
            while (position <= categoryHeader)
            {
                if (variableID[position].LoadGroup == parentKeywords)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position++;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Gives each windowLength item the type of the nearest earlier kept item, or the tree's
        /// ProcessTemplate when there is none, and flags it when that type is nextLog or
        /// childColor. Returns 1 if any item changed.
        /// </summary>
        static int AttachFunction(BitmapTree variableID)
        {
            ActionTable type;
            int changed = 0;
            type = variableID.ProcessTemplate;
            GroupScope[] items = variableID.SearchImage;
            for (int position = 0, count = variableID.ToggleDockingPane; position < count; position++)
            {
                // A run of windowLength items all take the same type. For example, with
                // ProcessTemplate urlID, [windowLength, windowLength] becomes [urlID, urlID].
                if (items[position].LoadGroup == ActionTable.windowLength)
                {
                    items[position].LoadGroup = type;
                    if (type == ActionTable.nextLog || type == ActionTable.childColor)
                    {
                        items[position].SortBookmark = true;
                    }
                    changed = 1;
                }
                else if (items[position].ShowTreeNode != -1)
                {
                    // Items at -1 do not update the carried type.
                    type = items[position].LoadGroup;
                }
            }
            return changed;
        }
        /// <summary>
        /// Walks the items from the end. Each childColor item whose nearest earlier urlID,
        /// activeUrl or previousOptions item is previousOptions becomes nextLog. Returns 1 if any
        /// changed.
        /// </summary>
        static int ClearMenuItem(BitmapTree variableID)
        {
            ActionTable type;
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            for (int position = variableID.ToggleDockingPane - 1; position >= 0; position--)
            {
                if (items[position].LoadGroup == ActionTable.childColor)
                {
                    // When no earlier deciding item exists, the tree's ProcessTemplate decides.
                    // This backward search does not skip items at -1.
                    type = variableID.ProcessTemplate;
                    if (position > 0)
                    {
                        for (int inner = position - 1; inner >= 0; inner--)
                        {
                            if (items[inner].LoadGroup == ActionTable.urlID ||
                               items[inner].LoadGroup == ActionTable.activeUrl ||
                               items[inner].LoadGroup == ActionTable.previousOptions)
                            {
                                type = items[inner].LoadGroup;
                                break;
                            }
                        }
                    }
                    if (type == ActionTable.previousOptions)
                    {
                        items[position].LoadGroup = ActionTable.nextLog;
                        changed = 1;
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Turns every previousOptions item into activeUrl. userDataEnabled items with
        /// SelectBookmark 0x200C or 0x200D, except one at index 0, copy the type of the item before
        /// them. Returns 1 if anything changed.
        /// </summary>
        static int PrintView(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            for (int last = variableID.ToggleDockingPane - 1, position = 0; position <= last; position++)
            {
                if (items[position].LoadGroup == ActionTable.previousOptions)
                {
                    items[position].LoadGroup = ActionTable.activeUrl;
                    changed = 1;
                }
                else if (items[position].LoadGroup == ActionTable.userDataEnabled && position > 0)
                {
                    if (items[position].SelectBookmark == 0x200C || items[position].SelectBookmark == 0x200D)
                    {
                        // Since items are processed from left to right, a row of such items all
                        // end up with the type of the item before the row.
                        items[position].LoadGroup = items[position - 1].LoadGroup;
                        changed = 1;
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Turns firstAddress items into childColor when both neighbouring kept items are
        /// childColor. currentVersion items take childColor or, failing that, nextLog on the same
        /// test. Items at -1 are skipped when looking for neighbours, and every rewritten item is
        /// flagged. Returns 1 if any changed.
        /// </summary>
        static int InsertBookmark(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            int start = 0, end = variableID.ToggleDockingPane - 1;
            for (int position = start; position <= end; position++)
            {
                if (items[position].LoadGroup == ActionTable.firstAddress)
                {
                    if (InsertLine(items, start, position, ActionTable.childColor))
                    {
                        if (ExitStream(items, end, position, ActionTable.childColor))
                        {
                            items[position].LoadGroup = ActionTable.childColor;
                            items[position].SortBookmark = true;
                            changed = 1;
                        }
                    }
                }
                else if (items[position].LoadGroup == ActionTable.currentVersion)
                {
                    if (InsertLine(items, start, position, ActionTable.childColor))
                    {
                        if (ExitStream(items, end, position, ActionTable.childColor))
                        {
                            items[position].LoadGroup = ActionTable.childColor;
                            items[position].SortBookmark = true;
                            changed = 1;
                            continue;
                        }
                    }
                    // Reached only when the childColor test failed, so childColor wins when both
                    // would match.
                    if (InsertLine(items, start, position, ActionTable.nextLog))
                    {
                        if (ExitStream(items, end, position, ActionTable.nextLog))
                        {
                            items[position].LoadGroup = ActionTable.nextLog;
                            items[position].SortBookmark = true;
                            changed = 1;
                        }
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Spreads childColor to the previousUri items directly next to each childColor item on
        /// both sides, looking through items at -1. Rewritten items are flagged. Returns 1 if any
        /// changed.
        /// </summary>
        static int TestServer(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            int start = 0,
                end = variableID.ToggleDockingPane - 1;
            for (int position = start; position <= end;)
            {
                if (items[position].LoadGroup == ActionTable.childColor)
                {
                    int other;
                    if (position > 0)
                    {
                        other = position - 1;
                        // The backward scan passes over previousUri items after rewriting them and
                        // over items at -1, and stops at the first other kept item.
                        for (; other >= start; other--)
                        {
                            if (items[other].LoadGroup == ActionTable.previousUri)
                            {
                                items[other].LoadGroup = ActionTable.childColor;
                                items[other].SortBookmark = true;
                                changed = 1;
                            }
                            else if (items[other].ShowTreeNode != -1)
                            {
                                break;
                            }
                        }
                    }
                    if (position < end)
                    {
                        other = position + 1;
                        // The forward scan works the same way to the right.
                        for (; other <= end; other++)
                        {

                            if (items[other].LoadGroup == ActionTable.previousUri)
                            {
                                items[other].LoadGroup = ActionTable.childColor;
                                items[other].SortBookmark = true;
                                changed = 1;
                            }
                            else if (items[other].ShowTreeNode != -1)
                            {
                                break;
                            }
                        }
                        // Jumps to the item that stopped the forward scan, or past end, so the
                        // items just rewritten are not visited again. The stopping item may itself
                        // be childColor and is examined next.
                        position = other;
                    }
                    else
                    {
                        position++;
                    }
                }
                else
                {
                    position++;
                }
            }
            return changed;
        }
        /// <summary>
        /// Turns every firstAddress, currentVersion and previousUri item into parentKeywords.
        /// Returns 1 if any changed.
        /// </summary>
        static int TestAspect(BitmapTree variableID)
        {
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            int start = 0,
                end = variableID.ToggleDockingPane - 1;
            for (int
                position = start;
                position <= end;
                position++)
            {
                if (items[position].LoadGroup == ActionTable.firstAddress ||
                    items[position].LoadGroup == ActionTable.currentVersion ||
                    items[position].LoadGroup == ActionTable.previousUri)
                {
                    items[position].LoadGroup = ActionTable.parentKeywords;
                    changed = 1;
                }
            }
            return changed;
        }
        /// <summary>
        /// Walks the items from the end. A childColor item becomes urlID, with its flag cleared,
        /// when the nearest earlier urlID or activeUrl item is urlID. When there is no such item,
        /// or the item is first, the tree's ProcessTemplate decides. Returns 1 if any changed.
        /// </summary>
        static int BatchBuildTemplate(BitmapTree variableID)
        {
            ActionTable type;
            int changed = 0;
            GroupScope[] items = variableID.SearchImage;
            int start = 0;
            for (int position = variableID.ToggleDockingPane - 1;
                position >= start;
                position--)
            {
                if (items[position].LoadGroup == ActionTable.childColor)
                {
                    // This initial value is replaced on every path before the type is tested.
                    type = ActionTable.variableID;
                    if (position == start)
                    {
                        type = variableID.ProcessTemplate;
                    }
                    else
                    {
                        for (int inner = position - 1;
                            inner >= start;
                            inner--)
                        {
                            type = items[inner].LoadGroup;
                            if (type == ActionTable.urlID || type == ActionTable.activeUrl)
                            {
                                break;
                            }
                            // Reaching the start without a match falls back to ProcessTemplate,
                            // even though items[start] was just read.
                            if (inner == start)
                            {
                                type = variableID.ProcessTemplate;
                                break;
                            }
                        }
                    }
                    if (type == ActionTable.urlID)
                    {
                        items[position].LoadGroup = ActionTable.urlID;
                        items[position].SortBookmark = false;
                        changed = 1;
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Scans backward from just before urlID to categoryHeader, stepping over items at -1 and
        /// BuildControl types. Returns true at a urlID item and false at any other item. When the
        /// range start is reached or urlID is already the start, the boundary type parentKeywords
        /// decides.
        /// </summary>
        internal static bool ReduceStream(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            // Example: at the range start with boundary type urlID the result is true, and with
            // boundary type activeUrl it is false.
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.urlID;
            }
            int position = urlID - 1;
            while (position >= categoryHeader)
            {
                if (variableID[position].LoadGroup == ActionTable.urlID)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position--;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position--;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.urlID;
        }
        /// <summary>
        /// The forward version of ReduceStream: categoryHeader is the inclusive end index.
        /// </summary>
        static bool ReplaceDatabase(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.urlID;
            }
            int position = urlID + 1;
            while (position <= categoryHeader)
            {
                if (variableID[position].LoadGroup == ActionTable.urlID)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position++;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position++;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.urlID;
        }
        /// <summary>
        /// Same backward scan as ReduceStream, but it looks for activeUrl and compares the boundary
        /// type with activeUrl.
        /// </summary>
        static bool ListSymbol(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.activeUrl;
            }
            int position = urlID - 1;
            while (position >= categoryHeader)
            {
                if (variableID[position].LoadGroup == ActionTable.activeUrl)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position--;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position--;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.activeUrl;
        }
        /// <summary>
        /// Same forward scan as ReplaceDatabase, but it looks for activeUrl and compares the
        /// boundary type with activeUrl.
        /// </summary>
        static bool ProcessAddin(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.activeUrl;
            }
            int position = urlID + 1;
            while (position <= categoryHeader)
            {
                if (variableID[position].LoadGroup == ActionTable.activeUrl)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position++;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position++;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.activeUrl;
        }
        /// <summary>
        /// Like ListSymbol, but a kept item with its SortBookmark flag set also counts as a match,
        /// whatever its type.
        /// </summary>
        internal static bool RebuildImage(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.activeUrl;
            }
            int position = urlID - 1;
            while (position >= categoryHeader)
            {
                // The flag test comes before the -1 test, so a flagged item at -1 still counts as
                // a match.
                if (variableID[position].LoadGroup == ActionTable.activeUrl ||
                    variableID[position].SortBookmark)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position--;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position--;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.activeUrl;
        }
        /// <summary>
        /// The forward version of RebuildImage, with the same flag rule.
        /// </summary>
        static bool ToggleComponent(GroupScope[] variableID, int categoryHeader, int urlID, ActionTable parentKeywords)
        {
            if (urlID == categoryHeader)
            {
                return parentKeywords == ActionTable.activeUrl;
            }
            int position = urlID + 1;
            while (position <= categoryHeader)
            {
                if (variableID[position].LoadGroup == ActionTable.activeUrl ||
                    variableID[position].SortBookmark)
                {
                    return true;
                }
                if (variableID[position].ShowTreeNode == -1)
                {
                    position++;
                }
                else if (BuildControl(variableID[position].LoadGroup))
                {
                    position++;
                }
                else
                {
                    return false;
                }
            }
            return parentKeywords == ActionTable.activeUrl;
        }
        /// <summary>
        /// Appends a sequence to the StubManager's chain, with SaveTemplate as head and SortStream
        /// as tail. The tail must point at the last element whenever the head is set.
        /// </summary>
        static void UnregisterAssistant(StubManager variableID, QueueResolver categoryHeader)
        {
            if (variableID.SaveTemplate == null)
            {
                variableID.SaveTemplate = categoryHeader;
            }
            else
            {
                variableID.SortStream.SelectBookmark = categoryHeader;
            }
            variableID.SortStream = categoryHeader;
        }
        /// <summary>
        /// Appends a tree to the chain with head ReplaceRegistry and tail BuildControl, keeping the
        /// same head and tail rule as UnregisterAssistant.
        /// </summary>
        static void SelectOutline(StubManager variableID, ConnectionTree categoryHeader)
        {
            if (variableID.ReplaceRegistry == null)
            {
                variableID.ReplaceRegistry = categoryHeader;
            }
            else
            {
                variableID.BuildControl.DisposeResource = categoryHeader;
            }
            variableID.BuildControl = categoryHeader;
        }
        /// <summary>
        /// Appends a PathEditor to a tree's editor list, with CloneVector as head and
        /// SelectBookmark as tail.
        /// </summary>
        static void RebuildControl(ConnectionTree variableID, PathEditor categoryHeader)
        {
            if (variableID.CloneVector == null)
            {
                variableID.CloneVector = categoryHeader;
            }
            else
            {
                variableID.SelectBookmark.RemoveXmlFile = categoryHeader;
            }
            variableID.SelectBookmark = categoryHeader;
        }
        /// <summary>
        /// Finds one segment starting at categoryHeader within the inclusive end urlID. The segment
        /// ends before the first kept item whose level differs from the segment's, or right after
        /// an item with DeployNetwork set. Returns true when it runs to the end. The out values are
        /// the next start (-1 at the end), the segment level (-1 if every item was at -1) and the
        /// length.
        /// </summary>
        static bool HideControl(GroupScope[] variableID, int categoryHeader, int urlID, out int parentKeywords, out int activeUrl, out int childColor)
        {
            int runLevel, level;
            bool isolate;
            int position = categoryHeader;
            runLevel = -1;
            while (position <= urlID)
            {
                level = variableID[position].ShowTreeNode;
                isolate = false;
                if (level != -1)
                {
                    // Only kept items can end a segment as openers. An item at -1 with
                    // DeployNetwork set is passed over.
                    if (variableID[position].DeployNetwork)
                    {
                        isolate = true;
                    }
                    if (runLevel == -1)
                    {
                        runLevel = level;
                    }
                    else
                    {
                        if (level != runLevel)
                        {
                            break;
                        }
                    }
                }
                position++;
                // The opener is counted in this segment because the position moves past it before
                // the break.
                if (isolate == true)
                {
                    break;
                }
            }
            // The length counts items at -1 inside the segment as well.
            activeUrl = runLevel;
            childColor = position - categoryHeader;
            if (position > urlID)
            {
                parentKeywords = -1;
                return true;
            }
            parentKeywords = position;
            return false;
        }
        /// <summary>
        /// Sets each sequence's start type from the higher of its own level and the previous
        /// sequence's level, and its end type from the higher of its own level and the next one's.
        /// The base level stands in for a missing neighbour. Odd gives activeUrl and even gives
        /// urlID.
        /// </summary>
        static void ProcessTreeNode(StubManager variableID)
        {
            int previousLevel, nextLevel, maxLevel;
            QueueResolver sequence = variableID.SaveTemplate;
            if (sequence == null)
            {
                return;
            }
            previousLevel = variableID.RegisterControl;
            while (sequence != null)
            {
                if (sequence.SelectBookmark == null)
                {
                    nextLevel = variableID.RegisterControl;
                }
                else
                {
                    nextLevel = sequence.SelectBookmark.SaveTemplate;
                }
                // Example with base 0 and sequence levels 1 then 2: the first sequence starts
                // activeUrl (max 1) and ends urlID (max 2), and the second starts urlID (max 2)
                // and ends urlID (max with base 0 is 2).
                maxLevel = previousLevel > sequence.SaveTemplate ? previousLevel : sequence.SaveTemplate;
                sequence.SortStream = maxLevel % 2 == 1 ? ActionTable.activeUrl : ActionTable.urlID;
                // For the last sequence the next level is the base level.
                maxLevel = nextLevel > sequence.SaveTemplate ? nextLevel : sequence.SaveTemplate;
                sequence.ReplaceRegistry = maxLevel % 2 == 1 ? ActionTable.activeUrl : ActionTable.urlID;
                previousLevel = sequence.SaveTemplate;
                sequence = sequence.SelectBookmark;
            }
        }
        /// <summary>
        /// Gives each tree the start type of its first sequence and the end type of its last
        /// sequence.
        /// </summary>
        static void RebuildAddin(StubManager variableID)
        {
            int baseLevel, maxLevel;
            for (ConnectionTree tree = variableID.ReplaceRegistry, nextTree; tree != null; tree = nextTree)
            {
                tree.DeployNetwork = tree.CloneVector.TestCommand.SortStream;
                tree.SaveNetwork = tree.SelectBookmark.TestCommand.ReplaceRegistry;
                // When the last sequence ends in an opener, its end type is based on the base
                // level and the tree's SortBookmark level instead of the next sequence.
                if (tree.SelectBookmark.TestCommand.SaveNetwork.DeployNetwork)
                {
                    baseLevel = variableID.RegisterControl;
                    maxLevel = baseLevel > tree.SortBookmark ? baseLevel : tree.SortBookmark;
                    tree.SaveNetwork = maxLevel % 2 == 1 ? ActionTable.activeUrl : ActionTable.urlID;
                }
                nextTree = tree.DisposeResource;
            }
        }
        /// <summary>
        /// Wraps the QueueResolver constructor. Its arguments are the segment number, the items,
        /// the inclusive bounds, the level and the length.
        /// </summary>
        static QueueResolver DisposeReference(int variableID, GroupScope[] categoryHeader, int urlID, int parentKeywords, int activeUrl, int childColor)
        {
            return new QueueResolver(variableID, categoryHeader, urlID, parentKeywords, activeUrl, childColor);
        }
        /// <summary>
        /// True only for the four listed types. BuildControl and UpdateDomain also use it.
        /// </summary>
        static bool AddSymbol(ActionTable variableID)
        {
            if (variableID == ActionTable.activeQuery || variableID == ActionTable.activePropStore || variableID == ActionTable.captionSet ||
                variableID == ActionTable.childAddress)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the type of the first item in the sequence's inclusive range that is not at -1,
        /// or ActionTable.variableID when every item is at -1.
        /// </summary>
        internal static ActionTable IncreaseVector(QueueResolver variableID)
        {
            int position = variableID.FreeComponent;
            while (position <= variableID.DeployNetwork)
            {
                if (variableID.LoadGroup[position].ShowTreeNode != -1)
                {
                    return variableID.LoadGroup[position].LoadGroup;
                }
                position++;
            }
            return ActionTable.variableID;
        }
        /// <summary>
        /// Returns the next odd level above the given one, or -1 when that passes AttachFunction.
        /// Example with a ceiling of 125: 0 gives 1, 1 gives 3, 124 gives 125, and 125 gives -1
        /// because 127 is too high.
        /// </summary>
        static int RebuildSymbol(StubManager variableID, int categoryHeader)
        {
            int level;
            if (categoryHeader % 2 == 1)
            {
                level = categoryHeader + 2;
            }
            else
            {
                level = categoryHeader + 1;
            }
            if (level <= variableID.AttachFunction)
            {
                return level;
            }
            return -1;
        }
        /// <summary>
        /// Returns the next even level above the given one, or -1 when it passes AttachFunction -
        /// 1. Example with a ceiling of 125: 0 gives 2, 1 gives 2, 123 gives 124, and 124 gives -1.
        /// </summary>
        static int DeployNode(StubManager variableID, int categoryHeader)
        {
            int level;
            if (categoryHeader % 2 == 0)
            {
                level = categoryHeader + 2;
            }
            else
            {
                level = categoryHeader + 1;
            }
            if (level <= variableID.AttachFunction - 1)
            {
                return level;
            }
            return -1;
        }
        /// <summary>
        /// Scans the half-open range [categoryHeader, urlID) for the first deciding type, jumping
        /// over bracketed groups. Returns 1 for activeUrl or previousOptions, and 0 for urlID, for
        /// an unmatched opener or when nothing decides.
        /// </summary>
        static int QuoteBitmap(GroupScope[] variableID, int categoryHeader, int urlID)
        {
            ActionTable type;
            for (int position = categoryHeader; position < urlID;)
            {
                type = variableID[position].LoadGroup;
                if (type == ActionTable.urlID)
                {
                    return 0;
                }
                if (type == ActionTable.activeUrl ||
                    type == ActionTable.previousOptions)
                {
                    return 1;
                }
                if (variableID[position].DeployNetwork)
                {
                    int closeIndex;
                    if (DisposeResource(position, variableID, out closeIndex))
                    {
                        position = closeIndex + 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    position++;
                }
            }
            return 0;
        }
        /// <summary>
        /// Gives each sequence its own BuildControl array holding a copy of its inclusive item
        /// range, with indexes shifted so that FreeComponent maps to 0. Always returns 1.
        /// </summary>
        static int RegisterAspect(QueueResolver variableID)
        {
            while (variableID != null)
            {
                variableID.BuildControl = new GroupScope[variableID.RegisterControl];
                int position = variableID.FreeComponent;
                while (position <= variableID.DeployNetwork)
                {
                    variableID.BuildControl[position - variableID.FreeComponent] = variableID.LoadGroup[position];
                    position++;
                }
                variableID = variableID.SelectBookmark;
            }
            return 1;
        }
        /// <summary>
        /// Resets to the base level the items whose FreeComponent type is containerList or
        /// keywordsAvailable, along with the currentQuery and AddSymbol-type items just before
        /// them. It does the same for such items at the end of the first StubManager.ShowTreeNode
        /// items.
        /// </summary>
        static int UpdateDomain(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            GroupScope[] items = variableID.TestView;
            for (int index = 0, count = variableID.ShowTreeNode; index < count; index++)
            {
                // Reads the FreeComponent field of each item, not LoadGroup, so the types
                // rewritten by the table passes do not affect this test.
                if (items[index].FreeComponent == ActionTable.containerList || items[index].FreeComponent == ActionTable.keywordsAvailable)
                {
                    if (items[index].ShowTreeNode != variableID.RegisterControl)
                    {
                        items[index].ShowTreeNode = variableID.RegisterControl;
                        variableID.SortBookmark = 1;
                    }
                    if (index > 0)
                    {
                        // The backward reset stops at the first earlier item of another type whose
                        // TestView is not -1.
                        for (int inner = index - 1; inner >= 0; inner--)
                        {
                            if (items[inner].FreeComponent == ActionTable.currentQuery)
                            {
                                items[inner].ShowTreeNode = variableID.RegisterControl;
                            }
                            else if (AddSymbol(items[inner].FreeComponent))
                            {
                                items[inner].ShowTreeNode = variableID.RegisterControl;
                            }
                            else if (items[inner].TestView != -1)
                            {
                                break;
                            }
                        }
                    }
                }
                // Runs once, on the last index, to reset the trailing run of currentQuery and
                // AddSymbol-type items. It stops at the first kept item of another type.
                if (index == count - 1)
                {
                    for (int inner = index; inner >= 0; inner--)
                    {
                        if (items[inner].FreeComponent == ActionTable.currentQuery)
                        {
                            items[inner].ShowTreeNode = variableID.RegisterControl;
                            variableID.SortBookmark = 1;
                        }
                        else if (AddSymbol(items[inner].FreeComponent))
                        {
                            items[inner].ShowTreeNode = variableID.RegisterControl;
                            variableID.SortBookmark = 1;
                        }
                        else if (items[inner].ShowTreeNode != -1)
                        {
                            break;
                        }
                    }
                }
            }
            variableID.FreeComponent = ToolbarStream.activeVariable;
            return 1;
        }
        /// <summary>
        /// Reverses the SaveTemplate values across the inclusive range, using each item's
        /// SortStream as a temporary buffer. Those SortStream values are overwritten.
        /// </summary>
        static void BuildServer(StubManager variableID, int categoryHeader, int urlID)
        {
            int position = categoryHeader, mirror = urlID;
            while (position <= urlID)
            {
                // Writing straight into SaveTemplate would overwrite values before they are read.
                // Example: [a, b, c] is first staged as SortStream [c, b, a], then copied back.
                variableID.TestView[position].SortStream = variableID.TestView[mirror].SaveTemplate;
                position++;
                mirror--;
            }
            position = categoryHeader;
            while (position <= urlID)
            {

                variableID.TestView[position].SaveTemplate = variableID.TestView[position].SortStream;
                position++;
            }
        }
        /// <summary>
        /// Reverses the SaveTemplate values over runs, level by level. Starting from the highest
        /// level and going down to the lowest odd level, each stretch of items at or above that
        /// level, with items at -1 inside it, has its values reversed. Only the first
        /// StubManager.ShowTreeNode items take part.
        /// </summary>
        static int JoinToolbar(StubManager variableID)
        {
            variableID.SortBookmark = 0;
            int position,
                runStart;
            bool inRun, multiple;
            int level,
                runEnd;
            GroupScope[] items = variableID.TestView;

            int index = 0,
                count = variableID.ShowTreeNode;

            int highest = 0;
            // 126 is above the highest level the ceiling allows, so it stands for "no odd level
            // seen". If no odd level is found, the loop below runs only when the highest level
            // reaches 126.
            int lowestOdd = 126;
            bool allRemoved = true;
            for (; index < count; index++)
            {
                if (items[index].ShowTreeNode != -1)
                {
                    allRemoved = false;
                    if (items[index].ShowTreeNode > highest)
                    {
                        highest = items[index].ShowTreeNode;
                    }
                    if (items[index].ShowTreeNode % 2 == 1)
                    {
                        if (items[index].ShowTreeNode < lowestOdd)
                        {
                            lowestOdd = items[index].ShowTreeNode;
                        }
                    }
                }
            }
            // With every item at -1 there is nothing to reverse, but the stage is still recorded.
            if (allRemoved)
            {
                variableID.FreeComponent = ToolbarStream.logInstance;
                return 1;
            }
            // Example with levels [0,1,2,2]: at level 2 the range 2 to 3 is reversed, and at level
            // 1 the range 1 to 3 is reversed. Level 0 is below the lowest odd level and is not
            // processed.
            for (level = highest; level >= lowestOdd; level--)
            {
                position = 0;
                items = variableID.TestView;
                index = 0;

                inRun = false;
                multiple = false;
                runStart = -1;
                runEnd = -1;

                while (position < variableID.ShowTreeNode)
                {
                    // The first qualifying item opens the run, and each later one extends runEnd
                    // and sets multiple.
                    if (items[index].ShowTreeNode >= level)
                    {

                        if (!inRun)
                        {
                            inRun = true;
                            runStart = position;
                        }
                        else
                        {
                            multiple = true;
                            runEnd = position;
                        }

                    }
                    else if (items[index].ShowTreeNode == -1)
                    {

                        // Items at -1 inside a run extend it, so they move with the reversed
                        // values.
                        if (inRun)
                        {
                            runEnd = position;
                        }
                    }
                    else
                    {
                        // A kept item below the level ends the run, and the run is reversed if it
                        // spans more than one position.
                        inRun = false;
                        if (runEnd > runStart && multiple)
                        {
                            BuildServer(variableID, runStart, runEnd);
                            variableID.SortBookmark = 1;
                        }
                        runStart = -1;
                        runEnd = -1;
                    }
                    position++;
                    index++;
                }
                // A run still open at the end of the items is handled here, because no lower item
                // came after it to close it.
                if (inRun && runEnd > runStart && multiple)
                {
                    BuildServer(variableID, runStart, runEnd);
                    variableID.SortBookmark = 1;
                }
            }
            variableID.FreeComponent = ToolbarStream.logInstance;
            return 1;
        }
    }
}
