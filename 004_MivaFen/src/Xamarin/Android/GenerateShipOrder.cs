/*
 * Provides the shared base for context-matching rules. CloneDomain picks a subclass from a
 * subtable's TestTextFile format, and each subclass builds an ActionHelper of matchers, then calls
 * SplitXmlFile for a plain collection or UncheckPane for a MemoryQueue. UncheckPane matches in a
 * fixed order: input through IconStream.SortResource, then lookahead and backtrack through the
 * context's PackageType iterator. On success, CleanMethod runs the lookup records at the recorded
 * positions and keeps those positions aligned as each record changes the buffer length. The
 * optionsCount array is per-instance state, reused on every call to hold the matched positions.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class BuilderDictionary : SelectionManager
    {
        /// <summary>
        /// Filled by IconStream.SortResource during input matching and rewritten by CleanMethod.
        /// CleanMethod stops applying records when growth would push the count past 64.
        /// </summary>
        protected int[] optionsCount = new int[64];

        public BuilderDictionary()
        { }

        internal static BuilderDictionary CloneDomain(ViewToken subtable)
        {
            BuilderDictionary result = null;
            // Formats 1, 2 and 3 map to MenuType, TreeNodeTable and TreeNodeContext; any other
            // value returns null. Casting through object lets the code compile between unrelated
            // types, and the cast throws InvalidCastException at run time if the object is not of
            // the target type.
            switch (subtable.TestTextFile)
            {
                case 1:
                    result = new MenuType((DomainConverter)(object)subtable);
                    break;
                case 2:
                    result = new TreeNodeTable((EditorService)(object)subtable);
                    break;
                case 3:
                    result = new TreeNodeContext((MenuItemInfo)(object)subtable);
                    break;
            }

            return result;
        }

        protected bool SplitXmlFile(TextFileCollection glyphs, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, ActionHelper matchers)
        {
            // When the collection's PrintImage is true, only rules with no backtrack and no
            // lookahead can match. When it is false, context lengths are not checked here.
            bool canMatch = glyphs.PrintImage ? backtrackCount == 0 && lookaheadCount == 0 : true;
            if (canMatch)
            {
                return IconStream.UncheckPane(glyphs, inputCount, input, inputStart, matchers.FindCommand, matchers.PrintImage);
            }

            return false;
        }

        protected bool UncheckPane(MemoryQueue context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, ActionHelper matchers)
        {
            int end = context.ViewLine.EditTeltanex;
            int inputEnd = 0;
            // The short-circuit order matters. Input is matched first, and end takes inputEnd only
            // after input succeeds; an inputEnd of 0 counts as failure. The lookahead check may
            // then overwrite end with the position where it stopped. Every failure passes the
            // current position and end to ListFile.
            if (!IconStream.SortResource(context, inputCount, input, inputStart, matchers.FindCommand, matchers.PrintImage, ref inputEnd, this.optionsCount, null) || ((end = inputEnd) == 0 || !SortResource(context, matchers, lookahead, lookaheadCount, inputEnd, ref end)))
            {
                context.ViewLine.ListFile(context.ViewLine.EditTeltanex, end);
                return false;
            }

            // Backtrack is checked last, starting from UncheckActivator. On failure, start holds
            // the position where the backward check stopped.
            int start = context.ViewLine.UncheckActivator;
            if (!PrintImage(context, matchers, backtrack, backtrackCount, ref start))
            {
                context.ViewLine.NavigateDockingPane(start, end);
                return false;
            }

            // Only after every part has matched is the whole span from start to end passed to
            // ChangeSolution. CleanMethod then receives inputCount + 1 entries of optionsCount.
            context.ViewLine.ChangeSolution(start, end);
            CleanMethod(context, inputCount + 1, this.optionsCount, lookupRecords, inputEnd);
            return true;
        }

        /// <summary>
        /// The base versions of these three factories return null. TreeNodeContext overrides them
        /// to build a MemoryEditor over TestConnection, GenerateDatabase and DisposeAssistant
        /// respectively.
        /// </summary>
        protected virtual IconStream.DiskInfo PrintDockingPane()
        {
            return null;
        }

        protected virtual IconStream.DiskInfo UpdateQueue()
        {
            return null;
        }

        protected virtual IconStream.DiskInfo FindCommand()
        {
            return null;
        }

        protected bool SortResource(MemoryQueue context, ActionHelper matchers, int[] lookahead, int lookaheadCount, int inputEnd, ref int end)
        {
            PackageType iterator = context.RegisterWindow;
            // The iterator starts from inputEnd - 1, uses the lookahead matcher pair (TestAction,
            // FindDisk) and reads the lookahead array from index 0.
            iterator.FindDisk(inputEnd - 1);
            iterator.PrintImage(matchers.TestAction, matchers.FindDisk);
            iterator.TestAction(lookahead, 0);
            int[] unsafeTo = new int[1];
            // CloneDomain must succeed once for each lookahead item. On the first failure,
            // unsafeTo[0] reports where matching stopped and becomes end. On success, end is one
            // past the iterator's UpdateQueue.
            for (int i = 0; i < lookaheadCount; i++)
            {
                if (!iterator.CloneDomain(unsafeTo))
                {
                    end = unsafeTo[0];
                    return false;
                }
            }

            end = iterator.UpdateQueue + 1;
            return true;
        }

        /// <summary>
        /// Works like the lookahead check but runs backward. It starts at the view line's
        /// ToggleAddin, uses the backtrack pair and steps with SplitXmlFile. On success start is
        /// UpdateQueue itself, with no + 1. It is virtual, so a subclass can replace the backtrack
        /// check.
        /// </summary>
        protected virtual bool PrintImage(MemoryQueue context, ActionHelper matchers, int[] backtrack, int backtrackCount, ref int start)
        {
            PackageType iterator = context.RegisterWindow;
            iterator.FindDisk(context.ViewLine.ToggleAddin);
            iterator.PrintImage(matchers.PrintDockingPane, matchers.UpdateQueue);
            iterator.TestAction(backtrack, 0);
            int[] unsafeFrom = new int[1];
            for (int i = 0; i < backtrackCount; i++)
            {
                if (!iterator.SplitXmlFile(unsafeFrom))
                {
                    start = unsafeFrom[0];
                    return false;
                }
            }

            start = iterator.UpdateQueue;
            return true;
        }

        internal static void CleanMethod(MemoryQueue context, int count, int[] matchPositions, int[] lookupRecords, int matchEnd)
        {
            SolutionTree buffer = context.ViewLine;
            int end;
            int outLength = buffer.ToggleAddin;
            // Shifts positions from EditTeltanex-based indexing to ToggleAddin-based indexing.
            // Example: with ToggleAddin 10, EditTeltanex 12 and matchEnd 15, delta is -2 and end
            // is 13.
            end = outLength + matchEnd - buffer.EditTeltanex;
            int delta = outLength - buffer.EditTeltanex;
            for (int i = 0; i < count; i++)
            {
                matchPositions[i] += delta;
            }

            // lookupRecords holds pairs of entries. The low 16 bits of the even entry index
            // matchPositions, and the low 16 bits of the odd entry are passed to ExitDialog. Pairs
            // whose index is not below the current count are skipped.
            for (int r = 0; r < lookupRecords.Length; r += 2)
            {
                int index = lookupRecords[r] & 65535;
                if (index < count)
                {
                    // originalLength is measured before the record runs, so the difference
                    // afterwards is how many items the record added or removed. Positions at or
                    // past this length are skipped.
                    int originalLength = buffer.ToggleAddin + buffer.PublishForm;
                    if (matchPositions[index] < originalLength)
                    {
                        // If NavigateFile fails, no further records run, but end is still applied
                        // by the last line of this method.
                        if (!buffer.NavigateFile(matchPositions[index]))
                        {
                            break;
                        }

                        if (context.ExitDialog(lookupRecords[r + 1] & 65535))
                        {
                            int newLength = buffer.ToggleAddin + buffer.PublishForm;
                            int change = newLength - originalLength;
                            if (change != 0)
                            {
                                end += change;
                                // end moves by the change. If end would fall before the record's
                                // own position, the excess shrink is folded back into change and
                                // end is clamped to that position. Example: end 13, position 12,
                                // change -3 gives end 10, which is below 12, so change becomes -1
                                // and end becomes 12.
                                if (end < matchPositions[index])
                                {
                                    change += matchPositions[index] - end;
                                    end = matchPositions[index];
                                }

                                int next = index + 1;
                                if (change > 0)
                                {
                                    // Growth that would push count past 64 entries stops all
                                    // further records.
                                    if (change + count > 64)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // A shrink cannot remove more entries than exist after index,
                                    // and next then moves past the removed ones. Example: count 5,
                                    // index 1, change -6 gives next 2, change max(-6, -3) = -3,
                                    // then next 5.
                                    change = System.Math.Max(change, next - count);
                                    next -= change;
                                }

                                int shift;
                                // Entries from next onward move by change. The copy runs forward
                                // when shrinking and backward when growing, so no source entry is
                                // overwritten before it is read.
                                if (change < 0)
                                {
                                    for (shift = 0; shift < count - next; shift++)
                                    {
                                        matchPositions[next + change + shift] = matchPositions[next + shift];
                                    }
                                }
                                else
                                for (shift = count - next - 1; shift >= 0; shift--)
                                {
                                    matchPositions[next + change + shift] = matchPositions[next + shift];
                                }

                                next += change;
                                count += change;
                                int position;
                                // Positions between index and the new next become consecutive, and
                                // later entries shift by change. Example: positions [4,5,6], index
                                // 0, change +2 become [4,5,6,7,8] with count 5.
                                for (position = index + 1; position < next; position++)
                                {
                                    matchPositions[position] = matchPositions[position - 1] + 1;
                                }

                                int rest;
                                for (rest = next; rest < count; rest++)
                                {
                                    matchPositions[rest] += change;
                                }
                            }
                        }
                    }
                }
            }

            // Moves the buffer to end, which includes every length change applied above.
            buffer.NavigateFile(end);
        }

        /// <summary>
        /// Tests an item by coverage: value is an index into coverages, and the item's
        /// DisconnectCommand is checked with that entry's SplitDisk. ReduceOutline returns the
        /// indexes 0 to n-1, so an input sequence selects each coverage in turn; for example, 3
        /// coverages give [0,1,2].
        /// </summary>
        internal class MemoryEditor: IconStream.DiskInfo
        {
            private AssistantSettings[] coverages;
            private int[] indices;

            internal MemoryEditor(AssistantSettings[] coverages)
            {
                this.coverages = coverages;
                indices = new int[coverages.Length];
                for (int i = 0; i < indices.Length; i++)
                {
                    indices[i] = i;
                }
            }

            internal int[] ReduceOutline
            {
                get
                {
                    return indices;
                }
            }

            internal override bool JoinImage(EditorDictionary glyph, int value, object data)
            {
                return coverages[value].SplitDisk(glyph.DisconnectCommand);
            }
        }

        /// <summary>
        /// Tests an item by class: data must be a PaneConverter, and the item matches when
        /// PrintDirectory of its DisconnectCommand equals value. Data of any other type throws
        /// InvalidCastException at the cast.
        /// </summary>
        internal class EditorConverter: IconStream.DiskInfo
        {
            internal EditorConverter()
            {}

            internal override bool JoinImage(EditorDictionary glyph, int value, object data)
            {
                PaneConverter classDefinition = (PaneConverter)data;
                return classDefinition.PrintDirectory(glyph.DisconnectCommand) == value;
            }
        }

        private enum MatchKind
        {
            Glyph,
            Class,
            Coverage,
        }
    }

    /// <summary>
    /// Class-based rule set. The current item must pass subtable.SplitDisk, then its class from
    /// ChangeAddin picks a rule set in FormatTemplate.
    /// </summary>
    internal class TreeNodeTable : BuilderDictionary
    {
        private EditorService subtable;

        internal TreeNodeTable(EditorService subtable)
        {
            this.subtable = subtable;
        }

        public override bool ChangePage(MemoryQueue context)
        {
            if (!subtable.SplitDisk(context.ViewLine.PublishFunction().DisconnectCommand))
            {
                return false;
            }

            BuilderDictionary.EditorConverter matcher = new BuilderDictionary.EditorConverter();
            // One EditorConverter serves all three parts. Each part is paired with its own class
            // data, passed to JoinImage as data: FreeEditor for backtrack, ChangeAddin for input
            // and PublishEmulator for lookahead.
            ActionHelper matchers = new ActionHelper(matcher, subtable.FreeEditor, matcher, subtable.ChangeAddin, matcher, subtable.PublishEmulator);
            int ruleSetIndex = subtable.ChangeAddin.PrintDirectory(context.ViewLine.PublishFunction().DisconnectCommand);
            // A class at or past the end of FormatTemplate has no rule set, so nothing matches.
            if (ruleSetIndex >= subtable.FormatTemplate.Length)
            {
                return false;
            }

            StreamDictionary[] rules = subtable.FormatTemplate[ruleSetIndex];
            return ApplyRules(rules, context, matchers);
        }

        /// <summary>
        /// Tries the rules in array order and stops at the first one whose UncheckPane succeeds, so
        /// earlier rules take priority. Each rule matches its input from index 0.
        /// </summary>
        private bool ApplyRules(StreamDictionary[] rules, MemoryQueue context, ActionHelper matchers)
        {
            for (int i = 0; i < rules.Length; i++)
            {
                if (UncheckPane(context, rules[i].TestVector.Length, rules[i].TestVector, 0, rules[i].UpdateTextFile, rules[i].UpdateTextFile.Length, rules[i].RegisterActivator, rules[i].RegisterActivator.Length, rules[i].FormatFunction, matchers))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Coverage-based rule: input, backtrack and lookahead are each a list of coverages, selected
    /// in order by the index arrays of MemoryEditor. Input matching starts at index 1 and covers
    /// TestConnection.Length - 1 entries, so TestConnection[0] is not checked there.
    /// </summary>
    internal class TreeNodeContext : BuilderDictionary
    {
        private MenuItemInfo subtable;

        internal TreeNodeContext(MenuItemInfo subtable)
        {
            this.subtable = subtable;
        }

        public override bool EditComponent(TextFileCollection glyphs)
        {
            BuilderDictionary.MemoryEditor input = new BuilderDictionary.MemoryEditor(subtable.TestConnection);
            // The backtrack and lookahead lengths are passed so that SplitXmlFile can reject this
            // rule when the collection's PrintImage is set and the rule has any context.
            ActionHelper matchers = new ActionHelper(new BuilderDictionary.MemoryEditor(subtable.DisposeAssistant), null, input, null, new BuilderDictionary.MemoryEditor(subtable.GenerateDatabase), null);
            return SplitXmlFile(glyphs, subtable.TestConnection.Length - 1, input.ReduceOutline, 1, subtable.DisposeAssistant.Length, subtable.GenerateDatabase.Length, subtable.FormatFunction, matchers);
        }

        public override bool ChangePage(MemoryQueue context)
        {
            if (!subtable.SplitDisk(context.ViewLine.PublishFunction().DisconnectCommand))
            {
                return false;
            }

            BuilderDictionary.MemoryEditor input = new BuilderDictionary.MemoryEditor(subtable.TestConnection);
            BuilderDictionary.MemoryEditor backtrack = new BuilderDictionary.MemoryEditor(subtable.DisposeAssistant);
            BuilderDictionary.MemoryEditor lookahead = new BuilderDictionary.MemoryEditor(subtable.GenerateDatabase);
            ActionHelper matchers = new ActionHelper(backtrack, null, input, null, lookahead, null);
            return UncheckPane(context, subtable.TestConnection.Length - 1, input.ReduceOutline, 1, backtrack.ReduceOutline, subtable.DisposeAssistant.Length, lookahead.ReduceOutline, subtable.GenerateDatabase.Length, subtable.FormatFunction, matchers);
        }

        protected override IconStream.DiskInfo PrintDockingPane()
        {
            return new BuilderDictionary.MemoryEditor(subtable.TestConnection);
        }

        protected override IconStream.DiskInfo UpdateQueue()
        {
            return new BuilderDictionary.MemoryEditor(subtable.GenerateDatabase);
        }

        protected override IconStream.DiskInfo FindCommand()
        {
            return new BuilderDictionary.MemoryEditor(subtable.DisposeAssistant);
        }
    }
}
