using System;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Halftone weight tiles: nodeAvailable holds tileNodes rows of 256 shorts, one entry per
    /// shade, at tile * 256 + shade.
    /// </summary>
    internal class VectorContext
    {
        internal const int logSet = 14;                       // shadeSetLevel
        /// <summary>
        /// 16384 is the full weight. A function value of 1 is stored as 16384, and each shade's
        /// column is normalized to sum to it.
        /// </summary>
        internal const int variableHandle = 1 << logSet;                 // gran, maximal intensity value
        internal const int intensityHandler = (1 << logSet) - 1;         // maxvalue
        internal const int charSet = 8;                       // shadeShift
        internal const int logValue = 256;                  // number of shades
        internal const int nodeCount = logValue - 1;             // shadeMask
        private double threshold;                              // previous threshold
        private uint tileNodes;                           // number of tiles in horizontal and vertical direction
        private int drawingCount;                            // internal mirror coordinate boundary
        private short[] nodeAvailable;                  // a two-dimensional array of tile ordering characteristics values

        internal VectorContext()
        {
            nodeAvailable = new short[logValue];
        }


        internal uint UpdateConfig
        {
            get { return tileNodes; }
        }


        internal short[] DeleteMenu
        {
            get { return nodeAvailable; }
        }

        // Purpose: inflates the ratios of the shadings so that the intensities of each shading
        // over all the tiles sum up to the maximal intensity value.

        internal void BatchBuildSymbol()
        {
            // For each shade the column is rescaled to sum to 16384, rounding each entry, and then
            // the middle tile is moved by one toward the target. The same shade is checked again
            // until the sum is exact.
            uint iCounter;
            int prev_direction = 1;

            // Visit each ratio and sum up the intensities of the shading.
            // Then calculate its characteristics

            for (iCounter = 0; iCounter < logValue; )    // for each ratio
            {
                uint jCounter;
                int intensity = 0;        // intensity of this ratio
                int direction;        // direction to search for a closest tile

                for (jCounter = 0; jCounter < tileNodes; jCounter++)     // intensity = sum of bits of the halftone of the gradation in the tiles
                    intensity += nodeAvailable[jCounter * logValue + iCounter];

                if (intensity != variableHandle)                 // if the intensity is not equal to average, (non) compress it
                {
                    double old2new_ratio;     // compress/expand ratio

                    // Compress or expand the intensities of all tiles in this shading to preserve resolution
                    old2new_ratio = (double)variableHandle / (double)intensity;

                    intensity = 0;

                    for (jCounter = 0; jCounter < tileNodes; jCounter++)
                        intensity += nodeAvailable[jCounter * logValue + iCounter] = (short)(nodeAvailable[jCounter * logValue + iCounter] * old2new_ratio + 0.5);

                    // roundable
                    intensity -= variableHandle;

                    if (intensity > 0)      // too much intensity: needs to be reduced, suppose to search for closest smaller intensity
                    {
                        direction = -1;
                    }
                    else        // not enough intensity: suppose to search for closest bigger
                    {
                        direction = 1;
                    }

                    // get jCounter - center point: if tileQty is odd, get bigger center point else get smaller center point
                    int count = tileNodes != 0 && intensity != 0 ? 1 : 0;      // grows while the tried tile is full
                    for (jCounter = 0; jCounter < count; jCounter++)
                    {
                        uint tile;       // processed tile

                        // get nextTile - swap from center to left and right adding 1 + idx.
                        prev_direction ^= 1;     // reverse direction

                        // The first pass, with jCounter 0, takes tile tileNodes / 2; with 4 tiles that
                        // is tile 2.
                        tile = (prev_direction != 0) ? tileNodes / 2 + jCounter / 2 : tileNodes / 2 - jCounter / 2;

                        if (nodeAvailable[tile * logValue + iCounter] < variableHandle)
                        {
                            nodeAvailable[tile * logValue + iCounter] += (short)direction;
                            intensity += direction;
                        }
                        else if (count < tileNodes)
                            count++;
                    }

                    continue;       // check this ratio again
                }

                iCounter++;
            }

            // Do a post-processing: mirror coordinates
            uint quantity = tileNodes << 7;     // the middle of the tiles
            uint posCounter = 0;

            // Same mirroring as in PublishDockingPane: entries above the middle repeat those below
            // it.
            for (posCounter = 0; posCounter < quantity; posCounter++)
                nodeAvailable[quantity + posCounter] = nodeAvailable[quantity - posCounter];

            // Entry 0 is never written by the mirror loop, so it takes the last entry.
            uint lastPosition = (tileNodes << charSet) - 1;     // position of zero-bit in last

            nodeAvailable[0] = nodeAvailable[lastPosition];     // (for continuous halftones)
        }


        internal void ExitDatabase(double angle)
        {
        	threshold = angle;

        	// The ceiling is cast before doubling: angle 1.5 gives 2, then 4 tiles, drawingCount
        	// -1 and 1024 entries.
        	tileNodes = (uint)Math.Ceiling(angle) * 2;
        	drawingCount = -((int)(tileNodes / 2) - 1);

            uint lSize = tileNodes * logValue;
            // The array only grows, so its Length may exceed tileNodes * 256; use UpdateConfig for
            // the tile count.
            if (lSize > nodeAvailable.Length)
                nodeAvailable = new short[lSize];
		}


        internal void PublishDockingPane(FunctionEventArgs halftone, bool doSorting = true)
        {
            double angle = halftone.GenerateRegistry;

            ExitDatabase(angle);

            uint iCnt, hrStart;

            // With 4 tiles this is 512. The loop samples x from 0 to 511/256 and writes index 512
            // + i together with its mirror 512 - i.
            hrStart = tileNodes << 7;            // second 'tile', horizontal coordinates move from 128 (mirrored) to 255 (initial)

            for (iCnt = 0; iCnt < hrStart; iCnt++)
            {
                double x = iCnt / 256.0;
                
                double y = halftone.ChangeDomain(x);

                nodeAvailable[hrStart + iCnt] = nodeAvailable[hrStart - iCnt] = (short)(y * variableHandle);      // mirroring
            }

            // With 4 tiles the last entry is 1023, written at i 511, so entry 0 gets its value.
            uint iLastPosition = (tileNodes << charSet) - 1;    // set the last bit of the last tile to zero
            nodeAvailable[0] = nodeAvailable[iLastPosition];

            // With doSorting false the columns are left unnormalized.
            if (doSorting)
                BatchBuildSymbol();
        }
    }
}
