/*
 * Blends a run of incoming pixels into a buffer in place under a per-pixel coverage mask, keeping
 * for each channel the darker of the two alpha-weighted colours plus the parts each shows where
 * the other is transparent. Its overloads mirror AddinSet's layouts: packed ARGB ints, four-byte
 * RGBA, three-byte RGB taken as opaque and one-byte grey. Each is fed by a parallel array or one
 * packed constant. Each method skips zero coverage, scales every incoming channel and alpha by
 * coverage below 255, skips zero alpha, and overwrites the buffer pixel. System is imported for
 * Math.Min.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Unlike AddinSet, coverage here scales colour and alpha alike, and the blend uses only
    /// products, sums and Math.Min, with no division.
    /// </summary>
    internal class AspectDesigner : NodeDesigner
    {
        public AspectDesigner()
        {
        }

        /// <summary>
        /// Packed ARGB buffer from nextLine, fed by an ARGB array from userDataToken, with one
        /// coverage byte per pixel in lastReason from captionMap; manager pixels are processed.
        /// </summary>
        internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            // As in AddinSet, dst holds the incoming colour and src the buffer pixel that gets
            // overwritten.
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    // Top byte is alpha, then red, green, blue.
                    dstA = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                    dstR = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                    dstG = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                    dstB = (byte)((idToken[userDataToken + i]) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        // All four channels shrink by the same factor, so colour keeps its
                        // proportion to alpha. Example: red 200 under coverage 64 gives (12800 +
                        // 255) >> 8 = 50.
                        dstR = (byte)((dstR * lastReason[captionMap + i] + 255) >> 8);
                        dstG = (byte)((dstG * lastReason[captionMap + i] + 255) >> 8);
                        dstB = (byte)((dstB * lastReason[captionMap + i] + 255) >> 8);
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    // If coverage drives alpha to zero the buffer pixel is left as it was.
                    if (dstA != 0)
                    {
                        srcA = (byte)((activeCategory[nextLine + i] >> 24) & 0xFF);
                        srcR = (byte)((activeCategory[nextLine + i] >> 16) & 0xFF);
                        srcG = (byte)((activeCategory[nextLine + i] >> 8) & 0xFF);
                        srcB = (byte)((activeCategory[nextLine + i]) & 0xFF);

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        // These weights let each colour show through where the other is
                        // transparent.
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        // Each channel adds the smaller of incoming*srcA and buffer*dstA to both
                        // uncovered parts, then adds 255 and shifts by 8; + binds tighter than >>,
                        // so the shift covers the whole sum. Example, both alphas 255: incoming
                        // 100 over buffer 180 gives min(25500, 45900) + 0 + 0 + 255 = 25755, and
                        // 25755 >> 8 = 100.
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);
                        // Union of both alphas; a fully transparent buffer pixel (srcA 0) simply
                        // takes the incoming alpha.
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        // Repacked ARGB in the slot it was read from.
                        activeCategory[nextLine + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB colour for every pixel; userDataToken is the coverage array and lastReason
        /// its start index.
        /// </summary>
        internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // The constant is unpacked on every pixel because coverage scaling below
                    // overwrites all four dst channels.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstR = (byte)((dstR * userDataToken[lastReason + i] + 255) >> 8);
                        dstG = (byte)((dstG * userDataToken[lastReason + i] + 255) >> 8);
                        dstB = (byte)((dstB * userDataToken[lastReason + i] + 255) >> 8);
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    // A constant with zero alpha fails here for every pixel and leaves the buffer
                    // unchanged.
                    if (dstA != 0)
                    {
                        srcA = (byte)((activeCategory[nextLine + i] >> 24) & 0xFF);
                        srcR = (byte)((activeCategory[nextLine + i] >> 16) & 0xFF);
                        srcG = (byte)((activeCategory[nextLine + i] >> 8) & 0xFF);
                        srcB = (byte)((activeCategory[nextLine + i]) & 0xFF);

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        // Worked on red just above, with coverage bringing dstA to 128 and red to
                        // 50 over an opaque buffer red of 180: min(12750, 23040) + 0 + 180 * 127 +
                        // 255 = 35865, and 35865 >> 8 = 140.
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        activeCategory[nextLine + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA buffer and incoming array: pixel i starts at nextLine + 4*i and
        /// userDataToken + 4*i, while coverage moves one byte per pixel from captionMap.
        /// </summary>
        internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    // Bytes run R, G, B, A here, unlike the ARGB packing of the int overloads.
                    dstR = (byte)(idToken[userDataToken + 4 * i + 0]);
                    dstG = (byte)(idToken[userDataToken + 4 * i + 1]);
                    dstB = (byte)(idToken[userDataToken + 4 * i + 2]);
                    dstA = (byte)(idToken[userDataToken + 4 * i + 3]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        dstR = (byte)((dstR * lastReason[captionMap + i] + 255) >> 8);
                        dstG = (byte)((dstG * lastReason[captionMap + i] + 255) >> 8);
                        dstB = (byte)((dstB * lastReason[captionMap + i] + 255) >> 8);
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        // Buffer pixel in the same R, G, B, A order.
                        srcR = activeCategory[nextLine + 4 * i + 0];
                        srcG = activeCategory[nextLine + 4 * i + 1];
                        srcB = activeCategory[nextLine + 4 * i + 2];
                        srcA = activeCategory[nextLine + 4 * i + 3];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);
                        // Result alpha for the fourth byte; an opaque buffer pixel stays 255 for
                        // any incoming alpha.
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        // Written back byte by byte to the offsets they came from.
                        activeCategory[nextLine + 4 * i + 0] = srcR;
                        activeCategory[nextLine + 4 * i + 1] = srcG;
                        activeCategory[nextLine + 4 * i + 2] = srcB;
                        activeCategory[nextLine + 4 * i + 3] = srcA;
                    }
                }
            }
        }

        /// <summary>
        /// Constant colour packed as ARGB over an RGBA byte buffer, so the constant's alpha comes
        /// from its top byte while the buffer's sits fourth.
        /// </summary>
        internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // Fresh unpacking per pixel, since coverage overwrites all four dst values.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstR = (byte)((dstR * userDataToken[lastReason + i] + 255) >> 8);
                        dstG = (byte)((dstG * userDataToken[lastReason + i] + 255) >> 8);
                        dstB = (byte)((dstB * userDataToken[lastReason + i] + 255) >> 8);
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 4 * i + 0];
                        srcG = activeCategory[nextLine + 4 * i + 1];
                        srcB = activeCategory[nextLine + 4 * i + 2];
                        srcA = activeCategory[nextLine + 4 * i + 3];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        // With both alphas at 255 the result is min(incoming, buffer), so an
                        // opaque buffer channel can only stay or fall.
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        activeCategory[nextLine + 4 * i + 0] = srcR;
                        activeCategory[nextLine + 4 * i + 1] = srcG;
                        activeCategory[nextLine + 4 * i + 2] = srcB;
                        activeCategory[nextLine + 4 * i + 3] = srcA;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte RGB buffer fed by a four-byte RGBA array, advancing 3 and 4 bytes per pixel
        /// from nextLine and userDataToken respectively.
        /// </summary>
        internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstR, dstG, dstB, dstA;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    dstR = (byte)(idToken[userDataToken + 4 * i + 0]);
                    dstG = (byte)(idToken[userDataToken + 4 * i + 1]);
                    dstB = (byte)(idToken[userDataToken + 4 * i + 2]);
                    dstA = (byte)(idToken[userDataToken + 4 * i + 3]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        dstR = (byte)((dstR * lastReason[captionMap + i] + 255) >> 8);
                        dstG = (byte)((dstG * lastReason[captionMap + i] + 255) >> 8);
                        dstB = (byte)((dstB * lastReason[captionMap + i] + 255) >> 8);
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 3 * i + 0];
                        srcG = activeCategory[nextLine + 3 * i + 1];
                        srcB = activeCategory[nextLine + 3 * i + 2];
                        // The RGB buffer has no alpha, so each pixel is taken as opaque, which
                        // makes invSrcA zero below.
                        srcA = 255;

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        // With srcA at 255 the sum reduces to min(incoming*255, buffer*dstA) +
                        // buffer*(255 - dstA), before the +255 and shift.
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);

                        // Alpha is neither computed nor stored; the buffer keeps RGB only.
                        activeCategory[nextLine + 3 * i + 0] = srcR;
                        activeCategory[nextLine + 3 * i + 1] = srcG;
                        activeCategory[nextLine + 3 * i + 2] = srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB colour over a three-byte RGB buffer, coverage from userDataToken at
        /// lastReason.
        /// </summary>
        internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // Unpacked every pixel because coverage scaling rewrites these values.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstR = (byte)((dstR * userDataToken[lastReason + i] + 255) >> 8);
                        dstG = (byte)((dstG * userDataToken[lastReason + i] + 255) >> 8);
                        dstB = (byte)((dstB * userDataToken[lastReason + i] + 255) >> 8);
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 3 * i + 0];
                        srcG = activeCategory[nextLine + 3 * i + 1];
                        srcB = activeCategory[nextLine + 3 * i + 2];
                        // Set per pixel as an opaque buffer, matching the array overload.
                        srcA = 255;

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcR = (byte)(Math.Min(dstR * srcA, srcR * dstA) + dstR * invSrcA + srcR * invDstA + 255 >> 8);
                        srcG = (byte)(Math.Min(dstG * srcA, srcG * dstA) + dstG * invSrcA + srcG * invDstA + 255 >> 8);
                        srcB = (byte)(Math.Min(dstB * srcA, srcB * dstA) + dstB * invSrcA + srcB * invDstA + 255 >> 8);

                        // Three bytes per pixel, so pixel i begins at nextLine + 3*i.
                        activeCategory[nextLine + 3 * i + 0] = srcR;
                        activeCategory[nextLine + 3 * i + 1] = srcG;
                        activeCategory[nextLine + 3 * i + 2] = srcB;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte grey buffer from nextLine, fed by two-byte value/alpha pairs from
        /// userDataToken, with coverage from captionMap.
        /// </summary>
        internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            // srcA = 255 holds the grey buffer opaque for the whole call.
            byte srcA = 255, dstV, dstA;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    // Value first, then alpha, in each pair.
                    dstV = (byte)(idToken[userDataToken + 2 * i]);
                    dstA = (byte)(idToken[userDataToken + 2 * i + 1]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        // Coverage scales the grey value and the source alpha here.
                        dstV = (byte)((dstV * lastReason[captionMap + i] + 255) >> 8);
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        byte srcV = activeCategory[nextLine + i];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        // With srcA at 255, invSrcA is 0 and only the buffer's uncovered part
                        // carries over; for dstA 255 the result is simply min(dstV, srcV).
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcV = (byte)(Math.Min(dstV * srcA, srcV * dstA) + dstV * invSrcA + srcV * invDstA + 255 >> 8);

                        activeCategory[nextLine + i] = srcV;
                    }
                }
            }
        }

        /// <summary>
        /// Constant grey packs alpha in bits 8 to 15 and the value in bits 0 to 7; coverage comes
        /// from userDataToken starting at lastReason.
        /// </summary>
        internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA = 255, dstV, dstA;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // Higher bits of the constant are not read.
                    dstA = (byte)((idToken >> 8) & 0xFF);
                    dstV = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        // Value and alpha follow coverage. For example, 255 with mask 100 gives
                        // (25500 + 255) >> 8 = 100.
                        dstV = (byte)((dstV * userDataToken[lastReason + i] + 255) >> 8);
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    // Zero alpha after coverage leaves the pixel untouched.
                    if (dstA != 0)
                    {
                        byte srcV = activeCategory[nextLine + i];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Darken formula for each channel
                        srcV = (byte)(Math.Min(dstV * srcA, srcV * dstA) + dstV * invSrcA + srcV * invDstA + 255 >> 8);

                        activeCategory[nextLine + i] = srcV;
                    }
                }
            }
        }
    }
}
