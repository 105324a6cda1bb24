/*
 * Difference-blends a source into a destination under a per-pixel mask, with overloads for packed
 * ARGB ints and four-byte red-green-blue-alpha arrays, each taking either a source run or one
 * packed colour aSrc. For each covered pixel, the source's colour and alpha are first scaled by
 * the mask. Each colour channel then becomes src + dst - 2*min(src*dstAlpha, dst*srcAlpha)/255,
 * and the alphas merge as a + b - ab/255, the difference blend for colours premultiplied by alpha.
 * All arithmetic is integer, with (x + 255) >> 8 standing in for division by 255, and results
 * overwrite the destination in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android;

internal class QueueDictionary : PluginStack
{
    public QueueDictionary() { }

    /// <summary>
    /// Throughout, red2, green2, blue2 and alpha1 come from the source, while red1, green1, blue1
    /// and alpha2 come from the destination; red1, green1, blue1 and alpha1 are reused to hold the
    /// results.
    /// </summary>
    internal override void PublishEditor(int[] destination, int index, int length, int[] source,
        int sourceIndex,
        byte[] mask, int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] != 0)
            {
                byte alpha1 = (byte) ((source[i + sourceIndex] >> 24) & 0xFF);

                byte red2 = (byte) ((source[i + sourceIndex] >> 16) & 0xFF);
                byte green2 = (byte) ((source[i + sourceIndex] >> 8) & 0xFF);
                byte blue2 = (byte) (source[i + sourceIndex] & 0xFF);

                // A mask of 255 would leave every value unchanged under (x*255 + 255) >> 8, so
                // only partial masks scale. For example, red 200 with mask 128 gives (25600 + 255)
                // >> 8 = 100. Colour is scaled together with alpha so the two stay in proportion.
                if (mask[i + maskIndex] < 0xFF)
                {
                    red2 = (byte) ((red2*mask[i + maskIndex] + 0xFF) >> 8);
                    green2 = (byte) ((green2*mask[i + maskIndex] + 0xFF) >> 8);
                    blue2 = (byte) ((blue2*mask[i + maskIndex] + 0xFF) >> 8);

                    alpha1 = (byte) ((alpha1*mask[i + maskIndex] + 0xFF) >> 8);
                }

                // A source fully hidden by its alpha or by the mask contributes nothing, so the
                // destination is kept.
                if (alpha1 == 0)
                    continue;

                byte alpha2 = (byte) ((destination[index + i] >> 24) & 0xFF);
                byte red1 = (byte) ((destination[index + i] >> 16) & 0xFF);
                byte green1 = (byte) ((destination[index + i] >> 8) & 0xFF);
                byte blue1 = (byte) (destination[index + i] & 0xFF);

                // Example with both alphas 255, source red 200 and destination red 50: min(51000,
                // 12750) = 12750, (25500 + 255) >> 8 = 100, and 200 + 50 - 100 = 150, the absolute
                // difference. The min picks the smaller channel as weighted by the other layer's
                // alpha.
                red1 = (byte) (red2 + red1 - ((2*Math.Min(red2*alpha2, red1*alpha1) + 0xFF) >> 8));
                green1 = (byte) (green2 + green1 - ((2*Math.Min(green2*alpha2, green1*alpha1) + 0xFF) >> 8));
                blue1 = (byte) (blue2 + blue1 - ((2*Math.Min(blue2*alpha2, blue1*alpha1) + 0xFF) >> 8));
                // Alpha union: 255 and 255 give 510 - ((65025 + 255) >> 8) = 255, and with a
                // transparent destination the source alpha passes through unchanged.
                alpha1 = (byte) (alpha1 + alpha2 - ((alpha1*alpha2 + 0xFF) >> 8));

                destination[index + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
            }
        }
    }

    /// <summary>
    /// Packed colour version; aSrc is unpacked again for every pixel because the mask scaling
    /// overwrites the unpacked channels.
    /// </summary>
    internal override void PublishEditor(int[] destination, int index, int length, int aSrc, byte[] mask,
        int maskIndex)
    {
        for (int i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] != 0)
            {
                byte alpha1 = (byte) ((aSrc >> 24) & 0xFF);

                byte red2 = (byte) ((aSrc >> 16) & 0xFF);
                byte green2 = (byte) ((aSrc >> 8) & 0xFF);
                byte blue2 = (byte) (aSrc & 0xFF);

                if (mask[i + maskIndex] < 0xFF)
                {
                    red2 = (byte) ((red2*mask[i + maskIndex] + 0xFF) >> 8);
                    green2 = (byte) ((green2*mask[i + maskIndex] + 0xFF) >> 8);
                    blue2 = (byte) ((blue2*mask[i + maskIndex] + 0xFF) >> 8);

                    alpha1 = (byte) ((alpha1*mask[i + maskIndex] + 0xFF) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                byte alpha2 = (byte) ((destination[index + i] >> 24) & 0xFF);
                byte red1 = (byte) ((destination[index + i] >> 16) & 0xFF);
                byte green1 = (byte) ((destination[index + i] >> 8) & 0xFF);
                byte blue1 = (byte) (destination[index + i] & 0xFF);

                red1 = (byte) (red2 + red1 - ((2*Math.Min(red2*alpha2, red1*alpha1) + 0xFF) >> 8));
                green1 = (byte) (green2 + green1 - ((2*Math.Min(green2*alpha2, green1*alpha1) + 0xFF) >> 8));
                blue1 = (byte) (blue2 + blue1 - ((2*Math.Min(blue2*alpha2, blue1*alpha1) + 0xFF) >> 8));
                alpha1 = (byte) (alpha1 + alpha2 - ((alpha1*alpha2 + 0xFF) >> 8));

                destination[index + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
            }
        }
    }

    /// <summary>
    /// Reads red, green, blue and alpha at offsets 4*i to 4*i + 3 in source and destination alike,
    /// while the mask remains one byte per pixel.
    /// </summary>
    internal override void PublishEditor(byte[] destination, int index, int length, byte[] source,
        int sourceIndex, byte[] mask, int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] != 0)
            {
                byte red2 = source[sourceIndex + 4*i];
                byte green2 = source[sourceIndex + 4*i + 1];
                byte blue2 = source[sourceIndex + 4*i + 2];
                byte alpha1 = source[sourceIndex + 4*i + 3];

                if (mask[i + maskIndex] < 0xFF)
                {
                    red2 = (byte) ((red2*mask[i + maskIndex] + 0xFF) >> 8);
                    green2 = (byte) ((green2*mask[i + maskIndex] + 0xFF) >> 8);
                    blue2 = (byte) ((blue2*mask[i + maskIndex] + 0xFF) >> 8);

                    alpha1 = (byte) ((alpha1*mask[i + maskIndex] + 0xFF) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                // The destination alpha comes from byte 3 and weights the source channel inside
                // the min term.
                byte alpha2 = destination[index + 4*i + 3];
                byte red1 = destination[index + 4*i];
                byte green1 = destination[index + 4*i + 1];
                byte blue1 = destination[index + 4*i + 2];

                red1 = (byte) (red2 + red1 - ((2*Math.Min(red2*alpha2, red1*alpha1) + 0xFF) >> 8));
                green1 = (byte) (green2 + green1 - ((2*Math.Min(green2*alpha2, green1*alpha1) + 0xFF) >> 8));
                blue1 = (byte) (blue2 + blue1 - ((2*Math.Min(blue2*alpha2, blue1*alpha1) + 0xFF) >> 8));
                alpha1 = (byte) (alpha1 + alpha2 - ((alpha1*alpha2 + 0xFF) >> 8));

                destination[index + 4*i] = red1;
                destination[index + 4*i + 1] = green1;
                destination[index + 4*i + 2] = blue1;
                destination[index + 4*i + 3] = alpha1;
            }
        }
    }

    /// <summary>
    /// Single packed ARGB colour written into a red-green-blue-alpha byte buffer; its channels move
    /// from packed bit positions to byte offsets 0 to 3.
    /// </summary>
    internal override void PublishEditor(byte[] destination, int index, int length, int aSrc, byte[] mask,
        int maskIndex)
    {
        for (var i = 0; i < length; i++)
        {
            if (mask[i + maskIndex] != 0)
            {
                byte red2 = (byte) ((aSrc >> 16) & 0xFF);
                byte green2 = (byte) ((aSrc >> 8) & 0xFF);
                byte blue2 = (byte) (aSrc & 0xFF);
                byte alpha1 = (byte) ((aSrc >> 24) & 0xFF);

                if (mask[i + maskIndex] < 0xFF)
                {
                    red2 = (byte) ((red2*mask[i + maskIndex] + 0xFF) >> 8);
                    green2 = (byte) ((green2*mask[i + maskIndex] + 0xFF) >> 8);
                    blue2 = (byte) ((blue2*mask[i + maskIndex] + 0xFF) >> 8);

                    alpha1 = (byte) ((alpha1*mask[i + maskIndex] + 0xFF) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                byte alpha2 = destination[index + 4*i + 3];
                byte red1 = destination[index + 4*i];
                byte green1 = destination[index + 4*i + 1];
                byte blue1 = destination[index + 4*i + 2];


                red1 = (byte) (red2 + red1 - ((2*Math.Min(red2*alpha2, red1*alpha1) + 0xFF) >> 8));
                green1 = (byte) (green2 + green1 - ((2*Math.Min(green2*alpha2, green1*alpha1) + 0xFF) >> 8));
                blue1 = (byte) (blue2 + blue1 - ((2*Math.Min(blue2*alpha2, blue1*alpha1) + 0xFF) >> 8));
                alpha1 = (byte) (alpha1 + alpha2 - ((alpha1*alpha2 + 0xFF) >> 8));

                destination[index + 4*i] = red1;
                destination[index + 4*i + 1] = green1;
                destination[index + 4*i + 2] = blue1;
                destination[index + 4*i + 3] = alpha1;
            }
        }
    }
}
