/*
 * Computes an embedding level for every item in a NetworkLayout's SaveProcess array, then derives
 * a visual order and direction runs from those levels, staged like a bidirectional text algorithm.
 * CopyPackage caps levels at 125 and calls DisconnectWindow, which runs the stages in a fixed
 * order: paragraph level, explicit levels, removal of control items (their level becomes -1),
 * level runs, run sequences, the table-driven type rules, implicit levels, whitespace reset and
 * reordering. Each stage clears and then sets layout.PublishTreeNode as a changed flag and writes
 * a stage marker into layout.EditIcon. Later stages read the levels, types and linked lists that
 * earlier stages left on the layout. CheckVector, a separate entry point, splits levelled items
 * into same-level runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Every member is static, so all working state lives on the NetworkLayout passed in, or in
    /// objects created for a single call. The only state shared between calls is the rules table.
    /// </summary>
    internal class PluginCollection
    {
        /// <summary>
        /// Nothing is initialised here, because an instance has no fields of its own.
        /// </summary>
        public PluginCollection()
        {
        }

        /// <summary>
        /// Each entry pairs a ConnectionTable delegate that wraps one rule method with three
        /// SolutionQueue.TestLine values. RunRule picks an entry with (int)rule, so an entry's
        /// position alone decides which method runs for a given PartitionSite value. Reordering or
        /// inserting entries silently reroutes every rule after that point. SkipRule fills the last
        /// slot and always reports success.
        /// </summary>
        private static MenuItemQueue[] rules = new MenuItemQueue[] { new MenuItemQueue(new ConnectionTable(ResolveNonSpacingMarks), SolutionQueue.TestLine(83402), SolutionQueue.TestLine(83445), SolutionQueue.TestLine(83450)), new MenuItemQueue(new ConnectionTable(ResolveEuropeanNumbersAfterArabic), SolutionQueue.TestLine(83501), SolutionQueue.TestLine(83546), SolutionQueue.TestLine(83551)), new MenuItemQueue(new ConnectionTable(ResolveArabicLetters), SolutionQueue.TestLine(83604), SolutionQueue.TestLine(83623), SolutionQueue.TestLine(83628)), new MenuItemQueue(new ConnectionTable(ResolveSeparators), SolutionQueue.TestLine(83653), SolutionQueue.TestLine(83688), SolutionQueue.TestLine(83693)), new MenuItemQueue(new ConnectionTable(ResolveTerminators), SolutionQueue.TestLine(83734), SolutionQueue.TestLine(83771), SolutionQueue.TestLine(83776)), new MenuItemQueue(new ConnectionTable(ResolveOtherSeparators), SolutionQueue.TestLine(83819), SolutionQueue.TestLine(83846), SolutionQueue.TestLine(83851)), new MenuItemQueue(new ConnectionTable(ResolveEuropeanNumbersAfterLeft), SolutionQueue.TestLine(83892), SolutionQueue.TestLine(83911), SolutionQueue.TestLine(83916)), new MenuItemQueue(new ConnectionTable(ResolvePairedBrackets), SolutionQueue.TestLine(83941), SolutionQueue.TestLine(83984), SolutionQueue.TestLine(83989)), new MenuItemQueue(new ConnectionTable(ResolveNeutralsBetweenStrong), SolutionQueue.TestLine(84040), SolutionQueue.TestLine(84089), SolutionQueue.TestLine(84094)), new MenuItemQueue(new ConnectionTable(ResolveRemainingNeutrals), SolutionQueue.TestLine(84153), SolutionQueue.TestLine(84198), SolutionQueue.TestLine(84203)), new MenuItemQueue(new ConnectionTable(SkipRule), SolutionQueue.TestLine(84258), SolutionQueue.TestLine(84269), SolutionQueue.TestLine(84274)) };

        /// <summary>
        /// Returns true as soon as one code classifies as namesSet, valuesLength or idCollection,
        /// and false otherwise. An empty array therefore gives false without any lookup.
        /// </summary>
        internal static bool TestLine(int[] codes)
        {
            for (int i = 0; i < codes.Length; i++)
            {
                // Masking with 0x1F keeps only the low five bits of the lookup result. That limits
                // the cast to values 0 through 31 before it is compared against TemplateStack
                // members.
                TemplateStack type = (TemplateStack)(NetworkSerializer.ExtractDeployment(codes[i]) & 0x1F);
                if (type == TemplateStack.namesSet || type == TemplateStack.valuesLength || type == TemplateStack.idCollection)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Groups the items that still have a level into consecutive runs of equal level, copies
        /// each run's FindXmlFile values into its own array, and returns the runs in array order,
        /// reversed for RightToLeft. For example, levels [0,0,1,-1,1,2] yield three runs: level 0
        /// with two codes, level 1 with two codes (the removed item is skipped and does not split
        /// the run), and level 2 with one code.
        /// </summary>
        internal static List<MemoryQueue> CheckVector(NetworkLayout layout, PdfTextDirection direction)
        {
            // The codes buffer is sized for every item, but only items with a level are written
            // into it, packed without gaps. A run's offset and length therefore index this packed
            // array, not SaveProcess.
            int[] codes = new int[layout.SaveProcess.Length];
            MemoryQueue run = null;
            List<MemoryQueue> runs = new List<MemoryQueue>();
            int count = 0;
            // Starting at -1, which no kept item has, forces the first kept item to open a new
            // run.
            int lastLevel = -1;
            for (int i = 0; i < layout.SaveProcess.Length; i++)
            {
                // Items at level -1 are skipped entirely. They neither add a code nor end the
                // current run.
                if (layout.SaveProcess[i].SearchActivity != -1)
                {
                    if (lastLevel != layout.SaveProcess[i].SearchActivity)
                    {
                        run = new MemoryQueue();
                        runs.Add(run);
                        // activeValues records where this run starts in the packed codes, and
                        // urlDisposed counts its codes. Both are later used for the byte copy.
                        run.activeValues = count;
                        run.urlDisposed = 1;
                        // An even level gives LeftToRight and an odd level gives RightToLeft, so
                        // levels 0 and 2 are left-to-right and levels 1 and 3 are right-to-left.
                        run.keywordsMap = layout.SaveProcess[i].SearchActivity % 2 == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                        lastLevel = layout.SaveProcess[i].SearchActivity;
                    }
                    else
                    {
                        run.urlDisposed++;
                    }
                    codes[count] = layout.SaveProcess[i].FindXmlFile;
                    count++;
                }
            }
            for (int i = 0; i < runs.Count; i++)
            {
                runs[i].versionSet = new int[runs[i].urlDisposed];
                // Buffer.BlockCopy counts bytes, not elements, so both the offset and the length
                // are multiplied by sizeof(int). A run starting at packed index 2 with 2 codes
                // copies bytes 8 through 15.
                Buffer.BlockCopy(codes, sizeof(int) * runs[i].activeValues, runs[i].versionSet, 0, sizeof(int) * runs[i].urlDisposed);
            }
            if (direction == PdfTextDirection.RightToLeft)
            {
                // Only the order of the runs is reversed. The codes inside each run keep their
                // logical order.
                runs.Reverse();
            }
            return runs;
        }

        /// <summary>
        /// Setting RegisterImage to 125 fixes the ceiling that NextOddLevel (at most 125) and
        /// NextEvenLevel (at most 124) check before any level is pushed. The full pipeline then
        /// runs.
        /// </summary>
        internal static int CopyPackage(NetworkLayout layout)
        {
            layout.RegisterImage = 125;
            return DisconnectWindow(layout);
        }
        /// <summary>
        /// Runs the stages strictly in this order, because each one reads what the previous ones
        /// left on the layout. For example, RemoveExplicitCodes needs the levels from
        /// ResolveExplicitLevels, and the rules need the sequences built just before them. The
        /// first stage that does not return 1 aborts with -4, and later stages do not run. Of the
        /// stages called here, only BuildLevelRuns and the RunRule-based ones contain a path that
        /// returns something other than 1.
        /// </summary>
        internal static int DisconnectWindow(NetworkLayout layout)
        {
            if (DetermineParagraphLevel(layout) != 1)
            {
                return -4;
            }
            if (ResolveExplicitLevels(layout) != 1)
            {
                return -4;
            }
            if (RemoveExplicitCodes(layout) != 1)
            {
                return -4;
            }
            if (BuildLevelRuns(layout) != 1)
            {
                return -4;
            }
            if (BuildIsolatingRunSequences(layout) != 1)
            {
                return -4;
            }
            if (ResolveWeakTypes(layout) != 1)
            {
                return -4;
            }
            // These three rule passes run after the seven weak-type passes, in this order. Which
            // method each one reaches depends on that PartitionSite value's index into the rules
            // table.
            if (RunRule(layout, PartitionSite.handlerInstance) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.namesSet) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.lastUrl) != 1)
            {
                return -4;
            }
            if (ResolveImplicitLevels(layout) != 1)
            {
                return -4;
            }
            if (ResetWhitespaceLevels(layout) != 1)
            {
                return -4;
            }
            if (ReorderLevels(layout) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Applies one rule to each run sequence in the list headed by layout.HideServer, following
        /// RemoveDirectory links. A single ToolbarEditor is reused, and all five of its fields are
        /// overwritten for every sequence, so nothing leaks from one sequence to the next. A rule
        /// result of 1 marks the layout as changed, 0 means nothing changed, and -1 stops the walk.
        /// With no sequences, result stays 1 and the pass succeeds.
        /// </summary>
        private static int RunRule(NetworkLayout layout, PartitionSite rule)
        {
            MenuItemQueue entry = PluginCollection.rules[(int)rule];
            ToolbarEditor context = new ToolbarEditor();
            layout.PublishTreeNode = 0;
            int result = 1;
            for (DiskList sequence = layout.HideServer; sequence != null; sequence = sequence.RemoveDirectory)
            {
                // The context receives the sequence's item array and count, the value compared
                // with the paragraph level in AssignSequenceBoundaryTypes, and the start and end
                // boundary types that the rules use when no strong item lies before or after a
                // position.
                context.TestIcon = sequence.CheckTextFile;
                context.OpenPlugin = sequence.ExtractImage;
                context.ReplaceToolbar = sequence.EditIcon;
                context.OpenContext = sequence.PublishTreeNode;
                context.RemoveDirectory = sequence.ExtractDeployment;
                result = entry.DisconnectWindow(context);
                if (result == 1)
                {
                    layout.PublishTreeNode = 1;
                }
                else if (result == -1)
                {
                    break;
                }
            }
            // The stage marker for the rule just applied is written even when the loop stopped
            // early on -1. This lets the marker record the last rule attempted.
            switch (rule)
            {
                case PartitionSite.activeValues:
                    layout.EditIcon = MenuInvoker.handlerInstance;
                    break;
                case PartitionSite.urlDisposed:
                    layout.EditIcon = MenuInvoker.namesSet;
                    break;
                case PartitionSite.keywordsMap:
                    layout.EditIcon = MenuInvoker.lastUrl;
                    break;
                case PartitionSite.versionSet:
                    layout.EditIcon = MenuInvoker.variableAvailable;
                    break;
                case PartitionSite.valuesLength:
                    layout.EditIcon = MenuInvoker.addressCount;
                    break;
                case PartitionSite.nextData:
                    layout.EditIcon = MenuInvoker.filterHandle;
                    break;
                case PartitionSite.variable:
                    layout.EditIcon = MenuInvoker.idCollection;
                    break;
                case PartitionSite.handlerInstance:
                    layout.EditIcon = MenuInvoker.childReason;
                    break;
                case PartitionSite.namesSet:
                    layout.EditIcon = MenuInvoker.queryInstance;
                    break;
                case PartitionSite.lastUrl:
                    layout.EditIcon = MenuInvoker.timerID;
                    break;
            }
            // Only a -1 from the last rule called counts as failure. A 0, meaning the rule found
            // nothing to change, still returns success.
            if (result != -1)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Runs seven rule passes in a fixed order, and each pass finishes every sequence before
        /// the next starts. Each pass therefore sees the types the earlier passes rewrote; for
        /// example, a rule that looks for nextData sees items that an earlier pass turned into
        /// nextData. The first failure returns -4.
        /// </summary>
        private static int ResolveWeakTypes(NetworkLayout layout)
        {
            if (RunRule(layout, PartitionSite.activeValues) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.urlDisposed) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.keywordsMap) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.versionSet) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.valuesLength) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.nextData) != 1)
            {
                return -4;
            }
            if (RunRule(layout, PartitionSite.variable) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Sets the paragraph level from the layout option. urlDisposed forces level 1. keywordsMap
        /// scans for the first deciding type: valuesLength or idCollection sets level 1, while
        /// keywordsMap leaves the level as it was. Any other option leaves SearchActivity
        /// untouched. For example, [opener, valuesLength, currentCancel, keywordsMap] jumps from
        /// index 0 to 3 and stops on keywordsMap, so the level stays unchanged.
        /// </summary>
        private static int DetermineParagraphLevel(NetworkLayout layout)
        {
            if (layout.CheckTextFile == Options.urlDisposed)
            {
                layout.SearchActivity = 1;
            }
            else if (layout.CheckTextFile == Options.keywordsMap)
            {
                TemplateStack type;
                int index = 0;
                while (index < layout.SaveProcess.Length)
                {
                    type = layout.SaveProcess[index].ExtractImage;
                    if (type == TemplateStack.keywordsMap)
                    {
                        break;
                    }
                    if (type == TemplateStack.valuesLength || type == TemplateStack.idCollection)
                    {
                        layout.SearchActivity = 1;
                        break;
                    }
                    // Items flagged PublishTreeNode open a nested range that ends at a matching
                    // currentCancel. The scan skips the whole range, so types inside it cannot
                    // decide the paragraph level.
                    if (layout.SaveProcess[index].PublishTreeNode)
                    {
                        int pdiIndex;
                        if (!FindMatchingPdi(index, layout.SaveProcess, out pdiIndex))
                        {
                            // With no matching closer, the rest of the text lies inside the range,
                            // so the scan ends without setting a level.
                            break;
                        }
                        index = pdiIndex + 1;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            layout.PublishTreeNode = 1;
            layout.EditIcon = MenuInvoker.keywordsMap;
            return 1;
        }
        /// <summary>
        /// Same decision as DetermineParagraphLevel, except that it does not skip nested ranges and
        /// is bounded by layout.IncreaseTextFile rather than the array length. A deciding type
        /// inside a nested range therefore counts here.
        /// </summary>
        private static int DetermineParagraphLevelSimple(NetworkLayout layout)
        {
            if (layout.CheckTextFile == Options.urlDisposed)
            {
                layout.SearchActivity = 1;
            }
            else if (layout.CheckTextFile == Options.keywordsMap)
            {
                TemplateStack type;
                DeploymentManager[] items = layout.SaveProcess;
                for (int i = 0, count = layout.IncreaseTextFile; i < count; i++)
                {
                    type = items[i].ExtractImage;
                    if (type == TemplateStack.keywordsMap)
                    {
                        break;
                    }
                    if (type == TemplateStack.valuesLength || type == TemplateStack.idCollection)
                    {
                        layout.SearchActivity = 1;
                        break;
                    }
                }
            }
            layout.PublishTreeNode = 1;
            layout.EditIcon = MenuInvoker.keywordsMap;
            return 1;
        }

        /// <summary>
        /// Searches forward from the opener at index for its matching currentCancel, counting
        /// nesting depth. Another flagged opener adds one and each currentCancel subtracts one. For
        /// openers at indices 2 and 3 and currentCancel at 5 and 6, a search from 2 reaches depth
        /// 2, then 1, then 0 at index 6, which it returns. Reaching the end first returns false
        /// with pdiIndex -1.
        /// </summary>
        private static bool FindMatchingPdi(int index, DeploymentManager[] items, out int pdiIndex)
        {
            pdiIndex = -1;
            int depth = 1;
            index++;
            for (; index < items.Length; index++)
            {
                // The currentCancel test comes first, so an item that is both a closer and flagged
                // as an opener is counted only as a closer.
                if (items[index].ExtractImage == TemplateStack.currentCancel)
                {
                    depth--;
                    if (depth == 0)
                    {
                        pdiIndex = index;
                        return true;
                    }
                }
                else if (items[index].PublishTreeNode)
                {
                    depth++;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks backward from end-1 to start. Each timerID raises the depth, and each of the four
        /// opener types lowers it. The result is true when an opener is found that no later timerID
        /// has already matched. For [userDataCache, timerID, timerID], end 1 gives true, while end
        /// 2 gives false because the timerID at index 1 consumes the opener.
        /// </summary>
        private static bool HasMatchingEmbedding(DeploymentManager[] items, int end, int start)
        {
            TemplateStack type;
            int depth = 1;
            int index = end;
            while (index > start)
            {
                index--;
                type = items[index].ExtractImage;
                if (type == TemplateStack.timerID)
                {
                    depth++;
                }
                else if (type == TemplateStack.userDataCache || type == TemplateStack.previousReason || type == TemplateStack.keywordsID || type == TemplateStack.outputCollection)
                {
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
        /// A reduced explicit-level pass. It pushes a level/status entry for the four opener types
        /// and restores the saved entry on a timerID that has a matching opener. There are no
        /// overflow counters and no isolate handling. When nextLevel is -1 the opener is ignored,
        /// so the level does not change.
        /// </summary>
        private static int ResolveExplicitLevelsSimple(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            TemplateStack type;
            DeploymentManager item;
            int nextLevel;
            int level = layout.SearchActivity;
            ClientService status = ClientService.activeValues;
            AddinOptions entry;
            OutlineType stack = new OutlineType();
            for (int i = 0; i < layout.SaveProcess.Length; i++)
            {
                item = layout.SaveProcess[i];
                type = item.ExtractImage;
                switch (type)
                {
                    case TemplateStack.previousReason:
                        nextLevel = NextOddLevel(layout, level);
                        if (nextLevel == -1)
                        {
                            break;
                        }
                        entry = stack.CheckVector(level, status);
                        stack.DisconnectWindow(layout, entry);
                        level = nextLevel;
                        status = ClientService.activeValues;
                        break;
                    case TemplateStack.userDataCache:
                        nextLevel = NextEvenLevel(layout, level);
                        if (nextLevel == -1)
                        {
                            break;
                        }
                        entry = stack.CheckVector(level, status);
                        stack.DisconnectWindow(layout, entry);
                        level = nextLevel;
                        status = ClientService.activeValues;
                        break;
                    case TemplateStack.outputCollection:
                        nextLevel = NextOddLevel(layout, level);
                        if (nextLevel == -1)
                        {
                            break;
                        }
                        entry = stack.CheckVector(level, status);
                        stack.DisconnectWindow(layout, entry);
                        level = nextLevel;
                        status = ClientService.keywordsMap;
                        break;
                    case TemplateStack.keywordsID:
                        nextLevel = NextEvenLevel(layout, level);
                        if (nextLevel == -1)
                        {
                            break;
                        }
                        entry = stack.CheckVector(level, status);
                        stack.DisconnectWindow(layout, entry);
                        level = nextLevel;
                        status = ClientService.urlDisposed;
                        break;
                    case TemplateStack.timerID:
                        if (!HasMatchingEmbedding(layout.SaveProcess, i, 0))
                        {
                            break;
                        }
                        // The removed entry carries the level and status that were current before
                        // the matching opener, and the following items return to that level and
                        // status.
                        entry = stack.TestIcon();
                        level = entry.CopyPackage;
                        status = entry.DisconnectWindow;
                        break;
                    case TemplateStack.variableAvailable:
                        item.SearchActivity = layout.SearchActivity;
                        layout.PublishTreeNode = 1;
                        break;
                    case TemplateStack.queryInstance:
                        break;
                    default:
                        // Status keywordsMap rewrites the item's type to valuesLength and status
                        // urlDisposed rewrites it to keywordsMap. Both clear EditIcon, so a forced
                        // item no longer counts on the valuesLength side in BuildAction.
                        item.SearchActivity = level;
                        if (status == ClientService.keywordsMap)
                        {
                            item.ExtractImage = TemplateStack.valuesLength;
                            item.EditIcon = false;
                        }
                        else if (status == ClientService.urlDisposed)
                        {
                            item.ExtractImage = TemplateStack.keywordsMap;
                            item.EditIcon = false;
                        }
                        layout.PublishTreeNode = 1;
                        break;
                }
            }
            layout.EditIcon = MenuInvoker.versionSet;
            return 1;
        }
        /// <summary>
        /// Assigns explicit levels with a stack of entries. Each entry holds a level (CopyPackage),
        /// a status (DisconnectWindow) and a flag (TestIcon) that is true for entries pushed by the
        /// three nested-range openers. OpenPlugin reads the top entry, and TestIcon() removes it.
        /// Openers that cannot push, because the level would exceed RegisterImage or an overflow is
        /// pending, are counted rather than pushed. Their closers then consume those counts instead
        /// of removing entries.
        /// </summary>
        private static int ResolveExplicitLevels(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            TemplateStack type;
            int nextLevel, overflowIsolates, overflowEmbeddings, validIsolates;
            AddinOptions entry;
            OutlineType stack = new OutlineType();
            // The bottom entry holds the paragraph level with status activeValues. The timerID
            // case never removes it, because that case requires at least two entries.
            entry = stack.CopyPackage(layout.SearchActivity, ClientService.activeValues, false);
            stack.DisconnectWindow(layout, entry);
            // overflowIsolates counts nested-range openers that could not push. overflowEmbeddings
            // counts other openers that could not push while no range overflow was pending.
            // validIsolates counts nested-range entries actually pushed, so a currentCancel knows
            // whether there is anything to remove.
            overflowIsolates = 0;
            overflowEmbeddings = 0;
            validIsolates = 0;
            for (int i = 0; i < layout.SaveProcess.Length; i++)
            {
                type = layout.SaveProcess[i].ExtractImage;
                switch (type)
                {
                    case TemplateStack.previousReason:
                        entry = stack.OpenPlugin();
                        // The next odd level above the current top, for example 0 to 1 or 1 to 3.
                        // If it is out of range or any overflow is pending, nothing is pushed and
                        // the opener is only counted.
                        nextLevel = NextOddLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.CopyPackage(nextLevel, ClientService.activeValues, false);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        // Openers that fail inside an overflowed nested range are not counted,
                        // because the closer of that range only decrements overflowIsolates.
                        if (overflowIsolates == 0)
                        {
                            overflowEmbeddings++;
                        }
                        // continue skips the shared assignment at the end of the loop, so opener
                        // items get no level here. RemoveExplicitCodes later sets them to -1.
                        continue;
                    case TemplateStack.userDataCache:
                        entry = stack.OpenPlugin();
                        nextLevel = NextEvenLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            entry = stack.CopyPackage(nextLevel, ClientService.activeValues, false);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        if (overflowIsolates == 0)
                        {
                            overflowEmbeddings++;
                        }
                        continue;
                    case TemplateStack.outputCollection:
                        entry = stack.OpenPlugin();
                        nextLevel = NextOddLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            // Same push as previousReason, but with status keywordsMap. Until the
                            // matching entry is removed, later ordinary items are rewritten to
                            // valuesLength.
                            entry = stack.CopyPackage(nextLevel, ClientService.keywordsMap, false);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        if (overflowIsolates == 0)
                        {
                            overflowEmbeddings++;
                        }
                        continue;
                    case TemplateStack.keywordsID:
                        entry = stack.OpenPlugin();
                        nextLevel = NextEvenLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            // Even-level counterpart that carries status urlDisposed, under which
                            // ordinary items become keywordsMap.
                            entry = stack.CopyPackage(nextLevel, ClientService.urlDisposed, false);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        if (overflowIsolates == 0)
                        {
                            overflowEmbeddings++;
                        }
                        continue;
                    // A nested-range opener takes the level and status of the enclosing entry
                    // before pushing its own, so the opener item itself belongs to the outer
                    // level. It pushes with the third argument true, which is what lets a later
                    // currentCancel stop removing entries there. If it fails to push, it raises
                    // overflowIsolates, even when other overflow is already pending.
                    case TemplateStack.session:
                        entry = stack.OpenPlugin();
                        layout.SaveProcess[i].SearchActivity = entry.CopyPackage;
                        if (entry.DisconnectWindow != ClientService.activeValues)
                        {
                            layout.SaveProcess[i].ExtractImage = entry.DisconnectWindow == ClientService.urlDisposed ? TemplateStack.keywordsMap : TemplateStack.valuesLength;
                        }
                        layout.PublishTreeNode = 1;
                        nextLevel = NextOddLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            validIsolates++;
                            entry = stack.CopyPackage(nextLevel, ClientService.activeValues, true);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        overflowIsolates++;
                        continue;
                    case TemplateStack.parentKeywords:
                        entry = stack.OpenPlugin();
                        layout.SaveProcess[i].SearchActivity = entry.CopyPackage;
                        if (entry.DisconnectWindow != ClientService.activeValues)
                        {
                            layout.SaveProcess[i].ExtractImage = entry.DisconnectWindow == ClientService.urlDisposed ? TemplateStack.keywordsMap : TemplateStack.valuesLength;
                        }
                        layout.PublishTreeNode = 1;
                        nextLevel = NextEvenLevel(layout, entry.CopyPackage);
                        if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                        {
                            validIsolates++;
                            entry = stack.CopyPackage(nextLevel, ClientService.activeValues, true);
                            stack.DisconnectWindow(layout, entry);
                            continue;
                        }
                        overflowIsolates++;
                        continue;
                    // Chooses the direction of the new level from the first deciding type between
                    // this opener and its matching closer, or the end of the items when no closer
                    // exists. FirstStrongIsRtl returning 1 (valuesLength or idCollection found
                    // first) gives an odd level, and anything else gives an even level.
                    case TemplateStack.rootSession:
                        {
                            int pdiIndex, firstStrong;
                            if (FindMatchingPdi(i, layout.SaveProcess, out pdiIndex))
                            {
                                firstStrong = FirstStrongIsRtl(layout.SaveProcess, i + 1, pdiIndex);
                            }
                            else
                            {
                                firstStrong = FirstStrongIsRtl(layout.SaveProcess, i + 1, layout.SaveProcess.Length);
                            }
                            entry = stack.OpenPlugin();
                            layout.SaveProcess[i].SearchActivity = entry.CopyPackage;
                            if (entry.DisconnectWindow != ClientService.activeValues)
                            {
                                layout.SaveProcess[i].ExtractImage = entry.DisconnectWindow == ClientService.urlDisposed ? TemplateStack.keywordsMap : TemplateStack.valuesLength;
                            }
                            layout.PublishTreeNode = 1;
                            if (firstStrong == 1)
                            {
                                nextLevel = NextOddLevel(layout, entry.CopyPackage);
                            }
                            else
                            {
                                nextLevel = NextEvenLevel(layout, entry.CopyPackage);
                            }
                            if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
                            {
                                validIsolates++;
                                entry = stack.CopyPackage(nextLevel, ClientService.activeValues, true);
                                stack.DisconnectWindow(layout, entry);
                                continue;
                            }
                            overflowIsolates++;
                            continue;
                        }
                    // A closer first cancels one overflowed opener if any are pending. Otherwise,
                    // if any pushed range is open, it discards pending embedding overflow, removes
                    // entries down to the nearest one flagged by an opener, and then removes that
                    // entry too. With entries [para 0, range 2 (flagged), embed 3], it removes 3
                    // and then 2, and the closer gets level 0. An unmatched closer removes
                    // nothing.
                    case TemplateStack.currentCancel:
                        if (overflowIsolates > 0)
                        {
                            overflowIsolates--;
                        }
                        else if (validIsolates != 0)
                        {
                            overflowEmbeddings = 0;
                            bool popping = true;
                            while (popping)
                            {
                                entry = stack.OpenPlugin();
                                if (!entry.TestIcon)
                                {
                                    entry = stack.TestIcon();
                                }
                                else
                                {
                                    popping = false;
                                }
                            }
                            // The loop stops with the flagged entry still on top, so this extra
                            // removal closes the range itself.
                            entry = stack.TestIcon();
                            validIsolates--;
                        }
                        // The closer takes the level and status of the entry now on top, which is
                        // the outer level it returns to.
                        entry = stack.OpenPlugin();
                        layout.SaveProcess[i].SearchActivity = entry.CopyPackage;
                        if (entry.DisconnectWindow != ClientService.activeValues)
                        {
                            layout.SaveProcess[i].ExtractImage = entry.DisconnectWindow == ClientService.urlDisposed ? TemplateStack.keywordsMap : TemplateStack.valuesLength;
                        }
                        layout.PublishTreeNode = 1;
                        continue;
                    // Closes one embedding-type opener. It is ignored inside an overflowed range,
                    // and otherwise consumes a pending overflow count first. It removes the top
                    // entry only when that entry was not pushed by a range opener and is not the
                    // last remaining entry.
                    case TemplateStack.timerID:
                        if (overflowIsolates > 0)
                        {
                            continue;
                        }
                        if (overflowEmbeddings > 0)
                        {
                            overflowEmbeddings--;
                            continue;
                        }
                        entry = stack.OpenPlugin();
                        if (entry.TestIcon || stack.TestLine < 2)
                        {
                            continue;
                        }
                        entry = stack.TestIcon();
                        continue;
                    case TemplateStack.queryInstance:
                        // Only FindXmlFile values 8204 and 8205 copy the previous item's level,
                        // and the i > 0 guard keeps index 0 from reading before the array. Other
                        // queryInstance items get no level here and are removed by
                        // RemoveExplicitCodes.
                        if (i > 0 && (layout.SaveProcess[i].FindXmlFile == 8204 || layout.SaveProcess[i].FindXmlFile == 8205))
                        {
                            layout.SaveProcess[i].SearchActivity = layout.SaveProcess[i - 1].SearchActivity;
                        }
                        continue;
                    case TemplateStack.variableAvailable:
                        layout.SaveProcess[i].SearchActivity = layout.SearchActivity;
                        layout.PublishTreeNode = 1;
                        continue;
                }
                // Every ordinary item takes the top entry's level. An override status rewrites its
                // type to a fixed one and clears EditIcon, as in the simple version.
                entry = stack.OpenPlugin();
                layout.SaveProcess[i].SearchActivity = entry.CopyPackage;
                if (entry.DisconnectWindow == ClientService.keywordsMap)
                {
                    layout.SaveProcess[i].ExtractImage = TemplateStack.valuesLength;
                    layout.SaveProcess[i].EditIcon = false;
                }
                else if (entry.DisconnectWindow == ClientService.urlDisposed)
                {
                    layout.SaveProcess[i].ExtractImage = TemplateStack.keywordsMap;
                    layout.SaveProcess[i].EditIcon = false;
                }
                layout.PublishTreeNode = 1;
            }
            layout.EditIcon = MenuInvoker.versionSet;
            return 1;
        }
        /// <summary>
        /// Marks items that take no further part by setting their level to -1: the four opener
        /// types, timerID, and queryInstance items other than FindXmlFile 8204/8205. Nested-range
        /// openers and closers keep their levels.
        /// </summary>
        private static int RemoveExplicitCodes(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            TemplateStack type;
            for (int i = 0; i < layout.SaveProcess.Length; i++)
            {
                type = layout.SaveProcess[i].ExtractImage;
                if (type != TemplateStack.queryInstance)
                {
                    if (type == TemplateStack.previousReason || type == TemplateStack.userDataCache || type == TemplateStack.outputCollection || type == TemplateStack.keywordsID || type == TemplateStack.timerID)
                    {
                        layout.SaveProcess[i].SearchActivity = -1;
                        layout.PublishTreeNode = 1;
                    }
                }
                else if (layout.SaveProcess[i].FindXmlFile != 8204 && layout.SaveProcess[i].FindXmlFile != 8205)
                {
                    layout.SaveProcess[i].SearchActivity = -1;
                    layout.PublishTreeNode = 1;
                }
                // This check covers every item whose level is -1, including items that already had
                // -1 before this pass. It sets both index fields to -1, and ReverseRange later
                // moves those values along with the rest.
                if (layout.SaveProcess[i].SearchActivity == -1)
                {
                    layout.SaveProcess[i].SaveProcess = -1;
                    layout.SaveProcess[i].BatchBuildEditor = -1;
                }
            }
            layout.EditIcon = MenuInvoker.valuesLength;
            return 1;
        }
        /// <summary>
        /// Looks through the stacked openers from depth 1 up to 63 for the first one whose stored
        /// value equals the closer's code. The pair 9002 and 12297 also matches in either order. On
        /// a match it records (opener position, closingIndex) and removes that opener at that
        /// depth. A gap in the stack or no match within 63 returns 0, and the closer is then left
        /// unpaired.
        /// </summary>
        private static int PopMatchingBracket(ReferenceService openers, ActivatorCollection pairs, int closingCode, int closingIndex)
        {
            int depth;
            SolutionService pair;
            DiskContext opener = null;
            for (depth = 1; depth <= 63; depth++)
            {
                if (openers.DisconnectWindow(ref opener, depth) == 0)
                {
                    return 0;
                }
                if (opener.CheckVector != closingCode)
                {
                    if (opener.CheckVector != 9002 || closingCode != 12297)
                    {
                        if (opener.CheckVector != 12297 || closingCode != 9002)
                        {
                            continue;
                        }
                    }
                }
                pair = new SolutionService(opener.CopyPackage, closingIndex);
                pairs.TestLine(pair);
                openers.CopyPackage(depth);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Pairs brackets in one sequence. Only items typed versionSet whose CheckTextFile is not
        /// NodeSettings.keywordsMap take part: NodeSettings.activeValues pushes an opener, and
        /// anything else tries to close. position advances with i, so the indices recorded in pairs
        /// are positions in this sequence's item array.
        /// </summary>
        private static int ResolvePairedBrackets(ToolbarEditor context)
        {
            ReferenceService openers = new ReferenceService();
            ActivatorCollection pairs = new ActivatorCollection();
            DeploymentManager[] items = context.TestIcon;
            int last = context.OpenPlugin - 1;
            int i = 0;
            int position = 0;
            while (i <= last)
            {
                if (items[i].CheckTextFile != NodeSettings.keywordsMap && items[i].ExtractImage == TemplateStack.versionSet)
                {
                    if (items[i].CheckTextFile == NodeSettings.activeValues)
                    {
                        // A failed push reports 0 (nothing changed) and abandons pairing for this
                        // sequence without error. RunRule treats that as success.
                        if (openers.CheckVector(items[i].ExtractDeployment, position) == 0)
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        PopMatchingBracket(openers, pairs, items[i].FindXmlFile, position);
                    }
                }
                i++;
                position++;
            }
            // When pairs.CopyPackage is true, the rule reports no change. Otherwise the three
            // calls on pairs run in this fixed order against the context, and the rule reports 1
            // whether or not any type ended up different.
            if (pairs.CopyPackage)
            {
                return 0;
            }
            pairs.DisconnectWindow();
            pairs.TestIcon(context);
            pairs.CheckVector();
            return 1;
        }
        /// <summary>
        /// Gives each neutral or isolate-type item the type of the strong items around it. It
        /// becomes keywordsMap when the nearest non-neutral item on both sides is keywordsMap,
        /// falling back to the sequence boundary types. It becomes valuesLength when both sides are
        /// valuesLength or EditIcon-flagged items. In [keywordsMap, versionSet, versionSet,
        /// keywordsMap], both middle items become keywordsMap. Mixed sides leave the item for
        /// ResolveRemainingNeutrals.
        /// </summary>
        private static int ResolveNeutralsBetweenStrong(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int first = 0;
            int last = context.OpenPlugin - 1;
            for (int i = first; i <= last; i++)
            {
                if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    if (ClearPane(items, first, i, context.OpenContext))
                    {
                        if (IsFollowedByLeft(items, last, i, context.RemoveDirectory))
                        {
                            items[i].ExtractImage = TemplateStack.keywordsMap;
                            result = 1;
                            // continue prevents the valuesLength test from running on an item that
                            // was just resolved. Items resolved earlier in the loop count as
                            // strong for the items after them.
                            continue;
                        }
                    }
                    if (BuildAction(items, first, i, context.OpenContext))
                    {
                        if (IsFollowedByRightOrNumber(items, last, i, context.RemoveDirectory))
                        {
                            items[i].ExtractImage = TemplateStack.valuesLength;
                            result = 1;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Resolves every neutral left after the previous rule by the parity of its own level: even
        /// becomes keywordsMap and odd becomes valuesLength, so an item at level 3 becomes
        /// valuesLength. It returns 1 if even one item changed.
        /// </summary>
        private static int ResolveRemainingNeutrals(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int last = context.OpenPlugin - 1;
            int first = 0;
            for (int i = first; i <= last; i++)
            {
                if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    if (items[i].SearchActivity % 2 == 0)
                    {
                        items[i].ExtractImage = TemplateStack.keywordsMap;
                    }
                    else
                    {
                        items[i].ExtractImage = TemplateStack.valuesLength;
                    }
                    result = 1;
                }
            }
            return result;
        }
        /// <summary>
        /// Changes nothing but returns 1, so RunRule marks the layout as changed whenever at least
        /// one sequence exists.
        /// </summary>
        private static int SkipRule(ToolbarEditor context)
        {
            return 1;
        }
        /// <summary>
        /// Raises levels according to resolved types. At an odd level, keywordsMap and EditIcon
        /// items go up by one. At an even level, valuesLength items go up by one and EditIcon items
        /// go up by two. For example, an EditIcon item at level 0 ends at 2, and a keywordsMap item
        /// at level 1 ends at 2. Removed items stay at -1.
        /// </summary>
        private static int ResolveImplicitLevels(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            for (int i = 0; i < layout.SaveProcess.Length; i++)
            {
                if (layout.SaveProcess[i].SearchActivity != -1)
                {
                    if (layout.SaveProcess[i].SearchActivity % 2 == 1)
                    {
                        if (layout.SaveProcess[i].ExtractImage != TemplateStack.keywordsMap && !layout.SaveProcess[i].EditIcon)
                        {
                            continue;
                        }
                        layout.SaveProcess[i].SearchActivity += 1;
                        layout.PublishTreeNode = 1;
                    }
                    else
                    {
                        if (layout.SaveProcess[i].ExtractImage == TemplateStack.valuesLength)
                        {
                            layout.SaveProcess[i].SearchActivity += 1;
                            layout.PublishTreeNode = 1;
                        }
                        else if (layout.SaveProcess[i].EditIcon)
                        {
                            layout.SaveProcess[i].SearchActivity += 2;
                            layout.PublishTreeNode = 1;
                        }
                    }
                }
            }
            layout.EditIcon = MenuInvoker.userDataCache;
            return 1;
        }
        /// <summary>
        /// For each sequence, adds up the item counts of its linked runs, stores the total in
        /// sequence.ExtractImage, and concatenates the runs' inclusive index ranges into one array.
        /// Runs covering 0..2 and 5..6 give five items in the order 0,1,2,5,6. A sequence with a
        /// total of zero returns 0 at once, and the sequences after it get no items.
        /// </summary>
        private static int CollectSequenceItems(DiskList first)
        {
            if (first == null)
            {
                return 1;
            }
            int count;
            for (DiskList sequence = first; sequence != null; sequence = sequence.RemoveDirectory)
            {
                count = 0;
                for (DomainInvoker link = sequence.ShowActivity; link != null; link = link.CheckVector)
                {
                    count += link.CopyPackage.CheckTextFile;
                }
                sequence.ExtractImage = count;
                if (count == 0)
                {
                    return 0;
                }
                DeploymentManager[] items = new DeploymentManager[count];
                int position = 0;
                for (DomainInvoker link = sequence.ShowActivity; link != null; link = link.CheckVector)
                {
                    BitmapEditor run = link.CopyPackage;
                    // The range JoinVector..PublishTreeNode is inclusive at both ends, so it must
                    // hold exactly the count summed above for the array to fill without gaps.
                    for (int i = run.JoinVector; i <= run.PublishTreeNode; i++)
                    {
                        items[position] = run.ExtractImage[i];
                        position++;
                    }
                }
                sequence.CheckTextFile = items;
            }
            return 1;
        }
        /// <summary>
        /// Cuts the items into level runs by calling FindLevelRun repeatedly from the previous
        /// split point and appends each run to the list headed by layout.BatchBuildEditor. For
        /// levels [0,0,-1,1,1], this gives a run 0..2 at level 0 (the removed item stays inside it)
        /// and a run 3..4 at level 1. A segment whose items are all removed gets no run, but
        /// runIndex still advances.
        /// </summary>
        private static int BuildLevelRuns(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            int result;
            BitmapEditor run;
            int runIndex = 1;
            bool done = false;
            int level, length;
            int start = 0;
            int next = 0;
            while (!done)
            {
                done = FindLevelRun(layout.SaveProcess, start, layout.SaveProcess.Length - 1, out next, out level, out length);
                // level is -1 only when every item from start to the end is removed. An empty item
                // array gives exactly that, so no run is created.
                if (level != -1)
                {
                    if (done)
                    {
                        run = CreateLevelRun(runIndex, layout.SaveProcess, start, layout.SaveProcess.Length - 1, level, length);
                    }
                    else
                    {
                        run = CreateLevelRun(runIndex, layout.SaveProcess, start, next - 1, level, length);
                    }
                    if (run == null)
                    {
                        return 0;
                    }
                    AppendLevelRun(layout, run);
                }
                if (!done)
                {
                    start = next;
                    runIndex++;
                }
            }
            // Per-run item arrays are filled only after all runs exist, and boundary types are
            // assigned after that because they need each run's neighbours.
            result = CopyLevelRunItems(layout.BatchBuildEditor);
            if (result != 1)
            {
                return result;
            }
            AssignRunBoundaryTypes(layout);
            layout.PublishTreeNode = 1;
            layout.EditIcon = MenuInvoker.nextData;
            return 1;
        }
        /// <summary>
        /// Groups level runs into sequences numbered from 1. Each run not yet assigned
        /// (IncreaseTextFile 0) starts a new sequence. If that run ends with an opener-flagged
        /// item, later unassigned runs at the same level whose first remaining item is
        /// currentCancel are linked into the same sequence. Linking continues while each linked run
        /// ends in another opener.
        /// </summary>
        private static int BuildIsolatingRunSequences(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            DiskList sequence;
            BitmapEditor run;
            int level;
            int sequenceId = 0;
            for (BitmapEditor current = layout.BatchBuildEditor; current != null; current = current.FindXmlFile)
            {
                if (current.IncreaseTextFile == 0)
                {
                    sequenceId++;
                    sequence = new DiskList(sequenceId, current);
                    AppendSequence(layout, sequence);
                    current.IncreaseTextFile = sequenceId;
                    if (current.ExtractDeployment.PublishTreeNode)
                    {
                        run = current;
                        level = current.SaveProcess;
                        while (run.FindXmlFile != null)
                        {
                            run = run.FindXmlFile;
                            // Runs already placed in a sequence, or at a different level, are
                            // passed over without ending the search, so a matching closer run can
                            // lie further ahead.
                            if (run.IncreaseTextFile == 0)
                            {
                                if (run.SaveProcess == level)
                                {
                                    if (SearchControl(run) == TemplateStack.currentCancel)
                                    {
                                        DomainInvoker link = new DomainInvoker();
                                        run.IncreaseTextFile = sequenceId;
                                        link.CopyPackage = run;
                                        AppendRunToSequence(sequence, link);
                                        if (!run.ExtractDeployment.PublishTreeNode)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Items are gathered only after every link is in place, and boundary types are set
            // last because they read the first and last linked run.
            CollectSequenceItems(layout.HideServer);
            AssignSequenceBoundaryTypes(layout);
            layout.PublishTreeNode = 1;
            layout.EditIcon = MenuInvoker.variable;
            return 1;
        }
        /// <summary>
        /// True for the four neutral types and the four types IsIsolateControl accepts. The
        /// strong-context searches skip these as if they were absent.
        /// </summary>
        private static bool IsNeutralOrIsolate(TemplateStack type)
        {
            if (type == TemplateStack.versionSet || type == TemplateStack.filterHandle || type == TemplateStack.addressCount || type == TemplateStack.variableAvailable)
            {
                return true;
            }
            if (IsIsolateControl(type))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only when the nearest item before index that has a level is exactly type. Removed
        /// items are passed over, and any other type ends the search. Unlike the boundary-aware
        /// searches, it never consults the sequence boundary, so index equal to start returns
        /// false.
        /// </summary>
        private static bool IsPrecededBy(DeploymentManager[] items, int start, int index, TemplateStack type)
        {
            if (index == start)
            {
                return false;
            }
            for (int i = index - 1; i >= start; i--)
            {
                if (items[i].ExtractImage == type)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of IsPrecededBy that searches after index up to end, with no boundary fallback.
        /// </summary>
        private static bool IsFollowedBy(DeploymentManager[] items, int end, int index, TemplateStack type)
        {
            if (index == end)
            {
                return false;
            }
            for (int i = index + 1; i <= end; i++)
            {
                if (items[i].ExtractImage == type)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Gives each childReason item the type of the nearest preceding item that has a level,
        /// starting from the sequence's start boundary type. When the type copied is namesSet or
        /// nextData, EditIcon is set so later rules treat the item like a number. Removed items
        /// neither change nor update previous, which never needs updating after a copy because the
        /// copied type equals it.
        /// </summary>
        private static int ResolveNonSpacingMarks(ToolbarEditor context)
        {
            TemplateStack previous;
            int result = 0;
            previous = context.OpenContext;
            DeploymentManager[] items = context.TestIcon;
            int i = 0;
            int count = context.OpenPlugin;
            while (i < count)
            {
                if (items[i].ExtractImage == TemplateStack.childReason)
                {
                    items[i].ExtractImage = previous;
                    if (previous == TemplateStack.namesSet || previous == TemplateStack.nextData)
                    {
                        items[i].EditIcon = true;
                    }
                    result = 1;
                }
                else if (items[i].SearchActivity != -1)
                {
                    previous = items[i].ExtractImage;
                }
                i++;
            }
            return result;
        }
        /// <summary>
        /// Walks backward and turns each nextData into namesSet when the nearest preceding
        /// keywordsMap, valuesLength or idCollection is idCollection. If none of these types
        /// precedes it, the start boundary type decides. Every other type, including removed items,
        /// is passed over. EditIcon is left as it was.
        /// </summary>
        private static int ResolveEuropeanNumbersAfterArabic(ToolbarEditor context)
        {
            TemplateStack previous;
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int last = context.OpenPlugin - 1;
            for (int i = last; i >= 0; i--)
            {
                if (items[i].ExtractImage == TemplateStack.nextData)
                {
                    previous = context.OpenContext;
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (items[j].ExtractImage == TemplateStack.keywordsMap || items[j].ExtractImage == TemplateStack.valuesLength || items[j].ExtractImage == TemplateStack.idCollection)
                            {
                                previous = items[j].ExtractImage;
                                break;
                            }
                        }
                    }
                    if (previous == TemplateStack.idCollection)
                    {
                        items[i].ExtractImage = TemplateStack.namesSet;
                        result = 1;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Turns every idCollection into valuesLength. This must come after the previous rule,
        /// which still needs idCollection to recognise its case. queryInstance items with
        /// FindXmlFile 8204 or 8205 copy the type of the item just before them in the array,
        /// whether or not that item is removed.
        /// </summary>
        private static int ResolveArabicLetters(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int last = context.OpenPlugin - 1;
            for (int i = 0; i <= last; i++)
            {
                if (items[i].ExtractImage == TemplateStack.idCollection)
                {
                    items[i].ExtractImage = TemplateStack.valuesLength;
                    result = 1;
                }
                else if (items[i].ExtractImage == TemplateStack.queryInstance)
                {
                    if (i > 0)
                    {
                        if (items[i].FindXmlFile == 8204 || items[i].FindXmlFile == 8205)
                        {
                            items[i].ExtractImage = items[i - 1].ExtractImage;
                            result = 1;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// A variable item directly between two nextData items becomes nextData. A lastUrl item
        /// does the same, or otherwise becomes namesSet when it sits between two namesSet items.
        /// Removed items between them are ignored, and EditIcon is set on each conversion. Because
        /// the checks read current types, [nextData, variable, nextData, variable, nextData]
        /// converts both separators.
        /// </summary>
        private static int ResolveSeparators(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int first = 0;
            int last = context.OpenPlugin - 1;
            for (int i = first; i <= last; i++)
            {
                if (items[i].ExtractImage == TemplateStack.variable)
                {
                    if (IsPrecededBy(items, first, i, TemplateStack.nextData))
                    {
                        if (IsFollowedBy(items, last, i, TemplateStack.nextData))
                        {
                            items[i].ExtractImage = TemplateStack.nextData;
                            items[i].EditIcon = true;
                            result = 1;
                        }
                    }
                }
                else if (items[i].ExtractImage == TemplateStack.lastUrl)
                {
                    if (IsPrecededBy(items, first, i, TemplateStack.nextData))
                    {
                        if (IsFollowedBy(items, last, i, TemplateStack.nextData))
                        {
                            items[i].ExtractImage = TemplateStack.nextData;
                            items[i].EditIcon = true;
                            result = 1;
                            // Skips the namesSet test once the item has become nextData, since it
                            // can no longer match.
                            continue;
                        }
                    }
                    if (IsPrecededBy(items, first, i, TemplateStack.namesSet))
                    {
                        if (IsFollowedBy(items, last, i, TemplateStack.namesSet))
                        {
                            items[i].ExtractImage = TemplateStack.namesSet;
                            items[i].EditIcon = true;
                            result = 1;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// For each nextData item, turns the adjacent chains of handlerInstance items on both sides
        /// into nextData with EditIcon set, passing over removed items. In [handlerInstance,
        /// handlerInstance, nextData, handlerInstance, keywordsMap], indices 0, 1 and 3 convert,
        /// and the scan resumes at index 4.
        /// </summary>
        private static int ResolveTerminators(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int first = 0;
            int last = context.OpenPlugin - 1;
            int i = 0;
            while (i <= last)
            {
                if (items[i].ExtractImage == TemplateStack.nextData)
                {
                    int j;
                    if (i > 0)
                    {
                        j = i - 1;
                        for (; j >= first; j--)
                        {
                            if (items[j].ExtractImage == TemplateStack.handlerInstance)
                            {
                                items[j].ExtractImage = TemplateStack.nextData;
                                items[j].EditIcon = true;
                                result = 1;
                            }
                            else if (items[j].SearchActivity != -1)
                            {
                                break;
                            }
                        }
                    }
                    if (i < last)
                    {
                        j = i + 1;
                        for (; j <= last; j++)
                        {
                            if (items[j].ExtractImage == TemplateStack.handlerInstance)
                            {
                                items[j].ExtractImage = TemplateStack.nextData;
                                items[j].EditIcon = true;
                                result = 1;
                            }
                            else if (items[j].SearchActivity != -1)
                            {
                                break;
                            }
                        }
                        // Resuming at j rather than j+1 ensures that the item which stopped the
                        // forward scan is examined next, so a nextData item right after the chain
                        // still gets its own turn.
                        i = j;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
            return result;
        }
        /// <summary>
        /// Must run after the separator and terminator rules. Any variable, lastUrl or
        /// handlerInstance item those rules left unconverted becomes versionSet, which the neutral
        /// rules then resolve.
        /// </summary>
        private static int ResolveOtherSeparators(ToolbarEditor context)
        {
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int first = 0;
            int last = context.OpenPlugin - 1;
            for (int i = first; i <= last; i++)
            {
                if (items[i].ExtractImage == TemplateStack.variable || items[i].ExtractImage == TemplateStack.lastUrl || items[i].ExtractImage == TemplateStack.handlerInstance)
                {
                    items[i].ExtractImage = TemplateStack.versionSet;
                    result = 1;
                }
            }
            return result;
        }
        /// <summary>
        /// Walks backward and turns each nextData into keywordsMap, clearing EditIcon, when the
        /// nearest preceding keywordsMap or valuesLength is keywordsMap. When neither exists before
        /// it, the start boundary type decides. With start boundary keywordsMap, [nextData,
        /// nextData] becomes [keywordsMap, keywordsMap], while [valuesLength, nextData] is left
        /// unchanged.
        /// </summary>
        private static int ResolveEuropeanNumbersAfterLeft(ToolbarEditor context)
        {
            TemplateStack previous;
            int result = 0;
            DeploymentManager[] items = context.TestIcon;
            int first = 0;
            int last = context.OpenPlugin - 1;
            for (int i = last; i >= first; i--)
            {
                if (items[i].ExtractImage == TemplateStack.nextData)
                {
                    previous = TemplateStack.activeValues;
                    if (i == first)
                    {
                        previous = context.OpenContext;
                    }
                    else
                    {
                        for (int j = i - 1; j >= first; j--)
                        {
                            previous = items[j].ExtractImage;
                            if (previous == TemplateStack.keywordsMap || previous == TemplateStack.valuesLength)
                            {
                                break;
                            }
                            else if (j == first)
                            {
                                // Reaching the first item without finding either type falls back
                                // to the boundary. The item at first was already tested above, so
                                // a deciding type there still wins.
                                previous = context.OpenContext;
                                break;
                            }
                        }
                    }
                    if (previous == TemplateStack.keywordsMap)
                    {
                        items[i].ExtractImage = TemplateStack.keywordsMap;
                        items[i].EditIcon = false;
                        result = 1;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// True when the nearest item before index, passing over removed and neutral or
        /// isolate-type items, is keywordsMap. When the search reaches start without a decision,
        /// the result comes from whether the start boundary is keywordsMap. Any other type met
        /// first, such as nextData or valuesLength, gives false.
        /// </summary>
        internal static bool ClearPane(DeploymentManager[] items, int start, int index, TemplateStack boundaryType)
        {
            if (index == start)
            {
                return boundaryType == TemplateStack.keywordsMap;
            }
            for (int i = index - 1; i >= start; i--)
            {
                if (items[i].ExtractImage == TemplateStack.keywordsMap)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.keywordsMap;
        }
        /// <summary>
        /// Mirror of ClearPane that searches after index, with the end boundary type as the
        /// fallback.
        /// </summary>
        private static bool IsFollowedByLeft(DeploymentManager[] items, int end, int index, TemplateStack boundaryType)
        {
            if (index == end)
            {
                return boundaryType == TemplateStack.keywordsMap;
            }
            for (int i = index + 1; i <= end; i++)
            {
                if (items[i].ExtractImage == TemplateStack.keywordsMap)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.keywordsMap;
        }
        /// <summary>
        /// Same search as ClearPane, looking for valuesLength instead.
        /// </summary>
        private static bool IsPrecededByRight(DeploymentManager[] items, int start, int index, TemplateStack boundaryType)
        {
            if (index == start)
            {
                return boundaryType == TemplateStack.valuesLength;
            }
            for (int i = index - 1; i >= start; i--)
            {
                if (items[i].ExtractImage == TemplateStack.valuesLength)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.valuesLength;
        }
        /// <summary>
        /// Forward counterpart of IsPrecededByRight, with the end boundary as the fallback.
        /// </summary>
        private static bool IsFollowedByRight(DeploymentManager[] items, int end, int index, TemplateStack boundaryType)
        {
            if (index == end)
            {
                return boundaryType == TemplateStack.valuesLength;
            }
            for (int i = index + 1; i <= end; i++)
            {
                if (items[i].ExtractImage == TemplateStack.valuesLength)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.valuesLength;
        }
        /// <summary>
        /// Like IsPrecededByRight, except that any EditIcon-flagged item also counts as a match.
        /// Items the number rules marked therefore count as the valuesLength side when resolving
        /// neutrals.
        /// </summary>
        internal static bool BuildAction(DeploymentManager[] items, int start, int index, TemplateStack boundaryType)
        {
            if (index == start)
            {
                return boundaryType == TemplateStack.valuesLength;
            }
            for (int i = index - 1; i >= start; i--)
            {
                if (items[i].ExtractImage == TemplateStack.valuesLength || items[i].EditIcon)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.valuesLength;
        }
        /// <summary>
        /// Forward counterpart of BuildAction, with the same EditIcon rule and the end boundary as
        /// the fallback.
        /// </summary>
        private static bool IsFollowedByRightOrNumber(DeploymentManager[] items, int end, int index, TemplateStack boundaryType)
        {
            if (index == end)
            {
                return boundaryType == TemplateStack.valuesLength;
            }
            for (int i = index + 1; i <= end; i++)
            {
                if (items[i].ExtractImage == TemplateStack.valuesLength || items[i].EditIcon)
                {
                    return true;
                }
                else if (items[i].SearchActivity == -1)
                {
                    continue;
                }
                else if (IsNeutralOrIsolate(items[i].ExtractImage))
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            return boundaryType == TemplateStack.valuesLength;
        }
        /// <summary>
        /// Appends to a singly linked list with head BatchBuildEditor, tail JoinLine and next link
        /// FindXmlFile. It relies on the head being null before the first run is added.
        /// </summary>
        private static void AppendLevelRun(NetworkLayout layout, BitmapEditor run)
        {
            if (layout.BatchBuildEditor == null)
            {
                layout.BatchBuildEditor = run;
            }
            else
            {
                layout.JoinLine.FindXmlFile = run;
            }
            layout.JoinLine = run;
        }
        /// <summary>
        /// Appends a sequence using head HideServer, tail ClearConfig and next link
        /// RemoveDirectory, the chain RunRule walks.
        /// </summary>
        private static void AppendSequence(NetworkLayout layout, DiskList sequence)
        {
            if (layout.HideServer == null)
            {
                layout.HideServer = sequence;
            }
            else
            {
                layout.ClearConfig.RemoveDirectory = sequence;
            }
            layout.ClearConfig = sequence;
        }
        /// <summary>
        /// Appends a run link using head ShowActivity, tail FindXmlFile and next link CheckVector.
        /// </summary>
        private static void AppendRunToSequence(DiskList sequence, DomainInvoker link)
        {
            if (sequence.ShowActivity == null)
            {
                sequence.ShowActivity = link;
            }
            else
            {
                sequence.FindXmlFile.CheckVector = link;
            }
            sequence.FindXmlFile = link;
        }
        /// <summary>
        /// Scans forward from start while non-removed items share the first level seen. It stops
        /// before an item with a different level, or just after an opener-flagged item, so an
        /// opener always ends its run. Removed items join whichever run is open. It returns true
        /// when the scan ran past end, and sets next to -1 in that case. length counts every item
        /// scanned, removed ones included.
        /// </summary>
        private static bool FindLevelRun(DeploymentManager[] items, int start, int end, out int next, out int level, out int length)
        {
            int runLevel = -1;
            int index = start;
            while (index <= end)
            {
                int itemLevel = items[index].SearchActivity;
                bool isolate = false;
                if (itemLevel != -1)
                {
                    if (items[index].PublishTreeNode)
                    {
                        isolate = true;
                    }
                    if (runLevel == -1)
                    {
                        runLevel = itemLevel;
                    }
                    else if (itemLevel != runLevel)
                    {
                        break;
                    }
                }
                index++;
                if (isolate)
                {
                    break;
                }
            }
            level = runLevel;
            length = index - start;
            if (index > end)
            {
                next = -1;
                return true;
            }
            else
            {
                next = index;
                return false;
            }
        }
        /// <summary>
        /// Sets each run's start and end boundary types from the higher of its own level and the
        /// neighbouring run's level: odd gives valuesLength and even gives keywordsMap. The
        /// paragraph level stands in before the first run and after the last. With paragraph level
        /// 0 and run levels 0,1,0, the start and end types are keywordsMap/valuesLength,
        /// valuesLength/valuesLength, and valuesLength/keywordsMap.
        /// </summary>
        private static void AssignRunBoundaryTypes(NetworkLayout layout)
        {
            BitmapEditor run = layout.BatchBuildEditor;
            if (run == null)
            {
                return;
            }
            int previousLevel = layout.SearchActivity;
            for (; run != null; run = run.FindXmlFile)
            {
                int nextLevel;
                if (run.FindXmlFile == null)
                {
                    nextLevel = layout.SearchActivity;
                }
                else
                {
                    nextLevel = run.FindXmlFile.SaveProcess;
                }
                int level = previousLevel > run.SaveProcess ? previousLevel : run.SaveProcess;
                run.BatchBuildEditor = level % 2 == 1 ? TemplateStack.valuesLength : TemplateStack.keywordsMap;
                level = nextLevel > run.SaveProcess ? nextLevel : run.SaveProcess;
                run.JoinLine = level % 2 == 1 ? TemplateStack.valuesLength : TemplateStack.keywordsMap;
                previousLevel = run.SaveProcess;
            }
        }
        /// <summary>
        /// A sequence takes its start type from its first run and its end type from its last run.
        /// When the last run ends in an opener, the end type is instead recomputed from the higher
        /// of the paragraph level and sequence.EditIcon.
        /// </summary>
        private static void AssignSequenceBoundaryTypes(NetworkLayout layout)
        {
            for (DiskList sequence = layout.HideServer; sequence != null; sequence = sequence.RemoveDirectory)
            {
                sequence.PublishTreeNode = sequence.ShowActivity.CopyPackage.BatchBuildEditor;
                sequence.ExtractDeployment = sequence.FindXmlFile.CopyPackage.JoinLine;
                if (sequence.FindXmlFile.CopyPackage.ExtractDeployment.PublishTreeNode)
                {
                    int paragraphLevel = layout.SearchActivity;
                    int level = paragraphLevel > sequence.EditIcon ? paragraphLevel : sequence.EditIcon;
                    sequence.ExtractDeployment = level % 2 == 1 ? TemplateStack.valuesLength : TemplateStack.keywordsMap;
                }
            }
        }
        /// <summary>
        /// Builds a run over the inclusive index range start..end of items, with its level and item
        /// count.
        /// </summary>
        private static BitmapEditor CreateLevelRun(int runIndex, DeploymentManager[] items, int start, int end, int level, int length)
        {
            return new BitmapEditor(runIndex, items, start, end, level, length);
        }
        /// <summary>
        /// True for the three nested-range opener types handled in ResolveExplicitLevels and for
        /// the currentCancel closer.
        /// </summary>
        private static bool IsIsolateControl(TemplateStack type)
        {
            if (type == TemplateStack.parentKeywords || type == TemplateStack.session || type == TemplateStack.rootSession || type == TemplateStack.currentCancel)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the type of the first item in the run's inclusive range that has a level, or
        /// activeValues when every item in it is removed.
        /// </summary>
        internal static TemplateStack SearchControl(BitmapEditor run)
        {
            for (int i = run.JoinVector; i <= run.PublishTreeNode; i++)
            {
                if (run.ExtractImage[i].SearchActivity != -1)
                {
                    return run.ExtractImage[i].ExtractImage;
                }
            }
            return TemplateStack.activeValues;
        }
        /// <summary>
        /// Gives the smallest odd level above level: 0 becomes 1 and 1 becomes 3. It returns -1
        /// when the result exceeds RegisterImage, so with a ceiling of 125, level 124 gives 125 but
        /// level 125 gives -1.
        /// </summary>
        private static int NextOddLevel(NetworkLayout layout, int level)
        {
            int nextLevel;
            if (level % 2 == 1)
            {
                nextLevel = level + 2;
            }
            else
            {
                nextLevel = level + 1;
            }
            if (nextLevel <= layout.RegisterImage)
            {
                return nextLevel;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Gives the smallest even level above level: 0 becomes 2 and 1 becomes 2. It returns -1
        /// above RegisterImage - 1, so with a ceiling of 125, level 123 gives 124 but level 124
        /// gives -1.
        /// </summary>
        private static int NextEvenLevel(NetworkLayout layout, int level)
        {
            int nextLevel;
            if (level % 2 == 0)
            {
                nextLevel = level + 2;
            }
            else
            {
                nextLevel = level + 1;
            }
            if (nextLevel <= layout.RegisterImage - 1)
            {
                return nextLevel;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns 1 when the first deciding type in [start, end) is valuesLength or idCollection.
        /// It returns 0 when that type is keywordsMap, when no deciding type exists, or when a
        /// nested opener has no matching closer. Nested ranges are skipped whole, so their contents
        /// never decide.
        /// </summary>
        private static int FirstStrongIsRtl(DeploymentManager[] items, int start, int end)
        {
            TemplateStack type;
            int index = start;
            while (index < end)
            {
                type = items[index].ExtractImage;
                if (type == TemplateStack.keywordsMap)
                {
                    return 0;
                }
                else if (type == TemplateStack.valuesLength || type == TemplateStack.idCollection)
                {
                    return 1;
                }
                else if (items[index].PublishTreeNode)
                {
                    int pdiIndex;
                    if (FindMatchingPdi(index, items, out pdiIndex))
                    {
                        index = pdiIndex + 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    index++;
                }
            }
            return 0;
        }
        /// <summary>
        /// Gives each run its own zero-based array, copied from its inclusive range: index
        /// JoinVector lands at 0. The array is sized by CheckTextFile, so the range must hold
        /// exactly that many items.
        /// </summary>
        private static int CopyLevelRunItems(BitmapEditor run)
        {
            int i;
            while (run != null)
            {
                run.HideServer = new DeploymentManager[run.CheckTextFile];
                for (i = run.JoinVector; i <= run.PublishTreeNode; i++)
                {
                    run.HideServer[i - run.JoinVector] = run.ExtractImage[i];
                }
                run = run.FindXmlFile;
            }
            return 1;
        }

        /// <summary>
        /// Returns some items to the paragraph level, based on their JoinVector type rather than
        /// the type the rules resolved. Items whose JoinVector is addressCount or variableAvailable
        /// are reset, along with the filterHandle and isolate-type items just before them. At the
        /// last item, trailing filterHandle and isolate-type items are reset as well. For paragraph
        /// level 0 and [x, filterHandle, addressCount], the last two end at 0.
        /// </summary>
        private static int ResetWhitespaceLevels(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            DeploymentManager[] items = layout.SaveProcess;
            int j;
            int count = layout.IncreaseTextFile;
            for (int i = 0; i < count; i++)
            {
                if (items[i].JoinVector == TemplateStack.addressCount || items[i].JoinVector == TemplateStack.variableAvailable)
                {
                    if (items[i].SearchActivity != layout.SearchActivity)
                    {
                        items[i].SearchActivity = layout.SearchActivity;
                        layout.PublishTreeNode = 1;
                    }

                    if (i > 0)
                    {
                        // The backward walk passes over items whose IncreaseTextFile is -1 and
                        // stops at the first other item that is neither filterHandle nor
                        // isolate-type.
                        for (j = i - 1; j >= 0; j--)
                        {
                            if (items[j].JoinVector == TemplateStack.filterHandle)
                            {
                                items[j].SearchActivity = layout.SearchActivity;
                            }
                            else if (IsIsolateControl(items[j].JoinVector))
                            {
                                items[j].SearchActivity = layout.SearchActivity;
                            }
                            else if (items[j].IncreaseTextFile != -1)
                            {
                                break;
                            }
                        }
                    }
                }

                if (i == count - 1)
                {
                    // This trailing walk stops at a different condition than the walk above: the
                    // first item that has a level and is neither filterHandle nor isolate-type.
                    for (j = i; j >= 0; j--)
                    {
                        if (items[j].JoinVector == TemplateStack.filterHandle)
                        {
                            items[j].SearchActivity = layout.SearchActivity;
                            layout.PublishTreeNode = 1;
                        }
                        else if (IsIsolateControl(items[j].JoinVector))
                        {
                            items[j].SearchActivity = layout.SearchActivity;
                            layout.PublishTreeNode = 1;
                        }
                        else if (items[j].SearchActivity != -1)
                        {
                            break;
                        }
                    }
                }
            }
            layout.EditIcon = MenuInvoker.keywordsID;
            return 1;
        }
        /// <summary>
        /// Reverses the SaveProcess index values over start..end. The first pass writes them in
        /// reverse order into BatchBuildEditor, and the second copies them back. An in-place swap
        /// in one pass would read values already overwritten. Values [a,b,c] become [c,b,a], and
        /// BatchBuildEditor ends up holding the same reversed values.
        /// </summary>
        private static void ReverseRange(NetworkLayout layout, int start, int end)
        {
            for (int i = start, j = end; i <= end; i++, j--)
            {
                layout.SaveProcess[i].BatchBuildEditor = layout.SaveProcess[j].SaveProcess;
            }
            for (int i = start; i <= end; i++)
            {
                layout.SaveProcess[i].SaveProcess = layout.SaveProcess[i].BatchBuildEditor;
            }
        }
        /// <summary>
        /// Reverses index ranges level by level, from the highest level down to the lowest odd
        /// level. At each level, every maximal stretch of items at or above that level is reversed,
        /// and removed items inside a stretch are carried along. For levels [0,1,1,2], level 2
        /// finds only a single item, while level 1 reverses positions 1..3. Only the per-item index
        /// fields change, never the array order.
        /// </summary>
        private static int ReorderLevels(NetworkLayout layout)
        {
            layout.PublishTreeNode = 0;
            int position, level;
            bool inRun, hasSecond;
            int runStart, runEnd;
            DeploymentManager[] items = layout.SaveProcess;
            // lowestOddLevel starts at 126, above any level NextOddLevel can produce. If no odd
            // level exists, the level loop normally does not run.
            int i = 0, count = layout.IncreaseTextFile, highestLevel = 0, lowestOddLevel = 126;
            bool allRemoved = true;
            for (; i < count; i++)
            {
                if (items[i].SearchActivity != -1)
                {
                    allRemoved = false;
                    if (items[i].SearchActivity > highestLevel)
                    {
                        highestLevel = items[i].SearchActivity;
                    }
                    if (items[i].SearchActivity % 2 == 1 && items[i].SearchActivity < lowestOddLevel)
                    {
                        lowestOddLevel = items[i].SearchActivity;
                    }
                }
            }
            // When every item is removed there are no levels to order, and the stage still
            // succeeds.
            if (allRemoved)
            {
                layout.EditIcon = MenuInvoker.previousReason;
                return 1;
            }
            for (level = highestLevel; level >= lowestOddLevel; level--)
            {
                position = 0;
                items = layout.SaveProcess;
                i = 0;
                inRun = false;
                hasSecond = false;
                runStart = -1;
                runEnd = -1;
                while (position < layout.IncreaseTextFile)
                {
                    // An item at or above the current level opens a stretch or extends it.
                    // hasSecond records that a second such item was seen at this level.
                    if (items[i].SearchActivity >= level)
                    {
                        if (!inRun)
                        {
                            inRun = true;
                            runStart = position;
                        }
                        else
                        {
                            hasSecond = true;
                            runEnd = position;
                        }
                    }
                    else if (items[i].SearchActivity == -1)
                    {
                        // A removed item inside a stretch moves its end forward without counting
                        // as a second item, so [1,-1,1] at level 1 spans all three positions.
                        if (inRun)
                        {
                            runEnd = position;
                        }
                    }
                    else
                    {
                        inRun = false;
                        // An item below the level ends the stretch, which is reversed only if it
                        // spans more than one position and a second qualifying item has been seen
                        // at this level.
                        if ((runEnd > runStart) & hasSecond)
                        {
                            ReverseRange(layout, runStart, runEnd);
                            layout.PublishTreeNode = 1;
                        }
                        runStart = -1;
                        runEnd = -1;
                    }

                    position++;
                    i++;
                }
                // The stretch still open at the end of the items is handled here, because no lower
                // item follows to trigger the reversal.
                if ((inRun && runEnd > runStart) & hasSecond)
                {
                    ReverseRange(layout, runStart, runEnd);
                    layout.PublishTreeNode = 1;
                }

            }
            layout.EditIcon = MenuInvoker.previousReason;
            return 1;
        }
    }
}
