/*
 * Blends a row of pixels from a source buffer, or from one packed color, into a target buffer,
 * with each pixel weighted by a mask byte. Overloads cover packed 32-bit ARGB ints, 4-byte RGBA,
 * 3-byte RGB with no alpha, 1-byte gray, and 2-byte gray followed by alpha. Before any blending,
 * every variant halves the source or color alpha, so an opaque input contributes at most about
 * half weight. Targets that carry alpha get straight-alpha source-over: the new alpha is the union
 * of both alphas, and the source weight is rescaled by it. Targets without alpha simply
 * interpolate toward the source, and no method keeps state between calls.
 */
using MivaFen.Functions;
namespace MivaFen.Render.Mono
{
    internal class AssistantSettings : NodeEventArgs
    {
        public AssistantSettings()
        {
        }

        /// <summary>
        /// Blends count packed ARGB ints (alpha in bits 24-31, then red, green, blue) from source
        /// into target. The mask byte scales source alpha as (a*m+255)&gt;&gt;8, an integer
        /// approximation of a*m/255. A zero mask gives (0+255)&gt;&gt;8 = 0, so such a pixel is
        /// skipped without a separate mask test.
        /// </summary>
        internal override void BatchBuildLine(int[] target, int targetOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte srcA;
            for (int i = 0; i < count; i++)
            {
                // Example: source alpha 200 with mask 255 gives (51000+255)>>8 = 200, which the
                // next line halves to 100.
                srcA = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 0xff) >> 8);
                // Halving happens after the mask scaling and before the zero test, so the halved
                // value is the weight every later step uses.
                srcA = (byte)(srcA / 2);
                // A weight of zero leaves the target pixel, including its alpha, exactly as it
                // was.
                if (srcA != 0)
                {

                    if (srcA == 0xff)
                    {
                        target[targetOffset + i] = source[sourceOffset + i];
                    }
                    else
                    {
                        byte srcR, srcG, srcB;
                        byte dstA, dstR, dstG, dstB;
                        srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                        srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                        srcB = (byte)((source[sourceOffset + i]) & 0xff);
                        dstA = (byte)((target[targetOffset + i] >> 24) & 0xff);
                        dstR = (byte)((target[targetOffset + i] >> 16) & 0xff);
                        dstG = (byte)((target[targetOffset + i] >> 8) & 0xff);
                        dstB = (byte)((target[targetOffset + i]) & 0xff);

                        // Weights are doubles in 0..1, and each channel result below is truncated
                        // by its byte cast rather than rounded.
                        double alpha = ((double)srcA) / 0xff;
                        // An opaque target keeps alpha 255 and the unchanged weight; any other
                        // target alpha makes both alpha and weight get recomputed.
                        if (dstA != 0xff)
                        {
                            double combined = ((double)dstA) / 0xff;
                            // Coverage union a + b - a*b. Example: target alpha 128 (0.502) and
                            // weight 100 (0.392) give 0.697, which is stored as alpha 177 after
                            // truncation.
                            combined = combined + alpha - combined * alpha;
                            dstA = (byte)(combined * 0xff);
                            // Dividing by the new alpha keeps the color in straight,
                            // non-premultiplied form; in the example 0.392/0.697 gives a weight of
                            // 0.562. A fully transparent target makes combined equal alpha, so the
                            // weight becomes 1 and the source color is copied outright.
                            alpha = alpha / combined;
                        }
                        double inverse = 1d - alpha;
                        dstB = (byte)(dstB * inverse + srcB * alpha);
                        dstG = (byte)(dstG * inverse + srcG * alpha);
                        dstR = (byte)(dstR * inverse + srcR * alpha);
                        // The fields are added rather than OR-ed; they never overlap, so the sum
                        // equals the packed value. An alpha of 128 or more produces a negative int
                        // that still has the intended bits.
                        target[targetOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;

                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but one packed ARGB color is used for every pixel. Its
        /// color channels are unpacked once before the loop, while its alpha is rescaled by each
        /// pixel's mask byte inside the loop.
        /// </summary>
        internal override void BatchBuildLine(int[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstR, dstG, dstB, alphaValue;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                // The color alpha is scaled by this pixel's mask with the same (a*m+255)>>8
                // rounding and then halved; a mask of 0 yields 0 and skips the pixel.
                alphaValue = (byte)((((color >> 24) & 0xff) * mask[maskOffset + i] + 0xff) >> 8);
                alphaValue = (byte)(alphaValue / 2);
                if (alphaValue != 0)
                {


                    if (alphaValue == 0xff)
                    {
                        target[targetOffset + i] = color;
                    }
                    else
                    {

                        dstA = (byte)((target[targetOffset + i] >> 24) & 0xff);
                        dstR = (byte)((target[targetOffset + i] >> 16) & 0xff);
                        dstG = (byte)((target[targetOffset + i] >> 8) & 0xff);
                        dstB = (byte)((target[targetOffset + i]) & 0xff);

                        // The alpha union and weight rescaling below follow the same steps, with
                        // the same truncation, as in the source-array overload.
                        double alpha = ((double)alphaValue) / 0xff;
                        if (dstA != 0xff)
                        {
                            double combined = ((double)dstA) / 0xff;
                            combined = combined + alpha - combined * alpha;
                            dstA = (byte)(combined * 0xff);
                            alpha = alpha / combined;
                        }
                        double inverse = 1d - alpha;
                        dstB = (byte)(dstB * inverse + colorB * alpha);
                        dstG = (byte)(dstG * inverse + colorG * alpha);
                        dstR = (byte)(dstR * inverse + colorR * alpha);
                        target[targetOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }

        }

        /// <summary>
        /// Blends 4-byte pixels stored R, G, B, A at offset 4*i in both source and target. Unlike
        /// the int overloads, this one tests for a zero mask explicitly. The mask also enters the
        /// weight directly as mask*alpha/255/255 in floating point, with no integer rounding step.
        /// </summary>
        internal override void BatchBuildLine(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte srcA;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source alpha is the fourth byte of the pixel, and it is halved before the
                    // mask is applied.
                    srcA = source[sourceOffset + 4 * i + 3];
                    srcA = (byte)(srcA / 2);
                    if (srcA != 0)
                    {

                        byte srcR, srcG, srcB;
                        byte dstA, dstR, dstG, dstB;
                        srcR = source[sourceOffset + 4 * i];
                        srcG = source[sourceOffset + 4 * i + 1];
                        srcB = source[sourceOffset + 4 * i + 2];
                        dstR = target[targetOffset + 4 * i];
                        dstG = target[targetOffset + 4 * i + 1];
                        dstB = target[targetOffset + 4 * i + 2];
                        dstA = target[targetOffset + 4 * i + 3];
                        // The int product is at most 255*127 before the double divisions. Example:
                        // source alpha 255 halves to 127, and with mask 255 the weight is
                        // 255*127/255/255, about 0.498.
                        double alpha = mask[maskOffset + i] * srcA / 255d / 255d;

                        if (dstA != 0xff)
                        {
                            double combined = ((double)dstA) / 0xff;
                            combined = combined + alpha - combined * alpha;
                            dstA = (byte)(combined * 0xff);
                            alpha = alpha / combined;
                        }

                        double inverse = 1d - alpha;
                        dstB = (byte)(dstB * inverse + srcB * alpha);
                        dstG = (byte)(dstG * inverse + srcG * alpha);
                        dstR = (byte)(dstR * inverse + srcR * alpha);
                        // Channels are written back in the same R, G, B, A byte order they were
                        // read in.
                        target[targetOffset + 4 * i] = dstR;
                        target[targetOffset + 4 * i + 1] = dstG;
                        target[targetOffset + 4 * i + 2] = dstB;
                        target[targetOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant for 4-byte RGBA targets. The packed ARGB color is split into bytes
        /// once, and for each pixel its halved alpha is scaled by that pixel's mask.
        /// </summary>
        internal override void BatchBuildLine(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstR, dstG, dstB, dstA, alphaValue;
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {

                    // Alpha is extracted again for every pixel because the scaling line below
                    // overwrites alphaValue with a mask-dependent value.
                    alphaValue = (byte)((color >> 24) & 0xff);
                    alphaValue = (byte)(alphaValue / 2);
                    if (alphaValue != 0)
                    {

                        // This uses integer (a*m+255)>>8 rounding, unlike the floating-point
                        // product in the source-array overload. Example: alpha 255 halves to 127,
                        // and with mask 128 gives (16256+255)>>8 = 64.
                        alphaValue = (byte)((alphaValue * mask[maskOffset + i] + 0xff) >> 8);

                        if (alphaValue == 0xff)
                        {
                            target[targetOffset + 4 * i] = colorR;
                            target[targetOffset + 4 * i + 1] = colorG;
                            target[targetOffset + 4 * i + 2] = colorB;
                            target[targetOffset + 4 * i + 3] = alphaValue;
                        }
                        else
                        {
                            dstR = target[targetOffset + 4 * i];
                            dstG = target[targetOffset + 4 * i + 1];
                            dstB = target[targetOffset + 4 * i + 2];
                            dstA = target[targetOffset + 4 * i + 3];

                            double alpha = ((double)alphaValue) / 0xff;
                            if (dstA != 0xff)
                            {
                                double combined = ((double)dstA) / 0xff;
                                combined = combined + alpha - combined * alpha;
                                dstA = (byte)(combined * 0xff);
                                alpha = alpha / combined;
                            }
                            double inverse = 1d - alpha;
                            dstB = (byte)(dstB * inverse + colorB * alpha);
                            dstG = (byte)(dstG * inverse + colorG * alpha);
                            dstR = (byte)(dstR * inverse + colorR * alpha);
                            target[targetOffset + 4 * i] = dstR;
                            target[targetOffset + 4 * i + 1] = dstG;
                            target[targetOffset + 4 * i + 2] = dstB;
                            target[targetOffset + 4 * i + 3] = dstA;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray-plus-alpha source pixels (gray at 2*i, alpha at 2*i+1) into a 1-byte
        /// gray target. The target has no alpha, so each pixel is a plain linear interpolation:
        /// gray*(1-w) + srcGray*w, with w = mask*halvedAlpha/255/255.
        /// </summary>
        internal override void ExitXmlFile(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray, srcA, srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = source[sourceOffset + 2 * i + 1];
                    srcA = (byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        dstGray = target[targetOffset + i];
                        double alpha = mask[maskOffset + i] * srcA / 255d / 255d;
                        double inverse = 1d - alpha;
                        // Example: target 0 and source gray 255 with alpha 255 and mask 255 give w
                        // of about 0.498, so the target becomes roughly 127.
                        dstGray = (byte)(dstGray * inverse + srcGray * alpha);
                        target[targetOffset + i] = dstGray;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-gray variant in which the color holds alpha in bits 8-15 and gray in bits 0-7.
        /// Both are read once before the loop, so a halved alpha of 0 leaves every pixel unchanged.
        /// </summary>
        internal override void ExitXmlFile(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte alphaValue = (byte)((color >> 8) & 0xff);
            alphaValue = (byte)(alphaValue / 2);

            byte colorGray = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (alphaValue != 0)
                    {

                        dstGray = target[targetOffset + i];
                        // Same floating-point weight as the source-array form: the mask times the
                        // halved color alpha, divided by 255 twice.
                        double alpha = mask[maskOffset + i] * alphaValue / 255d / 255d;
                        double inverse = 1d - alpha;
                        dstGray = (byte)(dstGray * inverse + colorGray * alpha);
                        target[targetOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray-plus-alpha source pixels into a 2-byte gray-plus-alpha target. It
        /// applies the same alpha union and weight rescaling as the RGBA overloads, but to a single
        /// color channel.
        /// </summary>
        internal override void ShowEditor(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstGray, srcA, srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = source[sourceOffset + 2 * i + 1];
                    srcA = (byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        dstGray = target[targetOffset + 2 * i];
                        dstA = target[targetOffset + 2 * i + 1];
                        // Weight is mask times halved source alpha over 255*255, computed before
                        // any adjustment for the target alpha.
                        double alpha = mask[maskOffset + i] * srcA / 255d / 255d;
                        // A target alpha below 255 is combined with the weight and replaced by the
                        // union, and the weight is rescaled so the gray stays in straight form.
                        if (dstA != 0xff)
                        {
                            double combined = ((double)dstA) / 0xff;
                            combined = combined + alpha - combined * alpha;
                            dstA = (byte)(combined * 0xff);
                            alpha = alpha / combined;
                        }
                        double inverse = 1d - alpha;
                        dstGray = (byte)(dstGray * inverse + srcGray * alpha);
                        target[targetOffset + 2 * i] = dstGray;
                        // Gray and alpha are stored back at the same 2*i and 2*i+1 positions they
                        // were read from.
                        target[targetOffset + 2 * i + 1] = dstA;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-color counterpart of the overload above: the color's alpha comes from bits 8-15
        /// and its gray from bits 0-7. The extra braces around the loop only form a nested block.
        /// </summary>
        internal override void ShowEditor(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstGray;
            byte alphaValue = (byte)((color >> 8) & 0xff);
            alphaValue = (byte)(alphaValue / 2);
            byte colorGray = (byte)((color) & 0xff);

            {
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        if (alphaValue != 0)
                        {

                            dstGray = target[targetOffset + 2 * i];
                            dstA = target[targetOffset + 2 * i + 1];
                            // The alpha read outside the loop is already halved, so only the mask
                            // varies the weight from pixel to pixel.
                            double alpha = mask[maskOffset + i] * alphaValue / 255d / 255d;
                            if (dstA != 0xff)
                            {
                                double combined = ((double)dstA) / 0xff;
                                combined = combined + alpha - combined * alpha;
                                dstA = (byte)(combined * 0xff);
                                alpha = alpha / combined;
                            }
                            double inverse = 1d - alpha;
                            dstGray = (byte)(dstGray * inverse + colorGray * alpha);
                            target[targetOffset + 2 * i] = dstGray;
                            target[targetOffset + 2 * i + 1] = dstA;

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels, read at 4*i, into a 3-byte RGB target written at 3*i.
        /// The target has no alpha, so the result is a plain interpolation, and the source's alpha
        /// byte only shapes the weight.
        /// </summary>
        internal override void ReduceSelection(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstR, dstG, dstB, srcA, srcR, srcG, srcB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = source[sourceOffset + 4 * i + 3];
                    srcA = (byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        srcR = source[sourceOffset + 4 * i];
                        srcG = source[sourceOffset + 4 * i + 1];
                        srcB = source[sourceOffset + 4 * i + 2];
                        dstR = target[targetOffset + 3 * i];
                        dstG = target[targetOffset + 3 * i + 1];
                        dstB = target[targetOffset + 3 * i + 2];
                        // Example: source alpha 200 halves to 100, and with mask 255 the weight is
                        // 100/255, about 0.392, so each channel moves that fraction of the way
                        // toward the source.
                        double alpha = mask[maskOffset + i] * srcA / 255d / 255d;
                        double inverse = 1d - alpha;
                        dstB = (byte)(dstB * inverse + srcB * alpha);
                        dstG = (byte)(dstG * inverse + srcG * alpha);
                        dstR = (byte)(dstR * inverse + srcR * alpha);
                        target[targetOffset + 3 * i] = dstR;
                        target[targetOffset + 3 * i + 1] = dstG;
                        target[targetOffset + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant for 3-byte RGB targets. The color's alpha (bits 24-31) is halved
        /// once before the loop, and each mask byte scales it into the weight.
        /// </summary>
        internal override void ReduceSelection(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstR, dstG, dstB;
            byte alphaValue = (byte)((color >> 24) & 0xff);
            alphaValue = (byte)(alphaValue / 2);
            byte colorR = (byte)((color >> 16) & 0xff);
            byte colorG = (byte)((color >> 8) & 0xff);
            byte colorB = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (alphaValue != 0)
                    {

                        dstR = target[targetOffset + 3 * i];
                        dstG = target[targetOffset + 3 * i + 1];
                        dstB = target[targetOffset + 3 * i + 2];
                        // With mask 255 and color alpha 255, halved to 127, the weight is about
                        // 0.498.
                        double alpha = mask[maskOffset + i] * alphaValue / 255d / 255d;
                        double inverse = 1d - alpha;
                        dstB = (byte)(dstB * inverse + colorB * alpha);
                        dstG = (byte)(dstG * inverse + colorG * alpha);
                        dstR = (byte)(dstR * inverse + colorR * alpha);
                        target[targetOffset + 3 * i] = dstR;
                        target[targetOffset + 3 * i + 1] = dstG;
                        target[targetOffset + 3 * i + 2] = dstB;
                    }
                }
            }

        }
    }
}
