/*
 * Applies a PluginTable to the current item of a ComponentCollection. It looks up the current
 * glyph in the table's ReplaceCondition and, if found, computes a replacement in one of two ways
 * chosen by ExitComponent: a fixed delta added to the glyph, or a value taken from an array. The
 * replacement is then handed to DisconnectSolution.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ConfigTable : DeploymentFactory
    {
        private PluginTable table;

        internal ConfigTable(PluginTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// A 16-bit mask, so the sum in format 1 wraps instead of growing past 65535.
        /// </summary>
        private int GetMask()
        {
            return ushort.MaxValue;
        }

        public override bool EditAspect(ComponentCollection context)
        {
            bool applied;
            applied = false;
            SelectionTable current;
            current = context.NavigateForm.JoinQueue();
            int glyph;
            glyph = current.ExitGroup;
            int coverageIndex;
            coverageIndex = table.ReplaceCondition.ResolvePath(current.ExitGroup);

            if (coverageIndex != -1)
            {
                int replacement;
                replacement = -1;

                switch (table.ExitComponent)
                {
                    case 1:
                        int delta;
                        delta = table.ShowOutline;
                        int mask;
                        // The + operator binds tighter than &, so the whole sum is masked. For
                        // example, glyph 65534 with delta 3 gives 65537 & 65535 = 1.
                        mask = GetMask(); replacement = glyph + delta & mask; break;
                    case 2:
                        if (coverageIndex >= 0)
                        {
                            // An index past the end of UnregisterStore leaves replacement at -1,
                            // so nothing is applied.
                            if (coverageIndex < table.UnregisterStore.Length)
                            {
                                replacement = table.UnregisterStore[coverageIndex];
                            }
                        }
                        break;
                }

                // -1 is the "no replacement" marker. Any ExitComponent other than 1 or 2 also ends
                // here and returns false.
                if (replacement != -1)
                {
                    context.DisconnectSolution(replacement);
                    applied = true;
                }
            }

            return applied;
        }
    }
}
