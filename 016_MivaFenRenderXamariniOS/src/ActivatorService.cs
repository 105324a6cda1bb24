/*
 * Blends rows of pixels in place with a hard light formula on premultiplied channels. Every
 * overload walks count pixels, skips pixels whose mask byte is 0, and scales the source channels
 * when the mask is partial. It then skips sources whose scaled alpha is 0 and rewrites the
 * remaining destination pixels. The overloads differ in pixel layout (packed ARGB ints, four-byte
 * RGBA, three-byte RGB or one-byte gray) and in whether the source is an array of pixels or one
 * packed color used for every pixel. Each method reads and writes only its arguments, so calls
 * need no particular order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    // Blends source pixels into destination pixels using the hard light formula on premultiplied components.
    internal class ActivatorService : ResourceStack
    {
        // Initializes a new instance of the ActivatorService class.
        public ActivatorService()
        {
        }

        // Blends a row of ARGB source pixels into ARGB destination pixels through a mask.
        internal override void OrderServer(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // The source channels are reassigned for every pixel, first from the source and then
            // by the mask scaling, so no value carries from one pixel to the next.
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa, invSa;
            int product;

            // Pixel i reads source and destination at their offsets plus i, one int per pixel, and
            // the mask at maskOffset plus i, so all three arrays must hold count entries past
            // their offsets.
            for (int index = 0; index < count; ++index)
            {
                // A zero mask byte leaves the destination pixel untouched, and the source is never
                // read for it.
                if (mask[maskOffset + index] != 0)
                {
                    // The & 0xff is needed because >> on an int with its top bit set, as with any
                    // alpha of 128 or more, shifts in ones; masking keeps just the channel's eight
                    // bits.
                    sa = (byte)((source[sourceOffset + index] >> 24) & 0xff);
                    sr = (byte)((source[sourceOffset + index] >> 16) & 0xff);
                    sg = (byte)((source[sourceOffset + index] >> 8) & 0xff);
                    sb = (byte)((source[sourceOffset + index]) & 0xff);

                    // Scaling by a mask of 255 would return the same value, since (x*255+255)>>8
                    // equals x for every x from 0 to 255, so this test only saves work on fully
                    // covered pixels.
                    if (mask[maskOffset + index] < 255)
                    {
                        // Each channel is multiplied by the mask and divided by 256, with 255
                        // added first; for example, alpha 200 under mask 128 gives (25600+255)>>8
                        // = 100. Scaling all four channels alike keeps color and alpha in their
                        // premultiplied relation.
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    // With a non-zero mask, the scaled alpha is at least 1 whenever the source
                    // alpha is, because (a*m+255)>>8 reaches 1 once a*m is 1, so this test skips
                    // only fully transparent sources.
                    if (sa != 0)
                    {
                        da = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dr = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dg = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        db = (byte)((destination[destinationOffset + index]) & 0xff);

                        // invDa and invSa weight the parts of the pixel that only one layer
                        // covers: source color shows where the destination is clear, and
                        // destination color where the source is clear.
                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        // sa*da is the shared coverage that the screen branch starts from; all
                        // three channels use it.
                        product = sa * da;
                        // A source channel below half its alpha takes the multiply branch,
                        // 2*sc*dc; otherwise it takes the screen branch, sa*da minus
                        // 2*(da-dc)*(sa-sc). Both branches add the two single-layer terms and
                        // shift by 8. With both alphas 255, sr 64 over dr 200 gives 2*64*200>>8 =
                        // 100, while sr 200 gives (65025-2*55*55+255)>>8 = 231. Only the screen
                        // branch adds 255 before the shift.
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        // The new alpha is the union of the two coverages; for example, alpha 128
                        // over alpha 128 gives 128+128-((16384+255)>>8) = 128+128-64 = 192.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        // Channels are packed in the layout they were read from, with alpha in
                        // bits 24 to 31 and blue in bits 0 to 7; an alpha of 128 or more makes the
                        // stored int negative.
                        destination[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        // Blends a single ARGB color into a row of ARGB destination pixels through a mask.
        internal override void OrderServer(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // The channels are taken from color again for each pixel because the mask
                    // scaling below overwrites sa, sr, sg and sb; reading them once before the
                    // loop would let one pixel's mask leak into the next.
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)((color) & 0xff);

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        // The destination is read only after the source is known to contribute, so
                        // fully transparent pixels cost no destination access.
                        da = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dr = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dg = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        db = (byte)((destination[destinationOffset + index]) & 0xff);

                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        // The hard light arithmetic matches the array overload; only the source is
                        // one color shared by every pixel.
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        destination[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        // Blends a row of RGBA source pixels into RGBA destination pixels through a mask.
        internal override void OrderServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Byte pixels are stored as red, green, blue, alpha, four bytes each, so pixel
                    // i starts at offset plus 4*i; in the packed int overloads, alpha sits in the
                    // top byte instead.
                    sr = source[sourceOffset + 4 * index];
                    sg = source[sourceOffset + 4 * index + 1];
                    sb = source[sourceOffset + 4 * index + 2];
                    sa = source[sourceOffset + 4 * index + 3];

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        // The destination uses the same four-byte order, so both byte arrays must
                        // hold 4*count bytes past their offsets, while the mask needs only count.
                        dr = destination[destinationOffset + 4 * index];
                        dg = destination[destinationOffset + 4 * index + 1];
                        db = destination[destinationOffset + 4 * index + 2];
                        da = destination[destinationOffset + 4 * index + 3];

                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        destination[destinationOffset + 4 * index] = dr;
                        destination[destinationOffset + 4 * index + 1] = dg;
                        destination[destinationOffset + 4 * index + 2] = db;
                        // Alpha is written last, in the same position it was read from.
                        destination[destinationOffset + 4 * index + 3] = da;
                    }
                }
            }
        }

        // Blends a single ARGB color into a row of RGBA destination pixels through a mask.
        internal override void OrderServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Although the destination is byte RGBA, color remains a packed int with alpha
                    // in the top byte, as in the int overloads.
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)((color) & 0xff);

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = destination[destinationOffset + 4 * index];
                        dg = destination[destinationOffset + 4 * index + 1];
                        db = destination[destinationOffset + 4 * index + 2];
                        da = destination[destinationOffset + 4 * index + 3];

                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        destination[destinationOffset + 4 * index] = dr;
                        destination[destinationOffset + 4 * index + 1] = dg;
                        destination[destinationOffset + 4 * index + 2] = db;
                        destination[destinationOffset + 4 * index + 3] = da;
                    }
                }
            }
        }

        // Blends a row of RGBA source pixels into opaque RGB destination pixels through a mask.
        internal override void RebuildSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // The three-byte destination has no alpha, so it is treated as opaque: da stays 255,
            // which makes invDa 0 and product sa*255, dropping the sc*invDa term from every
            // channel.
            byte da = 0xff;
            byte sa, sr, sg, sb;
            byte dr, dg, db;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    sr = source[sourceOffset + 4 * index];
                    sg = source[sourceOffset + 4 * index + 1];
                    sb = source[sourceOffset + 4 * index + 2];
                    sa = source[sourceOffset + 4 * index + 3];

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Destination pixels are three bytes (red, green, blue) at offset plus
                        // 3*i, while the source keeps four bytes per pixel.
                        dr = destination[destinationOffset + 3 * index];
                        dg = destination[destinationOffset + 3 * index + 1];
                        db = destination[destinationOffset + 3 * index + 2];

                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        // Because invDa is 0, the result is the multiply or screen term plus
                        // dc*invSa, so a partly transparent source keeps a matching share of the
                        // destination color.
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        // Only color is written back, since this destination has no alpha byte to
                        // update.
                        destination[destinationOffset + 3 * index] = dr;
                        destination[destinationOffset + 3 * index + 1] = dg;
                        destination[destinationOffset + 3 * index + 2] = db;
                    }
                }
            }
        }

        // Blends a single ARGB color into a row of opaque RGB destination pixels through a mask.
        internal override void RebuildSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // As in the array overload, da is fixed at 255 because the RGB destination has no
            // alpha.
            byte da = 0xff;
            byte sa, sr, sg, sb;
            byte dr, dg, db;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // color is unpacked as ARGB for each pixel because the mask scaling below
                    // overwrites these variables.
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)((color) & 0xff);

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sr = (byte)((sr * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                        sb = (byte)((sb * mask[maskOffset + index] + 0xff) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = destination[destinationOffset + 3 * index];
                        dg = destination[destinationOffset + 3 * index + 1];
                        db = destination[destinationOffset + 3 * index + 2];

                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * invDa + dr * invSa : product - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)((2 * sb < sa ? 2 * sb * db + sb * invDa + db * invSa : product - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);
                        destination[destinationOffset + 3 * index] = dr;
                        destination[destinationOffset + 3 * index + 1] = dg;
                        destination[destinationOffset + 3 * index + 2] = db;
                    }
                }
            }
        }

        // Blends a row of gray and alpha source pixels into opaque gray destination pixels through a mask.
        internal override void UnregisterClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // The gray destination is one byte per pixel with no alpha, so da is fixed at 255; the
            // source uses two bytes per pixel.
            byte da = 0xff;
            byte dg, sa, sg;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Source pixel i holds gray at 2*i and alpha at 2*i+1.
                    sg = source[sourceOffset + 2 * index];
                    sa = source[sourceOffset + 2 * index + 1];

                    if (mask[maskOffset + index] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination index advances one byte per pixel, unlike the two-byte
                        // source.
                        dg = destination[destinationOffset + index];
                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        // The single gray channel runs through the same multiply and screen
                        // branches as each color channel, with invDa 0.
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        destination[destinationOffset + index] = dg;
                    }
                }
            }
        }

        // Blends a single gray and alpha color into a row of opaque gray destination pixels through a mask.
        internal override void UnregisterClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 0xff;
            byte dg, sa, sg;
            byte invDa, invSa;
            int product;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // A gray color holds alpha in bits 8 to 15 and gray in bits 0 to 7; the & 0xff
                    // discards any higher bits.
                    sa = (byte)((color >> 8) & 0xff);
                    sg = (byte)((color) & 0xff);

                    if (mask[maskOffset + index] < 255)
                    {
                        // The scaling is redone per pixel because the mask varies along the row
                        // while color stays fixed.
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        sg = (byte)((sg * mask[maskOffset + index] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        dg = destination[destinationOffset + index];
                        invDa = (byte)(255 - da);
                        invSa = (byte)(255 - sa);
                        product = sa * da;
                        // This is the same single-channel hard light step as in the array
                        // overload, applied to the shared color.
                        dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * invDa + dg * invSa : product - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        destination[destinationOffset + index] = dg;
                    }
                }
            }
        }
    }
}
