namespace MivaFen.Inspector
{
    public partial class NetworkSet
    {
        /// <summary>
        /// Writes text wrapped into the layout's width (the counterpart of the single-line text
        /// FreeView writes): lines split to the width, aligned and moved line by line, then the
        /// underline and strikethrough strokes. Every operator it puts out goes through the content
        /// writers of SelectionLayout, whose operators are hidden-table values, so it throws that
        /// the table is not shipped.
        /// </summary>
        private void RemoveGroup(string lineAvailable, ResourceService managerInitialized, OptionsLoader activeMessage, StreamService lastPropStore)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// Writes single-line text at a point (font, pen, brush, position, rotation, alignment,
        /// direction, optional structure element): the colours, the font resource, the aligned
        /// text operator and the underline and strikethrough strokes. Every operator it puts out
        /// goes through the content writers of SelectionLayout, whose operators are hidden-table
        /// values, so like RemoveGroup it throws that the table is not shipped.
        /// </summary>
        private void FreeView(string lineAvailable, ResourceSite managerInitialized, DockingPaneStack activeMessage, FormFactory lastPropStore,
            double childVariable, double[] messageCollection, double activeManager, double addressAvailable,
            QueueEditor lockMap, ActivityContext rootUri, MivaFen.Graphics.Text.PdfTextDirection currentName, StreamService categoryEnabled)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// The last pass over the laid-out lines (after the backgrounds of DetachVector/BuildBitmap
        /// and the text itself): the underline and strikethrough strokes of each text block, written
        /// as move, line and stroke operators through SelectionLayout, whose operators are
        /// hidden-table values; so it throws that the table is not shipped.
        /// </summary>
        private void ResolveNetwork(TextFileLoader lineAvailable, int managerInitialized)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
