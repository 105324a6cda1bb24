/*
 * Positioning and rule-matching steps that work on the entry at DetachActivator of the
 * MenuResolver in context.NavigateForm. ActivitySettings, ControlSite and ActivityManager look the
 * current entry up in a subtable index, search backward for an earlier entry, fetch one anchor for
 * each of the two entries, and end in the static ActivitySettings.DisconnectPartition. That method
 * writes the rounded anchor difference and a back-reference into the current entry's record.
 * EditorStack applies a value record to the current entry. ReferenceScope and its subclasses match
 * rule sequences: OrderForm matches input, then lookahead, then backtrack, and FreeAddin then
 * applies nested records while keeping a 64-slot position array in step with buffer growth or
 * shrinkage.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class ActivitySettings : DeviceEventArgs
    {
        private FormDictionary subtable;

        internal ActivitySettings(FormDictionary subtable) : base(SelectionResolver.NavigateProcess(82876))
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Returns false when the current entry is not in AddStream or no usable earlier entry
        /// exists. Otherwise the static DisconnectPartition gives the result, and on success it
        /// advances DetachActivator by one.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            MenuResolver buffer = context.NavigateForm;
            int markIndex = this.subtable.AddStream.ResolvePath(buffer.JoinQueue().ExitGroup);
            if (markIndex < 0)
            {
                return false;
            }

            ActivityStack skipper = context.CopyPartition;
            skipper.ReplaceFile(8);
            // context.SortContext records how far an earlier backward search reached, and
            // HideTextFile records its result. A stored position beyond the current one cannot
            // belong to this run, so the cache is reset.
            if (context.SortContext > buffer.DetachActivator)
            {
                context.SortContext = 0;
                context.HideTextFile = -1;
            }

            int position = buffer.DetachActivator;
            // Only positions not yet scanned are tested. With DetachActivator 5 and SortContext 2,
            // entries 4, 3 and 2 are tried, newest first.
            while (position > context.SortContext)
            {
                ActivityStack.ReferenceStream result = skipper.UpdateGroup(buffer.SortContext[position - 1]);
                // A hit that IsAcceptableBase rejects is downgraded to childId only when the entry
                // is also missing from UnregisterServer. A rejected entry that UnregisterServer
                // does list still counts as the base.
                if (result == ActivityStack.ReferenceStream.nodeInitialized && !IsAcceptableBase(buffer, position - 1))
                {
                    if (this.subtable.UnregisterServer.ResolvePath(buffer.SortContext[position - 1].ExitGroup) == -1)
                    {
                        result = ActivityStack.ReferenceStream.childId;
                    }
                }

                if (result == ActivityStack.ReferenceStream.nodeInitialized)
                {
                    context.HideTextFile = position - 1;
                    break;
                }

                position--;
            }

            // Storing the scan end lets the next call on a later position scan only the new
            // entries, while HideTextFile keeps the base found so far.
            context.SortContext = buffer.DetachActivator;
            if (context.HideTextFile == -1)
            {
                // With no base found, the range from 0 to one past the current position goes to
                // DisconnectEditor before failing.
                buffer.DisconnectEditor(0, buffer.DetachActivator + 1);
                return false;
            }

            int basePosition = context.HideTextFile;
            int baseIndex = this.subtable.UnregisterServer.ResolvePath(buffer.SortContext[basePosition].ExitGroup);
            if (baseIndex == -1)
            {
                buffer.DisconnectEditor(basePosition, buffer.DetachActivator + 1);
                return false;
            }

            FunctionAttribute markRecord = this.subtable.ExitCondition[markIndex];
            int markClass = markRecord.DisposeStub;
            // HidePackage may return null. The static DisconnectPartition turns that into a false
            // result without changing the buffer.
            PartitionConverter baseAnchor = this.subtable.HidePackage(baseIndex, markClass);
            return DisconnectPartition(context, markRecord, baseAnchor, this.subtable.ToggleFunction, basePosition);
        }

        /// <summary>
        /// Returns false only when all of these hold: the entry passes SplitCommand with a nonzero
        /// ReplaceStore; a predecessor exists that fails SelectVector but passes SplitCommand; both
        /// entries share CloneDatabase; and the entry's ReplaceStore is exactly one more than the
        /// predecessor's. For example, predecessor 2 and entry 3 with equal ids gives false, while
        /// 2 and 4 gives true.
        /// </summary>
        private bool IsAcceptableBase(MenuResolver buffer, int index)
        {
            if (!buffer.SortContext[index].SplitCommand())
            {
                return true;
            }

            if (buffer.SortContext[index].ReplaceStore() == 0)
            {
                return true;
            }

            if (index == 0)
            {
                return true;
            }

            if (buffer.SortContext[index - 1].SelectVector())
            {
                return true;
            }

            if (!buffer.SortContext[index - 1].SplitCommand())
            {
                return true;
            }

            if (buffer.SortContext[index].CloneDatabase() != buffer.SortContext[index - 1].CloneDatabase())
            {
                return true;
            }

            return buffer.SortContext[index].ReplaceStore() != buffer.SortContext[index - 1].ReplaceStore() + 1;
        }

        /// <summary>
        /// Works like the static overload, but it first resolves the mark record and base anchor
        /// from the two indices. The DetachActivator increment is written out in long form here.
        /// </summary>
        private bool DisconnectPartition(ComponentCollection context, int markIndex, int baseIndex, int classCount, int basePosition)
        {
            MenuResolver buffer = context.NavigateForm;
            FunctionAttribute markRecord = this.subtable.ExitCondition[markIndex];
            int markClass = markRecord.DisposeStub;
            PartitionConverter markAnchor = markRecord.ToggleRegistry;
            PartitionConverter baseAnchor = this.subtable.HidePackage(baseIndex, markClass);
            if (baseAnchor == null)
            {
                return false;
            }

            buffer.ResolveAssistant(basePosition, buffer.DetachActivator + 1);
            double markX;
            double markY;
            markAnchor.RemoveDialog(context.InsertWindow, out markX, out markY);
            double baseX;
            double baseY;
            baseAnchor.RemoveDialog(context.InsertWindow, out baseX, out baseY);
            AddinEventArgs glyphPosition = buffer.FindLine();
            glyphPosition.UpdateOptions = (int)Math.Round(baseX - markX);
            glyphPosition.DisableDrive = (int)Math.Round(baseY - markY);
            glyphPosition.CloseMenuItem = 1;
            glyphPosition.DisconnectPartition = (short)(basePosition - buffer.DetachActivator);
            buffer.lineHandle |= 8;
            MenuResolver current = buffer;
            int index = buffer.DetachActivator;
            current.DetachActivator = index + 1;
            return true;
        }

        /// <summary>
        /// Shared final step for the positioning classes. It fails with no change when baseAnchor
        /// is null. Otherwise it writes into the FindLine record: base minus mark coordinates, the
        /// marker 1, and the signed distance back to the base. Anchors at (500, 300) and (120, 40),
        /// with the base at 2 and the current entry at 5, give 380, 260 and -3.
        /// </summary>
        internal static bool DisconnectPartition(ComponentCollection context, FunctionAttribute markRecord, PartitionConverter baseAnchor, int classCount, int basePosition)
        {
            MenuResolver buffer = context.NavigateForm;
            int markClass = markRecord.DisposeStub;
            PartitionConverter markAnchor = markRecord.ToggleRegistry;
            if (baseAnchor == null)
            {
                return false;
            }

            // ResolveAssistant covers from the base through the current entry before any
            // coordinates are read or written.
            buffer.ResolveAssistant(basePosition, buffer.DetachActivator + 1);
            double markX;
            double markY;
            markAnchor.RemoveDialog(context.InsertWindow, out markX, out markY);
            double baseX;
            double baseY;
            baseAnchor.RemoveDialog(context.InsertWindow, out baseX, out baseY);
            AddinEventArgs glyphPosition = buffer.FindLine();
            // Math.Round uses banker's rounding by default, so a difference of 2.5 becomes 2 and
            // 3.5 becomes 4.
            glyphPosition.UpdateOptions = (int)Math.Round(baseX - markX);
            glyphPosition.DisableDrive = (int)Math.Round(baseY - markY);
            glyphPosition.CloseMenuItem = 1;
            glyphPosition.DisconnectPartition = (short)(basePosition - buffer.DetachActivator);
            // Bit 8 is set on lineHandle so the buffer records that an attached offset was
            // written. The increment then moves processing past the current entry.
            buffer.lineHandle |= 8;
            buffer.DetachActivator++;
            return true;
        }
    }

    internal class ControlSite : DeviceEventArgs
    {
        private FormSite subtable;

        internal ControlSite(FormSite subtable) : base(SelectionResolver.NavigateProcess(82917))
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Here the base search is a single backward step from the current position, not a cached
        /// scan. The earlier entry must pass SelectVector and a CloneDatabase/ReplaceStore
        /// compatibility test.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            MenuResolver buffer = context.NavigateForm;
            int markIndex = this.subtable.PublishAddin.ResolvePath(buffer.JoinQueue().ExitGroup);
            if (markIndex == -1)
            {
                return false;
            }

            ActivityStack skipper = context.CopyPartition;
            skipper.DisconnectPartition(buffer.DetachActivator);
            // The skipper flags are context.OpenPath with the bits of value 2, 4 and 8 cleared.
            skipper.ReplaceFile(context.OpenPath & ~14);
            int[] unsafeFrom = new int[1];
            // On failure, PrintControl writes the start of the range it examined into
            // unsafeFrom[0], and that range goes to DisconnectEditor.
            if (!skipper.PrintControl(unsafeFrom))
            {
                buffer.DisconnectEditor(unsafeFrom[0], buffer.DetachActivator + 1);
                return false;
            }

            if (!buffer.SortContext[skipper.SplitBookmark].SelectVector())
            {
                buffer.DisconnectEditor(skipper.SplitBookmark, buffer.DetachActivator + 1);
                return false;
            }

            int previousPosition = skipper.SplitBookmark;
            int currentId = buffer.JoinQueue().CloneDatabase();
            int previousId = buffer.SortContext[previousPosition].CloneDatabase();
            int currentComponent = buffer.JoinQueue().ReplaceStore();
            int previousComponent = buffer.SortContext[previousPosition].ReplaceStore();
            bool accepted = false;
            // Accepted cases: equal ids that are zero; equal nonzero ids with equal ReplaceStore;
            // or different ids where a side with a positive id has ReplaceStore 0. Because &&
            // binds tighter than ||, the else-if tests each side's pair on its own.
            if (currentId == previousId)
            {
                if (currentId == 0)
                {
                    accepted = true;
                }
                else if (currentComponent == previousComponent)
                {
                    accepted = true;
                }
            }
            else if (currentId > 0 && currentComponent == 0 || previousId > 0 && previousComponent == 0)
            {
                accepted = true;
            }

            if (!accepted)
            {
                buffer.DisconnectEditor(skipper.SplitBookmark, buffer.DetachActivator + 1);
                return false;
            }

            int baseMarkIndex = this.subtable.SelectQueue.ResolvePath(buffer.SortContext[previousPosition].ExitGroup);
            if (baseMarkIndex == -1)
            {
                buffer.DisconnectEditor(skipper.SplitBookmark, buffer.DetachActivator + 1);
                return false;
            }

            FunctionAttribute markRecord = this.subtable.AttachWindow[markIndex];
            int markClass = markRecord.DisposeStub;
            PartitionConverter anchor = this.subtable.AllocateDockingPane(baseMarkIndex, markClass);
            // ViewBitmap[0].Length is passed as the class count. The shared static step produces
            // the result.
            return ActivitySettings.DisconnectPartition(context, markRecord, anchor, this.subtable.ViewBitmap[0].Length, previousPosition);
        }
    }

    internal class EditorStack : DeviceEventArgs
    {
        private ProjectEditor subtable;

        internal EditorStack(ProjectEditor subtable) : base(SelectionResolver.NavigateProcess(82987))
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Looks the current entry up in ReplaceCondition, then dispatches on ExitComponent. Format
        /// 1 applies one shared value record, format 2 applies a record chosen by the coverage
        /// index, and any other format fails.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            MenuResolver buffer = context.NavigateForm;
            int coverageIndex = this.subtable.ReplaceCondition.ResolvePath(buffer.JoinQueue().ExitGroup);
            if (coverageIndex == -1)
            {
                return false;
            }

            if (this.subtable.ExitComponent == 1)
            {
                return CloseMenuItem(context);
            }

            if (this.subtable.ExitComponent == 2)
            {
                return BuildFile(context, coverageIndex);
            }

            return false;
        }

        private bool CloseMenuItem(ComponentCollection context)
        {
            MenuResolver buffer = context.NavigateForm;
            DiskDictionary valueRecord = ((ServerInvoker)this.subtable).SaveQueue;
            // The BatchBuildLine result is not used. The position advances and true is returned in
            // either case.
            bool applied = DockingPaneInvoker.BatchBuildLine(context, valueRecord, buffer.ReplaceStub[buffer.DetachActivator]);
            buffer.DetachActivator++;
            return true;
        }

        private bool BuildFile(ComponentCollection context, int coverageIndex)
        {
            MenuResolver buffer = context.NavigateForm;
            IconStack valueList = (IconStack)this.subtable;
            // A coverage index past the end of SearchAddin fails here, before the array access.
            if (coverageIndex >= valueList.SearchAddin.Length)
            {
                return false;
            }

            DiskDictionary valueRecord = valueList.SearchAddin[coverageIndex];
            bool applied = DockingPaneInvoker.BatchBuildLine(context, valueRecord, buffer.ReplaceStub[buffer.DetachActivator]);
            MenuResolver current = buffer;
            int index = buffer.DetachActivator;
            current.DetachActivator = index + 1;
            return true;
        }
    }

    internal class ActivityManager : DeviceEventArgs
    {
        private BookmarkInfo subtable;

        internal ActivityManager(BookmarkInfo subtable) : base(SelectionResolver.NavigateProcess(83020))
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Same cached backward search as ActivitySettings.EditAspect, but without the
        /// IsAcceptableBase check. The base then selects a component list from OrderBuilder.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            MenuResolver buffer = context.NavigateForm;
            int markIndex = this.subtable.AddStream.ResolvePath(buffer.JoinQueue().ExitGroup);
            if (markIndex < 0)
            {
                return false;
            }

            ActivityStack skipper = context.CopyPartition;
            skipper.ReplaceFile(8);
            if (context.SortContext > buffer.DetachActivator)
            {
                context.SortContext = 0;
                context.HideTextFile = -1;
            }

            int position = buffer.DetachActivator;
            while (position > context.SortContext)
            {
                ActivityStack.ReferenceStream result = skipper.UpdateGroup(buffer.SortContext[position - 1]);
                if (result == ActivityStack.ReferenceStream.nodeInitialized)
                {
                    context.HideTextFile = position - 1;
                    break;
                }

                position--;
            }

            context.SortContext = buffer.DetachActivator;
            if (context.HideTextFile == -1)
            {
                buffer.DisconnectEditor(0, buffer.DetachActivator + 1);
                return false;
            }

            int ligaturePosition = context.HideTextFile;
            int ligatureIndex = this.subtable.FreePlugin.ResolvePath(buffer.SortContext[ligaturePosition].ExitGroup);
            if (ligatureIndex == -1)
            {
                buffer.DisconnectEditor(ligaturePosition, buffer.DetachActivator + 1);
                return false;
            }

            // A base whose OrderBuilder entry has no components cannot give an anchor. The range
            // goes to DisconnectEditor and the call fails.
            int componentCount = this.subtable.OrderBuilder[ligatureIndex].Length;
            if (componentCount == 0)
            {
                buffer.DisconnectEditor(ligaturePosition, buffer.DetachActivator + 1);
                return false;
            }

            int componentIndex;
            int ligatureId = buffer.SortContext[ligaturePosition].CloneDatabase();
            int markLigatureId = buffer.JoinQueue().CloneDatabase();
            int markComponent = buffer.JoinQueue().ReplaceStore();
            // When the current entry shares a nonzero CloneDatabase id with the base and has a
            // positive ReplaceStore, that value picks the component, clamped to the count.
            // Otherwise the last component is used. With 3 components: ReplaceStore 2 gives index
            // 1, ReplaceStore 5 gives index 2, and an id mismatch gives index 2.
            if (ligatureId != 0 && ligatureId == markLigatureId && markComponent > 0)
            {
                componentIndex = Math.Min(componentCount, buffer.JoinQueue().ReplaceStore()) - 1;
            }
            else
            {
                componentIndex = componentCount - 1;
            }

            FunctionAttribute markRecord = this.subtable.ExitCondition[markIndex];
            int markClass = markRecord.DisposeStub;
            PartitionConverter anchor = this.subtable.NavigateActivity(ligatureIndex, componentIndex, markClass);
            return ActivitySettings.DisconnectPartition(context, markRecord, anchor, this.subtable.ToggleFunction, ligaturePosition);
        }
    }

    /// <summary>
    /// Base for the rule-matching classes. The static ExitGroup factory builds one by format, and
    /// OrderForm does the input, lookahead and backtrack matching.
    /// </summary>
    internal class ReferenceScope : DeploymentFactory
    {
        /// <summary>
        /// Position array filled during input matching and adjusted by FreeAddin. Its 64-slot size
        /// is the growth limit checked at the delta + count test.
        /// </summary>
        protected int[] sessionLength = new int[64];

        public ReferenceScope()
        {
        }

        /// <summary>
        /// Formats 1, 2 and 3 map to the three subclasses. Any other ExitComponent returns null, so
        /// callers must handle null.
        /// </summary>
        internal static ReferenceScope ExitGroup(DeploymentSet subtable)
        {
            ReferenceScope result = null;
            switch (subtable.ExitComponent)
            {
                case 1:
                    {
                        result = new SelectionAttribute((Project)subtable);
                        break;
                    }

                case 2:
                    {
                        result = new RegistrySite((ProcessFactory)subtable);
                        break;
                    }

                case 3:
                    {
                        result = new XmlFileDesigner((NetworkSerializer)subtable);
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// When input.BatchBuildTreeNode is set, only rules with no backtrack and no lookahead can
        /// pass. The input sequence is then checked by EmulatorHelper.ChangeResource.
        /// </summary>
        protected bool PrintControl(IconList input, int inputCount, int[] inputValues, int matchStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, MenuItemFactory matchers)
        {
            return (!input.BatchBuildTreeNode || backtrackCount == 0 && lookaheadCount == 0) && EmulatorHelper.ChangeResource(input, inputCount, inputValues, matchStart, matchers.ReplaceFile, matchers.BatchBuildTreeNode);
        }

        /// <summary>
        /// Matches in the order input, lookahead, backtrack. Input and lookahead failures mark up
        /// to end with DisableConfig, and a backtrack failure marks start to end with
        /// DisconnectEditor. On success the matched span goes to RegisterLine, and then nested
        /// records are applied.
        /// </summary>
        protected bool OrderForm(ComponentCollection context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, MenuItemFactory matchers)
        {
            int end = context.NavigateForm.DetachActivator;
            int matchLength = 0;
            // end starts at DetachActivator. A successful input match reassigns it to matchLength,
            // a zero matchLength counts as failure, and ChangeResource may move it again.
            if (!EmulatorHelper.FreeAddin(context, inputCount, input, inputStart, matchers.ReplaceFile, matchers.BatchBuildTreeNode, ref matchLength, this.sessionLength, null) || (end = matchLength) == 0 || !this.ChangeResource(context, matchers, lookahead, lookaheadCount, matchLength, ref end))
            {
                context.NavigateForm.DisableConfig(context.NavigateForm.DetachActivator, end);
                return false;
            }

            int start = context.NavigateForm.OpenPath;
            if (!this.BatchBuildTreeNode(context, matchers, backtrack, backtrackCount, ref start))
            {
                context.NavigateForm.DisconnectEditor(start, end);
                return false;
            }

            context.NavigateForm.RegisterLine(start, end);
            // inputCount + 1 positions are passed so that the already matched first entry is
            // counted along with the rest of the input.
            FreeAddin(context, inputCount + 1, this.sessionLength, lookupRecords, matchLength);
            return true;
        }

        /// <summary>
        /// BuildPage, SplitBookmark and ReplaceFile return null unless a subclass overrides them.
        /// XmlFileDesigner is the subclass that does.
        /// </summary>
        protected virtual EmulatorHelper.PartitionType BuildPage()
        {
            return null;
        }

        protected virtual EmulatorHelper.PartitionType SplitBookmark()
        {
            return null;
        }

        protected virtual EmulatorHelper.PartitionType ReplaceFile()
        {
            return null;
        }

        /// <summary>
        /// Steps forward from offset - 1 once for each lookahead item. On a miss, end becomes the
        /// position reported in unsafeTo[0] and false is returned. On success, end is one past the
        /// last matched entry. With zero lookahead items the loop is skipped and success is
        /// reported.
        /// </summary>
        protected bool ChangeResource(ComponentCollection context, MenuItemFactory matchers, int[] lookahead, int lookaheadCount, int offset, ref int end)
        {
            ActivityStack skipper = context.DisposeServer;
            skipper.DisableDrive(offset - 1);
            skipper.BatchBuildTreeNode(matchers.UpdateOptions, matchers.DisableDrive);
            skipper.UpdateOptions(lookahead, 0);
            int[] unsafeTo = new int[1];
            int index;
            for (index = 0; index < lookaheadCount; index++)
            {
                if (!skipper.ExitGroup(unsafeTo))
                {
                    end = unsafeTo[0];
                    break;
                }
            }

            if (index >= lookaheadCount)
            {
                end = skipper.SplitBookmark + 1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Steps backward from DeployEmulator once for each backtrack item. On success, start is
        /// the earliest matched position. On failure, start is the position reported in
        /// unsafeFrom[0].
        /// </summary>
        protected virtual bool BatchBuildTreeNode(ComponentCollection context, MenuItemFactory matchers, int[] backtrack, int backtrackCount, ref int start)
        {
            ActivityStack skipper = context.DisposeServer;
            skipper.DisableDrive(context.NavigateForm.DeployEmulator);
            skipper.BatchBuildTreeNode(matchers.BuildPage, matchers.SplitBookmark);
            skipper.UpdateOptions(backtrack, 0);
            int[] unsafeFrom = new int[1];
            int index;
            for (index = 0; index < backtrackCount; index++)
            {
                if (!skipper.PrintControl(unsafeFrom))
                {
                    start = unsafeFrom[0];
                    break;
                }
            }

            if (index >= backtrackCount)
            {
                start = skipper.SplitBookmark;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies each lookupRecords pair in turn. The low 16 bits of the first value are a
        /// sequence index, and the low 16 bits of the second are passed to CheckToolbar. After each
        /// nested call, the positions after that index and end are moved by the change in buffer
        /// length.
        /// </summary>
        internal static void FreeAddin(ComponentCollection context, int count, int[] matchPositions, int[] lookupRecords, int matchLength)
        {
            MenuResolver buffer = context.NavigateForm;
            int backtrackLength = buffer.DeployEmulator;
            int end = backtrackLength + matchLength - buffer.DetachActivator;
            // Adding shift converts positions recorded against DetachActivator into positions
            // against DeployEmulator. end gets the same conversion.
            int shift = backtrackLength - buffer.DetachActivator;
            for (int i = 0; i < count; i++)
            {
                matchPositions[i] += shift;
            }

            for (int recordIndex = 0; recordIndex < lookupRecords.Length; recordIndex += 2)
            {
                int sequenceIndex = lookupRecords[recordIndex] & 65535;
                if (sequenceIndex >= count)
                {
                    continue;
                }

                // originalLength is the buffer length before the nested call. The later delta
                // compares against it to measure growth or shrinkage.
                int originalLength = buffer.DeployEmulator + buffer.DisconnectSolution;
                if (matchPositions[sequenceIndex] >= originalLength)
                {
                    continue;
                }

                // If the buffer cannot be moved to the recorded position, the remaining records
                // are skipped.
                if (!buffer.ReplaceStore(matchPositions[sequenceIndex]))
                {
                    break;
                }

                if (!context.CheckToolbar(lookupRecords[recordIndex + 1] & 65535))
                {
                    continue;
                }

                int delta = buffer.DeployEmulator + buffer.DisconnectSolution - originalLength;
                if (delta == 0)
                {
                    continue;
                }

                end += delta;
                // If shrinkage would put end before the entry just processed, end is clamped to
                // that entry and delta grows to match.
                if (end < matchPositions[sequenceIndex])
                {
                    delta += matchPositions[sequenceIndex] - end;
                    end = matchPositions[sequenceIndex];
                }

                int next = sequenceIndex + 1;
                if (delta > 0)
                {
                    // Growth that would push the count past the 64 slots of the position array
                    // stops all further records.
                    if (delta + count > 64)
                    {
                        break;
                    }
                }
                else
                {
                    // Shrinkage is clamped so no more entries are removed than follow the
                    // processed one. With count 4, index 1 and delta -1, next becomes 3, entry 3
                    // moves to slot 2, count becomes 3, and slot 2 is lowered by 1.
                    delta = Math.Max(delta, next - count);
                    next -= delta;
                }

                // Shifts the tail of the positions array by delta with an overlap-safe copy, so no
                // entry is overwritten before it is copied.
                Array.Copy(matchPositions, next, matchPositions, next + delta, count - next);

                next += delta;
                count += delta;
                // On growth, the new slots after the processed entry get consecutive positions.
                // With count 3, index 0 and delta 2, slots 1 and 2 follow entry 0, and the old
                // entries now in slots 3 and 4 are raised by 2.
                for (int k = sequenceIndex + 1; k < next; k++)
                {
                    matchPositions[k] = matchPositions[k - 1] + 1;
                }

                for (; next < count; next++)
                {
                    matchPositions[next] += delta;
                }
            }

            // Leaves the buffer positioned at end, after the matched span and after any length
            // changes from the nested records.
            buffer.ReplaceStore(end);
        }

        /// <summary>
        /// Input values here are indices 0 to n-1 into the coverages array. A sequence value
        /// therefore selects which coverage table must contain the entry.
        /// </summary>
        internal class ProjectQueue : EmulatorHelper.PartitionType
        {
            private ControlConverter[] coverages;

            private int[] indices;

            internal ProjectQueue(ControlConverter[] coverages)
            {
                this.coverages = coverages;
                this.indices = new int[coverages.Length];
                for (int index = 0; index < this.indices.Length; index++)
                {
                    this.indices[index] = index;
                }
            }

            internal int[] ResolveServer
            {
                get
                {
                    return this.indices;
                }
            }

            internal override bool DisconnectForm(SelectionTable glyph, int value, object data)
            {
                return this.coverages[value].TestSolution(glyph.ExitGroup);
            }
        }

        internal class QueueContext : EmulatorHelper.PartitionType
        {
            internal QueueContext()
            {
            }

            /// <summary>
            /// The data object is cast to VectorSettings, so the matcher must be paired with one,
            /// or the cast throws InvalidCastException. Matching compares the entry's class with
            /// the sequence value.
            /// </summary>
            internal override bool DisconnectForm(SelectionTable glyph, int value, object data)
            {
                return ((VectorSettings)data).ReplaceActivity(glyph.ExitGroup) == value;
            }
        }

        private enum SelectionSite
        {
            Glyphs = 0,
            Classes = 1,
            Coverages = 2,
        }
    }

    internal class SelectionAttribute : ReferenceScope
    {
        private Project subtable;

        internal SelectionAttribute(Project subtable)
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Selects a rule set by the current entry's ReplaceCondition index. The same
        /// AssemblyDictionary matcher, with null data, serves backtrack, input and lookahead.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            int ruleSetIndex = subtable.ReplaceCondition.ResolvePath(context.NavigateForm.JoinQueue().ExitGroup);
            if (ruleSetIndex == -1)
            {
                return false;
            }

            EmulatorHelper.AssemblyDictionary glyphMatcher = new EmulatorHelper.AssemblyDictionary();
            MenuItemFactory matchers = new MenuItemFactory(glyphMatcher, null, glyphMatcher, null, glyphMatcher, null);
            if (ruleSetIndex >= subtable.ResolveControl.Length)
            {
                return false;
            }

            ProjectResolver[] ruleSet = subtable.ResolveControl[ruleSetIndex];
            return this.ApplyRuleSet(ruleSet, context, matchers);
        }

        /// <summary>
        /// Rules are tried in array order, and the first one OrderForm accepts ends the search. A
        /// later rule that would also match is never tried.
        /// </summary>
        private bool ApplyRuleSet(ProjectResolver[] rules, ComponentCollection context, MenuItemFactory matchers)
        {
            for (int index = 0; index < rules.Length; index++)
            {
                if (this.OrderForm(context, rules[index].SelectPlugin.Length, rules[index].SelectPlugin, 0, rules[index].ClosePane, rules[index].ClosePane.Length, rules[index].ViewResource, rules[index].ViewResource.Length, rules[index].AttachLine, matchers))
                {
                    return true;
                }
            }

            return false;
        }
    }

    internal class RegistrySite : ReferenceScope
    {
        private ProcessFactory subtable;

        internal RegistrySite(ProcessFactory subtable)
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Class-based form. The entry must pass TestSolution, and its class in LoadProject selects
        /// the rule set. CloneAspect, LoadProject and TestDrive supply the backtrack, input and
        /// lookahead classes.
        /// </summary>
        public override bool EditAspect(ComponentCollection context)
        {
            if (!subtable.TestSolution(context.NavigateForm.JoinQueue().ExitGroup))
            {
                return false;
            }

            QueueContext classMatcher = new QueueContext();
            MenuItemFactory matchers = new MenuItemFactory(classMatcher, subtable.CloneAspect, classMatcher, subtable.LoadProject, classMatcher, subtable.TestDrive);
            int classIndex = subtable.LoadProject.ReplaceActivity(context.NavigateForm.JoinQueue().ExitGroup);
            // A class beyond the end of BuildCondition has no rule set and fails here.
            if (classIndex >= subtable.BuildCondition.Length)
            {
                return false;
            }

            NodeLoader[] ruleSet = subtable.BuildCondition[classIndex];
            return this.ApplyRuleSet(ruleSet, context, matchers);
        }

        private bool ApplyRuleSet(NodeLoader[] rules, ComponentCollection context, MenuItemFactory matchers)
        {
            for (int index = 0; index < rules.Length; index++)
            {
                if (this.OrderForm(context, rules[index].SelectPlugin.Length, rules[index].SelectPlugin, 0, rules[index].ClosePane, rules[index].ClosePane.Length, rules[index].ViewResource, rules[index].ViewResource.Length, rules[index].AttachLine, matchers))
                {
                    return true;
                }
            }

            return false;
        }
    }

    internal class XmlFileDesigner : ReferenceScope
    {
        private NetworkSerializer subtable;

        internal XmlFileDesigner(NetworkSerializer subtable)
        {
            this.subtable = subtable;
        }

        /// <summary>
        /// Runs the same input, backtrack and lookahead checks without a context, through
        /// PrintControl on the IconList.
        /// </summary>
        public override bool DeleteAddin(IconList input)
        {
            ProjectQueue inputMatcher = new ProjectQueue(subtable.CleanTextFile);
            MenuItemFactory matchers = new MenuItemFactory(new ProjectQueue(subtable.CloneAddin), null, inputMatcher, null, new ProjectQueue(subtable.FormatReference), null);
            // Input matching starts at index 1 with a count of CleanTextFile.Length - 1, because
            // the first coverage belongs to the current entry already tested.
            return this.PrintControl(input, subtable.CleanTextFile.Length - 1, inputMatcher.ResolveServer, 1, subtable.CloneAddin.Length, subtable.FormatReference.Length, subtable.AttachLine, matchers);
        }

        public override bool EditAspect(ComponentCollection context)
        {
            // The first input coverage must contain the current entry. Otherwise the rule cannot
            // start here.
            if (!subtable.TestSolution(context.NavigateForm.JoinQueue().ExitGroup))
            {
                return false;
            }

            ProjectQueue input = new ProjectQueue(subtable.CleanTextFile);
            ProjectQueue backtrack = new ProjectQueue(subtable.CloneAddin);
            ProjectQueue lookahead = new ProjectQueue(subtable.FormatReference);
            MenuItemFactory matchers = new MenuItemFactory(backtrack, null, input, null, lookahead, null);
            return this.OrderForm(context, subtable.CleanTextFile.Length - 1, input.ResolveServer, 1, backtrack.ResolveServer, subtable.CloneAddin.Length, lookahead.ResolveServer, subtable.FormatReference.Length, subtable.AttachLine, matchers);
        }

        /// <summary>
        /// BuildPage wraps the input coverages, SplitBookmark the lookahead coverages, and
        /// ReplaceFile the backtrack coverages.
        /// </summary>
        protected override EmulatorHelper.PartitionType BuildPage()
        {
            return new ProjectQueue(subtable.CleanTextFile);
        }

        protected override EmulatorHelper.PartitionType SplitBookmark()
        {
            return new ProjectQueue(subtable.FormatReference);
        }

        protected override EmulatorHelper.PartitionType ReplaceFile()
        {
            return new ProjectQueue(subtable.CloneAddin);
        }
    }
}
