namespace MivaFen.Inspector
{
    internal partial class ToolbarSettings
    {
        /// <summary>
        /// Rule W4 of the rule table (the separators rule, between W3 and W5): a single separator
        /// between two numbers of one type takes that type. The class values it tests and sets and
        /// the result it returns are hidden-table numbers, as in the other rules of this class, so
        /// it throws that the table is not shipped.
        /// </summary>
        private static int EditBuilder(MivaFen.Inspector.PageCollection lineAvailable)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
