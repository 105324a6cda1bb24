/*
 * Writes scanline spans, ARGB colour runs and row blocks copied from another surface into a byte
 * bitmap holding two bytes per pixel, so every destination offset is the bounds-relative pixel
 * index times 2. Colours become a gray byte, the integer mean of red, green and blue, followed by
 * the alpha byte. UncheckPartition copies rows whose source is also addressed at two bytes per
 * pixel, under an optional gray mask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Scanline filling. Optimized for gray and alpha byte surfaces 
    /// </summary>
    internal class ReferenceSettings : SolutionSettings
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader;
        /// <summary>
        /// Scratch of gray and alpha pairs for DeleteView: 32768 bytes, so 16384 colours per call.
        /// </summary>
        private byte[] reasonPosition;
        private const int messageToken = 16384;

        internal ReferenceSettings(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface fontHeader)
        {
            this.fontHeader = fontHeader;
            reasonPosition = new byte[32768]; //32768
        }

        /// <summary>
        /// Returns alpha shifted up 8 bits over the gray mean; 0xFF102030 gives (16 + 32 + 48) / 3
        /// = 32, so 0xFF20.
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
            int tokenNode = fontHeader.DisableNetwork;

            // Span indices run from 1 to CleanOptions() inclusive, all on the DiskLoader's current
            // row.
            for (int index = 1, messageToken = fontHeader.CleanOptions(); index <= messageToken; index++)
            {
                IconType sideCursor = fontHeader.colorEnabled[index];
                // Example offset: X1 4, Y1 8, Width 50, row 10 and span x 9 give ((10 - 8) * 50 +
                // 9 - 4) * 2 = 210.
                nodeCollection.SplitAddin(this.fontHeader.Bitmap, ((tokenNode - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + sideCursor.fontHeader - this.fontHeader.Bounds.X1) * 2, sideCursor.reasonPosition, fontHeader.childData, fontHeader.categoryEnabled, sideCursor.messageToken);
            }
        }

        /// <summary>
        /// Converts messageToken colours from outputHeader[dataList] onward into pairs at scratch
        /// index * 2, then writes them all at pixel (fontHeader, reasonPosition); a count of 0
        /// still makes the call with no pixels.
        /// </summary>
        internal override void DeleteView(int fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            for (int index = 0; index < messageToken; index++)
            {
                byte maskSize = (byte)((outputHeader[dataList + index] >> 24) & 0xFF); //Alpha

                byte pdfBitmap = (byte)((outputHeader[dataList + index] >> 16) & 0xFF);  //Red
                byte reportPosition = (byte)((outputHeader[dataList + index] >> 8) & 0xFF); //Green
                byte repeatDisabled = (byte)((outputHeader[dataList + index]) & 0xFF); //Blue

                // Integer division drops the fraction: 255, 0 and 1 average to 85.
                this.reasonPosition[index * 2] = (byte)((pdfBitmap + reportPosition + repeatDisabled) / 3); //Gray
                this.reasonPosition[index * 2 + 1] = maskSize; //Alpha
            }

            // The this. prefix selects the inherited member, which the byte[] parameter of the
            // same name hides.
            this.nodeCollection.SplitAddin(this.fontHeader.Bitmap, ((reasonPosition - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + fontHeader - this.fontHeader.Bounds.X1) * 2, messageToken,
                            this.reasonPosition, 0, nodeCollection, variableList);
        }

        internal override void UncheckPartition(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface fontHeader, int reasonPosition, int messageToken, int outputHeader, int dataList, int nodeCollection, int variableList,
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesList, int childSession)
        {

            // A source that is not a PdfByteRenderingSurface makes this cast throw
            // InvalidCastException.
            byte[] maxWindow = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)fontHeader).Bitmap;
            int disableOption = reasonPosition;
            int treeFilename = fontHeader.Width;
            byte[] sourceCategories;

            // Without a mask, all rows share one opaque row because stride and start are set to 0.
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

            // Both offsets are relative to their own surface bounds on both axes and scaled by 2.
            for (int index = 0; index < dataList; index++)
            {
                this.nodeCollection.SplitAddin(this.fontHeader.Bitmap, ((index + variableList - this.fontHeader.Bounds.Y1) * this.fontHeader.Width + nodeCollection - this.fontHeader.Bounds.X1) * 2,
                                   outputHeader, maxWindow, ((index + messageToken - fontHeader.Bounds.Y1) * fontHeader.Width + reasonPosition - fontHeader.Bounds.X1) * 2,
                                   sourceCategories, (index * treeFilename + disableOption));
            }
        }
    }
}
