/*
 * Handles a RegistryAttribute table. If the current glyph is found in the table's coverage, that
 * item is replaced by the array of values listed for it. DeleteAddin matches only a one-element
 * sequence whose single value is covered.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PartitionLoader : DeploymentFactory
    {
        private RegistryAttribute table;

        internal PartitionLoader(RegistryAttribute table)
        {
            this.table = table;
        }

        public override bool DeleteAddin(IconList sequence)
        {
            if (sequence.ReplaceFile == 1)
            {
                return table.ReplaceCondition.TestSolution(sequence.BuildPage[0]);
            }

            return false;
        }

        public override bool EditAspect(ComponentCollection context)
        {
            int coverageIndex;
            coverageIndex = table.ReplaceCondition.ResolvePath(context.NavigateForm.JoinQueue().ExitGroup);

            if (coverageIndex == -1)
            {
                return false;
            }

            // The coverage index selects which replacement array in SearchControl applies to this
            // glyph.
            return ApplyReplacement(context, table.SearchControl[coverageIndex]);
        }

        /// <summary>
        /// Works in three cases by array length. One value replaces the current item in place via
        /// DisconnectSolution. Zero values remove the item via JoinMemory. Two or more values are
        /// each inserted with FreeToolbar, and then SortCondition is called once.
        /// </summary>
        private bool ApplyReplacement(ComponentCollection context, int[] replacements)
        {
            int count;
            count = replacements.Length;

            if (count == 1)
            {
                context.DisconnectSolution(replacements[0]);
                return true;
            }

            if (count == 0)
            {
                context.NavigateForm.JoinMemory();
                return true;
            }

            int flags;
            // Flag 2 is passed on every inserted value when the current item's FindLine is true.
            flags = context.NavigateForm.JoinQueue().FindLine() ? 2 : 0;
            int group;
            // The group value is read once, before any insertion, so a later change to the current
            // item does not alter this choice.
            group = context.NavigateForm.JoinQueue().CloneDatabase();

            for (var index = 0; index < count; index++)
            {
                // When the original item's group is 0, each insertion first calls ExitWindow with
                // its index on whatever item JoinQueue returns at that moment.
                if (group == 0)
                {
                    context.NavigateForm.JoinQueue().ExitWindow(index);
                }

                context.FreeToolbar(replacements[index], flags);
            }

            context.NavigateForm.SortCondition();
            return true;
        }
    }
}
