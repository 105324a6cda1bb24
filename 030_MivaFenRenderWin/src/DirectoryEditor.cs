using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Flat colour writer: one byte array, three bytes per destination pixel.
    /// </summary>
    internal class DirectoryEditor : ResourceFactory
    {
        private PdfByteRenderingSurface activeManager;
        private byte[] dataPosition;
        private const int nextFilter = 16384;

        internal DirectoryEditor(PdfByteRenderingSurface activeManager)
        {
            this.activeManager = activeManager;
            // Scratch for 16384 four-byte samples.
            this.dataPosition = new byte[((((4 * 16384))))];
        }

        internal override void BuildPage(ConfigLayout activeManager)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            for (int i = 1; i <= QPage; i++)
            {
                DriveStack currentDriveStack = activeManager.childManager[i];
                // Example: origin (0, 0), width 200, cy 2, x 5 gives (2 * 200 + 5) * 3 = 1215.
                this.currentLock.OrderProject(this.activeManager.Bitmap, ((cy - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (currentDriveStack.activeManager - this.activeManager.Bounds.X1)) * 3, currentDriveStack.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, currentDriveStack.nextFilter);
            }
        }

        internal override void SplitContext(int activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            for (int i = 0; i < nextFilter; i++)
            {
                // Scratch order per pixel is R, G, B, A.
                this.dataPosition[4 * i + 3] = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
                this.dataPosition[4 * i] = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
                this.dataPosition[4 * i + 1] = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
                this.dataPosition[4 * i + 2] = (byte)((managerToken[parentVersion + i] >> 0) & 0xFF);
            }

            // Destination offset is in 3-byte pixels. Scratch is read from its start, since it
            // holds only this span.
            this.currentLock.OrderProject(this.activeManager.Bitmap, ((dataPosition - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (activeManager - this.activeManager.Bounds.X1)) * 3, nextFilter, this.dataPosition, 0, currentLock, filterHandle);
        }

        internal override void ShowReference(PdfRenderingSurface activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion, int currentLock, int filterHandle, IMaskRenderingSurface dataSet, int previousCaption)
        {
            byte[] srcScan = (activeManager as PdfByteRenderingSurface).Bitmap;

            int srcCaptionY = dataPosition;
            int maskModWidth = activeManager.filterHandle;
            byte[] mask;

            if (dataSet == null)
            {
                previousCaption = 0;

                srcCaptionY = 0;
                maskModWidth = 0;
                mask = new byte[activeManager.filterHandle];

                for (int i = 0; i < activeManager.filterHandle; i++)
                {
                    mask[i] = (byte)255;
                }
            }
            else
            {
                mask = (dataSet as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < parentVersion; i++)
            {
                // The source offset is (row * width + x) * 4. The mask index is row * width +
                // source x.
                this.currentLock.OrderProject(this.activeManager.Bitmap, ((i + filterHandle - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (currentLock - this.activeManager.Bounds.X1)) * 3, managerToken, srcScan, ((i + nextFilter - activeManager.Bounds.Y1) * activeManager.filterHandle + dataPosition) * 4, mask, i * maskModWidth + srcCaptionY);
            }
        }
    }
}
