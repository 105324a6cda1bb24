/*
 * Resamples a decoded image into packed 32-bit pixels, one run of output pixels at a time. Two
 * resamplers share the same fixed-point filter loop: one reads four bytes per source pixel and
 * takes alpha from the fourth, the other reads three and uses a constant alpha. For each output
 * pixel, the position returned through the base class's nameMap is shifted back, and the source is
 * sampled with edge clamping and weights from the shared nextHandler.DeployOutline table. The
 * weighted sum is then normalized, clipped to 0..255 and packed into the output array. The
 * four-byte resampler can also overwrite the alpha byte of the whole run with values produced by a
 * second TextFileStream for the same positions.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    /// <summary>
    /// Reads four bytes per source pixel from the first strip: bytes 0, 1 and 2 go to bits 16–23,
    /// 8–15 and 0–7 of each output pixel, and byte 3 becomes alpha in bits 24–31.
    /// </summary>
    internal class DeviceDictionary : TeltanexSet
    {
        /// <summary>
        /// Optional second source; when set, its output for the same run replaces the alpha of
        /// every pixel DisablePackage writes.
        /// </summary>
        private TextFileStream logPosition;
        /// <summary>
        /// Raw source bytes with rows stored bottom-up: image row y starts at byte ((height - y -
        /// 1) * width) * namesLength.
        /// </summary>
        protected byte[] managerInitialized;
        protected int pathHeader;
        protected int firstWindow;
        /// <summary>
        /// Right shift applied to the product of a row weight and a column weight; with 14, adding
        /// 8192 before shifting rounds to nearest, e.g. (16384 * 16384 + 8192) &gt;&gt; 14 = 16384.
        /// </summary>
        protected int lockMap = 14;

        /// <summary>
        /// ImageStream has to be a PdfImageStream for the cast, and because offsets span width ×
        /// height, Strips[0] has to hold the whole image.
        /// </summary>
        internal DeviceDictionary(PdfVisualImage logPosition, ConditionSet managerInitialized, ActivityToken pathHeader, byte firstWindow, TextFileStream lockMap)
            : base(logPosition, managerInitialized, pathHeader, firstWindow)
        {
            this.namesLength = 4;
            this.pathHeader = logPosition.Width;
            this.firstWindow = logPosition.Height;
            this.logPosition = lockMap;
            this.managerInitialized = ((PdfImageStream)logPosition.ImageStream).Strips[0];
        }

        /// <summary>
        /// Writes lockMap pixels into logPosition from index managerInitialized, starting at source
        /// position (pathHeader, firstWindow) with 8 fraction bits. The parameters shadow fields of
        /// the same names, so the fields are reached through this; the do-while writes one pixel
        /// even when lockMap is 0.
        /// </summary>
        internal override void DisablePackage(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            base.nameMap.ProcessAssistant(pathHeader + activeCaption, firstWindow + variableCache, lockMap);
            int[] data = new int[4];
            int off = 0;
            // Kept because managerInitialized advances per pixel, and the alpha pass after the
            // loop needs the run's first index.
            int start = managerInitialized;
            uint filterSupport = nextHandler.PrintDisk;
            // Limit for the kernel index, on the same 8-bit fractional scale as the steps; taps
            // stop once the index reaches it.
            int length_3 = (int)filterSupport << 8;
            // Half of filterSupport times keywordsList (currentNames for y); each position is
            // moved back by this amount before sampling.
            int utmX_0 = ((int)filterSupport * keywordsList) >> 1;
            int lat0_6 = ((int)filterSupport * currentNames) >> 1;
            short[] yfrac = nextHandler.DeployOutline;
            int[] colaf = new int[lockMap];
            // Called before the loop, so the second source sees the unshifted start position and
            // the full count.
            if (this.logPosition != null)
                this.logPosition.DisablePackage(colaf, 0, pathHeader, firstWindow, lockMap);
            do
            {
                // The position comes back through the refs, and the two additions then move it
                // back to the first tap.
                base.nameMap.SelectControl(ref pathHeader, ref firstWindow);
                pathHeader += versionEnabled - utmX_0;
                firstWindow += variableSet - lat0_6;
                // Each channel sum starts at 8192 before weighted samples are added, and the
                // normalization below divides that start value as well.
                data[0] = data[1] = data[2] = data[3] = 8192;

                int y_21 = firstWindow >> 8;
                // Starting kernel index from the fraction: with firstWindow = 0x0340 the row is 3,
                // the fraction is 64, and the index starts at (191 * caption) >> 8.
                int yp_5 = (255 - (firstWindow & 255)) * caption >> 8;
                int weight_4 = 0;

                int x_20 = pathHeader >> 8;
                int xp_6 = (255 - (pathHeader & 255)) * valuesDisposed >> 8;
                int posx_2 = xp_6;
                int cx_2 = x_20;
                int sy_5 = y_21;
                int cy_3 = cx_2;
                int tmpY = sy_5;
                while (true)
                {
                    // Rows outside the image reuse the nearest edge row; columns are clamped the
                    // same way inside.
                    tmpY = sy_5;
                    if (tmpY < 0)
                        tmpY = 0;
                    else if (tmpY >= this.firstWindow)
                        tmpY = this.firstWindow - 1;
                    int wx = yfrac[yp_5];
                    xp_6 = posx_2;
                    while (true)
                    {
                        cy_3 = cx_2;
                        if (cy_3 < 0)
                            cy_3 = 0;
                        else if (cy_3 >= this.pathHeader)
                            cy_3 = this.pathHeader - 1;
                        // Byte offset of the clamped pixel, with the row flipped because rows are
                        // stored bottom-up.
                        off = (((this.firstWindow - tmpY - 1) * this.pathHeader) + cy_3) * this.namesLength;
                        // The 2-D weight is the product of the row and column kernel values,
                        // scaled back by this.lockMap bits with rounding.
                        int wgt_4 = (wx * yfrac[xp_6] + 8192) >> this.lockMap;
                        data[0] += this.managerInitialized[off] * wgt_4;
                        data[1] += this.managerInitialized[off + 1] * wgt_4;
                        data[2] += this.managerInitialized[off + 2] * wgt_4;
                        data[3] += this.managerInitialized[off + 3] * wgt_4;
                        weight_4 += wgt_4;
                        xp_6 += valuesDisposed;
                        // Column taps end when the kernel index reaches the limit; at least one
                        // tap is always taken per row.
                        if (xp_6 >= length_3)
                            break;
                        cx_2++;
                    }
                    yp_5 += caption;
                    if (yp_5 >= length_3)
                        break;
                    // Back to the first column and on to the next source row for the next row of
                    // taps.
                    cx_2 = x_20;
                    sy_5++;
                }

                // normalize
                data[0] /= weight_4;
                // Integer division truncates, and weight_4 has to be nonzero here or the division
                // throws.
                data[1] /= weight_4;
                data[2] /= weight_4;
                data[3] /= weight_4;

                // clip
                if (data[0] < 0) data[0] = 0; if (data[1] < 0) data[1] = 0; if (data[2] < 0) data[2] = 0; if (data[3] < 0) data[3] = 0;
                if (data[3] > 255) data[3] = 255; if (data[0] > 255) data[0] = 255; if (data[1] > 255) data[1] = 255; if (data[2] > 255) data[2] = 255;
                // Alpha is scaled by queryEnabled before packing: with queryEnabled 256 and
                // data[3] 255, (65280 + 255) >> 8 gives 255.
                logPosition[managerInitialized] = ((data[3] * queryEnabled + 255) >> 8 << 24) + (data[0] << 16) + (data[1] << 8) + data[2];

                managerInitialized++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                lockMap--;
            } while (lockMap > 0);

            if (this.logPosition != null)
            {
                // colaf holds one value per pixel of the run. Its low byte, scaled by
                // queryEnabled, becomes the new alpha, and the 0x00FFFFFF mask keeps the colour
                // bytes.
                for (int i = 0; i < colaf.Length; i++)
                    logPosition[start + i] = (logPosition[start + i] & 0x00FFFFFF) + (((colaf[i] & 255) * queryEnabled + 255) >> 8 << 24);
            }
        }
    }

    /// <summary>
    /// Same resampler for three bytes per source pixel, with no second source. Every output pixel
    /// gets the constant alpha (255 * queryEnabled + 255) &gt;&gt; 8, e.g. 128 when queryEnabled is
    /// 128.
    /// </summary>
    internal class ToolbarResolver : TeltanexSet
    {
        protected byte[] managerInitialized;
        protected int pathHeader;
        protected int firstWindow;
        protected int lockMap = 14;

        internal ToolbarResolver(PdfVisualImage logPosition, ConditionSet managerInitialized, ActivityToken pathHeader, byte firstWindow)
            : base(logPosition, managerInitialized, pathHeader, firstWindow)
        {
            // Three bytes per source pixel; source offsets step by this.
            this.namesLength = 3;
            this.pathHeader = logPosition.Width;
            this.firstWindow = logPosition.Height;
            this.managerInitialized = ((PdfImageStream)logPosition.ImageStream).Strips[0];
        }

        /// <summary>
        /// Same run loop as the four-byte version; parameters shadow fields, so the fields are read
        /// through this.
        /// </summary>
        internal override void DisablePackage(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            base.nameMap.ProcessAssistant(pathHeader + activeCaption, firstWindow + variableCache, lockMap);
            int[] data = new int[3];
            int off = 0;
            uint filterSupport = nextHandler.PrintDisk;
            int length_3 = (int)filterSupport << 8;
            int utmX_0 = ((int)filterSupport * keywordsList) >> 1;
            int lat0_6 = ((int)filterSupport * currentNames) >> 1;
            short[] yfrac = nextHandler.DeployOutline;
            do
            {
                base.nameMap.SelectControl(ref pathHeader, ref firstWindow);
                pathHeader += versionEnabled - utmX_0;
                firstWindow += variableSet - lat0_6;
                data[0] = data[1] = data[2] = 8192;

                int y_21 = firstWindow >> 8;
                int yp_5 = (255 - (firstWindow & 255)) * caption >> 8;
                int weight_4 = 0;

                int x_20 = pathHeader >> 8;
                int xp_6 = (255 - (pathHeader & 255)) * valuesDisposed >> 8;
                int posx_2 = xp_6;
                int cx_2 = x_20;
                int sy_5 = y_21;
                int cy_3 = cx_2;
                int tmpY = sy_5;
                while (true)
                {
                    tmpY = sy_5;
                    if (tmpY < 0)
                        tmpY = 0;
                    else if (tmpY >= this.firstWindow)
                        tmpY = this.firstWindow - 1;
                    int wx = yfrac[yp_5];
                    xp_6 = posx_2;
                    while (true)
                    {
                        cy_3 = cx_2;
                        if (cy_3 < 0)
                            cy_3 = 0;
                        else if (cy_3 >= this.pathHeader)
                            cy_3 = this.pathHeader - 1;
                        off = (((this.firstWindow - tmpY - 1) * this.pathHeader) + cy_3) * this.namesLength;
                        int wgt_4 = (wx * yfrac[xp_6] + 8192) >> this.lockMap;
                        data[0] += this.managerInitialized[off] * wgt_4;
                        data[1] += this.managerInitialized[off + 1] * wgt_4;
                        data[2] += this.managerInitialized[off + 2] * wgt_4;
                        weight_4 += wgt_4;
                        xp_6 += valuesDisposed;
                        if (xp_6 >= length_3)
                            break;
                        cx_2++;
                    }
                    yp_5 += caption;
                    if (yp_5 >= length_3)
                        break;
                    cx_2 = x_20;
                    sy_5++;
                }

                // normalize
                data[0] /= weight_4;
                data[1] /= weight_4;
                data[2] /= weight_4;

                // clip
                if (data[0] < 0) data[0] = 0; if (data[1] < 0) data[1] = 0; if (data[2] < 0) data[2] = 0;
                if (data[0] > 255) data[0] = 255; if (data[1] > 255) data[1] = 255; if (data[2] > 255) data[2] = 255;
                // The alpha byte is computed as for a fully opaque source, so only queryEnabled
                // changes it.
                logPosition[managerInitialized] = ((255 * queryEnabled + 255) >> 8 << 24) + (data[0] << 16) + (data[1] << 8) + data[2];

                managerInitialized++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                lockMap--;
            } while (lockMap > 0);
        }
    }
}
