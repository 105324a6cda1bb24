using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Bilinear sampling of images with a color lookup table.
    /// </summary>
    class MenuFactory : TreeNodeTable
    {

        /// <summary>
        /// Color lookup table (4 bytes per entry).
        /// </summary>
        private byte[] lookupTable;

        /// <summary>
        /// Initializes a new instance of MenuFactory class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="colorTable">Color lookup table.</param>
        /// <param name="opacity">Opacity.</param>
        internal MenuFactory(PdfVisualImage visualImage, DeviceType mediaQuery, byte[] colorTable, byte opacity)
            : base(visualImage, mediaQuery, opacity)
        {
            // Samples are table indices, so one element is stored per pixel.
            userDataCollection = 1;
            lookupTable = colorTable;
        }

        /// <summary>
        /// Gets the color code of a source sample.
        /// </summary>
        /// <param name="columnValue">X position.</param>
        /// <param name="pageRow">Y position.</param>
        /// <returns>Color code.</returns>
        internal virtual int CleanMenu(int columnValue, int pageRow)
        {
            // Index 0 is the default, so subclasses must override this to read real samples.
            return 0;
        }

        /// <summary>
        /// Filters multiple output points.
        /// </summary>
        /// <param name="pixels">Filtered pixels.</param>
        /// <param name="offset">Starting address.</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="count">Requested pixels.</param>
        internal override void AddPartition(int[] pixels, int offset, int x, int y, int count)
        {
            // Set the origin.
            nextPath.JoinDomain(x + addressHeader, y + parentReason, count);
            int theWidth = nextFont.Width;
            int theHeight = nextFont.Height;
            int[] hhs = new int[4];
            // Loop for the requested pixels.
            do
            {
                int sample;
                int xcoord = 0, ycoord = 0;
                // Adjust position.
                nextPath.AddProcess(ref xcoord, ref ycoord);
                xcoord -= nextManager;
                ycoord -= currentUrl;
                // Integer part of the position.
                int xcoord256 = xcoord >> 8;
                int ycoord256 = ycoord >> 8;
                // Reset the sum.
                hhs[0] = hhs[1] = hhs[2] = hhs[3] = 32768;
                // Fraction part of the position (0 to 255).
                xcoord &= 255;
                ycoord &= 255;
                int sXX, sYY, sWeight;
                // Sample 00 - x is 0.
                sXX = xcoord256; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                sYY = ycoord256; if (sYY < 0) { sYY = 0; } if (sYY >= theHeight) { sYY = theHeight - 1; }
                // Rows are stored bottom up. CleanMenu receives the flipped row already clamped to
                // the image.
                sample = CleanMenu(sXX, nextFont.Height - sYY - 1);
                sWeight = (wrapperLength - xcoord) * (wrapperLength - ycoord);
                // The table holds 4 bytes per entry, so every sample value must be below the entry
                // count.
                hhs[0] += sWeight * lookupTable[4 * sample];
                hhs[1] += sWeight * lookupTable[4 * sample + 1];
                hhs[2] += sWeight * lookupTable[4 * sample + 2];
                hhs[3] += sWeight * lookupTable[4 * sample + 3];
                // Sample 10 - x is 1.
                sXX = xcoord256 + 1; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                sample = CleanMenu(sXX, nextFont.Height - sYY - 1);
                sWeight = xcoord * (wrapperLength - ycoord);
                hhs[0] += sWeight * lookupTable[4 * sample];
                hhs[1] += sWeight * lookupTable[4 * sample + 1];
                hhs[2] += sWeight * lookupTable[4 * sample + 2];
                hhs[3] += sWeight * lookupTable[4 * sample + 3];
                // Sample 01 - y is 1.
                sXX = xcoord256; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                sYY = ycoord256 + 1; if (sYY < 0) { sYY = 0; } if (sYY >= theHeight) { sYY = theHeight - 1; }
                if (sYY >= theHeight) { sYY = theHeight - 1; }
                sample = CleanMenu(sXX, nextFont.Height - sYY - 1);
                sWeight = (wrapperLength - xcoord) * ycoord;
                hhs[0] += sWeight * lookupTable[4 * sample];
                hhs[1] += sWeight * lookupTable[4 * sample + 1];
                hhs[2] += sWeight * lookupTable[4 * sample + 2];
                hhs[3] += sWeight * lookupTable[4 * sample + 3];
                // Sample 11 - x is 1 and - y is 1.
                sXX = xcoord256 + 1; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                sample = CleanMenu(sXX, nextFont.Height - sYY - 1);
                sWeight = xcoord * ycoord;
                hhs[0] += sWeight * lookupTable[4 * sample];
                hhs[1] += sWeight * lookupTable[4 * sample + 1];
                hhs[2] += sWeight * lookupTable[4 * sample + 2];
                hhs[3] += sWeight * lookupTable[4 * sample + 3];
                // Store the filtered pixel.
                pixels[offset] = (((255 + (hhs[3] >> 16) * addressHandle) >> 8) << 24) + ((hhs[0] >> 16) << 16) + ((hhs[1] >> 16) << 8) + (hhs[2] >> 16);
                offset++;
                // Update the output position (cheaper than recalculation of output position).
                nextPath = DeviceType.ExtractDrive(nextPath);
                // Continue the loop.
                count--;
            } while (count > 0);
        }
    }
}
