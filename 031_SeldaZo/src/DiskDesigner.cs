/*
 * Composites masked pixels onto destination buffers, one pixel for each mask byte. Each method
 * walks count pixels: a zero mask byte leaves the pixel untouched, a partial mask scales the
 * source channels (alpha included), and a pixel whose scaled alpha or opacity is zero is skipped.
 * The rest are multiplied by their alpha and merged into the destination with s + d -
 * ceil(s*d/256), for color and alpha alike. OrderMemory writes four-channel pixels packed in ints
 * or in four bytes, ExtractIcon writes three-byte pixels with no alpha, and ViewDomain writes
 * one-byte pixels from two-byte gray/opacity sources; each comes in a per-pixel source form and a
 * single-color form. The class holds no fields, so calls are independent of each other.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Overrides the SolutionSettings blending members and declares no fields, so an instance needs
    /// no setup and the constructor has nothing to do.
    /// </summary>
    internal class DiskDesigner : SolutionSettings
    {
        public DiskDesigner()
        {
        }

        /// <summary>
        /// Blends count packed ARGB ints from source onto packed ARGB ints in destination. Both
        /// offsets count ints, and maskOffset counts bytes, one mask byte per pixel.
        /// </summary>
        internal override void OrderMemory(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            // Every value cast to byte below stays within 0..255, since the largest product step,
            // (255*255+0xFF)>>8, gives 255. The casts therefore never drop bits.
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                // These hold single 0..255 channel values, and the multiplications promote them to
                // int, so products up to 65025 fit.
                short alpha, red, green, blue;

                // The same index addresses the source, destination and mask, so all three must
                // hold at least count entries past their offsets.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte skips the pixel entirely, leaving the destination int
                    // exactly as it was.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        alpha = (short)((source[sourceOffset + index] >> 24) & 0xFF);
                        // Together with the alpha line above, this unpacks the source as alpha in
                        // bits 24-31, red 16-23, green 8-15 and blue 0-7.
                        red = (short)((source[sourceOffset + index] >> 16) & 0xFF);
                        green = (short)((source[sourceOffset + index] >> 8) & 0xFF);
                        blue = (short)(source[sourceOffset + index] & 0xFF);

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales every channel, alpha too, by mask/256 rounded up: red 200
                            // with mask 128 gives (25600+255)>>8 = 100. With mask 255 the formula
                            // would return each value unchanged ((v*255+255)>>8 = v for 0..255),
                            // so skipping that case changes nothing but the work.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Multiplies the color by the alpha that the mask has already scaled.
                            // With red 200, alpha 255 and mask 128, red is 100 and alpha 128, so
                            // tempRed = (12800+255)>>8 = 50.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // Unpacks the current destination pixel in the same ARGB layout as the
                            // source.
                            a = (byte)(((destination[destinationOffset + index] >> 24) & 0xFF));
                            b = (byte)(((destination[destinationOffset + index] >> 16) & 0xFF));
                            c = (byte)(((destination[destinationOffset + index] >> 8) & 0xFF));
                            d = (byte)(((destination[destinationOffset + index]) & 0xFF));

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // Multiplies the destination color by the destination alpha, and
                            // multiplies the b line above the same way, so both operands are in
                            // the same alpha-weighted form. The destination alpha itself is left
                            // as read.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate final values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Applies s + d - ceil(s*d/256) to each channel, as the b line above
                            // does. For tempRed 50 and b 100 that gives 150 - 20 = 130. The result
                            // never exceeds 255, and if either input is 255 the result is 255.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));
                            // The same combining formula applies to alpha, so coverage only grows:
                            // alpha 128 over a destination alpha of 128 gives 256 - 64 = 192.
                            a = (byte)(((alpha + a) - ((alpha * a + 0xFF) >> 8)));

                            // Repacks the four bytes in ARGB order. The color channels are written
                            // in their alpha-multiplied form, and an alpha of 128 or more makes
                            // the int negative, which the unchecked block allows.
                            destination[destinationOffset + index] = ((int)a << 24) + ((int)b << 16) + ((int)c << 8) + ((int)d);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Works like the int-source overload, but blends one packed ARGB color onto every masked
        /// pixel in the int buffer instead of reading a source array.
        /// </summary>
        internal override void OrderMemory(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                short alpha, red, green, blue;


                // Only the mask varies per pixel here, so pixels with the same mask byte get the
                // same source values.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte leaves the destination int unchanged.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        alpha = (short)((color >> 24) & 0xFF);
                        // With the alpha line above, splits color into alpha bits 24-31, red
                        // 16-23, green 8-15 and blue 0-7. This is redone for every pixel because
                        // the mask step below overwrites these locals.
                        red = (short)((color >> 16) & 0xFF);
                        green = (short)((color >> 8) & 0xFF);
                        blue = (short)(color & 0xFF);

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales color and alpha by mask/256 rounded up, so a mask of 128
                            // roughly halves each channel.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Weights the color by the alpha after the mask has scaled it.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // Reads the destination pixel packed as ARGB, matching the layout
                            // written back below.
                            a = (byte)(((destination[destinationOffset + index] >> 24) & 0xFF));
                            b = (byte)(((destination[destinationOffset + index] >> 16) & 0xFF));
                            c = (byte)(((destination[destinationOffset + index] >> 8) & 0xFF));
                            d = (byte)(((destination[destinationOffset + index]) & 0xFF));

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // Weights the green and blue channels, like red above, by the
                            // destination alpha before the two pixels are combined.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate final values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Combines each channel as s + d - ceil(s*d/256), so the output stays
                            // within 0..255.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));
                            a = (byte)(((alpha + a) - ((alpha * a + 0xFF) >> 8)));

                            // Packs the result back as ARGB, with the channels left
                            // alpha-weighted.
                            destination[destinationOffset + index] = ((int)a << 24) + ((int)b << 16) + ((int)c << 8) + ((int)d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends count four-byte pixels from source onto four-byte pixels in destination. Both
        /// offsets count bytes, and pixel index starts 4*index bytes past them, while the mask
        /// still uses one byte per pixel.
        /// </summary>
        internal override void OrderMemory(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                short alpha, red, green, blue;

                // The loop runs over pixels, not bytes, so both buffers need 4*count bytes past
                // their offsets and the mask needs count.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte leaves all four destination bytes untouched.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        blue = source[sourceOffset + (4 * index) + 2];
                        // Together with the line above, this shows the source byte order: red at
                        // +0, green at +1, blue at +2 and alpha at +3.
                        green = source[sourceOffset + (4 * index) + 1];
                        red = source[sourceOffset + (4 * index) + 0];
                        alpha = source[sourceOffset + (4 * index) + 3];

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales all four source channels by the mask: with mask 64, an alpha
                            // of 255 becomes (16320+255)>>8 = 64.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }
                        
                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Weights the color channels by the scaled alpha before blending.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // The destination uses the same byte order as the source, so b is red,
                            // c green, d blue and a alpha, and each is paired below with the
                            // matching temp value.
                            b = destination[destinationOffset + (4 * index) + 0];
                            c = destination[destinationOffset + (4 * index) + 1];
                            d = destination[destinationOffset + (4 * index) + 2];
                            a = destination[destinationOffset + (4 * index) + 3];

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // Weights the destination's green and blue bytes, like red above, by
                            // its own alpha byte.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate pre-values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Combines green, blue and then alpha with s + d - ceil(s*d/256), as
                            // red on the line above.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));
                            a = (byte)(((alpha + a) - ((alpha * a + 0xFF) >> 8)));

                            // Writes the four bytes back in the order they were read.
                            destination[destinationOffset + (4 * index) + 0] = b;
                            destination[destinationOffset + (4 * index) + 1] = c;
                            destination[destinationOffset + (4 * index) + 2] = d;
                            destination[destinationOffset + (4 * index) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color onto count four-byte pixels. Red from bits 16-23 lands in
        /// byte +0 and alpha in byte +3, so the int and byte layouts differ.
        /// </summary>
        internal override void OrderMemory(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                short alpha, red, green, blue;

                // Visits each pixel once. Destination bytes are addressed at 4*index and mask
                // bytes at index.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte skips the pixel.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        alpha = (short)((color >> 24) & 0xFF);
                        // With the alpha line above, unpacks color as alpha bits 24-31, red 16-23,
                        // green 8-15 and blue 0-7.
                        red = (short)((color >> 16) & 0xFF);
                        green = (short)((color >> 8) & 0xFF);
                        blue = (short)(color & 0xFF);

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales the color's four channels by the pixel's mask byte, rounding
                            // up.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Weights the color by the mask-scaled alpha; a zero alpha never
                            // reaches this point.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // Reads the destination pixel as red, green, blue and alpha at byte
                            // offsets 0 to 3.
                            b = destination[destinationOffset + (4 * index) + 0];
                            c = destination[destinationOffset + (4 * index) + 1];
                            d = destination[destinationOffset + (4 * index) + 2];
                            a = destination[destinationOffset + (4 * index) + 3];

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // Weights the destination colors by the destination alpha before they
                            // are combined.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate pre-values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Uses s + d - ceil(s*d/256) for each channel; two values of 128 give
                            // 256 - 64 = 192.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));
                            a = (byte)(((alpha + a) - ((alpha * a + 0xFF) >> 8)));

                            // Stores the red, green, blue and alpha results in bytes 0 to 3.
                            destination[destinationOffset + (4 * index) + 0] = b;
                            destination[destinationOffset + (4 * index) + 1] = c;
                            destination[destinationOffset + (4 * index) + 2] = d;
                            destination[destinationOffset + (4 * index) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels onto three-byte destination pixels that carry no
        /// alpha. Source bytes are addressed at 4*index and destination bytes at 3*index. The
        /// source alpha only weights the color and is never stored.
        /// </summary>
        internal override void ExtractIcon(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                short alpha, red, green, blue;
                // A fixed destination alpha of 255 treats every destination pixel as opaque. Since
                // (v*255+255)>>8 = v for 0..255, the weighting step below leaves the destination
                // bytes as read.
                a = 255;

                // Each pass covers one pixel: four source bytes, three destination bytes and one
                // mask byte.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte leaves the three destination bytes as they are.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        blue = source[sourceOffset + (4 * index) + 2];
                        // The source follows the four-byte order of OrderMemory: red +0, green +1,
                        // blue +2, alpha +3.
                        green = source[sourceOffset + (4 * index) + 1];
                        red = source[sourceOffset + (4 * index) + 0];
                        alpha = source[sourceOffset + (4 * index) + 3];

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales the source channels, alpha included, by the mask, rounding
                            // up.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Weights the color by the scaled alpha. This is the only place the
                            // source alpha affects the output.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // The destination holds red, green and blue at offsets 0 to 2, with no
                            // alpha byte.
                            b = destination[destinationOffset + (3 * index) + 0];
                            c = destination[destinationOffset + (3 * index) + 1];
                            d = destination[destinationOffset + (3 * index) + 2];

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // With a fixed at 255, these lines return b, c and d unchanged.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate final values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Combines each channel with s + d - ceil(s*d/256). A white
                            // destination channel stays 255, and a black one takes the weighted
                            // source value.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));

                            // Writes three bytes per pixel. No alpha is written because the
                            // destination has no alpha byte.
                            destination[destinationOffset + (3 * index) + 0] = b;
                            destination[destinationOffset + (3 * index) + 1] = c;
                            destination[destinationOffset + (3 * index) + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color onto count three-byte pixels without alpha, with the mask
        /// supplying the per-pixel strength.
        /// </summary>
        internal override void ExtractIcon(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, b, c, d, tempRed, tempGreen, tempBlue;
                short alpha, red, green, blue;
                // As in the other ExtractIcon, this fixed alpha makes the destination weighting
                // leave bytes unchanged.
                a = 255;

                for (int index = 0; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        alpha = (short)((color >> 24) & 0xFF);
                        // With the alpha line above, unpacks color as alpha bits 24-31, red 16-23,
                        // green 8-15 and blue 0-7.
                        red = (short)((color >> 16) & 0xFF);
                        green = (short)((color >> 8) & 0xFF);
                        blue = (short)(color & 0xFF);

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales the color and its alpha by mask/256, rounding up.
                            red = (byte)(((red * mask[maskOffset + index] + 0xFF) >> 8));
                            green = (byte)(((green * mask[maskOffset + index] + 0xFF) >> 8));
                            blue = (byte)(((blue * mask[maskOffset + index] + 0xFF) >> 8));
                            alpha = (byte)(((alpha * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        //Don't change if alpha is hundred percent transparent
                        if (alpha != 0)
                        {
                            // Weights the color by the mask-scaled alpha.
                            tempRed = (byte)(((red * alpha + 0xFF) >> 8));
                            tempGreen = (byte)(((green * alpha + 0xFF) >> 8));
                            tempBlue = (byte)(((blue * alpha + 0xFF) >> 8));

                            // Reads red, green and blue from the three bytes at 3*index.
                            b = destination[destinationOffset + (3 * index) + 0];
                            c = destination[destinationOffset + (3 * index) + 1];
                            d = destination[destinationOffset + (3 * index) + 2];

                            //Pre calculate values in background
                            b = (byte)(((b * a + 0xFF) >> 8));
                            // These lines leave the values as read, because a is 255.
                            c = (byte)(((c * a + 0xFF) >> 8));
                            d = (byte)(((d * a + 0xFF) >> 8));

                            //Calculate final values
                            b = (byte)(((tempRed + b) - ((tempRed * b + 0xFF) >> 8)));
                            // Combines with s + d - ceil(s*d/256), keeping each result within
                            // 0..255.
                            c = (byte)(((tempGreen + c) - ((tempGreen * c + 0xFF) >> 8)));
                            d = (byte)(((tempBlue + d) - ((tempBlue * d + 0xFF) >> 8)));

                            // Stores the three blended channels back at 3*index.
                            destination[destinationOffset + (3 * index) + 0] = b;
                            destination[destinationOffset + (3 * index) + 1] = c;
                            destination[destinationOffset + (3 * index) + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte gray/opacity source pixels onto one-byte destination pixels. The gray
        /// value weighted by opacity is combined into the destination byte, so the output records
        /// coverage rather than color.
        /// </summary>
        internal override void ViewDomain(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, tempAlpha;
                short alpha, gray, opacity;
                // Fixed at 255 and used only to weight the destination byte, which the rounding
                // formula leaves unchanged.
                alpha = 255;

                // Source bytes are addressed at 2*index, while the destination and mask use index.
                for (int index = 0; index < count; index++)
                {
                    // A zero mask byte leaves the destination byte unchanged.
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        gray = source[sourceOffset + (2 * index) + 0];
                        // Each source pixel is gray at byte +0 followed by opacity at byte +1.
                        opacity = source[sourceOffset + (2 * index) + 1];

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales gray and opacity by the mask, rounding up.
                            gray = (byte)(((gray * mask[maskOffset + index] + 0xFF) >> 8));
                            opacity = (byte)(((opacity * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        // A source pixel with zero opacity after masking leaves the destination
                        // byte unchanged.
                        if (opacity != 0)
                        {
                            // Gray 200 at opacity 128 gives (25600+255)>>8 = 100.
                            tempAlpha = (byte)(((gray * opacity + 0xFF) >> 8));

                            // The destination is one byte per pixel, so no offset multiplier is
                            // used.
                            a = destination[destinationOffset + index];

                            //Pre calculate values in background
                            a = (byte)(((a * alpha + 0xFF) >> 8));

                            //Calculate final values
                            a = (byte)(((tempAlpha + a) - ((tempAlpha * a + 0xFF) >> 8)));

                            // The byte is combined with s + d - ceil(s*d/256): a tempAlpha of 100
                            // over 100 stores 200 - 40 = 160.
                            destination[destinationOffset + index] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one gray/opacity pair taken from color onto count one-byte destination pixels,
        /// scaled per pixel by the mask.
        /// </summary>
        internal override void ViewDomain(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                //Performance critical code, no error checking, using short instead of byte
                Byte a, tempAlpha;
                short alpha, gray, opacity;
                // Only weights the destination byte, and at 255 that step leaves it unchanged.
                alpha = 255;

                for (int index = 0; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        //Pre calculate values in bitmap
                        gray = (short)(color & 0xFF);
                        // Together with the gray line above, reads gray from bits 0-7 and opacity
                        // from bits 8-15, ignoring the upper 16 bits of color.
                        opacity = (short)((color >> 8) & 0xFF);

                        //Check opacity
                        if (mask[maskOffset + index] < 255)
                        {
                            // Scales gray and opacity by the mask byte, rounding up.
                            gray = (byte)(((gray * mask[maskOffset + index] + 0xFF) >> 8));
                            opacity = (byte)(((opacity * mask[maskOffset + index] + 0xFF) >> 8));
                        }

                        // A pixel whose opacity is zero after masking is skipped.
                        if (opacity != 0)
                        {
                            // Weights gray by opacity to get the value that is combined into the
                            // destination.
                            tempAlpha = (byte)(((gray * opacity + 0xFF) >> 8));

                            // Reads the destination byte at index, one byte per pixel.
                            a = destination[destinationOffset + index];

                            //Pre calculate values in background
                            a = (byte)(((a * alpha + 0xFF) >> 8));

                            //Calculate final values
                            a = (byte)(((tempAlpha + a) - ((tempAlpha * a + 0xFF) >> 8)));

                            // Stores s + d - ceil(s*d/256), which never lowers the existing byte.
                            destination[destinationOffset + index] = a;
                        }
                    }
                }
            }
        }
    }
}
