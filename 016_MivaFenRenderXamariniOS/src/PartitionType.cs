/*
 * Blends one span of pixels at a time with a per-channel soft-light rule, weighted by an 8-bit
 * coverage mask. The four CheckClient overrides pair a backdrop of packed ARGB ints or 4-byte RGBA
 * bytes with either a per-pixel layer or one solid ARGB color as the blend input. OrderPage blends
 * a 4-byte RGBA layer into a 3-byte RGB backdrop. Every pixel takes the same path: skip it on a
 * zero mask, scale the input by the mask into 0..1 values, normalize the backdrop, pick one of
 * three formula branches per channel, round back to bytes and, where the backdrop has alpha,
 * combine the alphas. No fields are shared, so each call touches only its own destination span.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// No fields are declared, so an instance holds no per-call state and one object can serve any
    /// number of spans; all work happens in the overrides below.
    /// </summary>
    class PartitionType : TreeNodeSerializer
    {
        /// <summary>
        /// Initializes a new instance of PartitionType class. 
        /// </summary>
        public PartitionType()
        {
        }

        /// <summary>
        /// Soft light layer onto backdrop using aRGB32 buffer. 
        /// </summary> 
        internal override void CheckClient(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // These locals hold one pixel's channels at a time, and the backdrop bytes are reused
            // to carry the rounded results back out.
            byte alphaBb, redBb, greenBb, blueBb;
            byte srcAlpha, redBlend, greenBlend, blueBlend;

            // Pixel i uses mask[maskOffset + i] and element i past each int offset, so all three
            // arrays must hold count entries past their offsets or indexing throws; a count of
            // zero or less writes nothing.
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the backdrop pixel exactly as it was, without reading
                // source or destination.
                if (mask[maskOffset + i] != 0)
                {
                    // The packed layout is alpha in bits 24 to 31, then red, green and blue; the &
                    // 0xff keeps only the 8 bits of each channel, even when the int is negative
                    // because alpha is 128 or more.
                    srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    redBlend = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    greenBlend = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    blueBlend = (byte)((source[sourceOffset + i] >> 0) & 0xff);

                    // Each input channel is multiplied by the mask and divided by 255 twice,
                    // giving a 0..1 value weighted by coverage; for example, red 255 with mask 128
                    // gives 255*128/65025 ≈ 0.502. The formulas below combine these as
                    // premultiplied values, so the source colour channels are not multiplied by
                    // source alpha.
                    double rForm = redBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double gForm = greenBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double bForm = blueBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    // aForm is the effective input opacity in 0..1 and is zero whenever either the
                    // source alpha or the mask byte is zero.
                    double aForm = srcAlpha * mask[maskOffset + i] / 255.0 / 255.0;

                    // With zero effective opacity the pixel would not change, so the backdrop is
                    // neither read nor rewritten.
                    if (aForm > 0)
                    {
                        alphaBb = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        redBb = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        greenBb = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        blueBb = (byte)((destination[destinationOffset + i] >> 0) & 0xff);

                        // Backdrop colour channels are normalized to 0..1 without dividing by
                        // alpha, so they enter the formulas as stored.
                        double rBb = redBb / 255.0;
                        double gBb = greenBb / 255.0;
                        double bBb = blueBb / 255.0;
                        // A backdrop alpha of zero is treated as 1/255 only in this normalized
                        // value, which keeps the rBb / aBb ratios below finite. The zero byte
                        // itself still feeds the alpha combination, so the result alpha then
                        // equals the mask-scaled input alpha.
                        double aBb = (alphaBb == 0 ? 1 : alphaBb) / 255.0;

                        // Rescales the byte alpha by the mask, using +255 then >> 8 in place of
                        // division by 255; for example, alpha 255 with mask 128 gives (32640 +
                        // 255) >> 8 = 128. At mask 255 the formula returns the same alpha, so the
                        // branch only skips work. Overwriting srcAlpha is harmless here because it
                        // is read again from the source for the next pixel.
                        if (mask[maskOffset + i] < 255)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

                        // When twice the input channel is below the input alpha, the darkening
                        // form is used; otherwise the polynomial form applies if the backdrop is
                        // at most one eighth of its alpha, and the square-root form applies in all
                        // other cases. Example: input 0.2 at opacity 1 over backdrop 0.5 with
                        // alpha 1 gives 0.5*(1 + (1 - 0.5)*(0.4 - 1)) = 0.35.
                        if (2 * rForm < aForm)
                        {
                            // The last two terms carry the input where the backdrop is transparent
                            // and the backdrop where the input is transparent, so both vanish when
                            // both are opaque.
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else if (8 * rBb <= aBb)
                        {
                            // This form applies when the ratio rBb / aBb is at most 0.125. The
                            // extra (3 - 8*ratio) factor scales the adjustment term and falls from
                            // 3 at ratio 0 to 2 at the threshold.
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm) * (3 - 8 * rBb / aBb)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else
                        {
                            // Moves the backdrop toward sqrt(ratio)*aBb. For example, backdrop
                            // 0.64 with alpha 1 and input 0.8 at opacity 1 gives 0.64 + (0.8 -
                            // 0.64)*(1.6 - 1) = 0.736, which rounds to byte 188.
                            rBb = (rBb * aForm) + (((Math.Sqrt(rBb / aBb) * aBb) - rBb) * (2 * rForm - aForm)) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }

                        // Green and blue repeat the same three-way rule independently, and each
                        // channel picks its branch from its own values.
                        if (2 * gForm < aForm)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else if (8 * gBb <= aBb)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm) * (3 - 8 * gBb / aBb)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else
                        {
                            gBb = (gBb * aForm) + (((Math.Sqrt(gBb / aBb) * aBb) - gBb) * (2 * gForm - aForm)) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }

                        if (2 * bForm < aForm)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else if (8 * bBb <= aBb)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm) * (3 - 8 * bBb / aBb)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else
                        {
                            bBb = (bBb * aForm) + (((Math.Sqrt(bBb / aBb) * aBb) - bBb) * (2 * bForm - aForm)) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }

                        // Adding 0.5 before the byte cast rounds to the nearest value, because the
                        // cast truncates; for example, 0.35*255 = 89.25 becomes 89.
                        redBb = (byte)((rBb * 255) + 0.5);
                        greenBb = (byte)((gBb * 255) + 0.5);
                        blueBb = (byte)((bBb * 255) + 0.5);
                        // Combines the alphas as a + b - a*b/255, with the same +255, >> 8
                        // division; for example, 128 combined with 128 gives 128 + 128 - 64 = 192,
                        // close to the exact 191.75.
                        alphaBb = (byte)(srcAlpha + alphaBb - ((srcAlpha * alphaBb + 0xff) >> 8));

                        // Repacks in the layout the pixel was read from. An alpha of 128 or more
                        // lands in the sign bit, so a negative int is the expected result.
                        destination[destinationOffset + i] = (alphaBb << 24) + (redBb << 16) + (greenBb << 8) + blueBb;
                    }
                }
            }
        }

        /// <summary>
        /// Soft light solid color onto backdrop using aRGB32 buffer.
        /// </summary> 
        internal override void CheckClient(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset )
        {
            // Uses the same per-pixel rule as the layer overload above, except that the input is
            // one ARGB color, so only the mask varies across the span.
            byte alphaBb, redBb, greenBb, blueBb;
            double redForm, greenForm, blueForm;

            // The colour is unpacked once, outside the loop, because it is constant for the whole
            // span.
            byte srcAlpha = (byte)((color >> 24) & 0xff);
            byte redBlend = (byte)((color >> 16) & 0xff);
            byte greenBlend = (byte)((color >> 8) & 0xff);
            byte blueBlend = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                // Zero-coverage pixels are skipped before any floating-point work.
                if (mask[maskOffset + i] != 0)
                {
                    redForm = redBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    greenForm = greenBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    blueForm = blueBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    // alphaForm is recomputed for each pixel because it depends on that pixel's
                    // mask byte.
                    double alphaForm = srcAlpha * mask[maskOffset + i] / 255.0 / 255.0;

                    if (alphaForm > 0)
                    {
                        alphaBb = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        redBb = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        greenBb = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        blueBb = (byte)((destination[destinationOffset + i] >> 0) & 0xff);

                        double rBb = redBb / 255.0;
                        double gBb = greenBb / 255.0;
                        double bBb = blueBb / 255.0;
                        double aBb = (alphaBb == 0 ? 1 : alphaBb) / 255.0;

                        // A separate layerAlpha is needed because srcAlpha lives across
                        // iterations, so scaling it in place would compound every earlier mask
                        // into later pixels; for example, two pixels at mask 128 would leave the
                        // second with 64 instead of 128.
                        byte layerAlpha = srcAlpha;
                        if (mask[maskOffset + i] < 255)
                            layerAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

                        if (2 * redForm < alphaForm)
                        {
                            rBb = (rBb * (alphaForm + ((1 - rBb / aBb) * (2 * redForm - alphaForm)))) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }
                        else if (8 * rBb <= aBb)
                        {
                            rBb = (rBb * (alphaForm + ((1 - rBb / aBb) * (2 * redForm - alphaForm) * (3 - 8 * rBb / aBb)))) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }
                        else
                        {
                            rBb = (rBb * alphaForm) + (((Math.Sqrt(rBb / aBb) * aBb) - rBb) * (2 * redForm - alphaForm)) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }

                        if (2 * greenForm < alphaForm)
                        {
                            gBb = (gBb * (alphaForm + ((1 - gBb / aBb) * (2 * greenForm - alphaForm)))) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }
                        else if (8 * gBb <= aBb)
                        {
                            gBb = (gBb * (alphaForm + ((1 - gBb / aBb) * (2 * greenForm - alphaForm) * (3 - 8 * gBb / aBb)))) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }
                        else
                        {
                            gBb = (gBb * alphaForm) + (((Math.Sqrt(gBb / aBb) * aBb) - gBb) * (2 * greenForm - alphaForm)) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }

                        if (2 * blueForm < alphaForm)
                        {
                            bBb = (bBb * (alphaForm + ((1 - bBb / aBb) * (2 * blueForm - alphaForm)))) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }
                        else if (8 * bBb <= aBb)
                        {
                            bBb = (bBb * (alphaForm + ((1 - bBb / aBb) * (2 * blueForm - alphaForm) * (3 - 8 * bBb / aBb)))) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }
                        else
                        {
                            bBb = (bBb * alphaForm) + (((Math.Sqrt(bBb / aBb) * aBb) - bBb) * (2 * blueForm - alphaForm)) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }

                        redBb = (byte)((rBb * 255) + 0.5);
                        greenBb = (byte)((gBb * 255) + 0.5);
                        blueBb = (byte)((bBb * 255) + 0.5);
                        // The alpha combination uses the mask-scaled layerAlpha, never the raw
                        // colour alpha.
                        alphaBb = (byte)(layerAlpha + alphaBb - ((layerAlpha * alphaBb + 0xff) >> 8));

                        // Writes back in packed ARGB like the layer variant; pixels skipped above
                        // keep their previous value.
                        destination[destinationOffset + i] = (alphaBb << 24) + (redBb << 16) + (greenBb << 8) + blueBb;
                    }
                }
            }
        }

        /// <summary>
        /// Soft light layer onto backdrop using RGBA32 buffer.
        /// </summary> 
        internal override void CheckClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // This byte-buffer variant of the layer blend stores each pixel as four bytes in R, G,
            // B, A order in both source and destination, while the mask still has one byte per
            // pixel.
            byte alphaBb, redBb, greenBb, blueBb;
            byte srcAlpha, redBlend, greenBlend, blueBlend;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source and destination offsets are byte offsets and pixel i starts at offset
                    // + 4*i, so each buffer needs 4*count bytes past its offset and the mask needs
                    // count bytes.
                    redBlend = source[sourceOffset + (4 * i) + 0];
                    greenBlend = source[sourceOffset + (4 * i) + 1];
                    blueBlend = source[sourceOffset + (4 * i) + 2];
                    srcAlpha = source[sourceOffset + (4 * i) + 3];

                    double rForm = redBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double gForm = greenBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double bForm = blueBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double aForm = srcAlpha * mask[maskOffset + i] / 255.0 / 255.0;

                    // Same early exit as the packed variant: zero effective opacity leaves the
                    // four destination bytes untouched.
                    if (aForm > 0)
                    {
                        redBb = destination[destinationOffset + (4 * i) + 0];
                        greenBb = destination[destinationOffset + (4 * i) + 1];
                        blueBb = destination[destinationOffset + (4 * i) + 2];
                        alphaBb = destination[destinationOffset + (4 * i) + 3];

                        double rBb = redBb / 255.0;
                        double gBb = greenBb / 255.0;
                        double bBb = blueBb / 255.0;
                        // Same zero-alpha guard as the packed variant, keeping the
                        // channel-to-alpha ratios finite.
                        double aBb = (alphaBb == 0 ? 1 : alphaBb) / 255.0;

                        // srcAlpha is read fresh from the source for each pixel, so scaling it in
                        // place does not leak into the next pixel.
                        if (mask[maskOffset + i] < 255)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

                        if (2 * rForm < aForm)
                        {
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else if (8 * rBb <= aBb)
                        {
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm) * (3 - 8 * rBb / aBb)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else
                        {
                            rBb = (rBb * aForm) + (((Math.Sqrt(rBb / aBb) * aBb) - rBb) * (2 * rForm - aForm)) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }

                        if (2 * gForm < aForm)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else if (8 * gBb <= aBb)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm) * (3 - 8 * gBb / aBb)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else
                        {
                            gBb = (gBb * aForm) + (((Math.Sqrt(gBb / aBb) * aBb) - gBb) * (2 * gForm - aForm)) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }

                        if (2 * bForm < aForm)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else if (8 * bBb <= aBb)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm) * (3 - 8 * bBb / aBb)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else
                        {
                            bBb = (bBb * aForm) + (((Math.Sqrt(bBb / aBb) * aBb) - bBb) * (2 * bForm - aForm)) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }

                        redBb = (byte)((rBb * 255) + 0.5);
                        greenBb = (byte)((gBb * 255) + 0.5);
                        blueBb = (byte)((bBb * 255) + 0.5);
                        alphaBb = (byte)(srcAlpha + alphaBb - ((srcAlpha * alphaBb + 0xff) >> 8));

                        // Channels are stored back in the order they were read, with alpha last.
                        destination[destinationOffset + (4 * i) + 0] = redBb;
                        destination[destinationOffset + (4 * i) + 1] = greenBb;
                        destination[destinationOffset + (4 * i) + 2] = blueBb;
                        destination[destinationOffset + (4 * i) + 3] = alphaBb;
                    }
                }
            }
        }

        /// <summary>
        /// Soft light solid color onto backdrop using RGBA32 buffer.
        /// </summary>
        internal override void CheckClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Blends a solid colour onto RGBA bytes. The colour argument is still a packed ARGB
            // int, so its channels come from shifts while the backdrop is read as bytes.
            byte alphaBb, redBb, greenBb, blueBb;

            byte srcAlpha = (byte)((color >> 24) & 0xff);
            byte redBlend = (byte)((color >> 16) & 0xff);
            byte greenBlend = (byte)((color >> 8) & 0xff);
            byte blueBlend = (byte)((color >> 0) & 0xff);

            // Pixel i reads mask byte maskOffset + i and destination bytes from destinationOffset
            // + 4*i.
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    double redForm = redBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double greenForm = greenBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double blueForm = blueBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double alphaForm = srcAlpha * mask[maskOffset + i] / 255.0 / 255.0;

                    if (alphaForm > 0)
                    {
                        redBb = destination[destinationOffset + (4 * i) + 0];
                        greenBb = destination[destinationOffset + (4 * i) + 1];
                        blueBb = destination[destinationOffset + (4 * i) + 2];
                        alphaBb = destination[destinationOffset + (4 * i) + 3];

                        double rBb = redBb / 255.0;
                        double gBb = greenBb / 255.0;
                        double bBb = blueBb / 255.0;
                        double aBb = (alphaBb == 0 ? 1 : alphaBb) / 255.0;

                        // As in the packed solid-colour overload, the loop-wide srcAlpha stays
                        // untouched and the mask-scaled copy goes into layerAlpha.
                        byte layerAlpha = srcAlpha;
                        if (mask[maskOffset + i] < 255)
                            layerAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

                        if (2 * redForm < alphaForm)
                        {
                            rBb = (rBb * (alphaForm + ((1 - rBb / aBb) * (2 * redForm - alphaForm)))) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }
                        else if (8 * rBb <= aBb)
                        {
                            rBb = (rBb * (alphaForm + ((1 - rBb / aBb) * (2 * redForm - alphaForm) * (3 - 8 * rBb / aBb)))) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }
                        else
                        {
                            rBb = (rBb * alphaForm) + (((Math.Sqrt(rBb / aBb) * aBb) - rBb) * (2 * redForm - alphaForm)) + (redForm * (1 - aBb)) + (rBb * (1 - alphaForm));
                        }

                        if (2 * greenForm < alphaForm)
                        {
                            gBb = (gBb * (alphaForm + ((1 - gBb / aBb) * (2 * greenForm - alphaForm)))) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }
                        else if (8 * gBb <= aBb)
                        {
                            gBb = (gBb * (alphaForm + ((1 - gBb / aBb) * (2 * greenForm - alphaForm) * (3 - 8 * gBb / aBb)))) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }
                        else
                        {
                            gBb = (gBb * alphaForm) + (((Math.Sqrt(gBb / aBb) * aBb) - gBb) * (2 * greenForm - alphaForm)) + (greenForm * (1 - aBb)) + (gBb * (1 - alphaForm));
                        }

                        if (2 * blueForm < alphaForm)
                        {
                            bBb = (bBb * (alphaForm + ((1 - bBb / aBb) * (2 * blueForm - alphaForm)))) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }
                        else if (8 * bBb <= aBb)
                        {
                            bBb = (bBb * (alphaForm + ((1 - bBb / aBb) * (2 * blueForm - alphaForm) * (3 - 8 * bBb / aBb)))) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }
                        else
                        {
                            bBb = (bBb * alphaForm) + (((Math.Sqrt(bBb / aBb) * aBb) - bBb) * (2 * blueForm - alphaForm)) + (blueForm * (1 - aBb)) + (bBb * (1 - alphaForm));
                        }

                        redBb = (byte)((rBb * 255) + 0.5);
                        greenBb = (byte)((gBb * 255) + 0.5);
                        blueBb = (byte)((bBb * 255) + 0.5);
                        // The result alpha combines the scaled layer alpha with the stored
                        // backdrop alpha.
                        alphaBb = (byte)(layerAlpha + alphaBb - ((layerAlpha * alphaBb + 0xff) >> 8));

                        destination[destinationOffset + (4 * i) + 0] = redBb;
                        destination[destinationOffset + (4 * i) + 1] = greenBb;
                        destination[destinationOffset + (4 * i) + 2] = blueBb;
                        destination[destinationOffset + (4 * i) + 3] = alphaBb;
                    }
                }
            }
        }

        /// <summary>
        /// Soft light layer onto backdrop using RGB24 buffer.
        /// </summary>
        internal override void OrderPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Blends a 4-byte RGBA layer into a 3-byte RGB backdrop. Source pixels step by four
            // bytes and destination pixels by three, so the two offsets advance at different
            // rates.
            byte alphaBb, redBb, greenBb, blueBb;
            byte srcAlpha, redBlend, greenBlend, blueBlend;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    redBlend = source[sourceOffset + (4 * i) + 0];
                    greenBlend = source[sourceOffset + (4 * i) + 1];
                    blueBlend = source[sourceOffset + (4 * i) + 2];
                    srcAlpha = source[sourceOffset + (4 * i) + 3];

                    double rForm = redBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double gForm = greenBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double bForm = blueBlend * mask[maskOffset + i] / 255.0 / 255.0;
                    double aForm = srcAlpha * mask[maskOffset + i] / 255.0 / 255.0;

                    // Pixels whose effective opacity is zero leave their three destination bytes
                    // unchanged.
                    if (aForm > 0)
                    {
                        // Destination pixel i starts at destinationOffset + 3*i, so that buffer
                        // needs 3*count bytes past its offset.
                        redBb = destination[destinationOffset + (3 * i) + 0];
                        greenBb = destination[destinationOffset + (3 * i) + 1];
                        blueBb = destination[destinationOffset + (3 * i) + 2];
                        // The backdrop has no alpha byte and counts as opaque, so aBb below is 1
                        // and every (1 - aBb) term drops out. The darkening branch then reduces to
                        // rBb*(aForm + (1 - rBb)*(2*rForm - aForm)) + rBb*(1 - aForm).
                        alphaBb = 255;

                        double rBb = redBb / 255.0;
                        double gBb = greenBb / 255.0;
                        double bBb = blueBb / 255.0;
                        double aBb = (alphaBb == 0 ? 1 : alphaBb) / 255.0;

                        if (mask[maskOffset + i] < 255)
                            srcAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

                        if (2 * rForm < aForm)
                        {
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else if (8 * rBb <= aBb)
                        {
                            rBb = (rBb * (aForm + ((1 - rBb / aBb) * (2 * rForm - aForm) * (3 - 8 * rBb / aBb)))) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }
                        else
                        {
                            rBb = (rBb * aForm) + (((Math.Sqrt(rBb / aBb) * aBb) - rBb) * (2 * rForm - aForm)) + (rForm * (1 - aBb)) + (rBb * (1 - aForm));
                        }

                        if (2 * gForm < aForm)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else if (8 * gBb <= aBb)
                        {
                            gBb = (gBb * (aForm + ((1 - gBb / aBb) * (2 * gForm - aForm) * (3 - 8 * gBb / aBb)))) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }
                        else
                        {
                            gBb = (gBb * aForm) + (((Math.Sqrt(gBb / aBb) * aBb) - gBb) * (2 * gForm - aForm)) + (gForm * (1 - aBb)) + (gBb * (1 - aForm));
                        }

                        if (2 * bForm < aForm)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else if (8 * bBb <= aBb)
                        {
                            bBb = (bBb * (aForm + ((1 - bBb / aBb) * (2 * bForm - aForm) * (3 - 8 * bBb / aBb)))) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }
                        else
                        {
                            bBb = (bBb * aForm) + (((Math.Sqrt(bBb / aBb) * aBb) - bBb) * (2 * bForm - aForm)) + (bForm * (1 - aBb)) + (bBb * (1 - aForm));
                        }

                        // Only colour is written back; the destination has no alpha channel, so no
                        // alpha combination is computed.
                        redBb = (byte)((rBb * 255) + 0.5);
                        greenBb = (byte)((gBb * 255) + 0.5);
                        blueBb = (byte)((bBb * 255) + 0.5);

                        destination[destinationOffset + (3 * i) + 0] = redBb;
                        destination[destinationOffset + (3 * i) + 1] = greenBb;
                        destination[destinationOffset + (3 * i) + 2] = blueBb;
                    }
                }
            }
        }
    }
}
