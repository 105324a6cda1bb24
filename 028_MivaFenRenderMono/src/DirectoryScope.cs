/*
 * Composites pixels onto a destination in place using a premultiplied lighten blend, for several
 * layouts: packed ARGB ints, R-G-B-A bytes, opaque R-G-B bytes, opaque gray bytes and gray-alpha
 * byte pairs. Each layout has one overload that takes a per-pixel source buffer and one that takes
 * a single packed color. Every method walks count pixels and skips any pixel whose mask byte is 0.
 * It then scales the source alpha by the mask and skips again when that alpha reaches 0. The rest
 * premultiplies both sides, keeps the lighter contribution per channel, adds the uncovered parts
 * and writes the result back. No state is kept between calls, and (x * y + 255) >> 8 serves as the
 * byte multiply throughout.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields, so the empty constructor and every override act only on the arrays passed in,
    /// and one instance can serve any number of calls.
    /// </summary>
    class DirectoryScope : PartitionSet
    {
        /// <summary>
        /// Initialize a new instance of the DirectoryScope class.
        /// </summary>
        public DirectoryScope()
        {
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// 32-bit (A)(R)(G)(B) incoming pixel and a 32-bit (A)(R)(G)(B) destination pixel.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // c, d and e hold the destination channels premultiplied by destination alpha; f and g
            // are the complements 255 - aD and 255 - aS, which weight the parts of each layer the
            // other one does not cover.
            byte c, d, e, f, g;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            // A count of zero or less runs no iteration and touches no array; otherwise mask,
            // source and destination each need count entries past their offsets, or the indexer
            // throws IndexOutOfRangeException.
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in bits 24 to 31, then red, green and blue; right-shifting a
                    // negative int sign-extends, so each channel is masked with 0xff after the
                    // shift.
                    aS = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    rS = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    gS = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    bS = (byte)(source[sourceOffset + i] & 0xff);

                    // (x * 255 + 255) >> 8 returns x for every byte x, so a full mask is skipped
                    // rather than computed. Otherwise the mask scales only the alpha: aS 255 with
                    // mask 128 gives (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    // A source whose alpha ends up 0 cannot change the pixel, so the destination
                    // is left untouched.
                    if (aS != 0)
                    {
                        // Premultiply the source colors by alpha; the result never exceeds aS,
                        // e.g. red 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        aD = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        rD = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        gD = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        bD = (byte)((destination[destinationOffset + i]) & 0xff);

                        // Destination channels are read unpremultiplied and are premultiplied here
                        // by their own alpha.
                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        f = (byte)(255 - aD);
                        g = (byte)(255 - aS);

                        // Premultiplied lighten: the larger of source times destination alpha and
                        // destination times source alpha, plus source where the destination is
                        // uncovered (f) and destination where the source is uncovered (g). Red 200
                        // at alpha 128 over opaque red 100 gives Sc 100, c 100, f 0 and g 127, so
                        // (25500 + 0 + 12700 + 255) >> 8 = 150. Because Sc never exceeds aS and c
                        // never exceeds aD, the sum stays at or below 65280, so the byte cast does
                        // not wrap.
                        rD = (byte)((Math.Max(rS * aD, c * aS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * aS) + gS * f + d * g + 255) >> 8);
                        bD = (byte)((Math.Max(bS * aD, e * aS) + bS * f + e * g + 255) >> 8);

                        // Alpha is the union of both coverages: two alphas of 128 give 128 + 128 -
                        // 64 = 192, and if either side is 255 the result is 255.
                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        // Repack as ARGB; an alpha of 128 or more lands in the sign bit, which the
                        // & 0xff after the shift on the next read strips again.
                        destination[destinationOffset + i] = ((int)(aD << 24)) | ((int)(rD << 16)) | ((int)(gD << 8)) | ((int)(bD));
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// solid color and a 32-bit (A)(R)(G)(B) destination pixel.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte c, d, e, f, g;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            // The color uses the same ARGB bit layout as the int pixels; its color channels are
            // unaffected by the mask, so they are unpacked once before the loop.
            byte rgbaR = (byte)((color >> 16) & 0xff);
            byte rgbaG = (byte)((color >> 8) & 0xff);
            byte rgbaB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is re-read from color on every pixel because the mask step below
                    // overwrites aS with a per-pixel value.
                    aS = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (aS != 0)
                    {
                        rS = (byte)((rgbaR * aS + 255) >> 8);
                        gS = (byte)((rgbaG * aS + 255) >> 8);
                        bS = (byte)((rgbaB * aS + 255) >> 8);

                        aD = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        rD = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        gD = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        bD = (byte)((destination[destinationOffset + i]) & 0xff);

                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        f = (byte)(255 - aD);
                        g = (byte)(255 - aS);

                        // The same lighten sum as the per-pixel ARGB overload; only the source
                        // colors differ, all taken from the one packed color.
                        rD = (byte)((Math.Max(rS * aD, c * aS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * aS) + gS * f + d * g + 255) >> 8);
                        bD = (byte)((Math.Max(bS * aD, e * aS) + bS * f + e * g + 255) >> 8);

                        // aD is replaced only now because the three color sums above still read
                        // the old destination alpha; moving this line earlier would change every
                        // channel.
                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        destination[destinationOffset + i] = ((int)(aD << 24)) | ((int)(rD << 16)) | ((int)(gD << 8)) | ((int)(bD));
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// 32-bit (R)(G)(B)(A) incoming pixel and a 32-bit (R)(G)(B)(A) destination pixel.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte c, d, e, f, g;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            // Each pixel takes four bytes in R, G, B, A order, so pixel i starts at offset + 4 * i
            // in both buffers, while the mask advances one byte per pixel.
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    rS = source[sourceOffset + 4 * i];
                    gS = source[sourceOffset + 4 * i + 1];
                    bS = source[sourceOffset + 4 * i + 2];
                    aS = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        rD = destination[destinationOffset + 4 * i];
                        gD = destination[destinationOffset + 4 * i + 1];
                        bD = destination[destinationOffset + 4 * i + 2];
                        aD = destination[destinationOffset + 4 * i + 3];

                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        f = (byte)(255 - aD);
                        g = (byte)(255 - aS);

                        rD = (byte)((Math.Max(rS * aD, c * aS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * aS) + gS * f + d * g + 255) >> 8);
                        bD = (byte)((Math.Max(bS * aD, e * aS) + bS * f + e * g + 255) >> 8);

                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        // The four bytes go back in place in the same R, G, B, A order they were
                        // read.
                        destination[destinationOffset + 4 * i] = rD;
                        destination[destinationOffset + 4 * i + 1] = gD;
                        destination[destinationOffset + 4 * i + 2] = bD;
                        destination[destinationOffset + 4 * i + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// solid color and a 32-bit (R)(G)(B)(A) destination pixel.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte c, d, e, f, g;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            // The solid color is still a packed int with alpha in the top byte and red, green and
            // blue below it, whatever the byte order of the destination.
            byte rgbaR = (byte)((color >> 16) & 0xff);
            byte rgbaG = (byte)((color >> 8) & 0xff);
            byte rgbaB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // In this overload bS carries the mask-scaled source alpha and aS the
                    // premultiplied blue; the arithmetic matches the other overloads with those
                    // two roles exchanged.
                    bS = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        bS = (byte)((bS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (bS != 0)
                    {
                        rS = (byte)((rgbaR * bS + 255) >> 8);
                        gS = (byte)((rgbaG * bS + 255) >> 8);
                        aS = (byte)((rgbaB * bS + 255) >> 8);

                        rD = destination[destinationOffset + 4 * i];
                        gD = destination[destinationOffset + 4 * i + 1];
                        bD = destination[destinationOffset + 4 * i + 2];
                        aD = destination[destinationOffset + 4 * i + 3];

                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        f = (byte)(255 - aD);
                        g = (byte)(255 - bS);

                        rD = (byte)((Math.Max(rS * aD, c * bS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * bS) + gS * f + d * g + 255) >> 8);
                        // Blue is built from aS, the premultiplied blue of rgbaB, against the
                        // destination's premultiplied blue e.
                        bD = (byte)((Math.Max(aS * aD, e * bS) + aS * f + e * g + 255) >> 8);

                        // The new alpha uses bS, the source alpha, together with the old
                        // destination alpha.
                        aD = (byte)(bS + aD - ((bS * aD + 255) >> 8));

                        destination[destinationOffset + 4 * i] = rD;
                        destination[destinationOffset + 4 * i + 1] = gD;
                        destination[destinationOffset + 4 * i + 2] = bD;
                        destination[destinationOffset + 4 * i + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// 32-bit (R)(G)(B)(A) incoming pixel and a 24-bit opaque (R)(G)(B) pixel.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The three-byte destination has no alpha channel and is treated as fully opaque, so
            // aD is fixed at 255 and never stored.
            byte aD = 0xff;
            byte c, d, e, f, g;
            byte aS, rS, gS, bS;
            byte rD, gD, bD;

            System.Int32 iterationCount = count;

            for (int i = 0; i < iterationCount; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    rS = source[sourceOffset + 4 * i];
                    gS = source[sourceOffset + 4 * i + 1];
                    bS = source[sourceOffset + 4 * i + 2];
                    aS = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        // Destination pixels are three bytes, R, G, B, at offset + 3 * i, while
                        // the source keeps four bytes per pixel at offset + 4 * i.
                        rD = destination[destinationOffset + 3 * i];
                        gD = destination[destinationOffset + 3 * i + 1];
                        bD = destination[destinationOffset + 3 * i + 2];

                        // With aD at 255, (x * 255 + 255) >> 8 returns x, so c, d and e equal the
                        // channels just read.
                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        // f is always 0 here, so the source-only term drops out and the sum
                        // reduces to max(Sc * 255, D * aS) + D * (255 - aS); the 200-over-100
                        // example at alpha 128 still yields 150.
                        f = (byte)(255 - aD);
                        g = (byte)(255 - aS);

                        rD = (byte)((Math.Max(rS * aD, c * aS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * aS) + gS * f + d * g + 255) >> 8);
                        bD = (byte)((Math.Max(bS * aD, e * aS) + bS * f + e * g + 255) >> 8);

                        // Only the three color bytes are written; the pixel stays opaque.
                        destination[destinationOffset + 3 * i] = rD;
                        destination[destinationOffset + 3 * i + 1] = gD;
                        destination[destinationOffset + 3 * i + 2] = bD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// solid color and a 24-bit opaque (R)(G)(B) destination pixel.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte aD = 0xff;
            byte c, d, e, f, g;
            byte aS, rS, gS, bS;
            byte rD, gD, bD;

            // Color channels are unpacked once; the color's alpha byte is read inside the loop
            // because the mask rescales it per pixel.
            byte rgbaR = (byte)((color >> 16) & 0xff);
            byte rgbaG = (byte)((color >> 8) & 0xff);
            byte rgbaB = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    aS = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rgbaR * aS + 255) >> 8);
                        gS = (byte)((rgbaG * aS + 255) >> 8);
                        bS = (byte)((rgbaB * aS + 255) >> 8);

                        rD = destination[destinationOffset + 3 * i];
                        gD = destination[destinationOffset + 3 * i + 1];
                        bD = destination[destinationOffset + 3 * i + 2];

                        c = (byte)((rD * aD + 255) >> 8);
                        d = (byte)((gD * aD + 255) >> 8);
                        e = (byte)((bD * aD + 255) >> 8);

                        f = (byte)(255 - aD);
                        g = (byte)(255 - aS);

                        rD = (byte)((Math.Max(rS * aD, c * aS) + rS * f + c * g + 255) >> 8);
                        gD = (byte)((Math.Max(gS * aD, d * aS) + gS * f + d * g + 255) >> 8);
                        bD = (byte)((Math.Max(bS * aD, e * aS) + bS * f + e * g + 255) >> 8);

                        destination[destinationOffset + 3 * i] = rD;
                        destination[destinationOffset + 3 * i + 1] = gD;
                        destination[destinationOffset + 3 * i + 2] = bD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for an 
        /// 8-bit (G)(A) incoming pixel and an 8-bit(G) destination pixel.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The single-byte gray destination is treated as opaque, so aD is the constant 255.
            byte aD = 0xff;
            byte b, c, f;
            byte aS, aaS, rD;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source pixels are two bytes, gray then alpha, at offset + 2 * i; the
                    // destination advances one byte per pixel.
                    c = source[sourceOffset + 2 * i];
                    aS = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        // aaS is the premultiplied source gray; it has to be taken before c is
                        // reused below as 255 - aD, which is always 0 here.
                        aaS = (byte)((c * aS + 255) >> 8);
                        rD = destination[destinationOffset + i];

                        // b equals rD because aD is 255.
                        b = (byte)((rD * aD + 255) >> 8);

                        c = (byte)(255 - aD);
                        f = (byte)(255 - aS);

                        // Gray lighten: with c at 0 this is max(aaS * 255, rD * aS) + rD * (255 -
                        // aS), so gray 200 at alpha 128 over gray 100 gives 150, as in the color
                        // overloads.
                        rD = (byte)((Math.Max(aaS * aD, b * aS) + aaS * c + b * f + 255) >> 8);

                        destination[destinationOffset + i] = rD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// solid color and an 8-bit(G) destination pixel.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte aD = 0xff;
            byte b, c, f;
            byte aS, aaS, rD;

            // The color packs gray in its low byte and alpha in the byte above; gray is unpacked
            // once since the mask never changes it.
            byte rgbaG = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is re-read for each pixel because the mask scaling below overwrites
                    // aS.
                    aS = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        aaS = (byte)((rgbaG * aS + 255) >> 8);
                        rD = destination[destinationOffset + i];

                        b = (byte)((rD * aD + 255) >> 8);

                        c = (byte)(255 - aD);
                        f = (byte)(255 - aS);

                        rD = (byte)((Math.Max(aaS * aD, b * aS) + aaS * c + b * f + 255) >> 8);

                        destination[destinationOffset + i] = rD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for an 8-bit (G)(A) incoming pixel 
        /// and 8-bit (G)(A) destination pixel.
        /// </summary>
        internal override void DetachPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte b, c, f;
            byte aS, aaS, aD, rD;
            
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    c = source[sourceOffset + 2 * i];
                    aS = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        aaS = (byte)((c  * aS + 255) >> 8);
                        
                        // The destination is gray then alpha, two bytes per pixel, at the same 2 *
                        // i offset as the source.
                        rD = destination[destinationOffset + 2 * i];
                        aD = destination[destinationOffset + 2 * i + 1];

                        // The destination gray is premultiplied by its own alpha before blending.
                        b = (byte)((rD * aD + 255) >> 8);

                        c = (byte)(255 - aD);
                        f = (byte)(255 - aS);

                        rD = (byte)((Math.Max(aaS * aD, b * aS) + aaS * c + b * f + 255) >> 8);
                        // The new alpha is the union of coverages; it is computed after rD so that
                        // the gray sum still uses the old aD.
                        aD = (byte)(aS + aD - ((aS  * aD + 255) >> 8));

                        destination[destinationOffset + 2 * i] = rD;
                        destination[destinationOffset + 2 * i + 1] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the lighten blend operation for a 
        /// solid color and an 8-bit (G)(A) destination pixel.
        /// </summary>
        internal override void DetachPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte b, c, d;
            byte aS, aaS, aD, rD;

            // Gray comes from the color's low byte and is read once; alpha comes from the next
            // byte up and is re-read per pixel below because masking alters it.
            byte rgbaG = (byte)(color & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    aS = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        aaS = (byte)((rgbaG * aS + 255) >> 8);

                        rD = destination[destinationOffset + 2 * i];
                        aD = destination[destinationOffset + 2 * i + 1];

                        b = (byte)((rD * aD + 255) >> 8);

                        c = (byte)(255 - aD);
                        d = (byte)(255 - aS);

                        // The same premultiplied gray lighten as the per-pixel gray-alpha
                        // overload, with d in the place of f.
                        rD = (byte)((Math.Max(aaS * aD, b * aS) + aaS * c + b * d + 255) >> 8);
                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        destination[destinationOffset + 2 * i] = rD;
                        destination[destinationOffset + 2 * i + 1] = aD;
                    }
                }
            }
        }
    }
}
