/*
 * Writes scanline spans, ARGB colour runs and row blocks copied from another surface into a byte
 * bitmap at three bytes per pixel, so each destination offset is the bounds-relative pixel index
 * times 3. Colours are unpacked to four scratch bytes each before the inherited nodeCollection
 * writes them. In UncheckPartition, source rows are addressed at four bytes per pixel, and an
 * optional gray mask is applied.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Scanline filling. Optimized for 3 byte per pixel PdfByteRenderingSurface 
    /// </summary>
    internal class DiskStream : SolutionSettings
    {
        /// <summary>
        /// Target surface whose Bitmap, Bounds and Width give every destination offset.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader;
        private byte[] reasonPosition;
        private const int messageToken = 16384;

        internal DiskStream(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader)
        {
            this.fontHeader = fontHeader;
            // 65536 bytes at four per colour hold 16384 colours, the most one DeleteView call can
            // take.
            reasonPosition = new byte[65536];
        }

        /// <summary>
        /// Writes each span of the DiskLoader's current row, spans 1 through CleanOptions()
        /// inclusive.
        /// </summary>
        internal override void ShowDisk(DiskLoader fontHeader)
        {
            int tokenNode = fontHeader.DisableNetwork;

            for (int index = 1, messageToken = fontHeader.CleanOptions(); index <= messageToken; index++)
            {
                IconType sideCursor = fontHeader.colorEnabled[index];
                // Example: X1 0, Y1 0, Width 200, row 2 and span x 5 give (2 * 200 + 5) * 3 =
                // 1215.
                nodeCollection.DisposeAssistant(this.fontHeader.Bitmap, ((tokenNode - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + sideCursor.fontHeader - this.fontHeader.Bounds.X1) * 3, sideCursor.reasonPosition, fontHeader.childData, fontHeader.categoryEnabled, sideCursor.messageToken);
            }
        }

        /// <summary>
        /// Unpacks ARGB into RGBA scratch bytes, e.g. 0x80FF4020 becomes FF 40 20 80; the scratch
        /// is read from its start while the destination offset uses 3.
        /// </summary>
        internal override void DeleteView(int fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {

            // Colours come from outputHeader starting at index dataList; a count of 0 skips the
            // loop but the write call still runs.
            for (int index = 0; index < messageToken; index++)
            {
                this.reasonPosition[index * 4 + 3] = (byte)((outputHeader[dataList + index] >> 24) & 0xFF); //Alpha
                this.reasonPosition[index * 4] = (byte)((outputHeader[dataList + index] >> 16) & 0xFF);  //Red
                this.reasonPosition[index * 4 + 1] = (byte)((outputHeader[dataList + index] >> 8) & 0xFF); //Green
                this.reasonPosition[index * 4 + 2] = (byte)((outputHeader[dataList + index]) & 0xFF); //Blue
            }

            // The byte[] parameter nodeCollection hides the inherited member, so the this. prefix
            // is required here.
            this.nodeCollection.DisposeAssistant(this.fontHeader.Bitmap, ((reasonPosition - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + fontHeader - this.fontHeader.Bounds.X1) * 3, messageToken, this.reasonPosition, 0, nodeCollection, variableList);
        }

        internal override void UncheckPartition(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface fontHeader, int reasonPosition, int messageToken, int outputHeader, int dataList, int nodeCollection, int variableList,
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesList, int childSession)
        {

            // Throws InvalidCastException if the source is not a PdfByteRenderingSurface.
            byte[] maxWindow = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)fontHeader).Bitmap;
            int disableOption = reasonPosition;
            int treeFilename = fontHeader.Width;
            byte[] sourceCategories;

            // Without a mask, a source-width row of 0xFF bytes with zero stride and start is
            // reused for all rows.
            if (valuesList == null)
            {
                childSession = 0;
                disableOption = 0;
                treeFilename = 0;

                sourceCategories = new byte[fontHeader.Width];

                for (int index = 0; index < fontHeader.Width; index++)
                {
                    sourceCategories[index] = 0xFF;
                }
            }
            else
            {
                sourceCategories = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)valuesList).Bitmap;
            }

            // Per row, the destination offset is scaled by 3, the source offset by 4, and the mask
            // offset is index * stride + start.
            for (int index = 0; index < dataList; index++)
            {
                this.nodeCollection.DisposeAssistant(this.fontHeader.Bitmap, ((index + variableList - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + nodeCollection - this.fontHeader.Bounds.X1) * 3,
                                   outputHeader, maxWindow, ((index + messageToken - fontHeader.Bounds.Y1) * fontHeader.Width + reasonPosition) * 4,
                                   sourceCategories, (index * treeFilename + disableOption));
            }
        }
    }
}
