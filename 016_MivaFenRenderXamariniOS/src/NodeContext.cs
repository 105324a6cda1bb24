/*
 * Blends source pixels, or one constant colour, into a destination buffer in place, one pixel at a
 * time under a coverage mask, by overriding four FindView overloads from LineTable. Two overloads
 * use packed ints with alpha in the top byte, then red, green and blue. The other two use byte
 * arrays with four bytes per pixel in R, G, B, A order. For each covered pixel the source is
 * scaled by the mask and skipped if its alpha ends up zero. Colour then becomes s + d −
 * 2·min(s·dA, d·sA) / 255 and alpha becomes a + dA − a·dA / 255, with every channel handled as
 * premultiplied.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields and its constructor does nothing, so calls share no state and each pixel is
    /// handled independently.
    /// </summary>
    class NodeContext
        : LineTable
    {
        public NodeContext()
        {
        }

        /// <summary>
        /// Source and destination are packed ints read at the same pixel index; count pixels are
        /// processed, and the mask has one byte per pixel starting at maskOffset.
        /// </summary>
        internal override void FindView(int[] previousOutput, int outputOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;


            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel unread and unwritten.
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((source[sourceOffset + i] >> 24) & 0xff);
                    r = (byte) ((source[sourceOffset + i] >> 16) & 0xff);
                    g = (byte) ((source[sourceOffset + i] >> 8) & 0xff);
                    b = (byte) ((source[sourceOffset + i] >> 0) & 0xff);

                    // All four channels are scaled because the source is handled as premultiplied.
                    // (x·m + 255) >> 8 approximates x·m / 255: r = 200 with m = 128 gives 25855 >>
                    // 8 = 100. A mask of 255 skips this step, so full coverage keeps the source
                    // exact.
                    if(mask[maskOffset + i] < 255)
                    {
                        r = (byte) (((r * mask[maskOffset + i]) + 0xff) >> 8);
                        g = (byte) (((g * mask[maskOffset + i]) + 0xff) >> 8);
                        b = (byte) (((b * mask[maskOffset + i]) + 0xff) >> 8);
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    // A source with zero alpha after masking would change nothing, so the
                    // read-modify-write is skipped.
                    if (a != 0)
                    {
                        previousA = (byte) ((previousOutput[outputOffset + i] >> 24) & 0xff);
                        previousR = (byte) ((previousOutput[outputOffset + i] >> 16) & 0xff);
                        previousG = (byte) ((previousOutput[outputOffset + i] >> 8) & 0xff);
                        previousB = (byte) ((previousOutput[outputOffset + i] >> 0) & 0xff);

                        // Example with two opaque pixels: source 200 over destination 100 gives
                        // min = 25500, doubled and rounded to 200, so the result is 200 + 100 −
                        // 200 = 100. The byte cast keeps only the low eight bits; when each
                        // channel is no greater than its alpha, the exact value lies within 0 to
                        // 255.
                        previousR = (byte) (r + previousR - (((2 * Math.Min(r * previousA, previousR * a)) + 0xFF) >> 8));
                        previousG = (byte) (g + previousG - (((2 * Math.Min(g * previousA, previousG * a)) + 0xFF) >> 8));
                        previousB = (byte) (b + previousB - (((2 * Math.Min(b * previousA, previousB * a)) + 0xFF) >> 8));
                        // The alpha union of two opaque pixels is 255 + 255 − ((65025 + 255) >> 8)
                        // = 255.
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        // An alpha byte of 128 or more shifted into the top byte makes the int
                        // negative, but the bit pattern is still the ARGB value.
                        previousOutput[outputOffset + i] = (previousA << 24) + (previousR << 16) + (previousG << 8) + (previousB << 0);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, with one packed ARGB colour in place of a source array. The colour is
        /// unpacked again for each covered pixel because the mask scaling overwrites the channel
        /// locals.
        /// </summary>
        internal override void FindView(int[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 24) & 0xff);
                    r = (byte) ((color >> 16) & 0xff);
                    g = (byte) ((color >> 8) & 0xff);
                    b = (byte) ((color >> 0) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        r = (byte) (((r * mask[maskOffset + i]) + 0xff) >> 8);
                        g = (byte) (((g * mask[maskOffset + i]) + 0xff) >> 8);
                        b = (byte) (((b * mask[maskOffset + i]) + 0xff) >> 8);
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        previousA = (byte) ((previousOutput[outputOffset + i] >> 24) & 0xff);
                        previousR = (byte) ((previousOutput[outputOffset + i] >> 16) & 0xff);
                        previousG = (byte) ((previousOutput[outputOffset + i] >> 8) & 0xff);
                        previousB = (byte) ((previousOutput[outputOffset + i] >> 0) & 0xff);

                        previousR = (byte) (r + previousR - (((2 * Math.Min(r * previousA, previousR * a)) + 0xFF) >> 8));
                        previousG = (byte) (g + previousG - (((2 * Math.Min(g * previousA, previousG * a)) + 0xFF) >> 8));
                        previousB = (byte) (b + previousB - (((2 * Math.Min(b * previousA, previousB * a)) + 0xFF) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        previousOutput[outputOffset + i] = (previousA << 24) + (previousR << 16) + (previousG << 8) + (previousB << 0);
                    }
                }
            }
        }

        /// <summary>
        /// In the byte layout, pixel i takes four bytes at offset + 4·i in R, G, B, A order in both
        /// buffers. Both offsets are byte positions, while the mask is still indexed one byte per
        /// pixel.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int outputOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    r = source[sourceOffset + (4 * i) + 0];
                    g = source[sourceOffset + (4 * i) + 1];
                    b = source[sourceOffset + (4 * i) + 2];
                    a = source[sourceOffset + (4 * i) + 3];

                    if(mask[maskOffset + i] < 255)
                    {
                        r = (byte) (((r * mask[maskOffset + i]) + 0xff) >> 8);
                        g = (byte) (((g * mask[maskOffset + i]) + 0xff) >> 8);
                        b = (byte) (((b * mask[maskOffset + i]) + 0xff) >> 8);
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        previousR = previousOutput[outputOffset + (4 * i) + 0];
                        previousG = previousOutput[outputOffset + (4 * i) + 1];
                        previousB = previousOutput[outputOffset + (4 * i) + 2];
                        previousA = previousOutput[outputOffset + (4 * i) + 3];

                        previousR = (byte) (r + previousR - (((2 * Math.Min(r * previousA, previousR * a)) + 0xFF) >> 8));
                        previousG = (byte) (g + previousG - (((2 * Math.Min(g * previousA, previousG * a)) + 0xFF) >> 8));
                        previousB = (byte) (b + previousB - (((2 * Math.Min(b * previousA, previousB * a)) + 0xFF) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        previousOutput[outputOffset + (4 * i) + 0] = previousR;
                        previousOutput[outputOffset + (4 * i) + 1] = previousG;
                        previousOutput[outputOffset + (4 * i) + 2] = previousB;
                        previousOutput[outputOffset + (4 * i) + 3] = previousA;
                    }
                }
            }
        }

        /// <summary>
        /// The colour is packed as ARGB from high byte to low, but it is written into the byte
        /// buffer in R, G, B, A order.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int outputOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte previousA, previousR, previousG, previousB;
            byte a, r, g, b;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a = (byte) ((color >> 24) & 0xff);
                    r = (byte) ((color >> 16) & 0xff);
                    g = (byte) ((color >> 8) & 0xff);
                    b = (byte) ((color >> 0) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        r = (byte) (((r * mask[maskOffset + i]) + 0xff) >> 8);
                        g = (byte) (((g * mask[maskOffset + i]) + 0xff) >> 8);
                        b = (byte) (((b * mask[maskOffset + i]) + 0xff) >> 8);
                        a = (byte) (((a * mask[maskOffset + i]) + 0xff) >> 8);
                    }

                    if (a != 0)
                    {
                        previousR = previousOutput[outputOffset + (4 * i) + 0];
                        previousG = previousOutput[outputOffset + (4 * i) + 1];
                        previousB = previousOutput[outputOffset + (4 * i) + 2];
                        previousA = previousOutput[outputOffset + (4 * i) + 3];

                        previousR = (byte) (r + previousR - (((2 * Math.Min(r * previousA, previousR * a)) + 0xFF) >> 8));
                        previousG = (byte) (g + previousG - (((2 * Math.Min(g * previousA, previousG * a)) + 0xFF) >> 8));
                        previousB = (byte) (b + previousB - (((2 * Math.Min(b * previousA, previousB * a)) + 0xFF) >> 8));
                        previousA = (byte) (a + previousA - (((a * previousA) + 0xff) >> 8));

                        previousOutput[outputOffset + (4 * i) + 0] = previousR;
                        previousOutput[outputOffset + (4 * i) + 1] = previousG;
                        previousOutput[outputOffset + (4 * i) + 2] = previousB;
                        previousOutput[outputOffset + (4 * i) + 3] = previousA;
                    }
                }
            }
        }
    }
}
