/*
 * Blends source pixels into destination pixels in place with a screen-style rule. On premultiplied
 * channels each result is source plus destination minus their product over 255, so no result
 * channel is smaller than either premultiplied input. A mask byte per pixel scales the source's
 * color channels and its alpha alike before the colors are premultiplied, and a zero mask or zero
 * resulting alpha leaves the pixel untouched. Results are stored as the blend produces them, with
 * no division by the combined alpha. Overloads cover packed ARGB ints, RGBA bytes, opaque
 * three-byte RGB and opaque one-byte values, from a source span or one packed color.
 */
namespace MivaFen.Render.Mono
{
    #region class TeltanexSite
    /// <summary>
    /// Declares no fields; every method reads only its arguments and writes only the destination
    /// span it is given.
    /// </summary>
    internal class TeltanexSite : ProcessCollection
    {
        #region public TeltanexSite()

        public TeltanexSite() { }

        #endregion

        #region internal override void CloseConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) 

        /// <summary>
        /// Blends packed ARGB ints: pixel i reads source[sourceOffset + i],
        /// destination[destinationOffset + i] and mask[maskOffset + i], and each array must hold
        /// offset + count entries. color1 is the destination, color2 the source and color3 the
        /// result; a Multiply suffix marks a channel scaled by its own alpha.
        /// </summary>
        internal override void CloseConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Alpha, color2Red, color2Green, color2Blue;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;

            byte color3Alpha;
            byte color3Red;
            byte color3Green;
            byte color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // & 0xFF strips the ones that >> shifts in when the packed int is negative,
                    // which happens whenever alpha is 128 or more.
                    color2Alpha = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    color2Red =   (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    color2Green = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    color2Blue =  (byte)((source[sourceOffset + i]) & 0xFF);

                    // The mask scales all four source channels. Skipping at 255 changes nothing,
                    // since (x × 255 + 0xFF) >> 8 equals x for every byte. With mask 128, an
                    // opaque red of 255 becomes red 128 and alpha 128, and the premultiply below
                    // then gives (128 × 128 + 255) >> 8 = 64.
                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =  (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =  (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =  (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =  (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    // A source alpha of zero leaves the destination pixel as it was. This blend
                    // has no division, so no other zero needs guarding.
                    if (color2Alpha != 0)
                    {
                        // Premultiplies the mask-scaled channels; a red of 200 at alpha 128 gives
                        // (25600 + 255) >> 8 = 100.
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        // A transparent destination needs no separate path. Its premultiplied
                        // channels come out as 0, and the screen sum and the alpha rule then both
                        // reduce to the source's own values.
                        color1Alpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        color1Red =   (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        color1Green = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        color1Blue =  (byte)((destination[destinationOffset + i]) & 0xFF);

                        // The destination is premultiplied by its own alpha so both sides of the
                        // screen sum are in the same form.
                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        // Screen on premultiplied channels: two values of 128 give 256 − ((16384 +
                        // 255) >> 8) = 256 − 64 = 192. The subtracted term never exceeds either
                        // input, so the result is at least the larger input. It never rises above
                        // 255; inputs of 255 and 255 give 510 − 255 = 255.
                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));
                        // Alpha combines by the same rule, so an opaque side on either end yields
                        // 255: 255 + da − ((255 × da + 255) >> 8) = 255 + da − da.
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));

                        // The premultiplied screen values are packed as they are, in the ARGB bit
                        // positions they were read from.
                        destination[destinationOffset + i] = (color3Alpha << 24) + (color3Red << 16) + (color3Green << 8) + (color3Blue);
                    }
                }
            }
            
            return;
        }

        #endregion

        #region internal override void CloseConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)

        /// <summary>
        /// Blends one packed ARGB color into an ARGB int span, with the destination and mask
        /// indexed by destinationOffset + i and maskOffset + i.
        /// </summary>
        internal override void CloseConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Alpha, color2Red, color2Green, color2Blue;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;

            byte color3Alpha;
            byte color3Red;
            byte color3Green;
            byte color3Blue;
            
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // All four channels are unpacked anew for each pixel because the mask scaling
                    // below overwrites every one of them.
                    color2Alpha = (byte)((color >> 24) & 0xFF);
                    color2Red =   (byte)((color >> 16) & 0xFF);
                    color2Green = (byte)((color >> 8) & 0xFF);
                    color2Blue =  (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =  (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =  (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =  (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =  (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Alpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        color1Red =   (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        color1Green = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        color1Blue =  (byte)((destination[destinationOffset + i]) & 0xFF);

                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));

                        destination[destinationOffset + i] = (color3Alpha << 24) + (color3Red << 16) + (color3Green << 8) + (color3Blue);
                    }
                }
            }
        }

        #endregion

        #region internal override void CloseConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) 

        /// <summary>
        /// Blends RGBA byte spans with four bytes per pixel in red, green, blue, alpha order at
        /// offset + 4i, and one mask byte per pixel at maskOffset + i. Source and destination each
        /// need offset + 4 × count bytes.
        /// </summary>
        internal override void CloseConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color3Alpha, color3Red, color3Green, color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red =   source[sourceOffset + (i * 4) + 0];
                    color2Green = source[sourceOffset + (i * 4) + 1];
                    color2Blue =  source[sourceOffset + (i * 4) + 2];
                    color2Alpha = source[sourceOffset + (i * 4) + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =   (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =   (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =   (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =   (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        // The destination channels sit in the same R, G, B, A order and are
                        // premultiplied by their own alpha below.
                        color1Red =   destination[destinationOffset + (i * 4) + 0];
                        color1Green = destination[destinationOffset + (i * 4) + 1];
                        color1Blue =  destination[destinationOffset + (i * 4) + 2];
                        color1Alpha = destination[destinationOffset + (i * 4) + 3];

                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));

                        // Stored back in R, G, B, A order without dividing by the combined alpha.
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
        /// while the destination uses byte order R, G, B, A at destinationOffset + 4i.
        /// </summary>
        internal override void CloseConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha, color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color3Alpha, color3Red, color3Green, color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Unpacked for each pixel, since the mask scaling below overwrites all four
                    // values.
                    color2Alpha = (byte)((color >> 24) & 0xFF);
                    color2Red =   (byte)((color >> 16) & 0xFF);
                    color2Green = (byte)((color >> 8) & 0xFF);
                    color2Blue =  (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =   (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =   (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =   (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =   (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red =   destination[destinationOffset + (i * 4) + 0];
                        color1Green = destination[destinationOffset + (i * 4) + 1];
                        color1Blue =  destination[destinationOffset + (i * 4) + 2];
                        color1Alpha = destination[destinationOffset + (i * 4) + 3];

                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));
                        color3Alpha = (byte)(color2Alpha + color1Alpha - (((color2Alpha * color1Alpha) + 0xFF) >> 8));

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
        /// Blends RGBA source bytes into an opaque destination of three bytes per pixel (red,
        /// green, blue) at destinationOffset + 3i; no destination alpha is read or written.
        /// </summary>
        internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // With the destination alpha fixed at 255, its premultiply is an identity, since (d ×
            // 255 + 0xFF) >> 8 equals d for every byte; for example 200 gives 51255 >> 8 = 200.
            byte color1Alpha = 255;
            byte color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color3Red, color3Green, color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red =   source[sourceOffset + (i * 4) + 0];
                    color2Green = source[sourceOffset + (i * 4) + 1];
                    color2Blue =  source[sourceOffset + (i * 4) + 2];
                    color2Alpha = source[sourceOffset + (i * 4) + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =   (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =   (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =   (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =   (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red =   destination[destinationOffset + (i * 3) + 0];
                        color1Green = destination[destinationOffset + (i * 3) + 1];
                        color1Blue =  destination[destinationOffset + (i * 3) + 2];

                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        // Take opaque white at mask 128: the mask brings it to 128 at alpha 128,
                        // which premultiplies to 64. Over a red of 100 it gives 164 − ((6400 +
                        // 255) >> 8) = 164 − 25 = 139.
                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));

                        // Only the color channels are written back, since this destination has no
                        // alpha byte.
                        destination[destinationOffset + (i * 3) + 0] = color3Red;
                        destination[destinationOffset + (i * 3) + 1] = color3Green;
                        destination[destinationOffset + (i * 3) + 2] = color3Blue;
                    }
                }
            }
        }

        #endregion

        #region internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) 

        /// <summary>
        /// Blends one packed ARGB color into the opaque three-byte RGB destination. All four
        /// channels are unpacked on each pixel because the mask scaling rewrites them.
        /// </summary>
        internal override void ProcessDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha = 255;
            byte color1Red, color1Green, color1Blue;
            byte color1RedMultiply, color1GreenMultiply, color1BlueMultiply;
            byte color2Red, color2Green, color2Blue, color2Alpha;
            byte color2RedMultiply, color2GreenMultiply, color2BlueMultiply;
            byte color3Red, color3Green, color3Blue;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Alpha = (byte)((color >> 24) & 0xFF);
                    color2Red =   (byte)((color >> 16) & 0xFF);
                    color2Green = (byte)((color >> 8) & 0xFF);
                    color2Blue =  (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =   (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Green =   (byte)(((color2Green * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Blue =   (byte)(((color2Blue * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =   (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply =   (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);
                        color2GreenMultiply = (byte)(((color2Green * color2Alpha) + 0xFF) >> 8);
                        color2BlueMultiply =  (byte)(((color2Blue * color2Alpha) + 0xFF) >> 8);

                        color1Red =   destination[destinationOffset + (i * 3) + 0];
                        color1Green = destination[destinationOffset + (i * 3) + 1];
                        color1Blue =  destination[destinationOffset + (i * 3) + 2];

                        color1RedMultiply =   (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);
                        color1GreenMultiply = (byte)(((color1Green * color1Alpha) + 0xFF) >> 8);
                        color1BlueMultiply =  (byte)(((color1Blue * color1Alpha) + 0xFF) >> 8);

                        color3Red =   (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));
                        color3Green = (byte)(color2GreenMultiply + color1GreenMultiply - (((color2GreenMultiply * color1GreenMultiply) + 0xFF) >> 8));
                        color3Blue =  (byte)(color2BlueMultiply + color1BlueMultiply - (((color2BlueMultiply * color1BlueMultiply) + 0xFF) >> 8));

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
        /// Blends a two-byte value-and-alpha source into an opaque destination of one byte per
        /// pixel. The source value is at sourceOffset + 2i with its alpha one byte after, and the
        /// destination is at destinationOffset + i. The premultiplied source value is screened
        /// against the destination value.
        /// </summary>
        internal override void FindBuilder(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte color1Alpha = 255;
            byte color1Red;
            byte color1RedMultiply;
            byte color2Alpha;
            byte color2Red;
            byte color2RedMultiply;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    color2Red =   source[sourceOffset + (i * 2) + 0];
                    color2Alpha = source[sourceOffset + (i * 2) + 1];

                    // The mask scales both the value and the alpha, as in the color overloads.
                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red =   (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =   (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + i];

                        // An identity with the alpha fixed at 255, so the destination value enters
                        // the screen unchanged.
                        color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);

                        // A premultiplied source of 100 over a destination of 100 gives 200 −
                        // ((10000 + 255) >> 8) = 200 − 40 = 160.
                        color3Red = (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));

                        destination[destinationOffset + i] = color3Red;
                    }
                }
            }
        }

        #endregion

        #region internal override void FindBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)

        /// <summary>
        /// Blends one packed color into the opaque one-byte destination. The value comes from bits
        /// 0–7 of color and the alpha from bits 8–15, with higher bits ignored.
        /// </summary>
        internal override void FindBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte color1Alpha = 255;
            byte color1Red;
            byte color1RedMultiply;
            byte color2Alpha;
            byte color2Red;
            byte color2RedMultiply;
            byte color3Red;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Both are unpacked for each pixel because the mask scaling below overwrites
                    // them.
                    color2Alpha = (byte)((color >> 8) & 0xFF);
                    color2Red = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        color2Red = (byte)(((color2Red * mask[maskOffset + i]) + 0xFF) >> 8);
                        color2Alpha =  (byte)(((color2Alpha * mask[maskOffset + i]) + 0xFF) >> 8);
                    }

                    if (color2Alpha != 0)
                    {
                        color2RedMultiply = (byte)(((color2Red * color2Alpha) + 0xFF) >> 8);

                        color1Red = destination[destinationOffset + i];

                        color1RedMultiply = (byte)(((color1Red * color1Alpha) + 0xFF) >> 8);

                        color3Red = (byte)(color2RedMultiply + color1RedMultiply - (((color2RedMultiply * color1RedMultiply) + 0xFF) >> 8));

                        destination[destinationOffset + i] = color3Red;
                    }
                }
            }
        }

        #endregion
    }
    #endregion
}
