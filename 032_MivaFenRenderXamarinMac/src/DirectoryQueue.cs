/*
 * Writes scanline spans from a DiskLoader, runs of packed ARGB colours, and row blocks copied from
 * another surface into a byte bitmap at one byte per pixel, passing each write to the inherited
 * nodeCollection member. Every method turns a pixel position into a bitmap offset as (y -
 * Bounds.Y1) * Width + x - Bounds.X1, so positions are taken relative to the surface bounds.
 * Colours are reduced to a gray byte, the integer mean of red, green and blue, followed by an
 * alpha byte before they are handed on.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Scanline filling. Optimized for PdfGray8RenderingSurface 
    /// </summary>
    internal class DirectoryQueue : SolutionSettings
    {
        /// <summary>
        /// Target surface; its Bitmap, Bounds and Width fix every destination offset below.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader;
        /// <summary>
        /// Scratch that DeleteView fills with gray and alpha pairs; 32768 bytes hold 16384 pairs.
        /// </summary>
        private byte[] reasonPosition;
        private const int messageToken = 16384;

        internal DirectoryQueue(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader)
        {
            this.fontHeader = fontHeader;
            reasonPosition = new byte[32768]; //32768
        }

        /// <summary>
        /// Packs an ARGB int as alpha in bits 8 to 15 over the gray mean in bits 0 to 7; e.g.
        /// 0x80FF4020 gives (255 + 64 + 32) / 3 = 117, so 0x8075.
        /// </summary>
        internal override int UnregisterView(int fontHeader)
        {
            byte alpha = (byte)((fontHeader >> 24) & 0xff);
            byte pdfBitmap = (byte)((fontHeader >> 16) & 0xff);
            byte reportPosition = (byte)((fontHeader >> 8) & 0xff);
            byte maskSize = (byte)((fontHeader) & 0xff);
            byte gray = (byte)((pdfBitmap + reportPosition + maskSize) / 3);

            return (alpha << 8) | gray;
        }

        internal override void ShowDisk(DiskLoader fontHeader)
        {
            // Row y of the current scanline, shared by every span in the loop.
            int tokenNode = fontHeader.DisableNetwork;

            // Spans are read from colorEnabled at indices 1 through the count CleanOptions
            // returns, inclusive; a count of 0 writes nothing.
            for (int index = 1, messageToken = fontHeader.CleanOptions(); index <= messageToken; index++)
            {
                IconType sideCursor = fontHeader.colorEnabled[index];
                // Offset example: X1 10, Y1 20, Width 100, row 25 and span x 14 give (25 - 20) *
                // 100 + 14 - 10 = 504.
                nodeCollection.ReplaceView(this.fontHeader.Bitmap, ((tokenNode - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + sideCursor.fontHeader - this.fontHeader.Bounds.X1), sideCursor.reasonPosition, fontHeader.childData, fontHeader.categoryEnabled, sideCursor.messageToken);
            }
        }

        /// <summary>
        /// Each colour still becomes two scratch bytes, gray then alpha, and the scratch is read
        /// from its start while the destination offset is in single bytes. At most 16384 pixels
        /// per call.
        /// </summary>
        internal override void DeleteView(int fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {

            // Reads messageToken colours starting at outputHeader[dataList]; this local count
            // hides the class constant of the same name.
            for (int index = 0; index < messageToken; index++)
            {
                byte maskSize = (byte)((outputHeader[dataList + index] >> 24) & 0xFF); //Alpha

                byte pdfBitmap = (byte)((outputHeader[dataList + index] >> 16) & 0xFF);  //Red
                byte reportPosition = (byte)((outputHeader[dataList + index] >> 8) & 0xFF); //Green
                byte repeatDisabled = (byte)((outputHeader[dataList + index]) & 0xFF); //Blue

                this.reasonPosition[index * 2] = (byte)((pdfBitmap + reportPosition + repeatDisabled) / 3); //Gray
                this.reasonPosition[index * 2 + 1] = maskSize; //Alpha
            }

            // The this. prefix is needed because the byte[] parameter nodeCollection hides the
            // inherited member; the scratch is passed from index 0, followed by the caller's byte
            // array and its offset.
            this.nodeCollection.ReplaceView(this.fontHeader.Bitmap, ((reasonPosition - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + fontHeader - this.fontHeader.Bounds.X1), messageToken,
                            this.reasonPosition, 0, nodeCollection, variableList);
        }

        internal override void UncheckPartition(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface fontHeader, int reasonPosition, int messageToken, int outputHeader, int dataList, int nodeCollection, int variableList,
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesList, int childSession)
        {

            // The source must be a PdfByteRenderingSurface, or this cast throws
            // InvalidCastException.
            byte[] maxWindow = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)fontHeader).Bitmap;
            int disableOption = reasonPosition;
            int treeFilename = fontHeader.Width;
            byte[] sourceCategories;

            // Without a mask, one row of 0xFF bytes plus a zero stride and start make every row
            // read the same fully opaque mask.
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
                // With a mask, row index reads it from index * source Width + source x.
                sourceCategories = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)valuesList).Bitmap;
            }

            // One call per row for dataList rows; the source offset is multiplied by 2, the
            // destination offset is not.
            for (int index = 0; index < dataList; index++)
            {
                this.nodeCollection.ReplaceView(this.fontHeader.Bitmap, ((index + variableList - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + nodeCollection - this.fontHeader.Bounds.X1),
                                   outputHeader, maxWindow, ((index + messageToken - fontHeader.Bounds.Y1) * fontHeader.Width + reasonPosition) * 2,
                                   sourceCategories, (index * treeFilename + disableOption));
            }
        }
    }
}
