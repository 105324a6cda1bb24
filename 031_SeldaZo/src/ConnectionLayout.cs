/*
 * Drives scanline output. When the rasterizer reports work, the scanline is set up from two links
 * of the rasterizer's previousUri, and each scanline the rasterizer yields is passed on.
 * OrderProcess hands whole scanlines to the writer. SaveStub first calls FormatFile on the span
 * generator, then routes each scanline through CloseIcon. CloseIcon fills the shared color array
 * for every span and writes it with coverage.
 */
namespace SeldaZo
{
    internal class ConnectionLayout
    {
        /// <summary>
        /// Color array from the constructor, reused at offset 0 for every span. Writers read length
        /// entries from it, so it must hold at least the longest span.
        /// </summary>
        internal int[] addressDisposed;
        internal ConnectionLayout(int[] colors)
        {
            this.addressDisposed = colors;
        }

        internal void OrderProcess(AspectManager rasterizer, DockingPaneContext scanline, DatabaseResolver writer, bool evenOdd)
        {
            if (rasterizer.TogglePartition())
            {
                scanline.GenerateActivator(rasterizer.previousUri.addressLength, rasterizer.previousUri.queryCount, null);
                // Loops until DeleteToolbar returns false; evenOdd is passed straight through to
                // it.
                while (rasterizer.DeleteToolbar(scanline, evenOdd))
                {
                    writer.GenerateTeltanex(scanline);
                }
            }
        }

        internal void SaveStub(AspectManager rasterizer, DockingPaneContext scanline, DatabaseResolver writer, NodeTree spanGenerator)
        {
            if (rasterizer.TogglePartition())
            {
                scanline.GenerateActivator(rasterizer.previousUri.addressLength, rasterizer.previousUri.queryCount, null);
                spanGenerator.FormatFile();
                // This path always passes false for evenOdd.
                while (rasterizer.DeleteToolbar(scanline, false))
                {
                    this.CloseIcon(scanline, writer, spanGenerator);
                }
            }
        }

        internal void CloseIcon(DockingPaneContext scanline, DatabaseResolver writer, NodeTree spanGenerator)
        {
            int y = scanline.SelectConnection;
            int count = scanline.DeleteFile();
            // Spans are indexed 1 through count.
            for (int i = 1; i <= count; i++)
            {
                spanGenerator.DeleteToolbar(this.addressDisposed, 0, scanline.parentLog[i].addressDisposed, y, scanline.parentLog[i].parentSession);
                // Span fields map onto ChangeVector: addressDisposed is x, parentSession is the
                // length, and urlDisposed is the offset into the coverage array dataInstance.
                writer.ChangeVector(scanline.parentLog[i].addressDisposed, y, scanline.parentLog[i].parentSession, this.addressDisposed, 0, scanline.dataInstance, scanline.parentLog[i].urlDisposed);
            }
        }
    }
}
