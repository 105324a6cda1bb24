/*
 * Resamples a three-byte-per-pixel image along one output row with a separable filter whose
 * weights come from a short table supplied through the base class's generatorCount. Each output
 * pixel visits a block of source pixels, weights every tap by the product of a row weight and a
 * column weight, divides by the weight total, clamps each channel, and packs the result as ARGB
 * with the overall alpha. The constructor caches the image bytes, width and height for the sampler
 * and for subclasses.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentCollection : CommandAttribute
    {
        /// <summary>
        /// Strip 0 of the image stream, row-major, with three bytes per pixel in this class.
        /// </summary>
        protected byte[] generatorMap;
        protected int lastSyncObject;
        protected int valuesCollection;

        /// <summary>
        /// Tap weights are the product of two table entries; shifting right by 14 scales that
        /// product back down.
        /// </summary>
        protected int optionsAvailable = 14;

        internal DeploymentCollection(
            PdfVisualImage visualImage, 
            ReferenceCollection backgroundImagePlacement, 
            XmlFileType backgroundImageRepeat, 
            byte backgroundImageAlpha) : 
            base(visualImage, backgroundImagePlacement, 
                backgroundImageRepeat, backgroundImageAlpha)
        {
            logLength = 3;
            lastSyncObject = visualImage.Width;
            valuesCollection = visualImage.Height;
            generatorMap = (visualImage.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void CleanTeltanex(int[] color, int alpha, int length, 
            int weight, int count)
        {
            iLine.ConnectStub(length + uriPosition, weight + previousFont, count);

            var srcColor = new int[3];
            int index = 0;

            // Table offsets run from their start offset up to this bound, stepping by the
            // base-class step values on each tap.
            int den = (int)generatorCount.HideDockingPane << 8;

            // Half the filter extent in 8.8 units, subtracted together with the half-pixel offset
            // to centre the block on the sample point.
            int deltaX = (int)generatorCount.HideDockingPane * keywords >> 1;
            int deltaY = (int)generatorCount.HideDockingPane * idCollection >> 1;

            short[] intens = generatorCount.SplitDomain;

            do
            {
                int xx = 0;
                int yy = 0;
                iLine.ReduceSymbol(ref xx, ref yy);
                xx += logMap - deltaX;
                yy += syncObjectAvailable - deltaY;

                srcColor[0] = srcColor[1] = srcColor[2] = 8192;

                // cx holds the row taken from yy and cy the column taken from xx; the names are
                // crossed.
                int cx = yy >> 8;
                // The complement of the fractional part picks the starting table entry; fraction 0
                // starts at (255·rootSyncObject)>>8.
                int offY = ((255 - (yy & 255)) * rootSyncObject) >> 8;

                int size1 = 0;
                int cy = xx >> 8;
                int offX = ((255 - (xx & 255)) * versionCount) >> 8;
                int offX0 = offX;
                int x = cy;
                int y = cx;
                int yi = y;
                do
                {
                    yi = y;

                    // Rows and columns outside the image clamp to the edge, so edge pixels repeat.
                    if (yi < 0)
                    {
                        yi = 0;
                    }
                    else if (yi >= valuesCollection)
                    {
                        yi = valuesCollection - 1;
                    }

                    int intY = intens[offY];
                    offX = offX0;
                    do
                    {
                        int xi = x;

                        if (xi < 0)
                        {
                            xi = 0;
                        }
                        else if (xi >= lastSyncObject)
                        {
                            xi = lastSyncObject - 1;
                        }

                        index =
                            ((valuesCollection - yi - 1) * lastSyncObject + xi)*
                            logLength;

                        // Adding 8192 makes the 14-bit shift round to nearest.
                        int intens0 = ((intY * intens[offX]) + 8192) >> optionsAvailable;
                        srcColor[0] += generatorMap[index]*intens0;
                        srcColor[1] += generatorMap[index + 1]*intens0;
                        srcColor[2] += generatorMap[index + 2]*intens0;

                        // Running weight total used to normalise the channel sums.
                        size1 += intens0;

                        offX += versionCount;
                        if (offX >= den)
                        {
                            break;
                        }
                        x++;
                    } while (true);

                    offY += rootSyncObject;
                    if (offY >= den)
                    {
                        break;
                    }
                    x = cy;
                    y++;
                } while (true);

                // Dividing by the weight total turns the sums into a weighted average of the taps.
                srcColor[0] /= size1;
                srcColor[1] /= size1;
                srcColor[2] /= size1;

                // The clamps keep each channel within 0..255 if the weighted mean leaves that
                // range.
                if (srcColor[0] < 0) srcColor[0] = 0;
                if (srcColor[1] < 0) srcColor[1] = 0;
                if (srcColor[2] < 0) srcColor[2] = 0;

                if (srcColor[0] > 255) srcColor[0] = 255;
                if (srcColor[1] > 255) srcColor[1] = 255;
                if (srcColor[2] > 255) srcColor[2] = 255;


                // The image has no alpha; the overall alpha maps through (255·a+255)>>8, so 255
                // gives 255 and 0 gives 0.
                color[alpha] = ((((255*lockCollection + 255) >> 8)) << 24) |
                               (srcColor[0] << 16) | (srcColor[1] << 8) |
                               srcColor[2];
                alpha++;
                iLine = ReferenceCollection.CloneLine(iLine);
                count--;
            } while (count > 0);
        }
    }
}
