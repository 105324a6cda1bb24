/*
 * Blends a run of source pixels into a destination row, one pixel at a time, with each pixel's
 * weight taken from a coverage byte. Each blend comes in two forms: one reads a matching source
 * row, and the other repeats one packed colour for every pixel. The pixel formats are: packed ARGB
 * ints or RGBA bytes (SplitBuilder), a two-byte value-plus-alpha source over one byte per pixel
 * (OrderTextFile), two-byte value-plus-alpha on both sides (ExitEditor), and RGBA over three-byte
 * RGB (CloseLine). In every path the source alpha is halved. Destinations that carry alpha get a
 * union alpha and a renormalised source weight, while those without alpha get a plain linear mix.
 */
using MivaFen.Render.Uwp;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so calls share no state. Each method writes only cancelInitialized pixels of
    /// lineSet, starting at colorInitialized, and reads coverage from its own offset with the same
    /// loop index.
    /// </summary>
    internal class Component : SelectionFactory
    {
        public Component() { }

        /// <summary>
        /// Both rows hold one int per pixel, with alpha in bits 24–31 followed by red, green and
        /// blue. The source is read from firstNames and the coverage bytes in categoryID are read
        /// from colorHandle.
        /// </summary>
        internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte srcA, dstA, srcR, srcG, srcB, dstR, dstG, dstB;
            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                // Scales source alpha by coverage with (a·m+255)>>8, close to a·m/255. Alpha 255
                // with coverage 128 gives (32640+255)>>8 = 128.
                srcA = (byte)(((((generatorAvailable[firstNames + i] >> 24) & 0xFF) * categoryID[colorHandle + i]) + 0xFF) >> 8);

                // Halving caps the effective alpha at 127, so the source is drawn at no more than
                // about half opacity. The 128 from the example becomes 64.
                srcA = (byte)(srcA / 2);

                // Zero alpha leaves the destination pixel untouched, and this also covers zero
                // coverage.
                if (srcA != 0)
                {
                    if (srcA == 0xFF)
                    {
                        lineSet[colorInitialized + i] = generatorAvailable[firstNames + i];
                    }
                    else
                    {
                        srcR = (byte)((generatorAvailable[firstNames + i] >> 16) & 0xFF);
                        srcG = (byte)((generatorAvailable[firstNames + i] >> 8) & 0xFF);
                        srcB = (byte)(generatorAvailable[firstNames + i] & 0xFF);

                        dstA = (byte)((lineSet[colorInitialized + i] >> 24) & 0xFF);
                        dstR = (byte)((lineSet[colorInitialized + i] >> 16) & 0xFF);
                        dstG = (byte)((lineSet[colorInitialized + i] >> 8) & 0xFF);
                        dstB = (byte)(lineSet[colorInitialized + i] & 0xFF);

                        // blend is the source weight in 0..1. For an opaque destination it is used
                        // as is, which gives a plain linear mix.
                        blend = srcA / 255d;

                        // For a destination that is not opaque, the result alpha is the union d +
                        // b − d·b, and blend is divided by it so the stored colour stays
                        // non-premultiplied. With dstA 0 the union equals blend, blend becomes 1,
                        // and the source colour replaces the destination's colour.
                        if (dstA != 0xFF)
                        {
                            dstBlend = dstA / 255d;

                            dstBlend = dstBlend + blend - (dstBlend * blend);

                            // The cast truncates. Example: dstA 128 with alpha 64 gives 128 + 64 −
                            // 32.125 = 159.875 in 255 units, which is stored as 159, and blend
                            // becomes about 0.40.
                            dstA = (byte)(dstBlend * 255d);

                            blend /= dstBlend;
                        }

                        // The two weights sum to 1, and blend never exceeds 1 because the union is
                        // at least blend. Each channel therefore stays within 0..255 and the casts
                        // only drop the fraction.
                        srcBlend = 1 - blend;

                        // On an opaque destination with srcA 64, blend is about 0.251, so red 0
                        // under source red 255 becomes about 64.
                        dstB = (byte)(dstB * srcBlend + srcB * blend);
                        dstG = (byte)(dstG * srcBlend + srcG * blend);
                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        // Shifts the channels back into one int. A dstA of 128 or more lands in
                        // the sign bit, and the int holds that without loss.
                        lineSet[colorInitialized + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour for all pixels. Here firstNames is the coverage
        /// array and categoryID is its start offset, and the colour is unpacked once before the
        /// loop.
        /// </summary>
        internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte srcA, dstA, dstR, dstG, dstB, srcR, srcG, srcB;
            srcA = (byte)((generatorAvailable >> 24) & 0xFF);
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            byte a;

            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                // The colour's alpha is scaled by this pixel's coverage and then halved, in the
                // same order as the array form.
                a = (byte)((srcA * firstNames[categoryID + i] + 0xFF) >> 8);

                a = (byte)(a / 2);

                if (a != 0)
                {
                    if (a == 0xFF)
                    {
                        lineSet[colorInitialized + i] = generatorAvailable;
                    }
                    else
                    {
                        dstA = (byte)((lineSet[colorInitialized + i] >> 24) & 0xFF);
                        dstR = (byte)((lineSet[colorInitialized + i] >> 16) & 0xFF);
                        dstG = (byte)((lineSet[colorInitialized + i] >> 8) & 0xFF);
                        dstB = (byte)(lineSet[colorInitialized + i] & 0xFF);

                        blend = a / 255d;

                        if (dstA != 0xFF)
                        {
                            dstBlend = dstA / 255d;

                            dstBlend = dstBlend + blend - (dstBlend * blend);

                            dstA = (byte)(dstBlend * 255d);

                            blend /= dstBlend;
                        }

                        srcBlend = 1 - blend;

                        dstB = (byte)(dstB * srcBlend + srcB * blend);
                        dstG = (byte)(dstG * srcBlend + srcG * blend);
                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        lineSet[colorInitialized + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order, so pixel i starts at offset + 4i in both rows
        /// while coverage advances one byte per pixel.
        /// </summary>
        internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte srcA, dstA, srcR, srcG, srcB, dstR, dstG, dstB;
            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                // Zero coverage skips the pixel before any source byte is read.
                if (categoryID[colorHandle + i] != 0)
                {
                    srcA = generatorAvailable[firstNames + (4 * i) + 3];

                    srcA = (byte)(srcA / 2);

                    if (srcA != 0)
                    {
                        srcR = generatorAvailable[firstNames + (4 * i)];
                        srcG = generatorAvailable[firstNames + (4 * i) + 1];
                        srcB = generatorAvailable[firstNames + (4 * i) + 2];

                        dstR = lineSet[colorInitialized + (4 * i)];
                        dstG = lineSet[colorInitialized + (4 * i) + 1];
                        dstB = lineSet[colorInitialized + (4 * i) + 2];
                        dstA = lineSet[colorInitialized + (4 * i) + 3];

                        // Coverage and halved alpha combine in floating point as m·a/255/255,
                        // without the integer rounding of the int forms. Coverage 255 and alpha
                        // 127 give 127/255 ≈ 0.498.
                        blend = (categoryID[colorHandle + i] * srcA) / 255d / 255d;

                        if (dstA != 0xFF)
                        {
                            dstBlend = dstA / 255d;

                            dstBlend = dstBlend + blend - (dstBlend * blend);

                            dstA = (byte)(dstBlend * 255d);

                            blend /= dstBlend;
                        }

                        srcBlend = 1 - blend;

                        dstB = (byte)(dstB * srcBlend + srcB * blend);
                        dstG = (byte)(dstG * srcBlend + srcG * blend);
                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        // All four bytes are written back. dstA keeps its old value when the
                        // destination was already opaque.
                        lineSet[colorInitialized + (4 * i)] = dstR;
                        lineSet[colorInitialized + (4 * i) + 1] = dstG;
                        lineSet[colorInitialized + (4 * i) + 2] = dstB;
                        lineSet[colorInitialized + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over RGBA bytes. Here the alpha is halved first and only then scaled by
        /// coverage in integer steps, for each covered pixel.
        /// </summary>
        internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcR, srcG, srcB;
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            byte a;

            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (firstNames[categoryID + i] != 0)
                {
                    a = (byte)((generatorAvailable >> 24) & 0xFF);

                    a = (byte)(a / 2);

                    if (a != 0)
                    {
                        // A colour alpha of 255 halves to 127, and with coverage 255,
                        // (127·255+255)>>8 = 127.
                        a = (byte)((a * firstNames[categoryID + i] + 0xFF) >> 8);

                        if (a == 0xFF)
                        {
                            lineSet[colorInitialized + (4 * i)] = srcR;
                            lineSet[colorInitialized + (4 * i) + 1] = srcG;
                            lineSet[colorInitialized + (4 * i) + 2] = srcB;
                            lineSet[colorInitialized + (4 * i) + 3] = a;
                        }
                        else
                        {
                            dstR = lineSet[colorInitialized + (4 * i)];
                            dstG = lineSet[colorInitialized + (4 * i) + 1];
                            dstB = lineSet[colorInitialized + (4 * i) + 2];
                            dstA = lineSet[colorInitialized + (4 * i) + 3];

                            blend = a / 255d;

                            if (dstA != 0xFF)
                            {
                                dstBlend = dstA / 255d;

                                dstBlend = dstBlend + blend - (dstBlend * blend);

                                dstA = (byte)(dstBlend * 255d);

                                blend /= dstBlend;
                            }

                            srcBlend = 1 - blend;

                            dstB = (byte)(dstB * srcBlend + srcB * blend);
                            dstG = (byte)(dstG * srcBlend + srcG * blend);
                            dstR = (byte)(dstR * srcBlend + srcR * blend);

                            lineSet[colorInitialized + (4 * i)] = dstR;
                            lineSet[colorInitialized + (4 * i) + 1] = dstG;
                            lineSet[colorInitialized + (4 * i) + 2] = dstB;
                            lineSet[colorInitialized + (4 * i) + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A two-byte source (value at 2i, alpha at 2i+1) goes into one byte per pixel with no
        /// alpha, so the result is a linear mix with no alpha step. In this method dstR holds the
        /// source value and srcR holds the destination byte.
        /// </summary>
        internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte srcR, dstR, srcB;
            double blend, srcBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (categoryID[colorHandle + i] != 0)
                {
                    srcB = generatorAvailable[firstNames + (2 * i) + 1];

                    srcB = (byte)(srcB / 2);

                    if (srcB != 0)
                    {
                        dstR = generatorAvailable[firstNames + (2 * i)];
                        srcR = lineSet[colorInitialized + i];

                        // Example: coverage 255 and source alpha 200, halved to 100, give blend ≈
                        // 0.392. A destination of 0 under a source value of 255 then becomes about
                        // 100.
                        blend = (categoryID[colorHandle + i] * srcB) / 255d / 255d;

                        srcBlend = 1 - blend;

                        srcR = (byte)(srcR * srcBlend + dstR * blend);

                        lineSet[colorInitialized + i] = srcR;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form: bits 8–15 of generatorAvailable are the alpha and bits 0–7 are the value.
        /// Higher bits are not read.
        /// </summary>
        internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte srcR, srcA, srcB;

            srcA = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            byte a;

            double blend, srcBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (firstNames[categoryID + i] != 0)
                {
                    // The halved alpha is the same for every pixel; only the coverage factor in
                    // blend changes from pixel to pixel.
                    a = (byte)(srcA / 2);

                    if (a != 0)
                    {
                        srcR = lineSet[colorInitialized + i];

                        blend = (firstNames[categoryID + i] * a) / 255d / 255d;

                        srcBlend = 1 - blend;

                        srcR = (byte)(srcR * srcBlend + srcB * blend);

                        lineSet[colorInitialized + i] = srcR;
                    }
                }
            }
        }

        /// <summary>
        /// Value-and-alpha bytes on both sides. The destination alpha gets the same union and
        /// renormalised weight as the colour forms, so a fully transparent destination pixel takes
        /// the source value outright.
        /// </summary>
        internal override void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte dstA, dstR, srcR, srcB;
            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (categoryID[colorHandle + i] != 0)
                {
                    srcB = generatorAvailable[firstNames + (2 * i) + 1];

                    srcB = (byte)(srcB / 2);

                    if (srcB != 0)
                    {
                        srcR = generatorAvailable[firstNames + (2 * i)];

                        dstR = lineSet[colorInitialized + (2 * i)];
                        dstA = lineSet[colorInitialized + (2 * i) + 1];
                        // Same floating-point weight as the RGBA byte form: coverage times halved
                        // alpha, divided by 255 twice.
                        blend = (categoryID[colorHandle + i] * srcB) / 255d / 255d;

                        if (dstA != 0xFF)
                        {
                            dstBlend = dstA / 255d;

                            dstBlend = dstBlend + blend - (dstBlend * blend);

                            dstA = (byte)(dstBlend * 255d);

                            blend /= dstBlend;
                        }

                        srcBlend = 1 - blend;

                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        // Both bytes are stored. The alpha byte is unchanged when the destination
                        // was already opaque.
                        lineSet[colorInitialized + (2 * i)] = dstR;
                        lineSet[colorInitialized + (2 * i) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form that reads alpha from bits 8–15 and the value from bits 0–7 of
        /// generatorAvailable.
        /// </summary>
        internal override void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte dstA, dstR, srcA, srcR;
            srcA = (byte)((generatorAvailable >> 8) & 0xFF);
            srcR = (byte)(generatorAvailable & 0xFF);

            byte a;

            double blend, srcBlend, dstBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (firstNames[categoryID + i] != 0)
                {
                    a = (byte)(srcA / 2);

                    if (a != 0)
                    {
                        dstR = lineSet[colorInitialized + (2 * i)];
                        dstA = lineSet[colorInitialized + (2 * i) + 1];
                        blend = (firstNames[categoryID + i] * a) / 255d / 255d;

                        if (dstA != 0xFF)
                        {
                            dstBlend = dstA / 255d;

                            dstBlend = dstBlend + blend - (dstBlend * blend);

                            dstA = (byte)(dstBlend * 255d);

                            blend /= dstBlend;
                        }

                        srcBlend = 1 - blend;

                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        lineSet[colorInitialized + (2 * i)] = dstR;
                        lineSet[colorInitialized + (2 * i) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// An RGBA source of four bytes per pixel goes into RGB with three bytes per pixel, so the
        /// strides differ (4i versus 3i). The destination has no alpha and counts as opaque, so it
        /// gets a plain linear mix.
        /// </summary>
        internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte srcA, srcR, srcG, srcB, dstR, dstG, dstB;
            double blend, srcBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (categoryID[colorHandle + i] != 0)
                {
                    srcA = generatorAvailable[firstNames + (4 * i) + 3];

                    srcA = (byte)(srcA / 2);

                    if (srcA != 0)
                    {
                        srcR = generatorAvailable[firstNames + (4 * i)];
                        srcG = generatorAvailable[firstNames + (4 * i) + 1];
                        srcB = generatorAvailable[firstNames + (4 * i) + 2];

                        dstR = lineSet[colorInitialized + (3 * i)];
                        dstG = lineSet[colorInitialized + (3 * i) + 1];
                        dstB = lineSet[colorInitialized + (3 * i) + 2];

                        // Coverage 128 with stored alpha 254, halved to 127, gives 128·127/65025 ≈
                        // 0.25, so each channel moves a quarter of the way toward the source.
                        blend = (categoryID[colorHandle + i] * srcA) / 255d / 255d;

                        srcBlend = 1 - blend;

                        dstB = (byte)(dstB * srcBlend + srcB * blend);
                        dstG = (byte)(dstG * srcBlend + srcG * blend);
                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        lineSet[colorInitialized + (3 * i)] = dstR;
                        lineSet[colorInitialized + (3 * i) + 1] = dstG;
                        lineSet[colorInitialized + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour over RGB bytes. The colour is unpacked once and only the coverage
        /// varies per pixel.
        /// </summary>
        internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte srcA, dstR, dstG, dstB;
            byte srcR, srcG, srcB;
            srcA = (byte)((generatorAvailable >> 24) & 0xFF);
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            byte a;

            double blend, srcBlend;

            for (int i = 0; i < cancelInitialized; i++)
            {
                if (firstNames[categoryID + i] != 0)
                {
                    a = (byte)(srcA / 2);

                    if (a != 0)
                    {
                        dstR = lineSet[colorInitialized + (3 * i)];
                        dstG = lineSet[colorInitialized + (3 * i) + 1];
                        dstB = lineSet[colorInitialized + (3 * i) + 2];

                        blend = (firstNames[categoryID + i] * a) / 255d / 255d;

                        srcBlend = 1 - blend;

                        dstB = (byte)(dstB * srcBlend + srcB * blend);
                        dstG = (byte)(dstG * srcBlend + srcG * blend);
                        dstR = (byte)(dstR * srcBlend + srcR * blend);

                        lineSet[colorInitialized + (3 * i)] = dstR;
                        lineSet[colorInitialized + (3 * i) + 1] = dstG;
                        lineSet[colorInitialized + (3 * i) + 2] = dstB;
                    }
                }
            }
        }
    }
}
