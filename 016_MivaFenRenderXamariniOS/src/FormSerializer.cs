/*
 * Blends a source into a destination pixel buffer with the hard-light rule, under a per-pixel
 * coverage byte. The eight overrides differ only in pixel layout: packed 32-bit ARGB ints, 4-byte
 * R,G,B,A buffers, 3-byte R,G,B destinations with no stored alpha, and 1-byte single-channel
 * destinations fed by 2-byte value-plus-alpha sources. For each layout there is one variant whose
 * source is a per-pixel buffer and one whose source is a single packed constant. Every override
 * runs the same steps for each pixel. It skips zero coverage, scales the source by partial
 * coverage and skips a source whose alpha is now zero. Then it blends each colour channel, unions
 * the alphas where alpha is stored, and writes the result back in place.
 */
using CoreGraphics;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arrays and offsets passed in, and the
    /// destination array is the only thing a call modifies.
    /// </summary>
    class FormSerializer : ProcessHelper
    {
        public FormSerializer() : base()
        {
        }

        // Hard Light
        internal override void ResolveVector(int[] previousMessage
           , int firstColor, int generatorList,
           int[] queryInstance, int nextCategory,
           byte[] managerCollection, int cancelHandle)
        {
            // The unchecked block lets packing wrap rather than throw. For example, ca << 24 with
            // ca of 128 or more sets the sign bit and yields a negative int.
            unchecked
            {
                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                // generatorList is the pixel count. firstColor, nextCategory and cancelHandle are
                // the starting indexes into the destination, source and coverage arrays, and a
                // count of zero or less writes nothing.
                for (int i = 0; i < generatorList; i++)
                {
                    // A coverage byte of 0 leaves the destination pixel exactly as it was, so
                    // uncovered pixels cost only this one test.
                    if (managerCollection[cancelHandle + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack source pixel
                    sa = (byte)((queryInstance[nextCategory + i] >> 24) & 0xFF);
                    sr = (byte)((queryInstance[nextCategory + i] >> 16) & 0xFF);
                    sg = (byte)((queryInstance[nextCategory + i] >> 8) & 0xFF);
                    sb = (byte)((queryInstance[nextCategory + i] >> 0) & 0xFF);

                    // Premult premult
                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        // Alpha and colour take the coverage alike, so a partly covered pixel
                        // blends less strongly.
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                        sg = (byte)((sg * managerCollection[cancelHandle + i] + 255) >> 8);
                        sb = (byte)((sb * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination pixel
                    ca = (byte)((previousMessage[firstColor + i] >> 24) & 0xFF);
                    cr = (byte)((previousMessage[firstColor + i] >> 16) & 0xFF);
                    cg = (byte)((previousMessage[firstColor + i] >> 8) & 0xFF);
                    cb = (byte)((previousMessage[firstColor + i] >> 0) & 0xFF);

                    // invSa is 255 minus the destination alpha and invSc is 255 minus the source
                    // alpha. Each colour is weighted by how transparent the other layer is. With
                    // an opaque destination (ca = 255), invSa is 0 and the source's own term drops
                    // out.
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);
                    // n is the product of both alphas, at most 255 * 255 = 65025, and only the
                    // screen branch uses it.
                    n = sa * ca;
                    // Hard light picks its branch from the source: the multiply branch runs when
                    // 2*s < sa, otherwise the screen branch. Unlike exclusion, this branch has no
                    // + 255 rounding. Source colour channels are scaled by coverage like alpha, so
                    // the branch test compares colour and alpha on the same scale.
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);
                    // Multiply branch, worked: sg = 50, sa = 200 gives 100 < 200. With cg = 100,
                    // ca = 255, invSa = 0 and invSc = 55, the sum is 2*50*100 + 0 + 100*55 =
                    // 15500, and 15500 >> 8 = 60.
                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);
                    // Screen branch, worked: sb = 150, sa = 200 gives 300 >= 200. With cb = 100,
                    // ca = 255, n = 51000, 51000 - 2*155*50 = 35500, then 35500 + 0 + 5500 + 255 =
                    // 41255, and 41255 >> 8 = 161.
                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);
                    // Alpha is the union of both alphas, a + b - a*b/255, rounded up. Worked: sa =
                    // 128, ca = 255 gives 383 - ((32640 + 255) >> 8) = 383 - 128 = 255, so an
                    // opaque destination stays opaque.
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    // The four bytes sit in separate bit fields, so adding them packs the same
                    // bits an OR would.
                    previousMessage[firstColor + i] = (ca << 24) + (cr << 16) + (cg << 8) + (cb << 0);
                }
            }
        }


        // Hard Light
        internal override void ResolveVector(int[] previousMessage
           , int firstColor, int generatorList,
           int queryInstance, byte[] nextCategory,
           int managerCollection)
        {
            // Same blend as the per-pixel ARGB variant, but the source is one packed ARGB constant
            // in queryInstance. It is applied to every pixel, and the coverage bytes are read from
            // nextCategory starting at managerCollection.
            unchecked
            {
                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                // The constant is unpacked again on every pass because the coverage step
                // overwrites sa, sr, sg and sb in place. Hoisting the unpack out of the loop would
                // compound one pixel's scaling into the next.
                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack source pixel
                    sa = (byte)((queryInstance >> 24) & 0xFF);
                    sr = (byte)((queryInstance >> 16) & 0xFF);
                    sg = (byte)((queryInstance >> 8) & 0xFF);
                    sb = (byte)((queryInstance >> 0) & 0xFF);

                    // Premult premult
                    if (nextCategory[managerCollection + i] < 255)
                    {
                        // Coverage scaling, worked: sa = 200 at coverage 128 gives (25600 + 255)
                        // >> 8 = 100, so half coverage halves the alpha. Colour is scaled by the
                        // same factor so it stays in step with alpha.
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                        sg = (byte)((sg * nextCategory[managerCollection + i] + 255) >> 8);
                        sb = (byte)((sb * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination pixel
                    ca = (byte)((previousMessage[firstColor + i] >> 24) & 0xFF);
                    cr = (byte)((previousMessage[firstColor + i] >> 16) & 0xFF);
                    cg = (byte)((previousMessage[firstColor + i] >> 8) & 0xFF);
                    cb = (byte)((previousMessage[firstColor + i] >> 0) & 0xFF);

                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);
                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);
                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);
                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    previousMessage[firstColor + i] = (ca << 24) + (cr << 16) + (cg << 8) + (cb << 0);
                }
            }
        }


        /// <summary>
        /// Byte-buffer layout: both source and destination hold four bytes per pixel in R, G, B, A
        /// order. Pixel i starts at its array's offset plus 4*i, which is what i &lt;&lt; 2
        /// computes.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            unchecked
            {
                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (managerCollection[cancelHandle + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack input source color (with coverage applied)
                    sr = queryInstance[nextCategory + (i << 2)];
                    sg = queryInstance[nextCategory + (i << 2) + 1];
                    sb = queryInstance[nextCategory + (i << 2) + 2];
                    sa = queryInstance[nextCategory + (i << 2) + 3];

                    // At coverage 255 the formula would give back the same value anyway: 200
                    // becomes (51000 + 255) >> 8 = 200. This test therefore only saves the four
                    // multiplications.
                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                        sg = (byte)((sg * managerCollection[cancelHandle + i] + 255) >> 8);
                        sb = (byte)((sb * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i << 2)];
                    cg = previousMessage[firstColor + (i << 2) + 1];
                    cb = previousMessage[firstColor + (i << 2) + 2];
                    ca = previousMessage[firstColor + (i << 2) + 3];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    // From here the per-channel blend and alpha union match the packed-int
                    // variants. Only where the bytes are read and written differs.
                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);
                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);
                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    // All four bytes are written back in the same R, G, B, A order they were read,
                    // so later passes over this buffer see the same layout.
                    previousMessage[firstColor + (i << 2)] = cr;
                    previousMessage[firstColor + (i << 2) + 1] = cg;
                    previousMessage[firstColor + (i << 2) + 2] = cb;
                    previousMessage[firstColor + (i << 2) + 3] = ca;
                }
            }
        }


        /// <summary>
        /// Writes into an R, G, B, A byte buffer, but the constant source arrives packed as ARGB in
        /// an int. The shifts below pick alpha from the top byte even though alpha is the fourth
        /// byte in the destination.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {

            unchecked
            {

                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack source constant color
                    sa = (byte)((queryInstance >> 24) & 0xFF);
                    sr = (byte)((queryInstance >> 16) & 0xFF);
                    sg = (byte)((queryInstance >> 8) & 0xFF);
                    sb = (byte)((queryInstance >> 0) & 0xFF);

                    // Premult premult
                    if (nextCategory[managerCollection + i] < 255)
                    {
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                        sg = (byte)((sg * nextCategory[managerCollection + i] + 255) >> 8);
                        sb = (byte)((sb * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i << 2)];
                    cg = previousMessage[firstColor + (i << 2) + 1];
                    cb = previousMessage[firstColor + (i << 2) + 2];
                    ca = previousMessage[firstColor + (i << 2) + 3];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);
                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);
                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    previousMessage[firstColor + (i << 2)] = cr;
                    previousMessage[firstColor + (i << 2) + 1] = cg;
                    previousMessage[firstColor + (i << 2) + 2] = cb;
                    previousMessage[firstColor + (i << 2) + 3] = ca;
                }
            }
        }


        /// <summary>
        /// Destination pixels are three bytes, R, G, B, with no alpha stored. The source still uses
        /// four bytes per pixel in R, G, B, A order, so the two arrays advance at different
        /// strides.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            // The destination is treated as fully opaque. This makes invSa 0 and n equal to sa *
            // 255, and no alpha is ever computed or written for these pixels.
            int ca = 0xFF;
            unchecked
            {
                byte cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (managerCollection[cancelHandle + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack input source color (with coverage applied)
                    sr = queryInstance[nextCategory + (i << 2)];
                    sg = queryInstance[nextCategory + (i << 2) + 1];
                    sb = queryInstance[nextCategory + (i << 2) + 2];
                    sa = queryInstance[nextCategory + (i << 2) + 3];

                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                        sg = (byte)((sg * managerCollection[cancelHandle + i] + 255) >> 8);
                        sb = (byte)((sb * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i * 3)];
                    // The destination index steps by 3 per pixel (i * 3), while the source above
                    // steps by 4 (i << 2).
                    cg = previousMessage[firstColor + (i * 3) + 1];
                    cb = previousMessage[firstColor + (i * 3) + 2];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    // Worked with ca fixed at 255: sr = 150, sa = 200 and cr = 100 take the screen
                    // branch and give the same 161 as the four-channel case with an opaque
                    // destination.
                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);

                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);

                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);

                    // Only the three colour bytes are written; the destination keeps no alpha
                    // byte.
                    previousMessage[firstColor + (i * 3)] = cr;
                    previousMessage[firstColor + (i * 3) + 1] = cg;
                    previousMessage[firstColor + (i * 3) + 2] = cb;
                }
            }
        }


        /// <summary>
        /// Constant-source form of the three-byte blend. The packed ARGB constant is applied to
        /// every covered pixel, and the destination alpha is again taken as 255.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {

            int ca = 0xFF;

            unchecked
            {

                byte cr, cg, cb;
                byte sa, sr, sg, sb;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue;		//Skip this pixel

                    // Unpack source constant color
                    sa = (byte)((queryInstance >> 24) & 0xFF);
                    sr = (byte)((queryInstance >> 16) & 0xFF);
                    sg = (byte)((queryInstance >> 8) & 0xFF);
                    sb = (byte)((queryInstance >> 0) & 0xFF);

                    // Premult premult
                    if (nextCategory[managerCollection + i] < 255)
                    {
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                        sg = (byte)((sg * nextCategory[managerCollection + i] + 255) >> 8);
                        sb = (byte)((sb * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i * 3)];
                    cg = previousMessage[firstColor + (i * 3) + 1];
                    cb = previousMessage[firstColor + (i * 3) + 2];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);

                    cg = (byte)(((2 * sg < sa) ? 2 * sg * cg + sg * invSa + cg * invSc
                        : n - 2 * (ca - cg) * (sa - sg) + sg * invSa + cg * invSc + 255) >> 8);

                    cb = (byte)(((2 * sb < sa) ? 2 * sb * cb + sb * invSa + cb * invSc
                        : n - 2 * (ca - cb) * (sa - sb) + sb * invSa + cb * invSc + 255) >> 8);

                    // The output stride of 3 must match the stride used when reading; any other
                    // stride would shift channels between neighbouring pixels.
                    previousMessage[firstColor + (i * 3)] = cr;
                    previousMessage[firstColor + (i * 3) + 1] = cg;
                    previousMessage[firstColor + (i * 3) + 2] = cb;
                }
            }
        }


        /// <summary>
        /// Single-channel blend. The destination holds one byte per pixel, and the source holds two
        /// bytes per pixel, value then alpha, at offset plus 2*i (i &lt;&lt; 1). The destination is
        /// treated as opaque through ca = 255.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int ca = 0xFF;
            unchecked
            {
                byte cr;
                byte sa, sr;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (managerCollection[cancelHandle + i] == 0)
                        continue; // Skip this pixel

                    // Unpack input source color (with coverage applied)
                    sr = queryInstance[nextCategory + (i << 1)];
                    sa = queryInstance[nextCategory + (i << 1) + 1];

                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        // Both source bytes take the coverage, so the value and the alpha it is
                        // compared against stay on the same scale.
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + i];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    n = sa * ca;
                    // Only one channel is blended, so this single expression carries the whole
                    // result. For example, sr = 50, sa = 200 and cr = 100 give 60, the same as the
                    // multiply-branch example above.
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);

                    previousMessage[firstColor + i] = cr;
                }
            }

        }


        /// <summary>
        /// Constant form of the single-channel blend. Unlike the ARGB constants elsewhere, this
        /// constant carries the value in bits 0 to 7 and the alpha in bits 8 to 15.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            int ca = 0xFF;
            unchecked
            {
                byte cr;
                byte sa, sr;
                int n;

                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue; // Skip this pixel

                    // Unpack source constant color
                    sr = (byte)((queryInstance >> 0) & 0xFF);
                    // Only the low two bytes of the constant are read; anything in bits 16 to 31
                    // has no effect on the output.
                    sa = (byte)((queryInstance >> 8) & 0xFF);


                    if (nextCategory[managerCollection + i] < 255)
                    {
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + i];

                    // Compute "n"
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    // With ca fixed at 255, n is simply sa * 255 and invSa is 0 for every pixel.
                    n = sa * ca;
                    cr = (byte)(((2 * sr < sa) ? 2 * sr * cr + sr * invSa + cr * invSc
                        : n - 2 * (ca - cr) * (sa - sr) + sr * invSa + cr * invSc + 255) >> 8);

                    previousMessage[firstColor + i] = cr;
                }
            }
        }
    }
}
