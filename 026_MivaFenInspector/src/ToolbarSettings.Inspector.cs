namespace MivaFen.Inspector
{
    internal partial class ToolbarSettings
    {
        /// <summary>
        /// The implicit-levels pass of the bidirectional run (the pass between the neutral rules and
        /// the whitespace-level reset): a character's level rises by its resolved class and level
        /// parity. The class values, the level steps and the pass results of this class are all
        /// hidden-table numbers, so it throws that the table is not shipped.
        /// </summary>
        private static int PublishReference(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// Rule N1 of the rule table (resolving neutrals by their context, between the paired
        /// brackets rule and N2): a neutral between two strong classes of one direction takes that
        /// direction. The class values it sets and the result it returns are hidden-table numbers,
        /// so it throws that the table is not shipped.
        /// </summary>
        private static int ReplaceTextFile(MivaFen.Inspector.PageCollection lineAvailable)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
