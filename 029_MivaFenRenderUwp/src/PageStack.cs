/*
 * Reduces ARGB colors to gray, the integer mean of red, green and blue kept with alpha, and writes
 * rows into a byte surface through childFilter.ShowSymbol. Destination offsets are pixel counts
 * and are not doubled, while offsets into the source surface in ExtractDrive are doubled.
 * PrintDeployment packs gray and alpha pairs into the 32768-byte scratch buffer, which has room
 * for 16384 pixels.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class PageStack : DomainContext
    {

        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface lockInstance;

        private byte[] firstCancel;

        private const int childSession = 0x4000;

        internal PageStack(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface lockInstance)
        {
            this.lockInstance = lockInstance;
            firstCancel = new byte[32768];
        }

        /// <summary>
        /// Returns alpha in the high byte and gray in the low byte: 0xFF336699 gives gray 102
        /// (0x66) and alpha 255, so 0xFF66.
        /// </summary>
        internal override int AddProcess(int lockInstance)
        {
            byte alpha = (byte)(lockInstance >> 24 & 0xFF);
            byte red = (byte)(lockInstance >> 16 & 0xFF);
            byte green = (byte)(lockInstance >> 8 & 0xFF);
            byte blue = (byte)(lockInstance & 0xFF);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }

        internal override void JoinDomain(ClientLayout lockInstance)
        {
            int row = lockInstance.RegisterComponent;
            int spanCount = lockInstance.SelectFile();
            for (int i = 1; i <= spanCount; i++)
            {
                SymbolDictionary span = lockInstance.urlMap[i];
                // The offset is the span's pixel position in the surface, (row - Y1) * stride + (x
                // - X1), without doubling.
                childFilter.ShowSymbol(this.lockInstance.Bitmap, (row - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (span.lockInstance - this.lockInstance.Bounds.X1), span.firstCancel, lockInstance.currentFilter, lockInstance.childName, span.childSession);
            }
        }

        /// <summary>
        /// Fills gray and alpha pairs for childSession colors read from versionList at index
        /// parentColor, then writes them at x lockInstance, y firstCancel.
        /// </summary>
        internal override void PrintDeployment(int lockInstance, int firstCancel, int childSession, int[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            byte gray;
            for (int i = 0; i < childSession; i++)
            {
                int color = versionList[parentColor + i];
                byte alpha = (byte)(color >> 24 & 0xFF);
                byte red = (byte)(color >> 16 & 0xFF);
                byte green = (byte)(color >> 8 & 0xFF);
                byte blue = (byte)(color & 0xFF);
                gray = (byte)((red + green + blue) / 3);
                this.firstCancel[2 * i] = gray;
                this.firstCancel[2 * i + 1] = alpha;
            }

            this.childFilter.ShowSymbol(this.lockInstance.Bitmap, (firstCancel - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (lockInstance - this.lockInstance.Bounds.X1), childSession, this.firstCancel, 0, childFilter, windowInstance);
        }

        internal override void ExtractDrive(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface lockInstance, int firstCancel, int childSession, int versionList, int parentColor, int childFilter, int windowInstance, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface activeName, int currentQuery)
        {
            // The cast throws unless the source is a byte surface.
            byte[] source = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)lockInstance).Bitmap;
            int maskOffset = firstCancel;
            int maskStride = lockInstance.windowInstance;
            byte[] mask;
            // A missing mask is replaced by one row of 255 reused for every row, since its stride
            // is 0; a given mask must be gray-8.
            if (activeName == null)
            {
                maskOffset = 0;
                maskStride = 0;
                mask = new byte[lockInstance.windowInstance];
                for (int i = 0; i < lockInstance.windowInstance; i++)
                {
                    mask[i] = byte.MaxValue;
                }
            }
            else
            {
                mask = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)activeName).Bitmap;
            }

            for (int j = 0; j < parentColor; j++)
            {
                // The destination offset is in pixels, the source offset in bytes at two per
                // pixel, and the mask offset in single bytes.
                this.childFilter.ShowSymbol(this.lockInstance.Bitmap, (j + windowInstance - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (childFilter - this.lockInstance.Bounds.X1), versionList, source, ((j + childSession - lockInstance.Bounds.Y1) * lockInstance.windowInstance + (firstCancel - lockInstance.Bounds.X1)) * 2, mask, j * maskStride + maskOffset);
            }
        }
    }
}
