/*
 * Blends a run of source pixels into 32-bit destination pixels in place, using a per-channel mix
 * in which the alpha weights cancel out. Four overloads cover packed ARGB ints and RGBA byte
 * quads, each taking either a source buffer at its own offset or one packed color for the whole
 * run. Every pass scales all four source channels by the pixel's mask byte, skips pixels left
 * transparent, and writes the mixed color and the union of the two alphas back into the pixel it
 * read.
 */
namespace MivaFen.Render.Xamarin.iOS;

class IconStack : DiskConverter
{
    /// <summary>
    /// Per-pixel packed ARGB overload. Source, mask and destination each advance one element per
    /// pixel. Unlike a plain alpha mask, the mask scales the color channels along with alpha.
    /// </summary>
    internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte alpha0 = (byte)((userDataEnabled[optionsInstance + i] >> 24) & 0xFF);
            byte red0 = (byte)((userDataEnabled[optionsInstance + i] >> 16) & 0xFF);
            byte green0 = (byte)((userDataEnabled[optionsInstance + i] >> 8) & 0xFF);
            byte blue0 = (byte)((userDataEnabled[optionsInstance + i] >> 0) & 0xFF);

            if (nextVersion[idCollection + i] < 255)
            {
                // Rounded scaling: a red of 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                red0 = (byte)((red0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                green0 = (byte)((green0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                blue0 = (byte)((blue0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            // A nonzero alpha times a nonzero mask rounds to at least 1, so this skip fires only
            // for a source alpha of zero.
            if (alpha0 == 0)
                continue;

            byte alpha1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xFF);
            byte red1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xFF);
            byte green1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xFF);
            byte blue1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 0) & 0xFF);

            // In the channel sums below, red0*alpha1 + red0*alpha0Inv collapses to red0*255, and
            // red1 combines the same way. The alphas therefore shape only the stored alpha, not
            // the color.
            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            // The channel reduces to (255*(red0 + red1) - 2*red0*red1 + 255) >> 8. For example,
            // 255 and 255 give 0, 255 and 0 give 255, and 128 and 128 give (65280 - 32768 + 255)
            // >> 8 = 127. The sum is never negative and peaks at 65280, so the byte cast never
            // wraps.
            red1 = (byte)(((red0 * alpha1) + (red1 * alpha0) - 2 * (red0 * red1) + (red0 * alpha0Inv) + (red1 * alpha1Inv) + 0xFF) >> 8);
            green1 = (byte)(((green0 * alpha1) + (green1 * alpha0) - 2 * (green0 * green1) + (green0 * alpha0Inv) + (green1 * alpha1Inv) + 0xFF) >> 8);
            blue1 = (byte)(((blue0 * alpha1) + (blue1 * alpha0) - 2 * (blue0 * blue1) + (blue0 * alpha0Inv) + (blue1 * alpha1Inv) + 0xFF) >> 8);
            // Union of the alphas: 128 and 128 give 128 + 128 - 64 = 192, and two alphas of 255
            // stay at 255.
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // The non-overlapping fields make + act as a bitwise OR; an alpha of 255 sets the sign
            // bit.
            syncObjectCollection[nodeInitialized + i] = ((alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1);
        }
    }

    /// <summary>
    /// Applies one packed ARGB color over the run, with the mask array read from offset
    /// nextVersion. All four channels are unpacked again on every pixel because the mask scaling
    /// overwrites them.
    /// </summary>
    internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            byte alpha0 = (byte)((userDataEnabled >> 24) & 0xFF);
            byte red0 = (byte)((userDataEnabled >> 16) & 0xFF);
            byte green0 = (byte)((userDataEnabled >> 8) & 0xFF);
            byte blue0 = (byte)((userDataEnabled >> 0) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                red0 = (byte)((red0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                green0 = (byte)((green0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                blue0 = (byte)((blue0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte alpha1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xFF);
            byte red1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xFF);
            byte green1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xFF);
            byte blue1 = (byte)((syncObjectCollection[nodeInitialized + i] >> 0) & 0xFF);

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            // This is the same alpha-free reduction as the per-pixel overload, so the 0-to-255
            // range holds here too.
            red1 = (byte)(((red0 * alpha1) + (red1 * alpha0) - 2 * (red0 * red1) + (red0 * alpha0Inv) + (red1 * alpha1Inv) + 0xFF) >> 8);
            green1 = (byte)(((green0 * alpha1) + (green1 * alpha0) - 2 * (green0 * green1) + (green0 * alpha0Inv) + (green1 * alpha1Inv) + 0xFF) >> 8);
            blue1 = (byte)(((blue0 * alpha1) + (blue1 * alpha0) - 2 * (blue0 * blue1) + (blue0 * alpha0Inv) + (blue1 * alpha1Inv) + 0xFF) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            syncObjectCollection[nodeInitialized + i] = ((alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1);
        }
    }

    /// <summary>
    /// Per-pixel RGBA byte overload. Both buffers hold R, G, B, A quads at 4*i, while the mask
    /// advances by i.
    /// </summary>
    internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (nextVersion[idCollection + i] == 0)
                continue;

            byte red0 = userDataEnabled[optionsInstance + (4 * i) + 0];
            byte green0 = userDataEnabled[optionsInstance + (4 * i) + 1];
            byte blue0 = userDataEnabled[optionsInstance + (4 * i) + 2];
            byte alpha0 = userDataEnabled[optionsInstance + (4 * i) + 3];

            if (nextVersion[idCollection + i] < 255)
            {
                red0 = (byte)((red0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                green0 = (byte)((green0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                blue0 = (byte)((blue0 * nextVersion[idCollection + i] + 0xFF) >> 8);
                alpha0 = (byte)((alpha0 * nextVersion[idCollection + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (4 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (4 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (4 * i) + 2];
            byte alpha1 = syncObjectCollection[nodeInitialized + (4 * i) + 3];

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            // Identical mix to the packed overloads; only the storage order differs.
            red1 = (byte)(((red0 * alpha1) + (red1 * alpha0) - 2 * (red0 * red1) + (red0 * alpha0Inv) + (red1 * alpha1Inv) + 0xFF) >> 8);
            green1 = (byte)(((green0 * alpha1) + (green1 * alpha0) - 2 * (green0 * green1) + (green0 * alpha0Inv) + (green1 * alpha1Inv) + 0xFF) >> 8);
            blue1 = (byte)(((blue0 * alpha1) + (blue1 * alpha0) - 2 * (blue0 * blue1) + (blue0 * alpha0Inv) + (blue1 * alpha1Inv) + 0xFF) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // The pixel is stored back in R, G, B, A order.
            syncObjectCollection[nodeInitialized + (4 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (4 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (4 * i) + 2] = blue1;
            syncObjectCollection[nodeInitialized + (4 * i) + 3] = alpha1;
        }
    }

    /// <summary>
    /// Unpacks one ARGB-packed int color and blends it into RGBA byte quads, reunpacking each pixel
    /// because the mask scaling overwrites the channels.
    /// </summary>
    internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
    {
        for (int i = 0; i < categoryToken; i++)
        {
            if (optionsInstance[nextVersion + i] == 0)
                continue;

            byte alpha0 = (byte)((userDataEnabled >> 24) & 0xFF);
            byte red0 = (byte)((userDataEnabled >> 16) & 0xFF);
            byte green0 = (byte)((userDataEnabled >> 8) & 0xFF);
            byte blue0 = (byte)((userDataEnabled >> 0) & 0xFF);

            if (optionsInstance[nextVersion + i] < 255)
            {
                // Each channel is scaled with the same rounding, so a zero mask never reaches this
                // point and a 255 mask skips it.
                red0 = (byte)((red0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                green0 = (byte)((green0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                blue0 = (byte)((blue0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
                alpha0 = (byte)((alpha0 * optionsInstance[nextVersion + i] + 0xFF) >> 8);
            }

            if (alpha0 == 0)
                continue;

            byte red1 = syncObjectCollection[nodeInitialized + (4 * i) + 0];
            byte green1 = syncObjectCollection[nodeInitialized + (4 * i) + 1];
            byte blue1 = syncObjectCollection[nodeInitialized + (4 * i) + 2];
            byte alpha1 = syncObjectCollection[nodeInitialized + (4 * i) + 3];

            byte alpha0Inv = (byte)(0xFF - alpha1);
            byte alpha1Inv = (byte)(0xFF - alpha0);

            // The result is at most 255 per channel for any byte inputs, as the reduction worked
            // out above shows.
            red1 = (byte)(((red0 * alpha1) + (red1 * alpha0) - 2 * (red0 * red1) + (red0 * alpha0Inv) + (red1 * alpha1Inv) + 0xFF) >> 8);
            green1 = (byte)(((green0 * alpha1) + (green1 * alpha0) - 2 * (green0 * green1) + (green0 * alpha0Inv) + (green1 * alpha1Inv) + 0xFF) >> 8);
            blue1 = (byte)(((blue0 * alpha1) + (blue1 * alpha0) - 2 * (blue0 * blue1) + (blue0 * alpha0Inv) + (blue1 * alpha1Inv) + 0xFF) >> 8);
            alpha1 = (byte)(alpha0 + alpha1 - ((alpha0 * alpha1 + 0xFF) >> 8));

            // The blended pixel is written in the same R, G, B, A order that the destination was
            // read.
            syncObjectCollection[nodeInitialized + (4 * i) + 0] = red1;
            syncObjectCollection[nodeInitialized + (4 * i) + 1] = green1;
            syncObjectCollection[nodeInitialized + (4 * i) + 2] = blue1;
            syncObjectCollection[nodeInitialized + (4 * i) + 3] = alpha1;
        }
    }
}
