/*
 * Bilinearly samples an indexed image into packed pixels. For each output pixel it takes a
 * fixed-point source position from the mapper and reads four neighbouring colour indices through
 * the overridable OpenDirectory. It looks each index up in the four-byte palette and blends the
 * four colours. Subclasses supply only OpenDirectory, and this base version returns index 0
 * everywhere. The mapper is replaced by ConfigProvider.BuildStream after each pixel, so the next
 * step reads from the new mapper.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    #region ==================================================================
    // Class DirectoryLayout
    //
    /// <summary>
    /// Base class for all indexed samplers.
    /// </summary>
    internal class DirectoryLayout : ConfigTable
    {
        /// <summary>
        /// Four bytes per entry: index i reads palette[4*i] to palette[4*i+3], which land in bits
        /// 16-23, 8-15, 0-7 and the alpha byte of the output.
        /// </summary>
        private byte[] palette;

        internal DirectoryLayout(PdfVisualImage image, ConfigProvider mapper, byte[] palette, byte alpha)
            : base(image, mapper, alpha)
        {
            categoryCache = 1;
            this.palette = palette;
        }

        /// <summary>
        /// Receives a column and a row that are already clamped to the image and flipped; a
        /// returned index outside the palette makes the array lookup throw.
        /// </summary>
        internal virtual int OpenDirectory(int x, int y)
        {
            return 0;
        }

        internal override void SaveXmlFile(int[] pixels, int offset, int x, int y, int count)
        {
            // Starts the mapper at the centre of the span's first pixel; the values later read
            // back through ToggleToolbar are treated as fixed point with an 8-bit fraction.
            timerAvailable.QuoteBitmap(x + dataPosition, y + namesCount, count);
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            int[] sum = new int[4];
            do
            {
                int colorIndex;
                int fx = 0;
                int fy = 0;
                timerAvailable.ToggleToolbar(ref fx, ref fy);
                // Subtracting half a pixel makes ix,iy the top-left of the four texels around the
                // sample and fx,fy its 0-255 fraction; fx=640 gives 512, ix=2, fraction 0, while
                // fx=64 gives -64, ix=-1, fraction 192.
                fx -= versionEnabled;
                fy -= firstAddress;
                int ix = fx >> 8;
                int iy = fy >> 8;
                // 0x8000 is half the 65536 weight total, so the final >>16 rounds to nearest
                // instead of truncating.
                sum[0] = sum[1] = sum[2] = sum[3] = 0x8000;
                fx &= 255;
                fy &= 255;
                int weight;
                // Neighbours outside the image clamp to the nearest edge pixel, so border colours
                // repeat; for ix=-1 both columns read column 0.
                int sx = ix;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                int sy = iy;
                if (sy < 0) sy = 0;
                if (sy >= height) sy = height - 1;
                // Rows are addressed bottom-up: sample row sy reads stored row Height-sy-1.
                colorIndex = this.OpenDirectory(sx, syncObjectHandle.Height - sy - 1);
                // Example: fx=64, fy=0 gives 192*256 = 49152 here and 16384 for the right
                // neighbour; colours 100 and 200 yield (4915200+3276800+32768)>>16 = 125.
                weight = (propStoreToken - fx) * (propStoreToken - fy);
                sum[0] += weight * palette[4 * colorIndex];
                sum[1] += weight * palette[4 * colorIndex + 1];
                sum[2] += weight * palette[4 * colorIndex + 2];
                sum[3] += weight * palette[4 * colorIndex + 3];
                sx = ix + 1;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                colorIndex = this.OpenDirectory(sx, syncObjectHandle.Height - sy - 1);
                weight = fx * (propStoreToken - fy);
                sum[0] += weight * palette[4 * colorIndex];
                sum[1] += weight * palette[4 * colorIndex + 1];
                sum[2] += weight * palette[4 * colorIndex + 2];
                sum[3] += weight * palette[4 * colorIndex + 3];
                sx = ix;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                sy = iy + 1;
                if (sy < 0) sy = 0;
                if (sy >= height) sy = height - 1;
                colorIndex = this.OpenDirectory(sx, syncObjectHandle.Height - sy - 1);
                weight = (propStoreToken - fx) * fy;
                sum[0] += weight * palette[4 * colorIndex];
                sum[1] += weight * palette[4 * colorIndex + 1];
                sum[2] += weight * palette[4 * colorIndex + 2];
                sum[3] += weight * palette[4 * colorIndex + 3];
                sx = ix + 1;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                colorIndex = this.OpenDirectory(sx, syncObjectHandle.Height - sy - 1);
                weight = fx * fy;
                sum[0] += weight * palette[4 * colorIndex];
                sum[1] += weight * palette[4 * colorIndex + 1];
                sum[2] += weight * palette[4 * colorIndex + 2];
                sum[3] += weight * palette[4 * colorIndex + 3];
                // Alpha is the blended palette alpha scaled by handlerMap: 255 with 255 gives
                // (255+65025)>>8 = 255.
                pixels[offset] = ((255 + (sum[3] >> 16) * handlerMap) >> 8 << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);
                offset++;
                // The next pixel uses whatever BuildStream returns, so this field changes while
                // the loop runs.
                timerAvailable = ConfigProvider.BuildStream(timerAvailable);
                // The do-while writes one pixel before testing count, so a count of zero or less
                // still writes pixels[offset].
                count--;
            } while (count > 0);
        }
    };
    #endregion
}
