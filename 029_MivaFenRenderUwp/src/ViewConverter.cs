using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{

    /// <summary>
    /// Super sampling of RGB images.
    /// </summary>
    class ViewConverter : TreeNodeSerializer
    {

        /// <summary>
        /// Full image data.
        /// </summary>
        protected byte[] categoryCollection;
        /// <summary>
        /// No padding X bound for checking bound of effective area.
        /// </summary>
        protected int activeNames;
        /// <summary>
        /// No padding Y bound for checking bound of effective area.
        /// </summary>
        protected int currentOptions;
        /// <summary>
        /// Sum shift 8(bits per color code) + 6 = 14.
        /// </summary>
        protected int currentSyncObject = 14;

        /// <summary>
        /// Initializes a new instance of ViewConverter class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="filter">Filter.</param>
        /// <param name="opacity">Opacity.</param>
        internal ViewConverter(PdfVisualImage visualImage, DeviceType mediaQuery, OptionsStack filter, byte opacity)
            : base(visualImage, mediaQuery, filter, opacity)
        {
            // Samples are read as 3 bytes per pixel with no alpha.
            userDataCollection = 3; // Three bytes per pixel (RGB).
            // Set total number of pixels.
            activeNames = visualImage.Width;
            currentOptions = visualImage.Height;
            // Grab the image data.
            categoryCollection = (visualImage.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Filtered resampling with super sampling.
        /// </summary>
        /// <param name="pixels">Filtered pixels.</param>
        /// <param name="offset">Starting address.</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="count">Requested pixels.</param>
        internal override void AddPartition(int[] pixels, int offset, int x, int y, int count)
        {
            // Set origin.
            nextPath.JoinDomain(x + addressHeader, y + parentReason, count);
            int[] hhs = new int[3];
            // Memory address of image byte.
            int soffset = 0;
            uint s = childFilter.RemoveImage;
            // This is the filter table extent in 8.8 fixed point. A tap loop stops once its weight
            // index reaches it.
            int gwin = (int)s << 8;
            // This is half the filter width in source pixels, in 8.8 fixed point, used to centre
            // the window on the output point.
            int w2 = ((int)s * windowInstance) >> 1;
            int h2 = ((int)s * activeName) >> 1;
            short[] filterV = childFilter.QuoteBookmark; // precomputed filter values
            // Coordinates in resampled pixels.
            int xcoord = x;
            int ycoord = y;
            // Loop the output pixels.
            do
            {
                // Output position.
                nextPath.AddProcess(ref xcoord, ref ycoord);
                // Move to the first sample of the filter.
                xcoord += nextManager - w2;
                ycoord += currentUrl - h2;
                // The sums start at 8192 to round, but after division by the total weight that
                // start value only contributes 8192 / totweight.
                hhs[0] = hhs[1] = hhs[2] = 8192;
                int row = ycoord >> 8;
                // The first tap's table index comes from the distance to the next sample boundary,
                // scaled by the inverse factor into filter units.
                int ysample = ((255 - (ycoord & 255)) * childName) >> 8;
                int totweight = 0;
                int col = xcoord >> 8;
                int xsample = ((255 - (xcoord & 255)) * currentQuery) >> 8;
                int xx = col;
                int yy = row;
                int xxx;
                int yyy;
                int xweight;
                while (true)
                {
                    // Rows outside the image repeat the edge row, so the footprint can extend past
                    // the edges.
                    yyy = yy; if (yyy < 0) { yyy = 0; } else if (yyy >= currentOptions) { yyy = currentOptions - 1; }
                    int weight = filterV[ysample];
                    xweight = xsample;
                    while (true)
                    {
                        xxx = xx; if (xxx < 0) { xxx = 0; } else if (xxx >= activeNames) { xxx = activeNames - 1; }
                        // Rows are stored bottom up, so row yyy is read from currentOptions - yyy
                        // - 1.
                        soffset = ((currentOptions - yyy - 1) * activeNames + xxx) * userDataCollection;
                        // Filter values are multiplied, then shifted by 14 with rounding, to keep
                        // the weights within int range.
                        int yxweight = (weight * filterV[xweight] + 8192) >> currentSyncObject;
                        hhs[0] += categoryCollection[soffset + 0] * yxweight;
                        hhs[1] += categoryCollection[soffset + 1] * yxweight;
                        hhs[2] += categoryCollection[soffset + 2] * yxweight;
                        totweight += yxweight;
                        xweight += currentQuery;
                        if (xweight >= gwin) { break; }
                        xx++;
                    }
                    ysample += childName;
                    if (ysample >= gwin) { break; }
                    xx = col;
                    yy++;
                }
                // Average color (normalize).
                hhs[0] /= totweight;
                hhs[1] /= totweight;
                hhs[2] /= totweight;
                // Due possuble overflow.
                if (hhs[0] < 0) { hhs[0] = 0; }
                if (hhs[1] < 0) { hhs[1] = 0; }
                if (hhs[2] < 0) { hhs[2] = 0; }
                if (hhs[0] > 255) { hhs[0] = 255; }
                if (hhs[1] > 255) { hhs[1] = 255; }
                if (hhs[2] > 255) { hhs[2] = 255; }
                // Store the resampled pixel.
                pixels[offset] = (((255 * addressHandle + 255) >> 8) << 24) + (hhs[0] << 16) + (hhs[1] << 8) + hhs[2];
                offset++;
                // Update the output position (cheaper than recalculation of output position).
                nextPath = DeviceType.ExtractDrive(nextPath);
                // Continue the loop.
                count--;
            } while (count > 0);
        }
    }
}
