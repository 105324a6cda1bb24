/*
 * Composites a row of pixels from a source buffer, or from one packed color, onto a target buffer
 * with a per-pixel mask, using the premultiplied lighten formula max(Sc*Da, Dc*Sa) + Sc*(1-Da) +
 * Dc*(1-Sa). All arithmetic is in 0..255 integers, with each product x*y/255 approximated by
 * (x*y+255)>>8. Overloads cover packed ARGB ints, 4-byte RGBA, 3-byte RGB, 1-byte gray and 2-byte
 * gray-plus-alpha targets. The mask scales the source alpha first; a zero mask or a zero resulting
 * alpha leaves the pixel alone. Targets with alpha get the union Sa + Da - Sa*Da, and targets
 * without alpha are treated as opaque.
 */
using System;
using MivaFen.Functions;

namespace MivaFen.Render.Mono
{
    internal class DialogStream : NodeEventArgs
    {
        public DialogStream()
        {
        }

        /// <summary>
        /// Lighten-blends packed ARGB ints, with alpha in bits 24-31 followed by red, green and
        /// blue. Both colors are premultiplied by their own alpha before the formula is applied,
        /// and the result is repacked into the target int.
        /// </summary>
        internal override void BatchBuildLine(int[] target, int targetOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcA, srcR, srcG, srcB;
                    byte srcPremR, srcPremG, srcPremB;
                    srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    srcB = (byte)((source[sourceOffset + i]) & 0xff);
                    // A full mask skips the scaling because (a*255+255)>>8 already returns a for
                    // every a in 0..255, so this test only saves work.
                    if (mask[maskOffset + i] < 0xff)
                    {
                        // Example: source alpha 200 with mask 128 gives (25600+255)>>8 = 100.
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    // Zero alpha after masking leaves the target pixel, including its alpha,
                    // untouched.
                    if (srcA != 0)
                    {

                        // Premultiplying: red 200 at alpha 128 becomes (25600+255)>>8 = 100.
                        srcPremR = (byte)((srcR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((srcG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((srcB * srcA + 0xff) >> 8);
                        dstA = (byte)((target[targetOffset + i] >> 24) & 0xff);
                        dstR = (byte)((target[targetOffset + i] >> 16) & 0xff);
                        dstG = (byte)((target[targetOffset + i] >> 8) & 0xff);
                        dstB = (byte)((target[targetOffset + i]) & 0xff);
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);

                        // The complements 255-alpha stand for (1-Da) and (1-Sa), scaled to the
                        // same 0..255 range as the alphas.
                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        // Each channel is max(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa), then
                        // shifted with the +255 rounding. Example: both pixels opaque, with source
                        // red 200 and target red 100, gives (51000+0+0+255)>>8 = 200, the lighter
                        // of the two. A premultiplied channel never exceeds its alpha, so the sum
                        // stays at most 255*255 and fits a byte after the shift.
                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        // Alpha union Sa + Da - Sa*Da/255, computed last because the channel lines
                        // above still need the old dstA. Example: 128 and 128 give 256 - 64 = 192.
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        // The fields do not overlap, so summing them equals OR-ing; an alpha of
                        // 128 or more yields a negative int with the intended bits.
                        target[targetOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for packed ARGB ints. The color's red, green and blue are split once
        /// before the loop, and the rest of the work matches the source-array overload.
        /// </summary>
        internal override void BatchBuildLine(int[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);
            byte srcPremR, srcPremG, srcPremB;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is read from the color again on each pixel because the mask scaling
                    // below overwrites srcA.
                    srcA = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {

                        // The color is premultiplied per pixel, since its effective alpha depends
                        // on this pixel's mask.
                        srcPremR = (byte)((colorR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((colorG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((colorB * srcA + 0xff) >> 8);
                        dstA = (byte)((target[targetOffset + i] >> 24) & 0xff);
                        dstR = (byte)((target[targetOffset + i] >> 16) & 0xff);
                        dstG = (byte)((target[targetOffset + i] >> 8) & 0xff);
                        dstB = (byte)((target[targetOffset + i]) & 0xff);
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);
                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        target[targetOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }
        /// <summary>
        /// 4-byte form with bytes R, G, B, A at offset 4*i in both source and target. It uses the
        /// same mask scaling, premultiplication, lighten formula and alpha union as the int
        /// overload.
        /// </summary>
        internal override void BatchBuildLine(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcR, srcG, srcB, srcA;
                    byte srcPremR, srcPremG, srcPremB;
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 0xff)
                    {
                        // Example: source alpha 255 with mask 64 gives (16320+255)>>8 = 64.
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {

                        srcPremR = (byte)((srcR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((srcG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((srcB * srcA + 0xff) >> 8);
                        dstR = target[targetOffset + 4 * i];
                        dstG = target[targetOffset + 4 * i + 1];
                        dstB = target[targetOffset + 4 * i + 2];
                        dstA = target[targetOffset + 4 * i + 3];
                        // The target is premultiplied by its stored alpha, so a transparent target
                        // contributes 0 and the source term Sc*(255-Da) dominates.
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);
                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        // The target alpha is updated only after all three channels, because their
                        // formulas read the old dstA and invDstA.
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        target[targetOffset + 4 * i] = dstR;
                        target[targetOffset + 4 * i + 1] = dstG;
                        target[targetOffset + 4 * i + 2] = dstB;
                        target[targetOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for RGBA byte targets, with the color packed as ARGB as in the int
        /// overloads. Its alpha is re-read on every pixel before the mask scales it.
        /// </summary>
        internal override void BatchBuildLine(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);
            byte srcPremR, srcPremG, srcPremB;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {

                        srcPremR = (byte)((colorR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((colorG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((colorB * srcA + 0xff) >> 8);
                        dstR = target[targetOffset + 4 * i];
                        dstG = target[targetOffset + 4 * i + 1];
                        dstB = target[targetOffset + 4 * i + 2];
                        dstA = target[targetOffset + 4 * i + 3];
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);
                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        target[targetOffset + 4 * i] = dstR;
                        target[targetOffset + 4 * i + 1] = dstG;
                        target[targetOffset + 4 * i + 2] = dstB;
                        target[targetOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels onto a 3-byte RGB target. The target has no alpha byte, so
        /// dstA is fixed at 255 for the whole row. That makes invDstA 0, dropping the Sc*(1-Da)
        /// term, and dstPrem equals the stored channel because (c*255+255)&gt;&gt;8 returns c.
        /// </summary>
        internal override void ReduceSelection(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA = 0xff;
            byte dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {

                    byte srcR, srcG, srcB, srcA;
                    byte srcPremR, srcPremG, srcPremB;
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 0xff)
                    {
                        // Masking scales source alpha with the same rounding as the other
                        // overloads before the zero test.
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)((srcR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((srcG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((srcB * srcA + 0xff) >> 8);
                        dstR = target[targetOffset + 3 * i];
                        dstG = target[targetOffset + 3 * i + 1];
                        dstB = target[targetOffset + 3 * i + 2];
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);

                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        // With Da 255 this reduces to max(Sc*255, Dc*Sa) + Dc*(255-Sa). Example:
                        // target 100 and source 200 at alpha 128 give Sc 100, then max(25500,
                        // 12800) + 100*127 = 38200, and (38200+255)>>8 = 150.
                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        // Only the three color bytes are written; the target has no alpha to
                        // update.
                        target[targetOffset + 3 * i] = dstR;
                        target[targetOffset + 3 * i + 1] = dstG;
                        target[targetOffset + 3 * i + 2] = dstB;
                    }
                }
            }

        }

        /// <summary>
        /// Solid-color form for 3-byte RGB targets, with dstA likewise fixed at 255. The color's
        /// channels are split once, and its alpha is re-read and masked for each pixel.
        /// </summary>
        internal override void ReduceSelection(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 0xff;
            byte dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte srcPremR, srcPremG, srcPremB;
                        srcPremR = (byte)((colorR * srcA + 0xff) >> 8);
                        srcPremG = (byte)((colorG * srcA + 0xff) >> 8);
                        srcPremB = (byte)((colorB * srcA + 0xff) >> 8);

                        dstR = target[targetOffset + 3 * i];
                        dstG = target[targetOffset + 3 * i + 1];
                        dstB = target[targetOffset + 3 * i + 2];
                        dstPremR = (byte)((dstR * dstA + 0xff) >> 8);
                        dstPremG = (byte)((dstG * dstA + 0xff) >> 8);
                        dstPremB = (byte)((dstB * dstA + 0xff) >> 8);
                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        // As in the source-array form, a target alpha of 255 leaves only the max
                        // term and the Dc*(255-Sa) term.
                        dstR = (byte)((Math.Max(srcPremR * dstA, dstPremR * srcA) + srcPremR * invDstA + dstPremR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((Math.Max(srcPremG * dstA, dstPremG * srcA) + srcPremG * invDstA + dstPremG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((Math.Max(srcPremB * dstA, dstPremB * srcA) + srcPremB * invDstA + dstPremB * invSrcA + 0xff) >> 8);
                        target[targetOffset + 3 * i] = dstR;
                        target[targetOffset + 3 * i + 1] = dstG;
                        target[targetOffset + 3 * i + 2] = dstB;
                    }
                }
            }

        }

        /// <summary>
        /// Blends a 2-byte gray-plus-alpha source (gray at 2*i, alpha at 2*i+1) onto a 1-byte gray
        /// target. The target is treated as opaque with dstA fixed at 255, so the lighten formula
        /// runs on a single channel.
        /// </summary>
        internal override void ExitXmlFile(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA = 0xff;
            byte dstGray, dstPremGray, srcPremGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcGray, srcA;
                    srcGray = source[sourceOffset + 2 * i];
                    srcA = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcA + 0xff) >> 8);
                        dstGray = target[targetOffset + i];
                        // With dstA 255 this returns dstGray unchanged, so the target is used as
                        // its own premultiplied value.
                        dstPremGray = (byte)((dstGray * dstA + 0xff) >> 8);

                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);
                        // Example: target gray 100 and source gray 200 at alpha 255 give
                        // max(51000, 25500) + 0 + 0, which shifts to 200.
                        dstGray = (byte)((Math.Max(srcPremGray * dstA, dstPremGray * srcA) + srcPremGray * invDstA + dstPremGray * invSrcA + 0xff) >> 8);
                        target[targetOffset + i] = dstGray;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-gray form in which the color holds alpha in bits 8-15 and gray in bits 0-7. Alpha
        /// is re-read on each pixel before the mask scales it.
        /// </summary>
        internal override void ExitXmlFile(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 0xff;
            byte dstGray, dstPremGray, srcA;
            byte colorGray = (byte)((color) & 0xff);
            byte srcPremGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        // The gray is premultiplied by the masked alpha, so a lower mask pulls the
                        // source term toward 0.
                        srcPremGray = (byte)((colorGray * srcA + 0xff) >> 8);
                        dstGray = target[targetOffset + i];
                        dstPremGray = (byte)((dstGray * dstA + 0xff) >> 8);

                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);
                        dstGray = (byte)((Math.Max(srcPremGray * dstA, dstPremGray * srcA) + srcPremGray * invDstA + dstPremGray * invSrcA + 0xff) >> 8);
                        target[targetOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a gray-plus-alpha source onto a gray-plus-alpha target, both laid out with gray
        /// at 2*i and alpha at 2*i+1. It is the single-channel form of the RGBA overloads and also
        /// updates the target alpha.
        /// </summary>
        internal override void ShowEditor(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstGray, dstPremGray, srcPremGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcGray, srcA;
                    srcGray = source[sourceOffset + 2 * i];
                    srcA = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcA + 0xff) >> 8);


                        dstGray = target[targetOffset + 2 * i];
                        dstA = target[targetOffset + 2 * i + 1];
                        // Unlike the 1-byte gray target, this one has a real alpha, so a
                        // transparent target premultiplies to 0 and the source gray takes over.
                        dstPremGray = (byte)((dstGray * dstA + 0xff) >> 8);

                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        dstGray = (byte)((Math.Max(srcPremGray * dstA, dstPremGray * srcA) + srcPremGray * invDstA + dstPremGray * invSrcA + 0xff) >> 8);
                        // The alpha is updated after the gray line because that line still needs
                        // the old dstA. Example: 255 over any target alpha gives 255.
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        target[targetOffset + 2 * i] = dstGray;
                        target[targetOffset + 2 * i + 1] = dstA;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-color counterpart of the overload above, with the color's gray in bits 0-7 and its
        /// alpha in bits 8-15.
        /// </summary>
        internal override void ShowEditor(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstGray, dstPremGray, srcA;
            byte colorGray = (byte)((color) & 0xff);
            byte srcPremGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)((colorGray * srcA + 0xff) >> 8);
                        dstGray = target[targetOffset + 2 * i];
                        dstA = target[targetOffset + 2 * i + 1];
                        dstPremGray = (byte)((dstGray * dstA + 0xff) >> 8);

                        byte invDstA = (byte)(0xff - dstA);
                        byte invSrcA = (byte)(0xff - srcA);

                        // The same lighten formula on one channel; the target alpha below is
                        // updated only after this line has used the old value.
                        dstGray = (byte)((Math.Max(srcPremGray * dstA, dstPremGray * srcA) + srcPremGray * invDstA + dstPremGray * invSrcA + 0xff) >> 8);
                        dstA = (byte)((srcA) + dstA - ((srcA * dstA + 0xff) >> 8));
                        target[targetOffset + 2 * i] = dstGray;
                        target[targetOffset + 2 * i + 1] = dstA;
                    }
                }
            }
        }
    }
}
