/*
 * Blends a source over a span of destination pixels under an 8-bit per-pixel mask. For each
 * channel it keeps the smaller of the two alpha-weighted colours and adds the uncovered part of
 * each side. Each override walks `length` pixels and skips those whose mask byte is 0. When the
 * mask is below 255, it scales every source channel, colour and alpha alike, by the mask, then
 * skips pixels whose scaled alpha is 0. The overloads use the same pixel layouts and offset rules
 * as OptionsStack: packed ARGB Int32 arrays, four-byte R,G,B,A arrays, three-byte opaque R,G,B
 * destinations and one-byte grey destinations with two-byte grey-and-alpha sources. Each layout
 * also has a variant that applies one Int32 value to the whole span.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds no fields of its own. Every override reads its arguments and writes only into
    /// destinationBuf.
    /// </summary>
    internal class StubConverter : OptionsInfo
    {
        public StubConverter()
            : base()
        {

        }
        #region IncreaseControl
        /// <summary>
        /// Packed ARGB source and destination arrays, with pixel i at initOffset + i and
        /// destinationOffset + i and its mask byte at layerOffset + i. The destination alpha takes
        /// part in the blend and is rewritten.
        /// </summary>
        internal override void IncreaseControl(Int32[] destinationBuf, Int32 destinationOffset, Int32 length, Int32[] intitial, Int32 initOffset, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da, ib, ig, ir, ia;
            Int32 index;
            for (index = 0; index < length; index++)
            {
                if (layer[layerOffset + index] != 0)
                {
                    ia = (Byte)((intitial[initOffset + index] >> 24) & 0xff);
                    ir = (Byte)((intitial[initOffset + index] >> 16) & 0xff);
                    ig = (Byte)((intitial[initOffset + index] >> 8) & 0xff);
                    ib = (Byte)((intitial[initOffset + index] >> 0) & 0xff);

                    // Colour is scaled with the same rounding as alpha, so it stays in proportion
                    // to the reduced alpha. For example, red 200 under mask 64 gives (12800 + 255)
                    // >> 8 = 50.
                    if (layer[layerOffset + index] < 255)
                    {
                        ir = (Byte)(((ir * layer[layerOffset + index]) + 255) >> 8);
                        ig = (Byte)(((ig * layer[layerOffset + index]) + 255) >> 8);
                        ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                        ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                    }
                    // A masked alpha of 0 leaves the destination pixel unread and unchanged.
                    if (ia != 0)
                    {
                        da = (Byte)((destinationBuf[destinationOffset + index] >> 24) & 0xff);
                        dr = (Byte)((destinationBuf[destinationOffset + index] >> 16) & 0xff);
                        dg = (Byte)((destinationBuf[destinationOffset + index] >> 8) & 0xff);
                        db = (Byte)((destinationBuf[destinationOffset + index] >> 0) & 0xff);

                        // inverse_ia is 255 minus the destination alpha and weights the source
                        // colour. inverse_alpha is 255 minus the source alpha and weights the
                        // destination colour.
                        Int32 inverse_ia = 255 - da;
                        Int32 inverse_alpha = 255 - ia;

                        // Min takes the smaller of source colour times destination alpha and
                        // destination colour times source alpha. The cross terms and 255 are added
                        // before the >> 8, since + binds tighter than >>. With both alphas 255, ir
                        // 200 and dr 100 give (25500 + 255) >> 8 = 100, so the lower channel value
                        // wins. With da 0, the result is roughly ir + dr*(255-ia)/255.
                        dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_ia + dr * inverse_alpha + 255 >> 8);
                        dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_ia + dg * inverse_alpha + 255 >> 8);
                        db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_ia + db * inverse_alpha + 255 >> 8);

                        // Result alpha is ia + da - ia*da/255, with the same rounding. For
                        // example, ia 255 gives 255 for any da.
                        da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                        // Repacks as ARGB with alpha in the high byte.
                        destinationBuf[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Single ARGB colour for the whole span. Its channels are unpacked again for each pixel
        /// because the mask scaling overwrites them.
        /// </summary>
        internal override void IncreaseControl(Int32[] destinationBuf, Int32 destinationOffset, Int32 length, Int32 intitial, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da, ib, ig, ir, ia;
            Int32 index;
            for (index = 0; index < length; index++)
            {
                if (layer[layerOffset + index] != 0)
                {
                    ia = (Byte)((intitial >> 24) & 0xff);
                    ir = (Byte)((intitial >> 16) & 0xff);
                    ig = (Byte)((intitial >> 8) & 0xff);
                    ib = (Byte)((intitial >> 0) & 0xff);

                    if (layer[layerOffset + index] < 255)
                    {
                        ir = (Byte)(((ir * layer[layerOffset + index]) + 255) >> 8);
                        ig = (Byte)(((ig * layer[layerOffset + index]) + 255) >> 8);
                        ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                        ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                    }
                    if (ia != 0)
                    {
                        da = (Byte)((destinationBuf[destinationOffset + index] >> 24) & 0xff);
                        dr = (Byte)((destinationBuf[destinationOffset + index] >> 16) & 0xff);
                        dg = (Byte)((destinationBuf[destinationOffset + index] >> 8) & 0xff);
                        db = (Byte)((destinationBuf[destinationOffset + index] >> 0) & 0xff);

                        Int32 inverse_ia = 255 - da;
                        Int32 inverse_alpha = 255 - ia;

                        dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_ia + dr * inverse_alpha + 255 >> 8);
                        dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_ia + dg * inverse_alpha + 255 >> 8);
                        db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_ia + db * inverse_alpha + 255 >> 8);

                        da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                        destinationBuf[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + (db << 0);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R,G,B,A arrays at offset + 4*i for both source and destination, with the mask
        /// byte at layerOffset + i. It uses the same Min-based rule and alpha update as the packed
        /// overloads.
        /// </summary>
        internal override void IncreaseControl(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Byte[] intitial, Int32 initOffset, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da, ib, ig, ir, ia;
            Int32 index = 0;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset + index] != 0)
                    {
                        // Byte order is R,G,B,A, so alpha is read from the fourth byte rather than
                        // from the high bits.
                        ir = intitial[initOffset + 4 * index];
                        ig = intitial[initOffset + 4 * index + 1];
                        ib = intitial[initOffset + 4 * index + 2];
                        ia = intitial[initOffset + 4 * index + 3];

                        if (layer[layerOffset + index] < 0xff)
                        {
                            ir = (Byte)(((ir * layer[layerOffset + index]) + 255) >> 8);
                            ig = (Byte)(((ig * layer[layerOffset + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 4 * index];
                            dg = destinationBuf[destinationOffset + 4 * index + 1];
                            db = destinationBuf[destinationOffset + 4 * index + 2];
                            da = destinationBuf[destinationOffset + 4 * index + 3];

                            Int32 inverse_da = 255 - da;
                            Int32 inverse_alpha = 255 - ia;

                            // For example, with ia 128, da 255, ir 64 and dr 0: Min is 0, and
                            // adding 0 + 0*127 + 255 gives 255 >> 8 = 0. The fully opaque
                            // destination value therefore governs this channel.
                            dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_da + dr * inverse_alpha + 255 >> 8);
                            dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_da + dg * inverse_alpha + 255 >> 8);
                            db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_da + db * inverse_alpha + 255 >> 8);

                       
                            da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                            // All four bytes are written back, including the updated alpha.
                            destinationBuf[destinationOffset + 4 * index] = dr;
                            destinationBuf[destinationOffset + 4 * index + 1] = dg;
                            destinationBuf[destinationOffset + 4 * index + 2] = db;
                            destinationBuf[destinationOffset + 4 * index + 3] = da;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single packed ARGB colour onto a four-byte R,G,B,A destination. The source alpha comes
        /// from the Int32's high byte, while the destination alpha comes from each pixel's fourth
        /// byte.
        /// </summary>
        internal override void IncreaseControl(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Int32 intitial, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da, ib, ig, ir, ia;
            Int32 index = 0;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset + index] != 0)
                    {
                        ia = (Byte)((intitial >> 24) & 0xff);
                        ir = (Byte)((intitial >> 16) & 0xff);
                        ig = (Byte)((intitial >> 8) & 0xff);
                        ib = (Byte)((intitial >> 0) & 0xff);

                        if (layer[layerOffset + index] < 255)
                        {
                            ir = (Byte)(((ir * layer[layerOffset + index]) + 255) >> 8);
                            ig = (Byte)(((ig * layer[layerOffset + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 4 * index];
                            dg = destinationBuf[destinationOffset + 4 * index + 1];
                            db = destinationBuf[destinationOffset + 4 * index + 2];
                            da = destinationBuf[destinationOffset + 4 * index + 3];

                            Int32 inverse_da = 255 - da;
                            Int32 inverse_alpha = 255 - ia;

                            dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_da + dr * inverse_alpha + 255 >> 8);
                            dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_da + dg * inverse_alpha + 255 >> 8);
                            db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_da + db * inverse_alpha + 255 >> 8);

                   
                            da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                            destinationBuf[destinationOffset + 4 * index] = dr;
                            destinationBuf[destinationOffset + 4 * index + 1] = dg;
                            destinationBuf[destinationOffset + 4 * index + 2] = db;
                            destinationBuf[destinationOffset + 4 * index + 3] = da;
                        }
                    }
                }
            }
        }
        #endregion IncreaseControl

        /// <summary>
        /// Four-byte R,G,B,A source (laer at layerOffset + 4*i) onto a three-byte R,G,B destination
        /// at destinationOffset + 3*i, gated by layer at layerOffset1 + i. The destination is
        /// treated as opaque, with da fixed at 0xff.
        /// </summary>
        internal override void PrintTeltanex(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Byte[] laer, Int32 layerOffset, Byte[] layer, Int32 layerOffset1)
        {
            Byte db, dg, dr, da = 0xff, ib, ig, ir, ia;
            Int32 index;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset1 + index] != 0)
                    {
                        ir = laer[layerOffset + 4 * index];
                        ig = laer[layerOffset + 4 * index + 1];
                        ib = laer[layerOffset + 4 * index + 2];
                        ia = laer[layerOffset + 4 * index + 3];

                        if (layer[layerOffset1 + index] < 255)
                        {
                            ir = (Byte)(((ir * layer[layerOffset1 + index]) + 255) >> 8);
                            ig = (Byte)(((ig * layer[layerOffset1 + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset1 + index]) + 255) >> 8);
                            ia = (Byte)(((ia * layer[layerOffset1 + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 3 * index];
                            dg = destinationBuf[destinationOffset + 3 * index + 1];
                            db = destinationBuf[destinationOffset + 3 * index + 2];

                            // With da 255, inverse_ia is 0, and the rule becomes (min(ir*255,
                            // dr*ia) + dr*(255-ia) + 255) >> 8. For example, ia 255, ir 40 and dr
                            // 90 give (10200 + 255) >> 8 = 40.
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ia;

                            dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_ia + dr * inverse_alpha + 255 >> 8);
                            dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_ia + dg * inverse_alpha + 255 >> 8);
                            db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_ia + db * inverse_alpha + 255 >> 8);

                            // This layout has no alpha byte, so only the colour bytes are stored.
                            destinationBuf[destinationOffset + 3 * index] = dr;
                            destinationBuf[destinationOffset + 3 * index + 1] = dg;
                            destinationBuf[destinationOffset + 3 * index + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single packed ARGB colour onto the three-byte opaque destination. It is re-extracted per
        /// pixel because the mask scaling overwrites it.
        /// </summary>
        internal override void PrintTeltanex(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Int32 laer, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da = 0xff, ib, ig, ir, ia;
            Int32 index;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset + index] != 0)
                    {

                        ia = (Byte)((laer >> 24) & 0xff);
                        ir = (Byte)((laer >> 16) & 0xff);
                        ig = (Byte)((laer >> 8) & 0xff);
                        ib = (Byte)((laer >> 0) & 0xff);

                        if (layer[layerOffset + index] < 255)
                        {
                            ir = (Byte)(((ir * layer[layerOffset + index]) + 255) >> 8);
                            ig = (Byte)(((ig * layer[layerOffset + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 3 * index];
                            dg = destinationBuf[destinationOffset + 3 * index + 1];
                            db = destinationBuf[destinationOffset + 3 * index + 2];

                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ia;

                            dr = (Byte)(System.Math.Min(ir * da, dr * ia) + ir * inverse_ia + dr * inverse_alpha + 255 >> 8);
                            dg = (Byte)(System.Math.Min(ig * da, dg * ia) + ig * inverse_ia + dg * inverse_alpha + 255 >> 8);
                            db = (Byte)(System.Math.Min(ib * da, db * ia) + ib * inverse_ia + db * inverse_alpha + 255 >> 8);

                            destinationBuf[destinationOffset + 3 * index] = dr;
                            destinationBuf[destinationOffset + 3 * index + 1] = dg;
                            destinationBuf[destinationOffset + 3 * index + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grey-with-alpha source (grey at even bytes, alpha at odd bytes) onto a one-byte grey
        /// destination treated as opaque. ia holds the grey and ib the alpha. Both are scaled by
        /// the mask, as in the colour overloads in this class.
        /// </summary>
        internal override void AttachSelection(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Byte[] laer, Int32 layerOffset, Byte[] layer, Int32 layerOffset1)
        {
            Byte db, da = 0xff, ib, ia;
            Int32 index;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset1 + index] != 0)
                    {
                        ia = laer[layerOffset + 2 * index];
                        db = destinationBuf[destinationOffset + index];
                        ib = laer[layerOffset + 2 * index + 1];
                        // The grey value and alpha are both scaled. For example, grey 200 and
                        // alpha 255 under mask 128 become 100 and (32640 + 255) >> 8 = 128.
                        if (layer[layerOffset1 + index] < 255)
                        {
                            ia = (Byte)(((ia * layer[layerOffset1 + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset1 + index]) + 255) >> 8);
                        }
                        // A masked alpha of 0 leaves the grey byte unchanged.
                        if (ib != 0)
                        {
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ib;

                            // With da fixed at 255, this is (min(grey*255, db*alpha) +
                            // db*(255-alpha) + 255) >> 8. For example, grey 100, alpha 128 and db
                            // 200 give 25500 + 25400 + 255 = 51155, which shifts to 199.
                            db = (Byte)(System.Math.Min(ia * da, db * ib) + ia * inverse_ia + db * inverse_alpha + 255 >> 8);

                            destinationBuf[destinationOffset + index] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed grey-and-alpha value: grey in bits 0–7 and alpha in bits 8–15, with higher bits
        /// ignored. It is applied to every masked pixel through the same steps as the array
        /// overload.
        /// </summary>
        internal override void AttachSelection(Byte[] destinationBuf, Int32 destinationOffset, Int32 length, Int32 laer, Byte[] layer, Int32 layerOffset)
        {
            Byte db, da = 0xff, ib, ia;
            Int32 index;
            {
                for (index = 0; index < length; index++)
                {
                    if (layer[layerOffset + index] != 0)
                    {
                        // Both values are extracted again for each pixel because the mask scaling
                        // below overwrites them.
                        ia = (Byte)((laer >> 0) & 0xff);
                        ib = (Byte)(((laer >> 8) & 0xff));
                        db = destinationBuf[destinationOffset + index];
                        if (layer[layerOffset + index] < 255)
                        {
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                            ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ib != 0)
                        {
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ib;

                            // Same Min-based grey rule as the array overload, with the destination
                            // treated as opaque.
                            db = (Byte)(System.Math.Min(ia * da, db * ib) + ia * inverse_ia + db * inverse_alpha + 255 >> 8);

                            destinationBuf[destinationOffset + index] = db;
                        }
                    }
                }
            }
        }
    }
}
