/*
 * Writes into a byte surface that stores two bytes per pixel, gray then alpha, and hands each
 * row's bytes to childFilter.ToggleAction. ARGB input is reduced to gray as the integer mean of
 * red, green and blue, kept beside its alpha. JoinDomain, PrintDeployment and ExtractDrive all
 * turn pixel positions into byte offsets by doubling.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class MenuItem : DomainContext
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface lockInstance;

        private byte[] firstCancel;

        private const int childSession = 0x4000;

        internal MenuItem(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface lockInstance)
        {
            this.lockInstance = lockInstance;
            // The scratch buffer holds 16384 two-byte pixels, the count in childSession.
            firstCancel = new byte[32768];
        }

        /// <summary>
        /// Packs alpha over gray: 0x80FF0000 gives gray 85 and alpha 128, returned as 0x8055.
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
                // Each span's pixel offset is doubled into a byte offset; its length and coverage
                // offset pass through together with the layout's currentFilter and childName.
                childFilter.ToggleAction(this.lockInstance.Bitmap, ((row - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (span.lockInstance - this.lockInstance.Bounds.X1)) * 2, span.firstCancel, lockInstance.currentFilter, lockInstance.childName, span.childSession);
            }
        }

        /// <summary>
        /// Converts childSession ARGB pixels from versionList, starting at index parentColor, into
        /// the scratch buffer, then writes them at column lockInstance, row firstCancel.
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

            this.childFilter.ToggleAction(this.lockInstance.Bitmap, ((firstCancel - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (lockInstance - this.lockInstance.Bounds.X1)) * 2, childSession, this.firstCancel, 0, childFilter, windowInstance);
        }

        internal override void ExtractDrive(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface lockInstance, int firstCancel, int childSession, int versionList, int parentColor, int childFilter, int windowInstance, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface activeName, int currentQuery)
        {
            // The source must be a byte surface; otherwise the cast throws.
            byte[] source = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)lockInstance).Bitmap;
            int maskOffset = firstCancel;
            int maskStride = lockInstance.windowInstance;
            byte[] mask;
            // Without a mask, one row of 255 with stride and offset 0 serves every row. With a
            // mask, it must be a gray-8 surface and is indexed with the source stride from column
            // firstCancel, one byte per pixel.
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
                // Copies versionList pixels per row for parentColor rows, from source
                // (firstCancel, childSession + j) to destination (childFilter, windowInstance +
                // j).
                this.childFilter.ToggleAction(this.lockInstance.Bitmap, ((j + windowInstance - this.lockInstance.Bounds.Y1) * this.lockInstance.windowInstance + (childFilter - this.lockInstance.Bounds.X1)) * 2, versionList, source, ((j + childSession - lockInstance.Bounds.Y1) * lockInstance.windowInstance + (firstCancel - lockInstance.Bounds.X1)) * 2, mask, j * maskStride + maskOffset);
            }
        }

    }
}
