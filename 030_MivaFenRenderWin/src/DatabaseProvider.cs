using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Flat variant of the grey/alpha writer. One byte array holds every row, so a position is row
    /// * filterHandle + column.
    /// </summary>
    internal class DatabaseProvider : ResourceFactory
    {
        private PdfByteRenderingSurface activeManager;
        private byte[] dataPosition;
        private const int nextFilter = 16384;

        internal DatabaseProvider(PdfByteRenderingSurface activeManager)
        {
            this.activeManager = activeManager;
            // Scratch for 16384 grey/alpha pairs. Longer SplitContext spans do not fit.
            this.dataPosition = new byte[((((2 * 16384))))];
        }
        internal override int ClearAssembly(int activeManager)
        {
            byte byte_a = (byte)((activeManager >> 24) & 0xFF);
            byte byte_r = (byte)((activeManager >> 16) & 0xFF);
            byte byte_g = (byte)((activeManager >> 8) & 0xFF);
            byte byte_b = (byte)((activeManager >> 0) & 0xFF);
            // Same conversion as the strip writer: 0xFF3C5A78 gives (60+90+120)/3 = 90 and returns
            // 0xFF5A.
            byte newValue = (byte)((byte_r + byte_g + byte_b) / 3);
            return (byte_a << 8) | newValue;
        }

        internal override void BuildPage(ConfigLayout activeManager)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            for (int i = 1; i <= QPage; i++)
            {
                DriveStack currentDriveStack = activeManager.childManager[i];
                // Example offset: with bounds origin (10, 20), width 100, cy 25 and span x 13,
                // this gives 5 * 100 + 3 = 503.
                this.currentLock.ConnectStream(this.activeManager.Bitmap, (cy - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (currentDriveStack.activeManager - this.activeManager.Bounds.X1), currentDriveStack.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, currentDriveStack.nextFilter);
            }
        }

        internal override void SplitContext(int activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            byte alpha, red, green, blue;

            for (int i = 0; i < nextFilter; i++)
            {
                alpha = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
                red = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
                green = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
                blue = (byte)((managerToken[parentVersion + i] >> 0) & 0xFF);
                // Each pixel is grey then alpha, so the scratch holds two bytes per pixel from
                // offset 0.
                this.dataPosition[2 * i] = (byte)((red + green + blue) / 3);
                this.dataPosition[2 * i + 1] = alpha;
            }

            this.currentLock.ConnectStream(this.activeManager.Bitmap, (dataPosition - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (activeManager - this.activeManager.Bounds.X1), nextFilter, this.dataPosition, 0, currentLock, filterHandle);
        }

        internal override void ShowReference(PdfRenderingSurface activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion, int currentLock, int filterHandle, IMaskRenderingSurface dataSet, int previousCaption)
        {
            byte[] srcScan = (activeManager as PdfByteRenderingSurface).Bitmap;

            int srcCaptionY = dataPosition;
            // A present mask has the source's width, and its index is i * width + source x.
            int maskModWidth = activeManager.filterHandle;
            byte[] mask;

            if (dataSet == null)
            {
                previousCaption = 0;

                srcCaptionY = 0;
                // A zero step and zero column make every row read the same all-255 row.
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
                // The source byte offset is (row * width + x) * 2 because each source pixel is a
                // grey/alpha pair.
                this.currentLock.ConnectStream(this.activeManager.Bitmap, (i + filterHandle - this.activeManager.Bounds.Y1) * this.activeManager.filterHandle + (currentLock - this.activeManager.Bounds.X1), managerToken, srcScan, ((i + nextFilter - activeManager.Bounds.Y1) * activeManager.filterHandle + dataPosition) * 2, mask, i * maskModWidth + srcCaptionY);
            }
        }
    }
}
