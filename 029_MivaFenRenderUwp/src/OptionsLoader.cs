/*
 * Bilinearly samples an image stored as four bytes per pixel, read directly from its first strip,
 * into packed pixels. It uses the same fixed-point stepping, edge clamping, bottom-up rows and
 * rounding as the indexed sampler. Texels whose fourth byte is zero count as white with no alpha.
 * When a mask sampler is given, it fills a parallel span before the colour pass. Afterwards the
 * mask's low byte replaces each output alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    #region ==================================================================
    // Class OptionsLoader
    //
    /// <summary>
    /// Helper class for images which has standard colors with 8 bits per component.
    /// </summary>
    internal class OptionsLoader : ConfigTable
    {
        /// <summary>
        /// Optional; when null, output alpha comes from the image's own fourth byte.
        /// </summary>
        private ConfigTable maskSampler;

        internal OptionsLoader(PdfVisualImage image, ConfigProvider mapper, byte alpha, ConfigTable maskSampler)
            : base(image, mapper, alpha)
        {
            // Byte stride of one pixel, used when computing the texel index below.
            categoryCache = 4;
            this.maskSampler = maskSampler;
        }

        internal override void SaveXmlFile(int[] pixels, int offset, int x, int y, int count)
        {
            timerAvailable.QuoteBitmap(x + dataPosition, y + namesCount, count);
            byte[] data = (syncObjectHandle.ImageStream as PdfImageStream).Strips[0];
            int width = syncObjectHandle.Width;
            int height = syncObjectHandle.Height;
            int[] sum = new int[4];
            // Sized by the incoming count, which the loop counts down to zero; the final mask pass
            // uses this array's length instead.
            int[] maskPixels = new int[count];
            int index;
            // Remembers where the span began, because offset advances during the loop.
            int start = offset;
            if (maskSampler != null)
            {
                // The mask is sampled over the same span before the colour loop starts.
                maskSampler.SaveXmlFile(maskPixels, 0, x, y, count);
            }
            do
            {
                int fx = 0;
                int fy = 0;
                timerAvailable.ToggleToolbar(ref fx, ref fy);
                fx -= versionEnabled;
                fy -= firstAddress;
                int ix = fx >> 8;
                int iy = fy >> 8;
                sum[0] = sum[1] = sum[2] = sum[3] = 0x8000;
                fx &= 255;
                fy &= 255;
                int weight;
                int sx = ix;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                int sy = iy;
                if (sy < 0) sy = 0;
                if (sy >= height) sy = height - 1;
                // Example: width 10, height 5, sx=3, sy=0 reads stored row 4, so index =
                // (4*10+3)*4 = 172 and bytes 172 to 175 are used.
                index = ((syncObjectHandle.Height - sy - 1) * width + sx) * this.categoryCache;
                weight = (propStoreToken - fx) * (propStoreToken - fy);
                // A fully transparent texel adds white to the colour sums and nothing to alpha, so
                // its stored colour never enters the blend.
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 0xff;
                    sum[1] += weight * 0xff;
                    sum[2] += weight * 0xff;
                }
                else
                {
                    // Bytes are read in order as the components packed into bits 16, 8 and 0, then
                    // alpha.
                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }
                sx = ix + 1;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                index = ((syncObjectHandle.Height - sy - 1) * width + sx) * this.categoryCache;
                weight = fx * (propStoreToken - fy);
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 0xff;
                    sum[1] += weight * 0xff;
                    sum[2] += weight * 0xff;
                }
                else
                {
                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }
                sx = ix;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                sy = iy + 1;
                if (sy < 0) sy = 0;
                if (sy >= height) sy = height - 1;
                index = ((syncObjectHandle.Height - sy - 1) * width + sx) * this.categoryCache;
                weight = (propStoreToken - fx) * fy;
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 0xff;
                    sum[1] += weight * 0xff;
                    sum[2] += weight * 0xff;
                }
                else
                {
                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }
                sx = ix + 1;
                if (sx < 0) sx = 0;
                if (sx >= width) sx = width - 1;
                index = ((syncObjectHandle.Height - sy - 1) * width + sx) * this.categoryCache;
                weight = fx * fy;
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 0xff;
                    sum[1] += weight * 0xff;
                    sum[2] += weight * 0xff;
                }
                else
                {
                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }
                // Alpha is scaled by handlerMap/255 with integer division: alpha 128 with
                // handlerMap 255 gives 128*255/255 = 128.
                pixels[offset] = (((sum[3] >> 16) * handlerMap / 0xff << 24)) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);
                offset++;
                timerAvailable = ConfigProvider.BuildStream(timerAvailable);
                count--;
            } while (count > 0);
            // Each maskPixels entry pairs with the output pixel at the same position from start;
            // only the alpha byte is replaced and the colour bits stay.
            if (maskSampler != null)
            {
                for (int pos = 0; pos < maskPixels.Length; pos++)
                {
                    // Example: mask byte 255 with handlerMap 255 gives (65025+255)>>8 = 255, and
                    // mask byte 0 gives 0 whatever the image alpha was.
                    pixels[start + pos] = (pixels[start + pos] & 0xFFFFFF) + ((((maskPixels[pos] & 0xff) * handlerMap) + 255) >> 8 << 24);
                }
            }
        }
    };
    #endregion
}
