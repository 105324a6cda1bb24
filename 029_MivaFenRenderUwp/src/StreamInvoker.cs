/*
 * Composites a top layer into a bottom pixel buffer in place with 8-bit fixed-point arithmetic,
 * using a multiply-style blend on premultiplied channels. StreamInvoker overrides
 * RegistrySerializer methods for several destination layouts: packed int ARGB and four-byte RGBA
 * (ViewAddin), opaque three-byte RGB (DisconnectCommand), opaque one-byte gray (BuildMemory) and
 * two-byte gray-alpha (HideToolbox). Each layout has a version with a per-pixel source array and
 * one with a single constant colour. For every pixel the mask byte scales the top alpha, and a
 * mask or scaled alpha of 0 leaves the pixel untouched. Destinations with alpha are divided by the
 * new union alpha afterwards; opaque ones keep a fixed bottom alpha of 255 and write colour only.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Each byte product is rounded with (x × y + 255) &gt;&gt; 8, which approximates x × y / 255:
    /// 255 × 255 gives 255, 128 × 255 gives 128 and 1 × 1 gives 1. Byte operands are promoted to
    /// int, so the products do not wrap before the shift.
    /// </summary>
    class StreamInvoker : RegistrySerializer
    {
        /// <summary>
        /// Packed int destination and source, alpha in bits 24 to 31 and then red, green, blue;
        /// lockList[generatorPosition + i] is composited onto dataDisposed[generatorToken + i]
        /// under mask childValues[childName + i].
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                int byte_red,byte_green,byte_blue,byte_alpha;
                int byte_red_topPixel,byte_green_topPixel,byte_blue_topPixel,byte_alpha_topPixel;

                int byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
                int byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;



                // messageEnabled pixels are visited; zero or a negative count changes nothing.
                for (int i = 0; i < messageEnabled; i++)
                {
                    // A zero mask skips the pixel before any unpacking.
                    if (childValues[childName + i] == 0)
                        continue;

                    //top layer
                    byte_alpha_topPixel = (byte)((lockList[generatorPosition+i] >> 24) & 0xff);
                    // The byte casts keep the values as they are, since each is already masked to
                    // 0 to 255.
                    byte_red_topPixel = (byte)((lockList[generatorPosition+i] >> 16) & 0xff);
                    byte_green_topPixel = (byte)((lockList[generatorPosition+i] >> 8) & 0xff);
                    byte_blue_topPixel = (byte)(lockList[generatorPosition+i] & 0xff);

                    // Mask 255 would leave the alpha unchanged under this rounding, so only
                    // smaller masks are applied; alpha 255 with mask 100 gives (25500 + 255) >> 8
                    // = 100.
                    if (childValues[childName + i] < 255)
                    {
                        byte_alpha_topPixel = (byte)(( byte_alpha_topPixel * childValues[childName + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_topPixel == 0)
                        continue;

                    // Premultiply the top colour by its masked alpha; red 200 at alpha 128 gives
                    // (25600 + 255) >> 8 = 100.
                    byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                    //bottom layer
                    byte_alpha = (byte)((dataDisposed[generatorToken+i] >> 24) & 0xff);
                    // The bottom colour is read as straight, not premultiplied, values.
                    byte_red = (byte)((dataDisposed[generatorToken+i] >> 16) & 0xff);
                    byte_green = (byte)((dataDisposed[generatorToken+i] >> 8) & 0xff);
                    byte_blue = (byte)(dataDisposed[generatorToken+i] & 0xff);

                    // A fully transparent bottom takes the top pixel directly, as straight colour
                    // with the masked alpha, which also avoids premultiplying and dividing with a
                    // zero alpha.
                    if (byte_alpha != 0)
                    {
                        // The bottom colour is premultiplied by its own alpha, putting both layers
                        // in the same terms for the sum below.
                        byte_red_bottomPixel_a = (byte)((byte_red * byte_alpha + 255) >> 8);
                        byte_green_bottomPixel_a = (byte)((byte_green * byte_alpha + 255) >> 8);
                        byte_blue_bottomPixel_a = (byte)((byte_blue * byte_alpha + 255) >> 8);

                        // Each blended channel is top*bottom + top*(1 - bottom alpha) + bottom*(1
                        // - top alpha), all in premultiplied terms. The result is divided by the
                        // new alpha before it is written back.
                        int byte_inv_alpha_topPixel = 255 - byte_alpha_topPixel;
                        // These are the 255-scaled one-minus-alpha weights used by the second and
                        // third terms.
                        int byte_inv_alpha_bottomPixel = 255 - byte_alpha;

                        // White at alpha 255 over red 128 at alpha 255: top_a is 255, bottom_a is
                        // 128 and both inverse alphas are 0, so red = (255 × 128 + 255) >> 8 =
                        // 128, leaving the bottom as multiplying by white should.
                        byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                        // Union alpha is never below the top alpha, because (a × b + 255) >> 8
                        // never exceeds b; the top alpha is at least 1 here, so the divisions
                        // below never divide by zero.
                        byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha - ((byte_alpha_topPixel * byte_alpha + 255) >> 8));
                        // Dividing by the new alpha and scaling by 255 turns the premultiplied sum
                        // back into straight colour; a sum of 100 at alpha 200 gives 100 × 255 /
                        // 200 = 127. Math.Min caps values where rounding left a channel above its
                        // alpha.
                        byte_red = (byte)System.Math.Min(255, byte_red * 255 / byte_alpha);
                        byte_green = (byte)System.Math.Min(255, byte_green * 255 / byte_alpha);
                        byte_blue = (byte)System.Math.Min(255, byte_blue * 255 / byte_alpha);
                    }
                    else
                    {
                        // Straight top colour, not the premultiplied one, since the pixel keeps
                        // the masked top alpha.
                        byte_red = byte_red_topPixel;
                        byte_green = byte_green_topPixel;
                        byte_blue = byte_blue_topPixel;

                        byte_alpha = byte_alpha_topPixel;
                    }

                    // Packing with + is the same as a bitwise or because the fields do not
                    // overlap.
                    dataDisposed[generatorToken+i] = (byte_alpha << 24) + (byte_red << 16) + (byte_green << 8) + byte_blue;
                }
            }
        }

        /// <summary>
        /// Packed int destination with one constant top colour in lockList; the mask array is
        /// generatorPosition starting at childValues.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {
            {

                // Locals are bytes here, and the arithmetic is still done in int through
                // promotion.
                byte byte_red,byte_green,byte_blue,byte_alpha;
                byte byte_red_topPixel,byte_green_topPixel,byte_blue_topPixel,byte_alpha_topPixel;

                byte byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
                byte byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;

                //constant top layer
                byte_red_topPixel = (byte)((lockList >> 16) & 0xff);
                // The constant colour channels are unpacked once, before the loop, and never
                // changed.
                byte_green_topPixel = (byte)((lockList >> 8) & 0xff);
                byte_blue_topPixel = (byte)(lockList & 0xff);

                for (int i = 0; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] == 0)
                        continue;

                    // The constant alpha is unpacked again for every pixel because the next lines
                    // overwrite it with the masked value.
                    byte_alpha_topPixel = (byte)((lockList >> 24) & 0xff);
                    if( generatorPosition[childValues + i]<255)
                    {
                        // Same mask rounding as the per-pixel overload.
                        byte_alpha_topPixel = (byte)((byte_alpha_topPixel * generatorPosition[childValues + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_topPixel == 0)
                        continue;

                    // The premultiplied top colour depends on this pixel's mask, so it is
                    // recomputed each iteration.
                    byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                    //bottom layer
                    byte_alpha = (byte)((dataDisposed[generatorToken + i] >> 24) & 0xff);
                    // Bottom pixel from the packed destination element.
                    byte_red = (byte)((dataDisposed[generatorToken + i] >> 16) & 0xff);
                    byte_green = (byte)((dataDisposed[generatorToken + i] >> 8) & 0xff);
                    byte_blue = (byte)(dataDisposed[generatorToken + i] & 0xff);

                    // A zero bottom alpha takes the constant colour with the masked alpha.
                    if (byte_alpha != 0)
                    {
                        byte_red_bottomPixel_a = (byte)((byte_red * byte_alpha + 255) >> 8);
                        byte_green_bottomPixel_a = (byte)((byte_green * byte_alpha + 255) >> 8);
                        byte_blue_bottomPixel_a = (byte)((byte_blue * byte_alpha + 255) >> 8);

                        // 255 minus a byte always fits in a byte.
                        byte byte_inv_alpha_topPixel = (byte)(255 - byte_alpha_topPixel);
                        byte byte_inv_alpha_bottomPixel = (byte)(255 - byte_alpha);

                        // Same three-term sum as the per-pixel overload, worked out in int and
                        // then shifted back to a byte.
                        byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                        // At least the masked top alpha, so the divisor below is never 0.
                        byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha - ((byte_alpha_topPixel * byte_alpha + 255) >> 8));
                        // Un-premultiply and cap at 255.
                        byte_red = (byte)System.Math.Min(255, byte_red * 255 / byte_alpha);
                        byte_green = (byte)System.Math.Min(255, byte_green * 255 / byte_alpha);
                        byte_blue = (byte)System.Math.Min(255, byte_blue * 255 / byte_alpha);
                    }
                    else
                    {
                        // Straight constant colour for a transparent bottom.
                        byte_red = byte_red_topPixel;
                        byte_green = byte_green_topPixel;
                        byte_blue = byte_blue_topPixel;

                        byte_alpha = byte_alpha_topPixel;
                    }

                    // Repacked alpha-highest, the layout it was read in.
                    dataDisposed[generatorToken + i] = (byte_alpha << 24) + (byte_red << 16) + (byte_green << 8) + byte_blue;
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination and source, four bytes per pixel in the order red, green, blue,
        /// alpha. Separate bottom variables keep the bottom colour readable while byte_red and the
        /// others receive the results.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte byte_red,byte_green,byte_blue,byte_alpha;
                byte byte_red_topPixel,byte_green_topPixel,byte_blue_topPixel,byte_alpha_topPixel;
                byte byte_red_bottomPixel,byte_green_bottomPixel,byte_blue_bottomPixel,byte_alpha_bottomPixel;

                byte byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
                byte byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;

                // Pixel i occupies bytes (i << 2) to (i << 2) + 3 from each array's offset; the
                // mask is one byte per pixel.
                for (int i = 0; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] == 0)
                        continue;

                    //top layer
                    byte_alpha_topPixel = lockList[generatorPosition+(i<<2)+3];
                    // Colour bytes sit at offsets 0 to 2 of the four-byte pixel and alpha at
                    // offset 3.
                    byte_red_topPixel = lockList[generatorPosition+(i<<2)];
                    byte_green_topPixel = lockList[generatorPosition+(i<<2)+1];
                    byte_blue_topPixel = lockList[generatorPosition+(i<<2)+2];

                    if (childValues[childName + i] < 255)
                    {
                        // Mask scaling happens before the zero test, so a small mask can round a
                        // small alpha down to 0 and skip the pixel.
                        byte_alpha_topPixel = (byte)((byte_alpha_topPixel * childValues[childName + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_topPixel == 0)
                        continue;

                    // Top colour premultiplied by the masked alpha.
                    byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                    //bottom layer
                    byte_red_bottomPixel = dataDisposed[generatorToken + (i<<2)];
                    // The bottom pixel is read from the same four-byte slot that is written at the
                    // end.
                    byte_green_bottomPixel = dataDisposed[generatorToken + (i<<2)+1];
                    byte_blue_bottomPixel = dataDisposed[generatorToken + (i<<2)+2];
                    byte_alpha_bottomPixel = dataDisposed[generatorToken + (i<<2)+3];

                    // A zero bottom alpha copies the top pixel straight, with the masked alpha.
                    if (byte_alpha_bottomPixel != 0)
                    {
                        // Bottom colour premultiplied by its own alpha.
                        byte_red_bottomPixel_a = (byte)((byte_red_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);
                        byte_green_bottomPixel_a = (byte)((byte_green_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);
                        byte_blue_bottomPixel_a = (byte)((byte_blue_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);

                        byte byte_inv_alpha_topPixel = (byte)(255 - byte_alpha_topPixel);
                        byte byte_inv_alpha_bottomPixel = (byte)(255 - byte_alpha_bottomPixel);

                        // The multiply-style three-term sum, as in the int overloads.
                        byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                        // Union alpha, at least the top alpha and so nonzero here.
                        byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha_bottomPixel - ((byte_alpha_topPixel * byte_alpha_bottomPixel + 255) >> 8));
                        // Back to straight colour, capped at 255.
                        byte_red = (byte)System.Math.Min(255, byte_red * 255 / byte_alpha);
                        byte_green = (byte)System.Math.Min(255, byte_green * 255 / byte_alpha);
                        byte_blue = (byte)System.Math.Min(255, byte_blue * 255 / byte_alpha);
                    }
                    else
                    {
                        // Transparent bottom: straight top colour.
                        byte_red = byte_red_topPixel;
                        byte_green = byte_green_topPixel;
                        byte_blue = byte_blue_topPixel;

                        byte_alpha = byte_alpha_topPixel;
                    }

                    // Results go back in red, green, blue, alpha order.
                    dataDisposed[generatorToken + (i<<2)] = byte_red;
                    dataDisposed[generatorToken + (i<<2)+1] = byte_green;
                    dataDisposed[generatorToken + (i<<2)+2] = byte_blue;
                    dataDisposed[generatorToken + (i<<2)+3] = byte_alpha;
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination with one constant top colour, packed as an int with alpha highest.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {
            {
                byte byte_alpha_topPixel;

                //constant top layer
                byte byte_red_topPixel = (byte)((lockList >> 16) & 0xff);
                // Constant colour is unpacked once; only its alpha is read again for each pixel.
                byte byte_green_topPixel = (byte)((lockList >> 8) & 0xff);
                byte byte_blue_topPixel = (byte)(lockList & 0xff);
                byte byte_red,byte_green,byte_blue,byte_alpha;
                byte byte_red_bottomPixel,byte_green_bottomPixel,byte_blue_bottomPixel,byte_alpha_bottomPixel;

                byte byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
                byte byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;

                // Mask array is generatorPosition from offset childValues.
                for (int i = 0; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] == 0)
                        continue;

                    // Unpacked fresh each pixel because the masked value replaces it below.
                    byte_alpha_topPixel = (byte)((lockList >> 24) & 0xff);

                    if (generatorPosition[childValues + i] < 255)
                    {
                        byte_alpha_topPixel = (byte)((byte_alpha_topPixel * generatorPosition[childValues + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_topPixel == 0)
                        continue;

                    // Premultiplied with this pixel's masked alpha.
                    byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                    // bottom layer
                    byte_red_bottomPixel = dataDisposed[generatorToken + (i<<2)];
                    // Remaining bottom bytes of the four-byte pixel.
                    byte_green_bottomPixel = dataDisposed[generatorToken + (i<<2)+1];
                    byte_blue_bottomPixel = dataDisposed[generatorToken + (i<<2)+2];
                    byte_alpha_bottomPixel = dataDisposed[generatorToken + (i<<2)+3];

                    // A zero bottom alpha takes the constant colour straight.
                    if (byte_alpha_bottomPixel != 0)
                    {
                        byte_red_bottomPixel_a = (byte)((byte_red_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);
                        byte_green_bottomPixel_a = (byte)((byte_green_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);
                        byte_blue_bottomPixel_a = (byte)((byte_blue_bottomPixel * byte_alpha_bottomPixel + 255) >> 8);

                        byte byte_inv_alpha_topPixel = (byte)(255 - byte_alpha_topPixel);
                        byte byte_inv_alpha_bottomPixel = (byte)(255 - byte_alpha_bottomPixel);

                        // Same premultiplied sum as the per-pixel byte overload.
                        byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                        byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                        // Nonzero because it is at least the masked top alpha.
                        byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha_bottomPixel - ((byte_alpha_topPixel * byte_alpha_bottomPixel + 255) >> 8));
                        byte_red = (byte)System.Math.Min(255, byte_red * 255 / byte_alpha);
                        byte_green = (byte)System.Math.Min(255, byte_green * 255 / byte_alpha);
                        byte_blue = (byte)System.Math.Min(255, byte_blue * 255 / byte_alpha);
                    }
                    else
                    {
                        byte_red = byte_red_topPixel;
                        byte_green = byte_green_topPixel;
                        byte_blue = byte_blue_topPixel;

                        byte_alpha = byte_alpha_topPixel;
                    }

                    // Written back in the destination's red, green, blue, alpha order.
                    dataDisposed[generatorToken + (i<<2)] = byte_red;
                    dataDisposed[generatorToken + (i<<2)+1] = byte_green;
                    dataDisposed[generatorToken + (i<<2)+2] = byte_blue;
                    dataDisposed[generatorToken + (i<<2)+3] = byte_alpha;
                }
            }
        }

        /// <summary>
        /// Destination has three bytes per pixel (red, green, blue) and no alpha, while the top
        /// comes from a four-byte RGBA source, so the strides differ: 3 × i against i &lt;&lt; 2.
        /// </summary>
        internal override void DisconnectCommand(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            // The bottom is treated as fully opaque: with 255, premultiplying returns each channel
            // unchanged, since (c × 255 + 255) >> 8 = c, and the inverse bottom alpha is 0, so the
            // second term of the sum drops out.
            byte byte_alpha = 255;
            {
                byte byte_red,byte_green,byte_blue;
                byte byte_red_topPixel,byte_green_topPixel,byte_blue_topPixel,byte_alpha_topPixel;
                byte byte_red_bottomPixel,byte_green_bottomPixel,byte_blue_bottomPixel;

                byte byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
                byte byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;

                for (int i = 0; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] == 0)
                        continue;

                    // Alpha is read and masked before the colour, so pixels that end up invisible
                    // skip the colour reads.
                    byte_alpha_topPixel = lockList[generatorPosition+(i<<2)+3];
                    if (childValues[childName + i] < 255)
                    {
                        byte_alpha_topPixel = (byte)((byte_alpha_topPixel * childValues[childName + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_topPixel == 0)
                        continue;

                    // Top colour bytes at offsets 0 to 2 of the four-byte source pixel.
                    byte_red_topPixel = lockList[generatorPosition+(i<<2)];
                    byte_green_topPixel = lockList[generatorPosition+(i<<2)+1];
                    byte_blue_topPixel = lockList[generatorPosition+(i<<2)+2];

                    // Top colour premultiplied by the masked alpha.
                    byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                    byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                    //bottom layer
                    byte_red_bottomPixel = dataDisposed[generatorToken + 3 * i];
                    // Destination stride is three bytes.
                    byte_green_bottomPixel = dataDisposed[generatorToken + 3 * i + 1];
                    byte_blue_bottomPixel = dataDisposed[generatorToken + 3 * i + 2];
                    byte_red = byte_red_bottomPixel;
                    byte_green = byte_green_bottomPixel;
                    byte_blue = byte_blue_bottomPixel;

                    // With byte_alpha at 255 these equal the bottom channels.
                    byte_red_bottomPixel_a = (byte)((byte_red_bottomPixel * byte_alpha + 255) >> 8);
                    byte_green_bottomPixel_a = (byte)((byte_green_bottomPixel * byte_alpha + 255) >> 8);
                    byte_blue_bottomPixel_a = (byte)((byte_blue_bottomPixel * byte_alpha + 255) >> 8);

                    byte byte_inv_alpha_topPixel = (byte)(255 - byte_alpha_topPixel);
                    byte byte_inv_alpha_bottomPixel = (byte)(255 - byte_alpha);

                    // Top red 128 at alpha 255 over bottom 200: top_a = 128, inverse top alpha 0,
                    // so red = (128 × 200 + 255) >> 8 = 25855 >> 8 = 100, about 128 × 200 / 255.
                    byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                    byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                    byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                    // No alpha is written and nothing is divided, since the opaque destination
                    // stays opaque.
                    dataDisposed[generatorToken + 3 * i] = byte_red;
                    dataDisposed[generatorToken + 3 * i + 1] = byte_green;
                    dataDisposed[generatorToken + 3 * i + 2] = byte_blue;
                }
            }
        }

        /// <summary>
        /// Opaque three-byte RGB destination with one constant top colour packed as ARGB in
        /// lockList; the mask comes from generatorPosition at childValues.
        /// </summary>
        internal override void DisconnectCommand(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {
            byte byte_alpha = 255;
            byte byte_red,byte_green,byte_blue;
            byte byte_red_topPixel,byte_green_topPixel,byte_blue_topPixel,byte_alpha_topPixel;
            byte byte_red_bottomPixel,byte_green_bottomPixel,byte_blue_bottomPixel;

            //constant top layer
            byte_red_topPixel = (byte)((lockList >> 16) & 0xff);
            byte_green_topPixel = (byte)((lockList >> 8) & 0xff);
            byte_blue_topPixel = (byte)(lockList & 0xff);

            byte byte_red_topPixel_a,byte_green_topPixel_a,byte_blue_topPixel_a;
            byte byte_red_bottomPixel_a,byte_green_bottomPixel_a,byte_blue_bottomPixel_a;

            // Destination pixel i starts at generatorToken + 3 × i.
            for (int i = 0; i < messageEnabled; i++)
            {
                if (generatorPosition[childValues + i] == 0)
                    continue;

                // Unpacked fresh each pixel because it is overwritten with the masked value.
                byte_alpha_topPixel = (byte)((lockList >> 24) & 0xff);
                if (generatorPosition[childValues + i] < 255)
                {
                    byte_alpha_topPixel = (byte)((byte_alpha_topPixel * generatorPosition[childValues + i] + 255) >> 8);
                }

                // if top layer is invisible leave bottom layer untouched
                if (byte_alpha_topPixel == 0)
                    continue;

                // Recomputed per pixel because the masked alpha changes with the mask.
                byte_red_topPixel_a = (byte)((byte_red_topPixel * byte_alpha_topPixel + 255) >> 8);
                byte_green_topPixel_a = (byte)((byte_green_topPixel * byte_alpha_topPixel + 255) >> 8);
                byte_blue_topPixel_a = (byte)((byte_blue_topPixel * byte_alpha_topPixel + 255) >> 8);

                //bottom layer
                byte_red_bottomPixel = dataDisposed[generatorToken + 3 * i];
                // Three-byte destination pixel.
                byte_green_bottomPixel = dataDisposed[generatorToken + 3 * i + 1];
                byte_blue_bottomPixel = dataDisposed[generatorToken + 3 * i + 2];
                byte_red = byte_red_bottomPixel;
                byte_green = byte_green_bottomPixel;
                byte_blue = byte_blue_bottomPixel;

                // Equal to the bottom channels because the bottom alpha is 255.
                byte_red_bottomPixel_a = (byte)((byte_red_bottomPixel * byte_alpha + 255) >> 8);
                byte_green_bottomPixel_a = (byte)((byte_green_bottomPixel * byte_alpha + 255) >> 8);
                byte_blue_bottomPixel_a = (byte)((byte_blue_bottomPixel * byte_alpha + 255) >> 8);

                // The bottom inverse is 0, so the top-only term contributes nothing.
                byte byte_inv_alpha_topPixel = (byte)(255 - byte_alpha_topPixel);
                byte byte_inv_alpha_bottomPixel = (byte)(255 - byte_alpha);

                // Same opaque blend as the per-pixel version.
                byte_red = (byte)((byte_red_topPixel_a * byte_red_bottomPixel_a + byte_red_topPixel_a * byte_inv_alpha_bottomPixel + byte_red_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                byte_green = (byte)((byte_green_topPixel_a * byte_green_bottomPixel_a + byte_green_topPixel_a * byte_inv_alpha_bottomPixel + byte_green_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);
                byte_blue = (byte)((byte_blue_topPixel_a * byte_blue_bottomPixel_a + byte_blue_topPixel_a * byte_inv_alpha_bottomPixel + byte_blue_bottomPixel_a * byte_inv_alpha_topPixel + 255) >> 8);

                // Colour only; the destination has no alpha byte.
                dataDisposed[generatorToken + 3 * i] = byte_red;
                dataDisposed[generatorToken + 3 * i + 1] = byte_green;
                dataDisposed[generatorToken + 3 * i + 2] = byte_blue;
            }
        }

        /// <summary>
        /// Opaque one-byte gray destination with a two-byte gray-alpha source (gray, then alpha).
        /// byte_red holds the bottom gray and then the result.
        /// </summary>
        internal override void BuildMemory(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            // The fixed 255 bottom alpha makes the middle term of the sum vanish and leaves the
            // bottom gray unscaled.
            byte byte_alpha = 255;
            {
                byte byte_red;
                byte byte_gray,byte_alpha_grayPixel;
                byte byte_gray_grayPixel;
                byte byte_gray_grayPixel_a;

                for (int i = 0; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] == 0)
                        continue;

                    // Source stride is two bytes: gray at even offsets, alpha at odd ones.
                    byte_gray = lockList[generatorPosition+(i<<1)];
                    byte_alpha_grayPixel = lockList[generatorPosition+(i<<1)+1];
                    if (childValues[childName + i] < 255)
                    {
                        // Mask scaling, as in the colour overloads.
                        byte_alpha_grayPixel = (byte)((byte_alpha_grayPixel * childValues[childName + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_grayPixel == 0)
                        continue;

                    // Top gray premultiplied by the masked alpha.
                    byte_gray_grayPixel_a = (byte)((byte_gray * byte_alpha_grayPixel + 255) >> 8);

                    // Destination stride is one byte per pixel.
                    byte_gray_grayPixel = dataDisposed[generatorToken + i];
                    byte_red = byte_gray_grayPixel;

                    // Gray 128 at alpha 255 over gray 200: top_a = 128 and the inverse top alpha
                    // is 0, so the result is (128 × 200 + 255) >> 8 = 100.
                    byte_red = (byte)((byte_gray_grayPixel_a * byte_red + byte_gray_grayPixel_a * (255 - byte_alpha) + byte_red * (255 - byte_alpha_grayPixel) + 255) >> 8);

                    // No alpha is stored, since the destination is gray only.
                    dataDisposed[generatorToken + i] = byte_red;
                }
            }
        }

        /// <summary>
        /// Opaque gray destination with a constant gray-alpha top: gray in the low byte of lockList
        /// and alpha in bits 8 to 15. The mask is generatorPosition from childValues.
        /// </summary>
        internal override void BuildMemory(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {

            // Fixed opaque bottom, as in the per-pixel gray overload.
            byte byte_alpha = 255;

            //constant top layer

            byte byte_red;
            byte byte_alpha_grayPixel;

            // The constant gray is read once; it is premultiplied inside the loop once the pixel's
            // mask is known.
            byte byte_gray_a = (byte)(lockList & 0xff);
            byte byte_gray_grayPixel;
            byte byte_gray_grayPixel_a;

            for (int i = 0; i < messageEnabled; i++)
            {
                if (generatorPosition[childValues + i] == 0)
                    continue;

                // Alpha is taken fresh from the constant for each pixel because the masked value
                // overwrites it.
                byte_alpha_grayPixel = (byte)((lockList >> 8) & 0xff);
                if (generatorPosition[childValues + i] < 255)
                {
                    byte_alpha_grayPixel = (byte)((byte_alpha_grayPixel * generatorPosition[childValues + i] + 255) >> 8);
                }

                // if top layer is invisible leave bottom layer untouched
                if (byte_alpha_grayPixel == 0)
                    continue;

                // Top gray premultiplied by the masked alpha.
                byte_gray_grayPixel_a = (byte)((byte_gray_a * byte_alpha_grayPixel + 255) >> 8);

                byte_gray_grayPixel = dataDisposed[generatorToken + i];
                byte_red = byte_gray_grayPixel;

                // Same opaque gray blend as the per-pixel overload.
                byte_red = (byte)((byte_gray_grayPixel_a * byte_red + byte_gray_grayPixel_a * (255 - byte_alpha) + byte_red * (255 - byte_alpha_grayPixel) + 255) >> 8);

                dataDisposed[generatorToken + i] = byte_red;
            }
        }

        /// <summary>
        /// Gray-alpha destination, two bytes per pixel (gray, then alpha), with a gray-alpha
        /// source. As in the colour overloads, a zero destination alpha takes the straight top
        /// gray and alpha.
        /// </summary>
        internal override void HideToolbox(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {

                // The bottom gray variable is reused for its premultiplied form and then for the
                // result.
                byte byte_alpha, byte_gray,byte_alpha_grayPixel;
                byte byte_gray_grayPixel;
                byte byte_gray_grayPixel_a;

                for (int i = 0; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] == 0)
                        continue;

                    // Source pixel i is two bytes: gray at 2i and alpha at 2i + 1.
                    byte_gray = lockList[generatorPosition+(i<<1)];
                    byte_alpha_grayPixel = lockList[generatorPosition+(i<<1)+1];
                    if (childValues[childName + i] < 255)
                    {
                        // Mask scaling before the zero-alpha skip.
                        byte_alpha_grayPixel = (byte)((byte_alpha_grayPixel * childValues[childName + i] + 255) >> 8);
                    }

                    // if top layer is invisible leave bottom layer untouched
                    if (byte_alpha_grayPixel == 0)
                        continue;

                    // Top gray premultiplied by the masked alpha.
                    byte_gray_grayPixel_a = (byte)((byte_gray * byte_alpha_grayPixel + 255) >> 8);

                    // Destination is also two bytes per pixel, gray then alpha.
                    byte_gray_grayPixel = dataDisposed[generatorToken + (i<<1)];
                    byte_alpha = dataDisposed[generatorToken + (i<<1)+1];

                    // A zero bottom alpha skips the premultiplied path and its division.
                    if (byte_alpha != 0)
                    {
                        // The destination gray is premultiplied by its alpha before the three-term sum is
                        // computed.
                        byte_gray_grayPixel = (byte)((byte_gray_grayPixel * byte_alpha + 255) >> 8);
                        // Gray 255 at alpha 255 over gray 100 at alpha 255 keeps 100: bottom
                        // premultiplied stays 100, both inverse alphas are 0, and (255 × 100 +
                        // 255) >> 8 = 100.
                        byte_gray_grayPixel = (byte)((byte_gray_grayPixel_a * byte_gray_grayPixel + byte_gray_grayPixel_a * (255 - byte_alpha) + byte_gray_grayPixel * (255 - byte_alpha_grayPixel) + 255) >> 8);

                        // Union alpha, never below the masked top alpha, so it is at least 1 here.
                        byte_alpha = (byte)(byte_alpha_grayPixel + byte_alpha - ((byte_alpha_grayPixel * byte_alpha + 255) >> 8));
                        // Back to straight gray by dividing by the new alpha, capped at 255.
                        byte_gray_grayPixel = (byte)System.Math.Min(255, byte_gray_grayPixel * 255 / byte_alpha);
                    }
                    else
                    {
                        // Straight top gray with the masked alpha.
                        byte_gray_grayPixel = byte_gray;
                        byte_alpha = byte_alpha_grayPixel;
                    }


                    // Gray and alpha written back to the same two-byte slot.
                    dataDisposed[generatorToken + (i<<1)] = byte_gray_grayPixel;
                    dataDisposed[generatorToken + (i<<1)+1] = byte_alpha;
                }
            }
        }

        /// <summary>
        /// Gray-alpha destination with a constant top: gray in the low byte of lockList and alpha
        /// in bits 8 to 15; the mask is generatorPosition from childValues.
        /// </summary>
        internal override void HideToolbox(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {
            //constant top layer

            byte byte_alpha, byte_alpha_grayPixel;

            // Constant gray unpacked once, before the loop.
            byte byte_gray_a = (byte)(lockList & 0xff);
            byte byte_gray_grayPixel;
            byte byte_gray_grayPixel_a;

            for (int i = 0; i < messageEnabled; i++)
            {
                if (generatorPosition[childValues + i] == 0)
                    continue;

                // Unpacked again per pixel because it is replaced by the masked value.
                byte_alpha_grayPixel = (byte)((lockList >> 8) & 0xff);
                if (generatorPosition[childValues + i] < 255)
                {
                    byte_alpha_grayPixel = (byte)((byte_alpha_grayPixel * generatorPosition[childValues + i] + 255) >> 8);
                }

                // if top layer is invisible leave bottom layer untouched
                if (byte_alpha_grayPixel == 0)
                    continue;

                // Premultiplied with this pixel's masked alpha.
                byte_gray_grayPixel_a = (byte)((byte_gray_a * byte_alpha_grayPixel + 255) >> 8);

                // Destination gray at 2i and alpha at 2i + 1.
                byte_gray_grayPixel = dataDisposed[generatorToken + (i<<1)];
                byte_alpha = dataDisposed[generatorToken + (i<<1)+1];

                // A zero bottom alpha takes the constant gray with the masked alpha.
                if (byte_alpha != 0)
                {
                    // Premultiply the bottom gray, then apply the same three-term sum as the
                    // per-pixel overload.
                    byte_gray_grayPixel = (byte)((byte_gray_grayPixel * byte_alpha + 255) >> 8);
                    byte_gray_grayPixel = (byte)((byte_gray_grayPixel_a * byte_gray_grayPixel + byte_gray_grayPixel_a * (255 - byte_alpha) + byte_gray_grayPixel * (255 - byte_alpha_grayPixel) + 255) >> 8);

                    // Union alpha; at least the masked top alpha, so the division below is never
                    // by zero.
                    byte_alpha = (byte)(byte_alpha_grayPixel + byte_alpha - ((byte_alpha_grayPixel * byte_alpha + 255) >> 8));
                    // Back to straight gray, capped at 255.
                    byte_gray_grayPixel = (byte)System.Math.Min(255, byte_gray_grayPixel * 255 / byte_alpha);
                }
                else
                {
                    // Straight constant gray, not the premultiplied one.
                    byte_gray_grayPixel = byte_gray_a;
                    byte_alpha = byte_alpha_grayPixel;
                }

                // Written back as gray, then alpha.
                dataDisposed[generatorToken + (i<<1)] = byte_gray_grayPixel;
                dataDisposed[generatorToken + (i<<1)+1] = byte_alpha;
            }
        }
    }
}
