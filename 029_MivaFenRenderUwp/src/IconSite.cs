/*
 * Reads a one-bit-per-pixel image, eight pixels to a byte with the highest bit first, and
 * resamples it into opaque gray ARGB pixels. AddPartition asks nextPath for each output pixel's
 * source position, pulls the covered block of bits through ShowStub into a scratch buffer, and
 * weights them with the filter table taken from childFilter. ShowStub pads outside the image by
 * clamping rows and repeating edge values, so blocks that overlap an edge still get values.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class IconSite : MenuItemSet
    {
        private int lockInstance;

        private int firstCancel;

        private int childSession;

        private byte[] versionList;

        internal IconSite(MivaFen.Content.PdfVisualImage lockInstance, DeviceType firstCancel, OptionsStack childSession, byte[] versionList, byte parentColor)
            : base(lockInstance, firstCancel, childSession, versionList, parentColor)
        {
            // firstCancel is pixels per byte, lockInstance the mask for one bit, and childSession
            // the row stride in bytes, rounded up: width 10 gives 2.
            userDataCollection = 1;
            this.firstCancel = 8;
            this.lockInstance = 1;
            this.childSession = (activeNames + 7) / 8;
            this.versionList = new byte[65536];
        }

        internal override int CleanMenu(int lockInstance, int firstCancel)
        {
            return 0;
        }

        internal override void ShowStub(int lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor)
        {
            byte value = 0;
            for (int i = 0; i < versionList; i++)
            {
                int row = firstCancel + i;
                // Rows above or below the image repeat the nearest edge row.
                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= currentOptions)
                {
                    row = currentOptions - 1;
                }

                int offset = row * this.childSession;
                int column = 0;
                int x = lockInstance + column;
                // Columns left of the image take the row's first pixel, the top bit of its first
                // byte.
                if (x < 0)
                {
                    value = (byte)(categoryCollection[offset] >> 7);
                    parentColor[i * childSession + column] = value;
                    column++;
                    for (; lockInstance + column < 0; column++)
                    {
                        parentColor[i * childSession + column] = value;
                    }
                }

                int shift;
                // In-image columns stop at the output width or the image's right edge, whichever
                // comes first. Column 10 reads byte 1 of the row at shift 5.
                for (int limit = System.Math.Min(childSession, activeNames - lockInstance - column); column < limit; column++)
                {
                    x = lockInstance + column;
                    offset = row * this.childSession + x / this.firstCancel;
                    int bit = x % this.firstCancel;
                    shift = 7 - bit;
                    value = (byte)((categoryCollection[offset] >> shift) & this.lockInstance);
                    parentColor[i * childSession + column] = value;
                }

                // Columns past the right edge repeat the last value written.
                for (; column < childSession; column++)
                {
                    parentColor[i * childSession + column] = value;
                }
            }
        }

        internal override void AddPartition(int[] lockInstance, int firstCancel, int childSession, int versionList, int parentColor)
        {
            // nextPath is positioned at the first pixel, offset by addressHeader and parentReason,
            // and then yields source positions with eight fraction bits.
            nextPath.JoinDomain(childSession + addressHeader, versionList + parentReason, parentColor);
            int total = 0;
            int sample = 0;
            int diameter = (int)childFilter.RemoveImage;
            int limit = diameter << 8;
            // Half the filter's reach, scaled by windowInstance and activeName, is subtracted
            // below to centre the kernel on the sample point.
            int offsetX = diameter * windowInstance >> 1;
            int offsetY = diameter * activeName >> 1;
            short[] weights = childFilter.QuoteBookmark;
            do
            {
                nextPath.AddProcess(ref childSession, ref versionList);
                childSession += nextManager - offsetX;
                versionList += currentUrl - offsetY;
                total = 8192;
                int startY = versionList >> 8;
                // Each table index starts at the complement of the fraction, scaled by the step,
                // and advances one step per row or column until it reaches limit.
                int weightY = (255 - (versionList & 0xFF)) * childName >> 8;
                int weightSum = 0;
                int startX = childSession >> 8;
                int weightX = (255 - (childSession & 0xFF)) * currentQuery >> 8;
                int firstWeightX = weightX;
                // columns counts the table positions below limit: limit 512, start 100 and step
                // 256 give (512 - 100 + 255) / 256 = 2, for positions 100 and 356.
                int columns = (limit - weightX + currentQuery - 1) / currentQuery;
                int rows = (limit - weightY + childName - 1) / childName;
                // The block is read from row currentOptions - startY - rows, so source rows count
                // from the bottom of the image.
                ShowStub(startX, currentOptions - startY - rows, columns, rows, this.versionList);
                int rowIndex = 0;
                while (true)
                {
                    int weightRow = weights[weightY];
                    weightX = firstWeightX;
                    int columnIndex = 0;
                    while (true)
                    {
                        // Each bit becomes 0 or 255 before weighting.
                        sample = 255 * this.versionList[rowIndex * columns + columnIndex];
                        int weight = weightRow * weights[weightX] + 8192 >> currentSyncObject;
                        total += sample * weight;
                        weightSum += weight;
                        weightX += currentQuery;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        columnIndex++;
                    }

                    weightY += childName;
                    if (weightY >= limit)
                    {
                        break;
                    }

                    rowIndex++;
                }

                total /= weightSum;
                // The result is clamped to 0–255 and written with full alpha: 128 gives
                // 0xFF808080.
                if (total < 0)
                {
                    total = 0;
                }
                else if (total > 255)
                {
                    total = 255;
                }

                lockInstance[firstCancel] = -16777216 + (total << 16) + (total << 8) + total;
                firstCancel++;
                nextPath = DeviceType.ExtractDrive(nextPath);
                // Because this is a do-while loop, the body runs once even when the count is 0.
                parentColor--;
            }
            while (parentColor > 0);
        }
    }
}
