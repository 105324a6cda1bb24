/*
 * Blends source pixels into destination pixels in place with a multiply-style rule. In
 * premultiplied terms each result channel is source times destination, plus source weighted by the
 * destination's transparency, plus destination weighted by the source's transparency. Every method
 * walks count pixels and reads one mask byte per pixel, which scales the source alpha; a zero
 * mask, or a source alpha that ends at zero, leaves that destination pixel as it was. Where the
 * destination carries alpha, the result is divided back by the combined alpha and stored as
 * straight color. The overloads differ in pixel layout and in taking a source span or one packed
 * color.
 */
namespace MivaFen.Render.Mono
{
    #region class Partition
    /// <summary>
    /// Declares no fields, and every method works only from its arguments, so calls on one instance
    /// do not affect each other and need no particular order.
    /// </summary>
    internal class Partition : ProcessCollection
    {
        #region public Partition()

        public Partition() { }
        
        #endregion

        #region internal

        #region internal override void CloseConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends a span of packed ARGB ints (alpha in bits 24–31, red 16–23, green 8–15, blue 0–7)
        /// into destination. Pixel i reads source[sourceOffset + i], destination[destinationOffset
        /// + i] and mask[maskOffset + i]. Each array must hold at least offset + count entries, or
        /// the loop throws IndexOutOfRangeException partway through with earlier pixels already
        /// written. A count of zero or less writes nothing.
        /// </summary>
        internal override void CloseConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The color1 values belong to the destination pixel, color2 to the source pixel and
            // color3 to the result; a Multiply suffix marks a channel already scaled by its own
            // pixel's alpha.
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Alpha, color2Red, color2Green, color2Blue;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;

            byte color3Alpha;
            byte color3Red;
            byte color3Green;
            byte color3Blue;

            for (int i = 0; i < count; i++)
            {
                // A zero mask byte skips the pixel entirely, so its destination value is neither
                // read nor rewritten.
                if (mask[maskOffset + i] != 0)
                {
                    // Each shift is followed by & 0xFF because the packed int is negative when
                    // alpha is 128 or more, and >> then fills the high bits with ones.
                    color2Alpha = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    color2Red = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    color2Green = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    color2Blue = (byte)((source[sourceOffset + i]) & 0xFF);

                    // The mask scales only the source alpha here. The test skips the work at 255
                    // because (a × 255 + 0xFF) >> 8 equals a for every byte a. At mask 128 an
                    // alpha of 255 becomes (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    // A source alpha of zero, whether from the pixel or from the mask scaling,
                    // leaves the destination untouched. Past this test the source alpha is at
                    // least 1, which later keeps the combined alpha from being zero.
                    if (color2Alpha != 0)
                    {
                        // Premultiplies the source channels. (x × a + 0xFF) >> 8 stands in for x ×
                        // a / 255: it gives 255 for 255 × 255 and 0 for a zero channel. A red of
                        // 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        // The destination is read only once the source is known to contribute,
                        // since the pixel is skipped otherwise.
                        color1Alpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        color1Red = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        color1Green = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        color1Blue = (byte)((destination[destinationOffset + i]) & 0xFF);

                        // With a transparent destination the result is just the mask-scaled
                        // source. It is taken from the straight channels, so it skips a round trip
                        // through premultiplied form.
                        if (color1Alpha != 0)
                        {
                            color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                            color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                            color1BlueMultiply = (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                            // Transparency of each pixel, used to weight the other pixel's color
                            // in the sums below.
                            color2AlphaInverse = (byte)(255 - color2Alpha);
                            color1AlphaInverse = (byte)(255 - color1Alpha);

                            // Each premultiplied channel is at most its own alpha, so the three
                            // products sum to at most 255 × 255 and the shifted value fits a byte.
                            // Take opaque red 0xFFFF0000 over opaque gray 0xFF808080: both
                            // inverses are zero, so red gives (255 × 128 + 255) >> 8 = 128 and
                            // green gives (0 + 255) >> 8 = 0.
                            color3Red = (byte)(((color2RedMultiply * color1RedMultiply) + (color2RedMultiply * color1AlphaInverse) + (color1RedMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Green = (byte)(((color2GreenMultiply * color1GreenMultiply) + (color2GreenMultiply * color1AlphaInverse) + (color1GreenMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Blue = (byte)(((color2BlueMultiply * color1BlueMultiply) + (color2BlueMultiply * color1AlphaInverse) + (color1BlueMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            // The combined alpha is sa + da − sa·da/255. The subtracted term never
                            // exceeds da, so the result is at least the source alpha and never
                            // zero here, which keeps the divisions below safe. Alphas 128 and 128
                            // give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                            color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                            // Divides the premultiplied result back by the combined alpha to get
                            // straight color; Math.Min caps any rounding that lands above 255. In
                            // the red-over-gray example the alpha is 255, so 128 × 255 / 255 stays
                            // 128 and the stored pixel is 0xFF800000.
                            color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);
                            color3Green = (byte)System.Math.Min(255, (color3Green * 255) / color3Alpha);
                            color3Blue = (byte)System.Math.Min(255, (color3Blue * 255) / color3Alpha);
                        }
                        else
                        {
                            // The source's straight channels are copied as they are; only the
                            // alpha reflects the mask.
                            color3Red = color2Red;
                            color3Green = color2Green;
                            color3Blue = color2Blue;
                            color3Alpha = color2Alpha;
                        }

                        // The result is written back with unpremultiplied channels, the same form
                        // in which the inputs were read.
                        destination[destinationOffset + i] = (color3Alpha << 24) + (color3Red << 16) + (color3Green << 8) + (color3Blue);
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void CloseConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Same blend as the span overload, but every pixel takes its source from the one packed
        /// ARGB color. The destination and mask are still indexed by destinationOffset + i and
        /// maskOffset + i.
        /// </summary>
        internal override void CloseConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Alpha, color2Red, color2Green, color2Blue;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;

            byte color3Alpha;
            byte color3Red;
            byte color3Green;
            byte color3Blue;

            // Red, green and blue do not change between pixels, so they are unpacked once before
            // the loop.
            color2Red = (byte)((color >> 16) & 0xFF);
            color2Green = (byte)((color >> 8) & 0xFF);
            color2Blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is unpacked again on every pixel because the mask scaling just below
                    // overwrites it; hoisting it out of the loop would let one pixel's mask carry
                    // into the next.
                    color2Alpha = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Alpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        color1Red = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        color1Green = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        color1Blue = (byte)((destination[destinationOffset + i]) & 0xFF);

                        if (color1Alpha != 0)
                        {
                            color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                            color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                            color1BlueMultiply = (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                            color2AlphaInverse = (byte)(255 - color2Alpha);
                            color1AlphaInverse = (byte)(255 - color1Alpha);

                            color3Red = (byte)(((color2RedMultiply * color1RedMultiply) + (color2RedMultiply * color1AlphaInverse) + (color1RedMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Green = (byte)(((color2GreenMultiply * color1GreenMultiply) + (color2GreenMultiply * color1AlphaInverse) + (color1GreenMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Blue = (byte)(((color2BlueMultiply * color1BlueMultiply) + (color2BlueMultiply * color1AlphaInverse) + (color1BlueMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                            color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);
                            color3Green = (byte)System.Math.Min(255, (color3Green * 255) / color3Alpha);
                            color3Blue = (byte)System.Math.Min(255, (color3Blue * 255) / color3Alpha);
                        }
                        else
                        {
                            color3Red = color2Red;
                            color3Green = color2Green;
                            color3Blue = color2Blue;
                            color3Alpha = color2Alpha;
                        }

                        // Packs the result into the same ARGB bit positions it was read from.
                        destination[destinationOffset + i] = (color3Alpha << 24) + (color3Red << 16) + (color3Green << 8) + (color3Blue);
                    }
                }
            }
        }

        #endregion

        #region internal override void CloseConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends byte spans with four bytes per pixel in red, green, blue, alpha order. The
        /// offsets count bytes, so pixel i sits at offset + 4i in source and destination, while the
        /// mask still has one byte per pixel at maskOffset + i. Source and destination each need
        /// offset + 4 × count bytes.
        /// </summary>
        internal override void CloseConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Alpha, color3Red, color3Green, color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The byte order here is R, G, B, A, unlike the ARGB bit order of the packed
                    // ints.
                    color2Red = source[sourceOffset + (i * 4) + 0];
                    color2Green = source[sourceOffset + (i * 4) + 1];
                    color2Blue = source[sourceOffset + (i * 4) + 2];
                    color2Alpha = source[sourceOffset + (i * 4) + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + (i * 4) + 0];
                        color1Green = destination[destinationOffset + (i * 4) + 1];
                        color1Blue = destination[destinationOffset + (i * 4) + 2];
                        color1Alpha = destination[destinationOffset + (i * 4) + 3];

                        if (color1Alpha != 0)
                        {
                            color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                            color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                            color1BlueMultiply = (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                            color2AlphaInverse = (byte)(255 - color2Alpha);
                            color1AlphaInverse = (byte)(255 - color1Alpha);

                            color3Red = (byte)(((color2RedMultiply * color1RedMultiply) + (color2RedMultiply * color1AlphaInverse) + (color1RedMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Green = (byte)(((color2GreenMultiply * color1GreenMultiply) + (color2GreenMultiply * color1AlphaInverse) + (color1GreenMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Blue = (byte)(((color2BlueMultiply * color1BlueMultiply) + (color2BlueMultiply * color1AlphaInverse) + (color1BlueMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                            color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);
                            color3Green = (byte)System.Math.Min(255, (color3Green * 255) / color3Alpha);
                            color3Blue = (byte)System.Math.Min(255, (color3Blue * 255) / color3Alpha);
                        }
                        else
                        {
                            color3Red = color2Red;
                            color3Green = color2Green;
                            color3Blue = color2Blue;
                            color3Alpha = color2Alpha;
                        }

                        // Stored as straight color in the same R, G, B, A byte order.
                        destination[destinationOffset + (i * 4) + 0] = color3Red;
                        destination[destinationOffset + (i * 4) + 1] = color3Green;
                        destination[destinationOffset + (i * 4) + 2] = color3Blue;
                        destination[destinationOffset + (i * 4) + 3] = color3Alpha;
                    }
                }
            }
        }

        #endregion
        
        #region internal override void CloseConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends one packed ARGB color into an RGBA byte span. The color keeps its int bit layout,
        /// with alpha in bits 24–31, while the destination is written in R, G, B, A byte order at
        /// destinationOffset + 4i.
        /// </summary>
        internal override void CloseConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Alpha, color3Red, color3Green, color3Blue;

            color2Red = (byte)((color >> 16) & 0xFF);
            color2Green = (byte)((color >> 8) & 0xFF);
            color2Blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset for each pixel, because the mask scaling below overwrites it.
                    color2Alpha = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + (i * 4) + 0];
                        color1Green = destination[destinationOffset + (i * 4) + 1];
                        color1Blue = destination[destinationOffset + (i * 4) + 2];
                        color1Alpha = destination[destinationOffset + (i * 4) + 3];

                        if (color1Alpha != 0)
                        {
                            color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                            color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                            color1BlueMultiply = (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                            color2AlphaInverse = (byte)(255 - color2Alpha);
                            color1AlphaInverse = (byte)(255 - color1Alpha);

                            color3Red = (byte)(((color2RedMultiply * color1RedMultiply) + (color2RedMultiply * color1AlphaInverse) + (color1RedMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Green = (byte)(((color2GreenMultiply * color1GreenMultiply) + (color2GreenMultiply * color1AlphaInverse) + (color1GreenMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Blue = (byte)(((color2BlueMultiply * color1BlueMultiply) + (color2BlueMultiply * color1AlphaInverse) + (color1BlueMultiply * color2AlphaInverse) + 0xFF) >> 8);
                            color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                            color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);
                            color3Green = (byte)System.Math.Min(255, (color3Green * 255) / color3Alpha);
                            color3Blue = (byte)System.Math.Min(255, (color3Blue * 255) / color3Alpha);
                        }
                        else
                        {
                            color3Red = color2Red;
                            color3Green = color2Green;
                            color3Blue = color2Blue;
                            color3Alpha = color2Alpha;
                        }

                        destination[destinationOffset + (i * 4) + 0] = color3Red;
                        destination[destinationOffset + (i * 4) + 1] = color3Green;
                        destination[destinationOffset + (i * 4) + 2] = color3Blue;
                        destination[destinationOffset + (i * 4) + 3] = color3Alpha;
                    }
                }
            }
        }

        #endregion
        
        #region internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends RGBA source bytes into a destination of three bytes per pixel (red, green, blue)
        /// that has no alpha and is treated as opaque. Pixel i is at sourceOffset + 4i and
        /// destinationOffset + 3i, with its mask byte at maskOffset + i, and no alpha is written.
        /// </summary>
        internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Red, color1Green, color1Blue;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Red, color3Green, color3Blue;

            // Fixing the destination alpha at 255 makes its inverse zero, which drops the
            // source-times-destination-transparency term. It also lets the destination channels
            // serve as premultiplied values unchanged, since scaling by 255 would leave them as
            // they are.
            byte color1Alpha = 255;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red = source[sourceOffset + (i * 4) + 0];
                    color2Green = source[sourceOffset + (i * 4) + 1];
                    color2Blue = source[sourceOffset + (i * 4) + 2];
                    color2Alpha = source[sourceOffset + (i * 4) + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        // The destination stride is three bytes, against four for the source.
                        color1Red = destination[destinationOffset + (i * 3) + 0];
                        color1Green = destination[destinationOffset + (i * 3) + 1];
                        color1Blue = destination[destinationOffset + (i * 3) + 2];

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        // Half-transparent white over a red of 200: alpha 128 premultiplies white
                        // to 128, and (128 × 200 + 0 + 200 × 127 + 255) >> 8 = 51255 >> 8 = 200,
                        // so white leaves the destination unchanged. No division follows because
                        // an opaque destination always keeps an opaque result.
                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);
                        color3Green = (byte)(((color2GreenMultiply * color1Green) + (color2GreenMultiply * color1AlphaInverse) + (color1Green * color2AlphaInverse) + 0xFF) >> 8);
                        color3Blue = (byte)(((color2BlueMultiply * color1Blue) + (color2BlueMultiply * color1AlphaInverse) + (color1Blue * color2AlphaInverse) + 0xFF) >> 8);

                        // Only the color channels are written back, since this destination has no
                        // alpha byte.
                        destination[destinationOffset + (i * 3) + 0] = color3Red;
                        destination[destinationOffset + (i * 3) + 1] = color3Green;
                        destination[destinationOffset + (i * 3) + 2] = color3Blue;
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends one packed ARGB color into the opaque three-byte RGB destination. The color's
        /// red, green and blue are unpacked once, and its alpha is unpacked for each pixel.
        /// </summary>
        internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Red, color1Green, color1Blue;
            byte color1Alpha = 255;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Red, color3Green, color3Blue;

            color2Red = (byte)((color >> 16) & 0xFF);
            color2Green = (byte)((color >> 8) & 0xFF);
            color2Blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read for each pixel, because the mask scaling below overwrites it.
                    color2Alpha = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply = (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + (i * 3) + 0];
                        color1Green = destination[destinationOffset + (i * 3) + 1];
                        color1Blue = destination[destinationOffset + (i * 3) + 2];

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);
                        color3Green = (byte)(((color2GreenMultiply * color1Green) + (color2GreenMultiply * color1AlphaInverse) + (color1Green * color2AlphaInverse) + 0xFF) >> 8);
                        color3Blue = (byte)(((color2BlueMultiply * color1Blue) + (color2BlueMultiply * color1AlphaInverse) + (color1Blue * color2AlphaInverse) + 0xFF) >> 8);

                        destination[destinationOffset + (i * 3) + 0] = color3Red;
                        destination[destinationOffset + (i * 3) + 1] = color3Green;
                        destination[destinationOffset + (i * 3) + 2] = color3Blue;
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void FindBuilder(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends a single-channel source into a destination of one byte per pixel that is treated
        /// as opaque. The source holds two bytes per pixel, value then alpha, at sourceOffset + 2i.
        /// The destination and mask use one byte each, at destinationOffset + i and maskOffset + i.
        /// </summary>
        internal override void FindBuilder(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination is opaque, so its inverse is zero and its value is used without
            // premultiplying.
            byte color1Alpha = 255;
            byte color1Red;
            byte color2Alpha;
            byte color2Red;
            byte color2RedMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red = source[sourceOffset + (i * 2) + 0];
                    color2Alpha = source[sourceOffset + (i * 2) + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        // The destination stride is one byte, against two for the source.
                        color1Red = destination[destinationOffset + i];

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        // A value of 100 at alpha 255 over a destination of 200 premultiplies to
                        // 100, then gives (100 × 200 + 0 + 0 + 255) >> 8 = 20255 >> 8 = 79.
                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);

                        destination[destinationOffset + i] = color3Red;
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void FindBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends one packed two-byte color into the opaque one-byte destination. The value comes
        /// from bits 0–7 and the alpha from bits 8–15; any higher bits are ignored.
        /// </summary>
        internal override void FindBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha = 255;
            byte color1Red;
            byte color2Alpha;
            byte color2Red = (byte)(color & 0xFF);
            byte color2RedMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read for each pixel, because the mask scaling below overwrites it.
                    color2Alpha = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + i];

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);

                        destination[destinationOffset + i] = color3Red;
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void FindCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends a two-byte value-and-alpha source into a destination of the same layout, so
        /// destination alpha is both read and updated. Pixel i occupies offset + 2i (value) and
        /// offset + 2i + 1 (alpha) in both arrays, with its mask byte at maskOffset + i.
        /// </summary>
        internal override void FindCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Alpha;
            byte color1Red;
            byte color2Alpha;
            byte color2Red;
            byte color2RedMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Alpha;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red = source[sourceOffset + (i * 2) + 0];
                    color2Alpha = source[sourceOffset + (i * 2) + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + i * 2];
                        color1Alpha = destination[destinationOffset + (i * 2) + 1];
                        // The destination value is premultiplied in place, reusing the same
                        // variable. There is no separate path for a transparent destination: at
                        // alpha 0 the premultiplied value becomes (0 + 255) >> 8 = 0 and the
                        // inverse 255, so the result is the source alone. With source 200 at alpha
                        // 255 this gives (200 × 255 + 255) >> 8 = 200, alpha 255, and 200 × 255 /
                        // 255 = 200.
                        color1Red = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);
                        // The subtracted term never exceeds the destination alpha, so the combined
                        // alpha is at least the source alpha and the division below cannot be by
                        // zero.
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                        // Turns the premultiplied value back into a straight value before it is
                        // stored beside the new alpha; Math.Min caps any rounding above 255.
                        color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);

                        destination[destinationOffset + i * 2] = color3Red;
                        destination[destinationOffset + (i * 2) + 1] = color3Alpha;
                    }
                }
            }
            
            return;
        }

        #endregion
        
        #region internal override void FindCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        
        /// <summary>
        /// Blends one packed color into the two-byte value-and-alpha destination, taking the value
        /// from bits 0–7 and the alpha from bits 8–15 of color.
        /// </summary>
        internal override void FindCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha;
            byte color1Red;
            byte color2Alpha;
            byte color2Red = (byte)(color & 0xFF);
            byte color2RedMultiply;
            byte color1AlphaInverse, color2AlphaInverse;
            byte color3Alpha;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read for each pixel, because the mask scaling overwrites it.
                    color2Alpha = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Alpha = (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + i * 2];
                        color1Alpha = destination[destinationOffset + (i * 2) + 1];
                        color1Red = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);

                        color2AlphaInverse = (byte)(255 - color2Alpha);
                        color1AlphaInverse = (byte)(255 - color1Alpha);

                        color3Red = (byte)(((color2RedMultiply * color1Red) + (color2RedMultiply * color1AlphaInverse) + (color1Red * color2AlphaInverse) + 0xFF) >> 8);
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));
                        color3Red = (byte)System.Math.Min(255, (color3Red * 255) / color3Alpha);

                        destination[destinationOffset + i * 2] = color3Red;
                        destination[destinationOffset + (i * 2) + 1] = color3Alpha;
                    }
                }
            }

            return;
        }

        #endregion

        #endregion
    }
    #endregion
}
