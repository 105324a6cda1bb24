/*
 * Writes scanline spans, ARGB colour runs and row blocks copied from another surface into a byte
 * bitmap at four bytes per pixel, so destination and source offsets are bounds-relative pixel
 * indices times 4. Colours are unpacked into red, green, blue, alpha order in scratch before the
 * inherited nodeCollection receives them. UncheckPartition copies rows under an optional gray
 * mask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
    /// Scanline filling. Optimized for PdfByteRenderingSurface 
	/// </summary>
    internal class StreamSet : SolutionSettings
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader;
        /// <summary>
        /// Scratch of 131072 bytes at four per colour, so DeleteView handles up to 32768 colours
        /// per call.
        /// </summary>
        private byte[] reasonPosition;
        private const int messageToken = 32768;

        internal StreamSet(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader)
        {
            this.fontHeader = fontHeader;
            reasonPosition = new byte[131072]; //131072
        }

        /// <summary>
        /// Writes spans 1 through CleanOptions() inclusive of the DiskLoader's current row.
        /// </summary>
        internal override void ShowDisk(DiskLoader fontHeader)
        {
            int tokenNode = fontHeader.DisableNetwork;

            for (int index = 1, messageToken = fontHeader.CleanOptions(); index <= messageToken; index++)
            {
                IconType sideCursor = fontHeader.colorEnabled[index];
                // Example: X1 0, Y1 2, Width 10, row 3 and span x 4 give ((3 - 2) * 10 + 4) * 4 =
                // 56.
                nodeCollection.BatchBuildMenu(this.fontHeader.Bitmap, ((tokenNode - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + sideCursor.fontHeader - this.fontHeader.Bounds.X1) * 4, sideCursor.reasonPosition, fontHeader.childData, fontHeader.categoryEnabled, sideCursor.messageToken);
            }
        }

        /// <summary>
        /// Unpacks messageToken colours from outputHeader[dataList] onward; 0x80FF4020 becomes FF
        /// 40 20 80 at scratch index * 4, then one call writes them all from scratch index 0.
        /// </summary>
        internal override void DeleteView(int fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {

            for (int index = 0; index < messageToken; index++)
            {
                this.reasonPosition[index * 4 + 3] = (byte)((outputHeader[dataList + index] >> 24) & 0xFF); //Alpha
                this.reasonPosition[index * 4] = (byte)((outputHeader[dataList + index] >> 16) & 0xFF);  //Red
                this.reasonPosition[index * 4 + 1] = (byte)((outputHeader[dataList + index] >> 8) & 0xFF); //Green
                this.reasonPosition[index * 4 + 2] = (byte)((outputHeader[dataList + index]) & 0xFF); //Blue
            }

            // The this. prefix is required because the byte[] parameter nodeCollection hides the
            // inherited member.
            this.nodeCollection.BatchBuildMenu(this.fontHeader.Bitmap, ((reasonPosition - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + fontHeader - this.fontHeader.Bounds.X1) * 4, messageToken, this.reasonPosition, 0, nodeCollection, variableList);
        }

        internal override void UncheckPartition(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface fontHeader, int reasonPosition, int messageToken, int outputHeader, int dataList, int nodeCollection, int variableList,
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesList, int childSession)
        {

            // This cast throws InvalidCastException for any other source type.
            byte[] maxWindow = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)fontHeader).Bitmap;
            int disableOption = reasonPosition;
            int treeFilename = fontHeader.Width;
            byte[] sourceCategories;

            // Without a mask, one row of 0xFF bytes with stride and start 0 serves every row.
            if (valuesList == null)
            {
                childSession = 0;
                disableOption = 0;
                treeFilename = 0;

                sourceCategories = new byte[fontHeader.Width];

                for (int index = 0; index < sourceCategories.Length; index++)
                {
                    sourceCategories[index] = 0xFF;
                }
            }
            else
            {
                sourceCategories = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)valuesList).Bitmap;
            }

            // One call per row for dataList rows; a row count of 0 writes nothing.
            for (int index = 0; index < dataList; index++)
            {
                this.nodeCollection.BatchBuildMenu(this.fontHeader.Bitmap, ((index + variableList - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + nodeCollection - this.fontHeader.Bounds.X1) * 4,
                                   outputHeader, maxWindow, ((index + messageToken - fontHeader.Bounds.Y1) * fontHeader.Width + reasonPosition - fontHeader.Bounds.X1) * 4,
                                   sourceCategories, (index * treeFilename + disableOption));
            }
        }
    }
}
