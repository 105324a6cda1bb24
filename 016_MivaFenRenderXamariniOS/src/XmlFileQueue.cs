/*
 * Blends a source into a destination pixel buffer with the exclusion rule, under a per-pixel
 * coverage byte. There are four overrides. Two write packed 32-bit ARGB ints and two write 4-byte
 * R,G,B,A buffers, and each layout has a per-pixel source variant and a single-constant source
 * variant. Each pixel is skipped when its coverage is zero or its coverage-scaled source alpha is
 * zero. Otherwise each colour channel gets the exclusion result, the alpha becomes the union of
 * both alphas, and the pixel is written back in place.
 */
using CoreGraphics;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields; each call reads only its arguments and changes only the destination array
    /// it is given.
    /// </summary>
    class XmlFileQueue : ProcessHelper
    {
        public XmlFileQueue() : base()
        {
        }

        /// <summary>
        /// Per-pixel ARGB variant. generatorList pixels are read from queryInstance starting at
        /// nextCategory and written into previousMessage starting at firstColor, with coverage
        /// taken from managerCollection starting at cancelHandle.
        /// </summary>
        internal override void ResolveVector(
            int[] previousMessage, int firstColor, int generatorList,
            int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            unchecked
            {
                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;

                for (int i = 0; i < generatorList; i++)
                {
                    if (managerCollection[cancelHandle + i] == 0)
                        continue; // Skip this pixel

                    // Unpack input source color (with coverage applied)
                    sa = (byte)((queryInstance[nextCategory + i] >> 24) & 0xFF);
                    sr = (byte)((queryInstance[nextCategory + i] >> 16) & 0xFF);
                    sg = (byte)((queryInstance[nextCategory + i] >> 8) & 0xFF);
                    sb = (byte)((queryInstance[nextCategory + i] >> 0) & 0xFF);

                    // Colour is scaled before alpha here, unlike the order in the hard-light
                    // blends. Each channel is scaled on its own, so the order does not change the
                    // result.
                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                        sg = (byte)((sg * managerCollection[cancelHandle + i] + 255) >> 8);
                        sb = (byte)((sb * managerCollection[cancelHandle + i] + 255) >> 8);
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    ca = (byte)((previousMessage[firstColor + i] >> 24) & 0xFF);
                    cr = (byte)((previousMessage[firstColor + i] >> 16) & 0xFF);
                    cg = (byte)((previousMessage[firstColor + i] >> 8) & 0xFF);
                    cb = (byte)((previousMessage[firstColor + i] >> 0) & 0xFF);

                    // invSa weights the source colour by how transparent the destination is, and
                    // invSc weights the destination colour by how transparent the source is.
                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    // Exclusion per channel: s*ca + c*sa - 2*s*c plus the two uncovered terms,
                    // rounded up by 255 before the shift. Worked with both alphas 255: sr = 100,
                    // cr = 200 gives 25500 + 51000 - 40000 + 255 = 36755, and 36755 >> 8 = 143.
                    cr = (byte)((sr * ca + cr * sa - 2 * sr * cr + (sr * invSa) + (cr * invSc) + 255) >> 8);
                    cg = (byte)((sg * ca + cg * sa - 2 * sg * cg + (sg * invSa) + (cg * invSc) + 255) >> 8);
                    cb = (byte)((sb * ca + cb * sa - 2 * sb * cb + (sb * invSa) + (cb * invSc) + 255) >> 8);
                    // The alpha union rounds the same way as in the colour step. Worked: sa = 100
                    // over ca = 0 gives 100 + 0 - 0 = 100, so a source over an empty pixel keeps
                    // its own alpha.
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    // Adding the four shifted bytes gives the same bits as an OR because no field
                    // overlaps; a result alpha of 128 or more makes the int negative.
                    previousMessage[firstColor + i] = (ca << 24) + (cr << 16) + (cg << 8) + (cb << 0);
                }
            }
        }


        /// <summary>
        /// Constant ARGB source applied to every pixel of a packed-int destination. Coverage bytes
        /// come from nextCategory starting at managerCollection.
        /// </summary>
        internal override void ResolveVector(
            int[] previousMessage, int firstColor, int generatorList,
            int queryInstance, byte[] nextCategory, int managerCollection)
        {

            unchecked
            {

                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;

                // The constant is unpacked again on each pass because the coverage step overwrites
                // sa, sr, sg and sb. Reusing the scaled values would shrink the source further at
                // every partly covered pixel.
                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue; // Skip this pixel

                    // Unpack source constant color
                    sa = (byte)((queryInstance >> 24) & 0xFF);
                    sr = (byte)((queryInstance >> 16) & 0xFF);
                    sg = (byte)((queryInstance >> 8) & 0xFF);
                    sb = (byte)((queryInstance >> 0) & 0xFF);

                    // Premult premult
                    if (nextCategory[managerCollection + i] < 255)
                    {
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                        sg = (byte)((sg * nextCategory[managerCollection + i] + 255) >> 8);
                        sb = (byte)((sb * nextCategory[managerCollection + i] + 255) >> 8);
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    ca = (byte)((previousMessage[firstColor + i] >> 24) & 0xFF);
                    cr = (byte)((previousMessage[firstColor + i] >> 16) & 0xFF);
                    cg = (byte)((previousMessage[firstColor + i] >> 8) & 0xFF);
                    cb = (byte)((previousMessage[firstColor + i] >> 0) & 0xFF);

                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    // Same exclusion arithmetic as the per-pixel variant; only the source of sr,
                    // sg, sb and sa differs.
                    cr = (byte)((sr * ca + cr * sa - 2 * sr * cr + (sr * invSa) + (cr * invSc) + 255) >> 8);
                    cg = (byte)((sg * ca + cg * sa - 2 * sg * cg + (sg * invSa) + (cg * invSc) + 255) >> 8);
                    cb = (byte)((sb * ca + cb * sa - 2 * sb * cb + (sb * invSa) + (cb * invSc) + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    previousMessage[firstColor + i] = (ca << 24) + (cr << 16) + (cg << 8) + (cb << 0);
                }
            }
        }


        /// <summary>
        /// Byte-buffer variant: source and destination both hold four bytes per pixel in R, G, B, A
        /// order. Pixel i sits at its array's offset plus 4*i.
        /// </summary>
        internal override void ResolveVector(
            byte[] previousMessage, int firstColor, int generatorList,
            byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            unchecked
            {
                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;

                for (int i = 0; i < generatorList; i++)
                {
                    if (managerCollection[cancelHandle + i] == 0)
                        continue; // Skip this pixel

                    // Unpack input source color (with coverage applied)
                    sr = queryInstance[nextCategory + (i << 2)];
                    sg = queryInstance[nextCategory + (i << 2) + 1];
                    sb = queryInstance[nextCategory + (i << 2) + 2];
                    sa = queryInstance[nextCategory + (i << 2) + 3];

                    // A coverage of 255 would leave each byte unchanged anyway, since (x*255 +
                    // 255) >> 8 = x for every byte. The test only saves work.
                    if (managerCollection[cancelHandle + i] < 255)
                    {
                        sr = (byte)((sr * managerCollection[cancelHandle + i] + 255) >> 8);
                        sg = (byte)((sg * managerCollection[cancelHandle + i] + 255) >> 8);
                        sb = (byte)((sb * managerCollection[cancelHandle + i] + 255) >> 8);
                        sa = (byte)((sa * managerCollection[cancelHandle + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i << 2)];
                    cg = previousMessage[firstColor + (i << 2) + 1];
                    cb = previousMessage[firstColor + (i << 2) + 2];
                    ca = previousMessage[firstColor + (i << 2) + 3];

                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    cr = (byte)((sr * ca + cr * sa - 2 * sr * cr + (sr * invSa) + (cr * invSc) + 255) >> 8);
                    cg = (byte)((sg * ca + cg * sa - 2 * sg * cg + (sg * invSa) + (cg * invSc) + 255) >> 8);
                    cb = (byte)((sb * ca + cb * sa - 2 * sb * cb + (sb * invSa) + (cb * invSc) + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    // The result is stored in the same R, G, B, A order it was read, and the alpha
                    // byte is always rewritten with the union.
                    previousMessage[firstColor + (i << 2)] = cr;
                    previousMessage[firstColor + (i << 2) + 1] = cg;
                    previousMessage[firstColor + (i << 2) + 2] = cb;
                    previousMessage[firstColor + (i << 2) + 3] = ca;
                }
            }
        }


        /// <summary>
        /// Writes into an R, G, B, A byte buffer from a constant packed as ARGB in an int. The
        /// shifts take alpha from the top byte, but it is stored as the fourth byte of each pixel.
        /// </summary>
        internal override void ResolveVector(
            byte[] previousMessage, int firstColor, int generatorList,
            int queryInstance, byte[] nextCategory, int managerCollection)
        {

            unchecked
            {

                byte ca, cr, cg, cb;
                byte sa, sr, sg, sb;

                for (int i = 0; i < generatorList; i++)
                {
                    if (nextCategory[managerCollection + i] == 0)
                        continue; // Skip this pixel

                    // Unpack source constant color
                    sa = (byte)((queryInstance >> 24) & 0xFF);
                    sr = (byte)((queryInstance >> 16) & 0xFF);
                    sg = (byte)((queryInstance >> 8) & 0xFF);
                    sb = (byte)((queryInstance >> 0) & 0xFF);

                    // Premult premult
                    if (nextCategory[managerCollection + i] < 255)
                    {
                        sr = (byte)((sr * nextCategory[managerCollection + i] + 255) >> 8);
                        sg = (byte)((sg * nextCategory[managerCollection + i] + 255) >> 8);
                        sb = (byte)((sb * nextCategory[managerCollection + i] + 255) >> 8);
                        sa = (byte)((sa * nextCategory[managerCollection + i] + 255) >> 8);
                    }

                    // Skip if input source color is fully transparent
                    if (sa == 0) continue;

                    // Unpack destination color
                    cr = previousMessage[firstColor + (i << 2)];
                    cg = previousMessage[firstColor + (i << 2) + 1];
                    cb = previousMessage[firstColor + (i << 2) + 2];
                    ca = previousMessage[firstColor + (i << 2) + 3];

                    byte invSa = (byte)(0xff - ca);
                    byte invSc = (byte)(0xff - sa);

                    cr = (byte)((sr * ca + cr * sa - 2 * sr * cr + (sr * invSa) + (cr * invSc) + 255) >> 8);
                    cg = (byte)((sg * ca + cg * sa - 2 * sg * cg + (sg * invSa) + (cg * invSc) + 255) >> 8);
                    cb = (byte)((sb * ca + cb * sa - 2 * sb * cb + (sb * invSa) + (cb * invSc) + 255) >> 8);
                    ca = (byte)(sa + ca - ((sa * ca + 255) >> 8));

                    // Pixel i's four bytes start at firstColor + 4*i; changing the stride here
                    // without changing the reads above would mix neighbouring pixels.
                    previousMessage[firstColor + (i << 2)] = cr;
                    previousMessage[firstColor + (i << 2) + 1] = cg;
                    previousMessage[firstColor + (i << 2) + 2] = cb;
                    previousMessage[firstColor + (i << 2) + 3] = ca;
                }
            }
        }
    }
}
