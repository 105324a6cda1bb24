/*
 * Blends source pixels into a destination buffer in place, one pixel at a time. For each colour
 * channel it keeps the lighter of the two premultiplied contributions and adds whatever each side
 * shows where the other is transparent. The overloads pair a destination layout with either a
 * per-pixel source buffer or one packed colour. The layouts are packed ARGB ints, four-byte
 * R,G,B,A, three-byte opaque RGB, one-byte opaque gray, and gray-then-alpha byte pairs. Every
 * overload follows the same path: skip on a zero mask byte, scale source alpha by a partial mask,
 * skip on zero alpha, premultiply both sides and combine. Layouts that store alpha then compute
 * the union alpha and divide back to straight colour.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds only overrides; each reads count pixels starting at the given offsets and one mask
    /// byte per pixel, and writes results back into pixels.
    /// </summary>
    internal class FormAttribute : TemplateScope
    {
        public FormAttribute()
        {
        }

        /// <summary>
        /// Blends packed ARGB ints from source into packed ARGB ints in pixels. Index i walks
        /// pixels, source and mask in step, so each array must hold at least count entries past its
        /// offset.
        /// </summary>
        internal override void SplitReference(int[] pixels, int offset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            int i = 0;
            while (i < count)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (mask[maskOffset + i] != 0)
                {
                    // The mask with 255 after each shift is needed because an int with alpha of
                    // 128 or more is negative, and >> sign-extends it.
                    srcA = (byte)(source[sourceOffset + i] >> 24 & 255);
                    srcR = (byte)(source[sourceOffset + i] >> 16 & 255);
                    srcG = (byte)(source[sourceOffset + i] >> 8 & 255);
                    srcB = (byte)(source[sourceOffset + i] & 255);
                    // A mask of 255 is treated as full coverage, so alpha is left unscaled.
                    if (mask[maskOffset + i] < 255)
                    {
                        // (a*b+255)>>8 approximates a*b/255, for example srcA 200 with mask 128
                        // gives (25600+255)>>8 = 100.
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    // Skipping zero alpha also keeps the later division safe, because the union
                    // alpha is never below srcA.
                    if (srcA != 0)
                    {
                        // Premultiplies colour by alpha with the same rounding, so 255 by 255
                        // stays 255 and 0 stays 0.
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        dstA = (byte)(pixels[offset + i] >> 24 & 255);
                        dstR = (byte)(pixels[offset + i] >> 16 & 255);
                        dstG = (byte)(pixels[offset + i] >> 8 & 255);
                        dstB = (byte)(pixels[offset + i] & 255);
                        // The destination is premultiplied by its own alpha, so a fully
                        // transparent destination contributes no colour.
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        // Premultiplied combine: the Max term keeps the lighter overlap, and the
                        // other two terms add each side's colour where the other is uncovered.
                        // Opaque red over opaque blue gives red max(255*255,0)+0+0+255 >> 8 = 255
                        // and blue 255 likewise, so the result is magenta.
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        // Union alpha, srcA + dstA - srcA*dstA/255. The subtracted term never
                        // exceeds dstA, so the result is at least srcA and never zero here.
                        // Transparent destination gives srcA; opaque on either side gives 255.
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        // Divide the premultiplied colour by the new alpha to store it straight.
                        dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
                        dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
                        dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
                        // Repacks alpha, red, green and blue into their byte lanes; with alpha of
                        // 128 or more the int is negative but carries the same bits.
                        pixels[offset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Same blend as the packed-source overload, with one packed ARGB colour used for every
        /// pixel.
        /// </summary>
        internal override void SplitReference(int[] pixels, int offset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcPR, srcPG, srcPB;
            // The colour channels never change, so they are unpacked once before the loop.
            byte srcR = (byte)(color >> 16 & 255);
            byte srcG = (byte)(color >> 8 & 255);
            byte srcB = (byte)(color & 255);
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is reloaded for each pixel because the mask scaling below overwrites
                    // srcA.
                    srcA = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        dstA = (byte)(pixels[offset + i] >> 24 & 255);
                        dstR = (byte)(pixels[offset + i] >> 16 & 255);
                        dstG = (byte)(pixels[offset + i] >> 8 & 255);
                        dstB = (byte)(pixels[offset + i] & 255);
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
                        dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
                        dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
                        pixels[offset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Byte-buffer form with four bytes per pixel in R,G,B,A order. Offset and sourceOffset are
        /// byte positions, while mask advances one byte per pixel.
        /// </summary>
        internal override void SplitReference(byte[] pixels, int offset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source channels are read in R,G,B,A order, unlike the packed int overloads
                    // that take alpha from the top byte.
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        // The destination uses the same four-byte R,G,B,A layout as the source.
                        dstR = pixels[offset + 4 * i];
                        dstG = pixels[offset + 4 * i + 1];
                        dstB = pixels[offset + 4 * i + 2];
                        dstA = pixels[offset + 4 * i + 3];
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        // Union alpha as in the packed overloads, at least srcA, so the divisions
                        // below cannot hit zero.
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
                        dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
                        dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
                        // All four bytes are written back, including the new alpha.
                        pixels[offset + 4 * i] = dstR;
                        pixels[offset + 4 * i + 1] = dstG;
                        pixels[offset + 4 * i + 2] = dstB;
                        pixels[offset + 4 * i + 3] = dstA;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Four-byte R,G,B,A destination with a single packed ARGB colour as source; channels come
        /// from the colour's byte lanes, not from byte order.
        /// </summary>
        internal override void SplitReference(byte[] pixels, int offset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcPR, srcPG, srcPB;
            byte srcR = (byte)(color >> 16 & 255);
            byte srcG = (byte)(color >> 8 & 255);
            byte srcB = (byte)(color & 255);
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset on every pixel since the partial mask scales srcA in place.
                    srcA = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = pixels[offset + 4 * i];
                        dstG = pixels[offset + 4 * i + 1];
                        dstB = pixels[offset + 4 * i + 2];
                        dstA = pixels[offset + 4 * i + 3];
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
                        dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
                        dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
                        pixels[offset + 4 * i] = dstR;
                        pixels[offset + 4 * i + 1] = dstG;
                        pixels[offset + 4 * i + 2] = dstB;
                        pixels[offset + 4 * i + 3] = dstA;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Blends four-byte R,G,B,A source pixels into a three-byte RGB destination that has no
        /// alpha and is treated as opaque.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // With destination alpha fixed at 255, premultiplying leaves dst unchanged and
            // dstInverse is 0. The union alpha would stay 255 for any srcA, so no alpha is stored
            // and no division back is needed.
            byte dstA = 255;
            byte dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The source keeps its four-byte stride while the destination uses three,
                    // hence 4 * i here and 3 * i below.
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = pixels[offset + 3 * i];
                        dstG = pixels[offset + 3 * i + 1];
                        dstB = pixels[offset + 3 * i + 2];
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        // With an opaque destination this reduces to max(srcP*255, dst*srcA) +
                        // dst*(255-srcA). For example, srcA 0 would give dst back, which is why
                        // zero alpha is skipped earlier.
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        // Only colour is written; the buffer has no alpha byte to update.
                        pixels[offset + 3 * i] = dstR;
                        pixels[offset + 3 * i + 1] = dstG;
                        pixels[offset + 3 * i + 2] = dstB;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Three-byte opaque RGB destination with one packed ARGB colour as source.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcPR, srcPG, srcPB;
            byte srcR = (byte)(color >> 16 & 255);
            byte srcG = (byte)(color >> 8 & 255);
            byte srcB = (byte)(color & 255);
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reloaded for each pixel because the mask scaling overwrites it.
                    srcA = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPR = (byte)(srcR * srcA + 255 >> 8);
                        srcPG = (byte)(srcG * srcA + 255 >> 8);
                        srcPB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = pixels[offset + 3 * i];
                        dstG = pixels[offset + 3 * i + 1];
                        dstB = pixels[offset + 3 * i + 2];
                        dstPR = (byte)(dstR * dstA + 255 >> 8);
                        dstPG = (byte)(dstG * dstA + 255 >> 8);
                        dstPB = (byte)(dstB * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstR = (byte)(Math.Max(srcPR * dstA, dstPR * srcA) + srcPR * dstInverse + dstPR * srcInverse + 255 >> 8);
                        dstG = (byte)(Math.Max(srcPG * dstA, dstPG * srcA) + srcPG * dstInverse + dstPG * srcInverse + 255 >> 8);
                        dstB = (byte)(Math.Max(srcPB * dstA, dstPB * srcA) + srcPB * dstInverse + dstPB * srcInverse + 255 >> 8);
                        pixels[offset + 3 * i] = dstR;
                        pixels[offset + 3 * i + 1] = dstG;
                        pixels[offset + 3 * i + 2] = dstB;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Blends gray-then-alpha source byte pairs into a one-byte-per-pixel gray destination
        /// treated as opaque.
        /// </summary>
        internal override void DeployAspect(byte[] pixels, int offset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // An opaque destination means dstPGray equals dstGray and the result alpha stays 255,
            // so only gray is stored.
            byte dstA = 255;
            byte dstGray, dstPGray, srcA, srcGray, srcPGray;
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source pairs are gray first, then alpha, at a stride of two bytes, while the
                    // destination and mask advance by one.
                    srcGray = source[sourceOffset + 2 * i];
                    srcA = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = pixels[offset + i];
                        dstPGray = (byte)(dstGray * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        // Same lighter-overlap combine on one channel; gray 200 at full alpha over
                        // gray 100 keeps 200.
                        dstGray = (byte)(Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * dstInverse + dstPGray * srcInverse + 255 >> 8);
                        pixels[offset + i] = dstGray;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Single-colour gray form: the low byte of color is gray and the next byte is alpha;
        /// higher bits are not read.
        /// </summary>
        internal override void DeployAspect(byte[] pixels, int offset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstGray, dstPGray, srcA, srcPGray;
            byte srcGray = (byte)(color & 255);
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha comes from bits 8 to 15 here, unlike the ARGB overloads that take it
                    // from the top byte.
                    srcA = (byte)(color >> 8 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = pixels[offset + i];
                        dstPGray = (byte)(dstGray * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstGray = (byte)(Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * dstInverse + dstPGray * srcInverse + 255 >> 8);
                        pixels[offset + i] = dstGray;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Gray-then-alpha source pairs into a destination of the same two-byte layout, so both
        /// alpha and gray are updated.
        /// </summary>
        internal override void SplitDockingPane(byte[] pixels, int offset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray, dstA, dstPGray, srcA, srcGray, srcPGray;
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcA = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = pixels[offset + 2 * i];
                        // Destination alpha is read per pixel here, so transparent gray pixels
                        // contribute no colour.
                        dstA = pixels[offset + 2 * i + 1];
                        dstPGray = (byte)(dstGray * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstGray = (byte)(Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * dstInverse + dstPGray * srcInverse + 255 >> 8);
                        // Union alpha is at least srcA, so the division below is never by zero.
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        // Converts back to straight gray with round-to-nearest and a cap at 255.
                        dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);
                        // Gray and alpha are both written back in pair order.
                        pixels[offset + 2 * i] = dstGray;
                        pixels[offset + 2 * i + 1] = dstA;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method

        /// <summary>
        /// Two-byte gray and alpha destination with one colour as source: gray in the low byte,
        /// alpha in bits 8 to 15.
        /// </summary>
        internal override void SplitDockingPane(byte[] pixels, int offset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray, dstA, dstPGray, srcA, srcPGray;
            byte srcGray = (byte)(color & 255);
            int i = 0;
            while (i < count)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset on every pixel because the partial mask scales srcA in place.
                    srcA = (byte)(color >> 8 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(srcA * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = pixels[offset + 2 * i];
                        dstA = pixels[offset + 2 * i + 1];
                        dstPGray = (byte)(dstGray * dstA + 255 >> 8);
                        byte dstInverse = (byte)(255 - dstA);
                        byte srcInverse = (byte)(255 - srcA);
                        dstGray = (byte)(Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * dstInverse + dstPGray * srcInverse + 255 >> 8);
                        // Same union alpha as the per-pixel overload; a transparent destination
                        // ends with exactly srcA.
                        dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);
                        pixels[offset + 2 * i] = dstGray;
                        pixels[offset + 2 * i + 1] = dstA;
                    }
                }
                i = i + 1;
            }
            return;
        }//end method
    }
}
