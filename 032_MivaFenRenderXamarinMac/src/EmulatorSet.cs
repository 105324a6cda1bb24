/*
 * Composites a masked source onto a run of destination pixels in place, using the three-case
 * soft-light blend formula in premultiplied form. The source can be packed 0xAARRGGBB integers,
 * four-byte R, G, B, A runs, or one solid colour, and the destination can be packed integers,
 * four-byte runs or three-byte R, G, B runs without alpha. Each method walks count pixels and
 * skips any whose mask byte is zero or whose masked source alpha is zero. It blends each channel
 * on its own and writes the integer union of the two alphas where the layout has alpha. The
 * methods read only their arguments and locals, so calls need no particular order.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorSet : QueueQueue
	{
		/// <summary>
		/// The constructor only runs the base parameterless constructor.
		/// </summary>
		public EmulatorSet () : base ()
        {
        }

        /// <summary>
        /// Packed-integer overload: every array must hold offset plus count entries, or the loop
        /// throws IndexOutOfRangeException partway through, after earlier pixels have already been
        /// changed.
        /// </summary>
        internal override void UpdateView(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcGreen;
            byte srcBlue;
            int index;
            for (index = 0; index < count; index++)
            {
                // Zero coverage leaves the destination pixel as it was. The mask advances one byte
                // per pixel in every overload.
                if (mask[(maskOffset + index)] != 0)
                {
                    // Shift binds tighter than &, so the 255 strips the sign-extension bits that
                    // an arithmetic right shift brings in when alpha is 128 or more.
                    srcAlpha = (byte)(source[(sourceOffset + index)] >> 24 & 255);
                    byte srcRed = (byte)(source[(sourceOffset + index)] >> 16 & 255);
                    srcGreen = (byte)(source[(sourceOffset + index)] >> 8 & 255);
                    srcBlue = (byte)(source[(sourceOffset + index)] & 255);
                    // Dividing by 65025, which is 255 squared, scales by coverage and normalises
                    // to 0..1 in one step: red 200 under mask 128 gives 25600 / 65025 ≈ 0.394.
                    double sr = srcRed * mask[(maskOffset + index)] / 65025d;
                    double sg = srcGreen * mask[(maskOffset + index)] / 65025d;
                    double sb = srcBlue * mask[(maskOffset + index)] / 65025d;
                    double sa = srcAlpha * mask[(maskOffset + index)] / 65025d;
                    // A source that is fully transparent after masking cannot change the pixel, so
                    // the destination is neither read nor written.
                    if (sa > 0d)
                    {
                        destAlpha = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
                        destRed = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
                        destGreen = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
                        destBlue = (byte)(destination[(destinationOffset + index)] & 255);
                        // Destination channels are only normalised to 0..1. The formula divides by
                        // da wherever it needs the value relative to destination alpha.
                        double dr = destRed / 255d;
                        double dg = destGreen / 255d;
                        double db = destBlue / 255d;
                        // A destination alpha of zero would make dr / da divide by zero, so 1 is
                        // used and da becomes about 0.0039. destAlpha itself stays zero for the
                        // alpha union below.
                        var alphaDivisor = (destAlpha != 0) ? destAlpha : 1;
                        double da = alphaDivisor / 255d;
                        // Applies coverage to the byte alpha with (a × m + 255) >> 8, which
                        // approximates a × m / 255: alpha 200 under mask 128 gives 25855 >> 8 =
                        // 100. At full coverage the same expression returns alpha unchanged, so
                        // the step is skipped. Only the final alpha union reads this value,
                        // because sa already carries coverage.
                        if (mask[(maskOffset + index)] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[(maskOffset + index)] + 255 >> 8);
                        }
                        // The first case applies when the source channel is below half of source
                        // alpha. With sr = 0.2, sa = 1, dr = 0.5 and da = 1, the result is 0.5 ×
                        // (1 + 0.5 × (0.4 − 1)) = 0.35.
                        if (2d * sr < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if (8d * dr <= da)
                        {
                            // The second case is for a light source over a dark destination, 8 ×
                            // dr ≤ da. With sr = 0.8, dr = 0.1 and sa = da = 1, the result is 0.1
                            // × (1 + 0.9 × 0.6 × 2.2) ≈ 0.219.
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            // The third case uses the square root of dr / da. With sr = 0.75, dr =
                            // 0.25 and sa = da = 1, the result is 0.25 + (0.5 − 0.25) × 0.5 =
                            // 0.375.
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2d * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }
                        // second component
                        if (2d * sg < sa)
                        {
                            // Green and blue run the same three tests on their own values, so the
                            // channels of one pixel can take different branches.
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if (8d * dg <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2d * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }
                        // third component
                        if (2d * sb < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if (8d * db <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2d * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }
                        // The cast truncates, so adding 0.5 rounds to the nearest value: 0.375 ×
                        // 255 + 0.5 = 96.1 becomes 96.
                        destRed = (byte)(dr * 255d + 0.5); // Clr
                        destGreen = (byte)(dg * 255d + 0.5); // Clg
                        destBlue = (byte)(db * 255d + 0.5); // Clb
                        // This is the alpha union a + b − a·b/255 in integers: source 100 over
                        // destination 200 gives 300 − ((20000 + 255) >> 8) = 300 − 79 = 221.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Repacks the pixel as 0xAARRGGBB. An alpha of 128 or more sets the sign
                        // bit, which the & 255 reads strip again.
                        destination[(destinationOffset + index)] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid 0xAARRGGBB colour into every pixel of a packed run. The colour is
        /// unpacked once, before the loop.
        /// </summary>
        internal override void UpdateView(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte srcRed = (byte)(color >> 16 & 255);
            byte srcGreen = (byte)(color >> 8 & 255);
            byte srcBlue = (byte)(color & 255);
            int index;
            for (index = 0; index < count; index++)
            {
                if (mask[(maskOffset + index)] != 0)
                {
                    // srcAlpha is reloaded for each pixel because the coverage step below
                    // overwrites it, and the next pixel needs the colour's own alpha.
                    byte srcAlpha = colorAlpha;
                    double sr = srcRed * mask[(maskOffset + index)] / 65025d;
                    double sg = srcGreen * mask[(maskOffset + index)] / 65025d;
                    double sb = srcBlue * mask[(maskOffset + index)] / 65025d;
                    // Only the mask varies across the run, so pixels under equal mask bytes
                    // receive identical source values.
                    double sa = srcAlpha * mask[(maskOffset + index)] / 65025d;
                    if (sa > 0d)
                    {
                        destAlpha = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
                        destRed = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
                        destGreen = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
                        destBlue = (byte)(destination[(destinationOffset + index)] & 255);
                        double dr = destRed / 255d;
                        double dg = destGreen / 255d;
                        double db = destBlue / 255d;
                        // This is the same zero-alpha guard as in the packed-source overload, and
                        // destAlpha keeps its real value here too.
                        var alphaDivisor = (destAlpha != 0) ? destAlpha : 1;
                        double da = alphaDivisor / 255d;
                        if (mask[(maskOffset + index)] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[(maskOffset + index)] + 255 >> 8);
                        }
                        if (2d * sr < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if (8d * dr <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2d * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }
                        // second component
                        if (2d * sg < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if (8d * dg <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2d * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }
                        // third component
                        if (2d * sb < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if (8d * db <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2d * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }

                        destRed = (byte)(dr * 255d + 0.5);
                        destGreen = (byte)(dg * 255d + 0.5); 
                        destBlue = (byte)(db * 255d + 0.5);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Pixels skipped by either test keep their previous value.
                        destination[(destinationOffset + index)] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array overload: both runs store four bytes per pixel in R, G, B, A order, so pixel
        /// i starts at offset + 4 × i while the mask index grows by one. Both arrays therefore need
        /// offset + 4 × count bytes.
        /// </summary>
        internal override void UpdateView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcGreen;
            byte srcBlue;
            int index;
            for (index = 0; index < count; index++)
            {
                if (mask[(maskOffset + index)] != 0)
                {
                    // Channels come straight from the array as unsigned bytes, so no shifting or
                    // masking is needed.
                    byte srcRed = source[(sourceOffset + 4 * index)];
                    srcGreen = source[(sourceOffset + 4 * index + 1)];
                    srcBlue = source[(sourceOffset + 4 * index + 2)];
                    srcAlpha = source[(sourceOffset + 4 * index + 3)];
                    double sr = srcRed * mask[(maskOffset + index)] / 65025d;
                    double sg = srcGreen * mask[(maskOffset + index)] / 65025d;
                    double sb = srcBlue * mask[(maskOffset + index)] / 65025d;
                    double sa = srcAlpha * mask[(maskOffset + index)] / 65025d;
                    if (sa > 0d)
                    {
                        destRed = destination[(destinationOffset + 4 * index)];
                        destGreen = destination[(destinationOffset + 4 * index + 1)];
                        destBlue = destination[(destinationOffset + 4 * index + 2)];
                        // Alpha is the fourth byte in this layout, not the top byte as in the
                        // packed integer.
                        destAlpha = destination[(destinationOffset + 4 * index + 3)];
                        double dr = destRed / 255d;
                        double dg = destGreen / 255d;
                        double db = destBlue / 255d;
                        var alphaDivisor = (destAlpha != 0) ? destAlpha : 1;
                        double da = alphaDivisor / 255d;
                        if (mask[(maskOffset + index)] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[(maskOffset + index)] + 255 >> 8);
                        }
                        if (2d * sr < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if (8d * dr <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2d * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }
                        // second component
                        if (2d * sg < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if (8d * dg <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2d * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }
                        // third component
                        if (2d * sb < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if (8d * db <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2d * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }
                        destRed = (byte)(dr * 255d + 0.5); // Clr
                        destGreen = (byte)(dg * 255d + 0.5); // Clg
                        destBlue = (byte)(db * 255d + 0.5); // Clb
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8)); // Cla
                        // Channels are stored back one byte each, in the order they were read.
                        destination[(destinationOffset + 4 * index)] = destRed; // Clr
                        destination[(destinationOffset + 4 * index + 1)] = destGreen; // Clg
                        destination[(destinationOffset + 4 * index + 2)] = destBlue; // Clb
                        destination[(destinationOffset + 4 * index + 3)] = destAlpha; // Cla
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid packed 0xAARRGGBB colour into a four-byte R, G, B, A run. The colour's
        /// top byte becomes the fourth byte of each destination pixel.
        /// </summary>
        internal override void UpdateView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte srcRed = (byte)(color >> 16 & 255);
            byte srcGreen = (byte)(color >> 8 & 255);
            byte srcBlue = (byte)(color & 255);
            int index;
            for (index = 0; index < count; index++)
            {
                if (mask[(maskOffset + index)] != 0)
                {
                    // srcAlpha is restored for each pixel because the coverage step below may
                    // overwrite it.
                    byte srcAlpha = colorAlpha;
                    double sr = srcRed * mask[(maskOffset + index)] / 65025d;
                    double sg = srcGreen * mask[(maskOffset + index)] / 65025d;
                    double sb = srcBlue * mask[(maskOffset + index)] / 65025d;
                    double sa = srcAlpha * mask[(maskOffset + index)] / 65025d;
                    if (sa > 0d)
                    {
                        destRed = destination[(destinationOffset + 4 * index)];
                        destGreen = destination[(destinationOffset + 4 * index + 1)];
                        destBlue = destination[(destinationOffset + 4 * index + 2)];
                        // An alpha of zero here is handled by the divisor guard on the next lines.
                        destAlpha = destination[(destinationOffset + 4 * index + 3)];
                        double dr = destRed / 255d;
                        double dg = destGreen / 255d;
                        double db = destBlue / 255d;
                        var alphaDivisor = (destAlpha != 0) ? destAlpha : 1;
                        double da = alphaDivisor / 255d;
                        if (mask[(maskOffset + index)] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[(maskOffset + index)] + 255 >> 8);
                        }
                        if (2d * sr < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if (8d * dr <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2d * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }
                        // second component
                        if (2d * sg < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if (8d * dg <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2d * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }
                        // third component
                        if (2d * sb < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if (8d * db <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2d * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }
                        destRed = (byte)(dr * 255d + 0.5); // Clr
                        destGreen = (byte)(dg * 255d + 0.5); // Clg
                        destBlue = (byte)(db * 255d + 0.5); // Clb
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8)); // Cla
                        destination[(destinationOffset + 4 * index)] = destRed; // Clr
                        destination[(destinationOffset + 4 * index + 1)] = destGreen; // Clg
                        destination[(destinationOffset + 4 * index + 2)] = destBlue; // Clb
                        destination[(destinationOffset + 4 * index + 3)] = destAlpha; // Cla
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source into a three-byte R, G, B destination that has no
        /// alpha. Source pixel i starts at sourceOffset + 4 × i and destination pixel i at
        /// destinationOffset + 3 × i.
        /// </summary>
        internal override void TestCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcGreen;
            byte srcBlue;
            int index;
            for (index = 0; index < count; index++)
            {
                if (mask[(maskOffset + index)] != 0)
                {
                    byte srcRed = source[(sourceOffset + 4 * index)];
                    srcGreen = source[(sourceOffset + 4 * index + 1)];
                    srcBlue = source[(sourceOffset + 4 * index + 2)];
                    srcAlpha = source[(sourceOffset + 4 * index + 3)];
                    double sr = srcRed * mask[(maskOffset + index)] / 65025d;
                    double sg = srcGreen * mask[(maskOffset + index)] / 65025d;
                    double sb = srcBlue * mask[(maskOffset + index)] / 65025d;
                    double sa = srcAlpha * mask[(maskOffset + index)] / 65025d;
                    if (sa > 0d)
                    {
                        destRed = destination[(destinationOffset + 3 * index)];
                        destGreen = destination[(destinationOffset + 3 * index + 1)];
                        destBlue = destination[(destinationOffset + 3 * index + 2)];
                        // The destination is treated as fully opaque, so da is 1, each dr / da
                        // reduces to dr and every sr × (1 − da) term vanishes.
                        destAlpha = 255;
                        double dr = destRed / 255d;
                        double dg = destGreen / 255d;
                        double db = destBlue / 255d;
                        // Because destAlpha is fixed at 255, this guard always yields 255.
                        var alphaDivisor = (destAlpha != 0) ? destAlpha : 1;
                        double da = alphaDivisor / 255d;
                        if (mask[(maskOffset + index)] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[(maskOffset + index)] + 255 >> 8);
                        }
                        if (2d * sr < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if (8d * dr <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2d * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2d * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }
                        // second component
                        if (2d * sg < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if (8d * dg <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2d * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2d * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }
                        // third component
                        if (2d * sb < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if (8d * db <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2d * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2d * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }
                        destRed = (byte)(dr * 255d + 0.5); // Clr
                        destGreen = (byte)(dg * 255d + 0.5); // Clg
                        destBlue = (byte)(db * 255d + 0.5); // Clb
                        // Only three bytes per pixel are written back, because this layout has no
                        // alpha byte.
                        destination[(destinationOffset + 3 * index)] = destRed; // Clr
                        destination[(destinationOffset + 3 * index + 1)] = destGreen; // Clg
                        destination[(destinationOffset + 3 * index + 2)] = destBlue; // Clb
                    }
                }
            }
        }
    }
}
