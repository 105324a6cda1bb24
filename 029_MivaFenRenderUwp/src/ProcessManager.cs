using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Bilinear sampling of RGBA images with optional soft mask.
    /// </summary>
    class ProcessManager : TreeNodeTable
    {

        /// <summary>
        /// Sampler of the soft mask.
        /// </summary>
        TreeNodeTable namesAvailable;

        /// <summary>
        /// Initializes a new instance of ProcessManager class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="opacity">Opacity.</param>
        /// <param name="resamMapper">Sampler of the soft mask.</param>
        internal ProcessManager(PdfVisualImage visualImage, DeviceType mediaQuery, byte opacity, TreeNodeTable resamMapper)
            : base(visualImage, mediaQuery, opacity)
        {
            // The strip data is read as 4 bytes per pixel, with alpha in the fourth byte.
            userDataCollection = 4; // Four bytes per pixel (RGBA).
            namesAvailable = resamMapper;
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
            // Parameters for faster code.
            byte[] stripsData = (nextFont.ImageStream as PdfImageStream).Strips[0];
            // These are the limits that each of the four taps is clamped to.
            int theWidth = nextFont.Width;
            int theHeight = nextFont.Height;
            int[] hhs = new int[4];
            // Soft mask values of the requested pixels.
            int[] beams = new int[count];
            int soffset;
            // Output memory address.
            int arrayOffset = offset;
            // The mask is sampled first, over the same span, so that beams[i] lines up with output
            // pixel i.
            if (namesAvailable != null)
            {
                namesAvailable.AddPartition(beams, 0, x, y, count);
            }
            // Loop for the requested pixels.
            do
            {
                int xcoord = 0, ycoord = 0;
                // Adjust position.
                nextPath.AddProcess(ref xcoord, ref ycoord);
                // This subtracts half a pixel (128 in 8.8 fixed point), so the integer part picks
                // the left and top neighbour of the sample centre.
                xcoord -= nextManager;
                ycoord -= currentUrl;
                // Integer part of the position.
                int xcoord256 = xcoord >> 8;
                // The arithmetic shift floors negative positions, so positions left of or above
                // the image map to -1 and are then clamped to 0.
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
                // Rows are stored bottom up, so row sYY is read from Height - sYY - 1.
                soffset = ((nextFont.Height - sYY - 1) * theWidth + sXX) * userDataCollection;
                // The four weights always sum to 256 * 256 = 65536. For example, fractions of 64
                // and 128 give 192 * 128 = 24576 for this tap.
                sWeight = (wrapperLength - xcoord) * (wrapperLength - ycoord);
                // A fully transparent tap adds white and leaves alpha unchanged, so transparent
                // edges do not pull colour toward black.
                if (stripsData[soffset + 3] == 0)
                {
                    hhs[0] += sWeight * 255;
                    hhs[1] += sWeight * 255;
                    hhs[2] += sWeight * 255;
                }
                else
                {
                    hhs[0] += sWeight * stripsData[soffset++];
                    hhs[1] += sWeight * stripsData[soffset++];
                    hhs[2] += sWeight * stripsData[soffset++];
                    hhs[3] += sWeight * stripsData[soffset];
                }
                // Sample 10 - x is 1.
                sXX = xcoord256 + 1; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                soffset = ((nextFont.Height - sYY - 1) * theWidth + sXX) * userDataCollection;
                sWeight = xcoord * (wrapperLength - ycoord);
                if (stripsData[soffset + 3] == 0)
                {
                    hhs[0] += sWeight * 255;
                    hhs[1] += sWeight * 255;
                    hhs[2] += sWeight * 255;
                }
                else
                {
                    hhs[0] += sWeight * stripsData[soffset++];
                    hhs[1] += sWeight * stripsData[soffset++];
                    hhs[2] += sWeight * stripsData[soffset++];
                    hhs[3] += sWeight * stripsData[soffset];
                }
                // Sample 01 - y is 1.
                sXX = xcoord256; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                sYY = ycoord256 + 1; if (sYY < 0) { sYY = 0; } if (sYY >= theHeight) { sYY = theHeight - 1; }
                if (sYY >= theHeight) { sYY = theHeight - 1; }
                soffset = ((nextFont.Height - sYY - 1) * theWidth + sXX) * userDataCollection;
                sWeight = (wrapperLength - xcoord) * ycoord;
                if (stripsData[soffset + 3] == 0)
                {
                    hhs[0] += sWeight * 255;
                    hhs[1] += sWeight * 255;
                    hhs[2] += sWeight * 255;
                }
                else
                {
                    hhs[0] += sWeight * stripsData[soffset++];
                    hhs[1] += sWeight * stripsData[soffset++];
                    hhs[2] += sWeight * stripsData[soffset++];
                    hhs[3] += sWeight * stripsData[soffset];
                }
                // Sample 11 - x is 1 and - y is 1.
                sXX = xcoord256 + 1; if (sXX < 0) { sXX = 0; } if (sXX >= theWidth) { sXX = theWidth - 1; }
                soffset = ((nextFont.Height - sYY - 1) * theWidth + sXX) * userDataCollection;
                sWeight = xcoord * ycoord;
                if (stripsData[soffset + 3] == 0)
                {
                    hhs[0] += sWeight * 255;
                    hhs[1] += sWeight * 255;
                    hhs[2] += sWeight * 255;
                }
                else
                {
                    hhs[0] += sWeight * stripsData[soffset++];
                    hhs[1] += sWeight * stripsData[soffset++];
                    hhs[2] += sWeight * stripsData[soffset++];
                    hhs[3] += sWeight * stripsData[soffset];
                }
                // Store the filtered pixel.
                pixels[offset] = (((hhs[3] >> 16) * addressHandle / 255) << 24) + ((hhs[0] >> 16) << 16) + ((hhs[1] >> 16) << 8) + (hhs[2] >> 16);
                offset++;
                // Update the output position (cheaper than recalculation of output position).
                nextPath = DeviceType.ExtractDrive(nextPath);
                // Continue the loop.
                count--;
            } while (count > 0);
            // Apply the soft mask to the alpha of the filtered pixels.
            if (namesAvailable != null)
            {
                for (int index = 0; index < beams.Length; index++)
                {
                    // When a mask is present, the mask value replaces the image alpha, scaled by
                    // opacity with rounding: for example, (255 * 255 + 255) >> 8 = 255. The colour
                    // bytes are kept.
                    pixels[arrayOffset + index] = (pixels[arrayOffset + index] & 0xFFFFFF) + ((((beams[index] & 255) * addressHandle + 255) >> 8) << 24);
                }
            }
        }
    }
}
