namespace MivaFen.Inspector
{
    public partial class NetworkSet
    {
        /// <summary>
        /// The text pass of the formatted content (002's PdfGraphics.DrawTextLines, between the
        /// background passes and the decoration pass): for each of the first count lines, its
        /// blocks' fonts, colours and positioned text. Every operator it puts out goes through the
        /// content writers of SelectionLayout, whose operators are hidden-table values, so it throws
        /// that the table is not shipped.
        /// </summary>
        private void CloneMenuItem(TextFileLoader lineAvailable, int managerInitialized, double activeMessage)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
