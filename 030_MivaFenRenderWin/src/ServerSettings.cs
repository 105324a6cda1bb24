/*
 * Samples a three-byte-per-texel image with bilinear interpolation to fill a run of packed 32-bit
 * pixels. DeployEmulator first shifts the start position held by namesToken. For each output pixel
 * it then reads a fixed-point source coordinate from namesToken, blends the four neighbouring
 * texels, writes the packed value and steps namesToken to the next position. The constructor sets
 * optionsInstance, the byte stride per texel that every offset calculation relies on.
 */
using MivaFen.Render.Engine;
using MivaFen.Render.State;
using MivaFen.Render;
using System.Drawing.Imaging;
using MivaFen.Core;
using System.Drawing.Drawing2D;
using MivaFen.Content;
using MivaFen.Render.Win;
using MivaFen.Win;

namespace MivaFen.Render.Win
{
    internal class ServerSettings : XmlFileOptions
    {
        internal ServerSettings(PdfVisualImage previousMessage, PackageResolver wrapperInitialized, byte fontCollection)
            : base(previousMessage, wrapperInitialized, fontCollection)
        {
            // Three bytes per texel; every offset below multiplies by this, so it must match the
            // layout of the strip being read.
            optionsInstance = 3;
        }

        internal override void DeployEmulator(int[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection)
        {
            // Shifts the start position by lastOutput and previousContainer before any coordinate
            // is read in the loop.
            namesToken.RebuildXmlFile(fontCollection + lastOutput, handlerDisposed + previousContainer, windowCollection);

            // Only the first strip is read, and the offsets below index the whole image inside it
            // as width*height*optionsInstance bytes.
            byte[] data = (idHeader.ImageStream as PdfImageStream).Strips[0];
            int width = idHeader.Width;
            int height = idHeader.Height;

            int[] result = new int[3];

            // A do-while, so one pixel is written even when windowCollection starts at zero or
            // below.
            do
            {
                int xv;
                int yv;
                int off;

                int x = 0, y = 0;
                namesToken.QuoteRegistry(ref x, ref y);

                // Moves the coordinate into the image's own origin before it is split into whole
                // and fractional parts.
                x -= namesHeader;
                y -= firstValues;

                // Coordinates carry 8 fractional bits: for x = 0x1280, xx = 18 and, after the mask
                // below, the fraction is 128.
                int xx = x >> 8;
                int yy = y >> 8;

                // 0x8000 is half of 1<<16, so the final >>16 rounds to nearest instead of
                // truncating.
                result[0] = result[1] = result[2] = 0x8000;

                x &= 0xff;
                y &= 0xff;

                #region x0 y0

                xv = xx;

                // Each neighbour index is clamped to the image, so edge texels repeat: with width
                // 10, xx = -1 gives 0 and xx+1 = 10 gives 9.
                if (xv < 0)
                {
                    xv = 0;
                }

                if (xv >= width)
                {
                    xv = width - 1;
                }

                yv = yy;

                if (yv < 0)
                {
                    yv = 0;
                }

                if (yv >= height)
                {
                    yv = height - 1;
                }

                // Rows are stored bottom-up: with Height 4, width 10, yv 0 and xv 2 the offset is
                // ((4-0-1)*10+2)*3 = 96.
                off = ((idHeader.Height - yv - 1) * width + xv) * optionsInstance;

                // Each weight grows as the fraction moves toward its texel; the four weights
                // together sum to pathHeader squared.
                int factor = (pathHeader - x) * (pathHeader - y);

                result[0] += factor * data[off++];
                result[1] += factor * data[off++];
                result[2] += factor * data[off];

                #endregion x0 y0

                #region x1 y0

                xv = xx + 1;

                if (xv < 0)
                {
                    xv = 0;
                }

                if (xv >= width)
                {
                    xv = width - 1;
                }

                off = ((idHeader.Height - yv - 1) * width + xv) * optionsInstance;

                factor = x * (pathHeader - y);

                result[0] += factor * data[off++];
                result[1] += factor * data[off++];
                result[2] += factor * data[off];

                #endregion x1 y0

                #region x0 y1

                xv = xx;

                if (xv < 0)
                {
                    xv = 0;
                }

                if (xv >= width)
                {
                    xv = width - 1;
                }

                yv = yy + 1;

                if (yv < 0)
                {
                    yv = 0;
                }

                if (yv >= height)
                {
                    yv = height - 1;
                }

                if (yv >= height)
                {
                    yv = height - 1;
                }

                off = ((idHeader.Height - yv - 1) * width + xv) * optionsInstance;

                factor = (pathHeader - x) * y;

                result[0] += factor * data[off++];
                result[1] += factor * data[off++];
                result[2] += factor * data[off];

                #endregion x0 y1

                #region x1 y1

                xv = xx + 1;

                if (xv < 0)
                {
                    xv = 0;
                }

                if (xv >= width)
                {
                    xv = width - 1;
                }

                // yv is still the clamped yy + 1 row from the previous neighbour.
                off = ((idHeader.Height - yv - 1) * width + xv) * optionsInstance;

                factor = x * y;

                result[0] += factor * data[off++];
                result[1] += factor * data[off++];
                result[2] += factor * data[off];

                #endregion x1 y1

                // previousSession fills the top byte; each channel's weighted sum is shifted down
                // by 16 and placed in bits 16, 8 and 0.
                previousMessage[wrapperInitialized] = (previousSession << 24) + ((result[0] >> 16) << 16)
                    + ((result[1] >> 16) << 8) + (result[2] >> 16);

                wrapperInitialized++;

                // Steps the sampler to the next output position, in step with the output index and
                // the remaining count.
                namesToken = PackageResolver.BuildSelection(namesToken);
                windowCollection--;
            } while (windowCollection > 0);
        }
    }
}
