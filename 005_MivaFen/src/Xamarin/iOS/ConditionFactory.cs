/*
 * Wraps a FormSerializer by building one handler per entry of its OrderCondition array, chosen by
 * each entry's SplitOutline code from 1 to 6. DisconnectForm and EditAspect try the handlers in
 * array order and stop at the first one that reports success, so earlier entries take precedence.
 * ResolveServer forwards a glyph test to the wrapped table, and EditAspect uses that test as a
 * gate on the first element before any handler is consulted.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ConditionFactory : PartitionStack
    {
        private DialogStack[] subtables;

        public ConditionFactory(FormSerializer table)
        {
            nextData = table;
            this.subtables = new DialogStack[table.OrderCondition.Length];

            for (var index = 0; index < this.subtables.Length; index++)
            {
                // Each code requires the entry to be the matching concrete type, because the cast
                // throws InvalidCastException on a mismatch. Code 6 goes through
                // ReferenceScope.ExitGroup instead of a constructor.
                switch (table.OrderCondition[index].SplitOutline)
                {
                    case 1: this.subtables[index] = new ConfigTable((PluginTable)table.OrderCondition[index]);
                        break;
                    case 2: this.subtables[index] = new PartitionLoader((RegistryAttribute)table.OrderCondition[index]);
                        break;
                    case 3: this.subtables[index] = new Component((ReferenceAttribute)table.OrderCondition[index]);
                        break;
                    case 4: this.subtables[index] = new ProjectInvoker((DeploymentProvider)table.OrderCondition[index]);
                        break;
                    case 5: this.subtables[index] = new StreamSite((PartitionResolver)table.OrderCondition[index]);
                        break;
                    case 6: this.subtables[index] = ReferenceScope.ExitGroup((DeploymentSet)table.OrderCondition[index]);
                        break;
                }
            }
        }

        internal override bool DisconnectForm(ComponentCollection context)
        {
            bool applied;
            applied = false;

            // The result is the value returned by the last handler tried. With an empty handler
            // array it stays false.
            for (var index = 0; index < this.subtables.Length; index++)
            {
                applied = this.subtables[index].EditAspect(context);

                if (applied)
                {
                    break;
                }
            }

            return applied;
        }

        internal override bool EditAspect(IconList sequence)
        {
            bool matched;
            matched = false;

            // An empty sequence never matches. Returning here also avoids reading BuildPage[0].
            if (sequence.ReplaceFile == 0)
            {
                return false;
            }

            if (!ResolveServer(sequence.BuildPage[0]))
            {
                return false;
            }

            for (var index = 0; index < this.subtables.Length; index++)
            {
                matched = this.subtables[index].DeleteAddin(sequence);

                if (matched)
                {
                    break;
                }
            }

            return matched;
        }

        internal override bool ResolveServer(int glyph)
        {
            return nextData.TestSolution(glyph);
        }
    }
}
