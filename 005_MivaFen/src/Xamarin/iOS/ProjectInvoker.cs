/*
 * Handles a DeploymentProvider table whose entries each list a sequence of component values and
 * one replacement value. DeleteAddin tests whether an IconList equals one of the entries for its
 * covered element. EditAspect tries the entries for the current glyph in order: an entry with no
 * components replaces the glyph directly; otherwise EmulatorHelper.FreeAddin matches the
 * components against following items, and ApplyLigature merges the matched items into one. The
 * first entry that succeeds wins, so entry order within PublishProject sets priority.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ProjectInvoker : DeploymentFactory
    {
        private DeploymentProvider table;

        internal ProjectInvoker(DeploymentProvider table)
        {
            this.table = table;
        }

        public override bool DeleteAddin(IconList sequence)
        {
            int coverageIndex;
            // Coverage is looked up at index SplitBookmark, but the comparison in
            // MatchesComponents always starts at index 1.
            coverageIndex = table.ReplaceCondition.ResolvePath(sequence.BuildPage[sequence.SplitBookmark]);

            if (coverageIndex == -1)
            {
                return false;
            }

            DiskSite[] entries;
            entries = table.PublishProject[coverageIndex];

            for (var index = 0; index < entries.Length; index++)
            {
                if (MatchesComponents(sequence, entries[index]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool MatchesComponents(IconList sequence, DiskSite entry)
        {
            // An entry with two components matches only a sequence of exactly three values, where
            // values 1 and 2 equal the components in order. Value 0 is not compared here.
            if (sequence.ReplaceFile != entry.LoadResource.Length + 1)
            {
                return false;
            }

            for (var index = 1; index < sequence.ReplaceFile; index++)
            {
                if (sequence.BuildPage[index] != entry.LoadResource[index - 1])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool EditAspect(ComponentCollection context)
        {
            SelectionTable current;
            current = context.NavigateForm.JoinQueue();
            int coverageIndex;
            coverageIndex = table.ReplaceCondition.ResolvePath(current.ExitGroup);

            if (coverageIndex == -1)
            {
                return false;
            }

            DiskSite[] entries;
            entries = table.PublishProject[coverageIndex];

            for (var index = 0; index < entries.Length; index++)
            {
                if (ApplyEntry(context, entries[index]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ApplyEntry(ComponentCollection context, DiskSite entry)
        {
            // With no components, no matching is needed, so this is a plain one-to-one
            // replacement.
            if (entry.LoadResource.Length == 0)
            {
                context.DisconnectSolution(entry.HideCommand);
                return true;
            }

            int[] componentOffset;
            componentOffset = new int[1];
            int matchLength;
            matchLength = 0;
            int[] positions;
            // ApplyLigature reads positions[0] as the start and positions[1] through
            // positions[count] as the matched components.
            positions = new int[64];
            bool matched;
            matched = EmulatorHelper.FreeAddin(context, entry.LoadResource.Length, entry.LoadResource, 0, new EmulatorHelper.AssemblyDictionary(), null, ref matchLength, positions, componentOffset);

            // On failure, DisableConfig receives the start index and the matchLength reached, and
            // false lets EditAspect go on to the next entry.
            if (!matched)
            {
                context.NavigateForm.DisableConfig(context.NavigateForm.DetachActivator, matchLength);
                return false;
            }

            ApplyLigature(context, entry.LoadResource.Length, positions, matchLength, entry.HideCommand, componentOffset[0]);
            return true;
        }

        /// <summary>
        /// Merges the matched items into the replacement. The first item's PublishToolbox and
        /// SelectVector and every component's SelectVector decide whether the merge is mixed,
        /// meaning neither flag holds. Only a mixed merge gets a component id and writes running
        /// offsets into the items it passes over, through QuoteCondition.
        /// </summary>
        private bool ApplyLigature(ComponentCollection context, int count, int[] positions, int matchLength, int replacement, int componentOffset)
        {
            MenuResolver buffer;
            buffer = context.NavigateForm;
            buffer.ListActivator(buffer.DetachActivator, matchLength);
            bool firstFlag;
            firstFlag = buffer.SortContext[positions[0]].PublishToolbox();
            bool secondFlag;
            secondFlag = buffer.SortContext[positions[0]].SelectVector();

            for (var index = 0; index < count; index++)
            {
                // Any component whose SelectVector is false clears both flags, which makes the
                // merge mixed.
                if (!buffer.SortContext[positions[index + 1]].SelectVector())
                {
                    firstFlag = false;
                    secondFlag = false;
                    break;
                }
            }

            bool isMixed;
            isMixed = !firstFlag && !secondFlag;
            SelectionTable current;
            current = buffer.JoinQueue();
            int flags;
            flags = isMixed ? 4 : 0;
            int componentId;
            // Masking with 7 keeps the id in the range 0 to 7. Non-mixed merges use 0.
            componentId = isMixed ? buffer.ReduceWindow() & 7 : 0;
            int lastGroup;
            lastGroup = current.CloneDatabase();
            int lastLength;
            lastLength = current.UpdateVector();
            int totalLength;
            totalLength = lastLength;

            if (isMixed)
            {
                current.FindTreeNode(componentId, componentOffset);

                if (current.EnableForm() == 12)
                {
                    current.ProcessNetwork(7);
                }
            }

            // The replacement is written with flag 4 for a mixed merge and flag 0 otherwise, after
            // the current item has been tagged.
            context.Deploy(replacement, flags);

            for (var component = 0; component < count; component++)
            {
                current = buffer.JoinQueue();

                // Items lying between matched components are stepped over with FindTreeNode. In a
                // mixed merge, each one is first tagged with an offset into the merged result.
                while (buffer.DetachActivator < positions[component + 1])
                {
                    if (isMixed)
                    {
                        int position;
                        position = current.ReplaceStore();

                        if (position == 0)
                        {
                            position = lastLength;
                        }

                        int value;
                        // Example: totalLength 5, lastLength 2, position 1 gives 5 - 2 + min(1, 2)
                        // = 4. A position of 0 is treated as lastLength and gives 5, the end of
                        // the last component.
                        value = totalLength - lastLength + System.Math.Min(position, lastLength);
                        current.QuoteCondition(componentId, value);
                    }

                    buffer.FindTreeNode();
                    current = buffer.JoinQueue();
                }

                lastGroup = current.CloneDatabase();
                lastLength = current.UpdateVector();
                totalLength += lastLength;
                // Steps past the matched component itself, which the merge has absorbed.
                buffer.DetachActivator++;
            }

            // Only when secondFlag is false and the last component had a nonzero group, the
            // following items in that group get their offsets remapped the same way. This stops at
            // ReduceOutline, at a different group, or at a position of 0.
            if (!secondFlag && lastGroup != 0)
            {
                int cursor;
                cursor = buffer.DetachActivator;

                while (cursor < buffer.ReduceOutline)
                {
                    if (lastGroup != buffer.SortContext[cursor].CloneDatabase())
                    {
                        break;
                    }

                    int position;
                    position = buffer.SortContext[cursor].ReplaceStore();

                    if (position == 0)
                    {
                        break;
                    }

                    int value;
                    value = totalLength - lastLength + System.Math.Min(position, lastLength);
                    buffer.SortContext[cursor].QuoteCondition(componentId, value);
                    cursor++;
                }
            }

            return true;
        }
    }
}
