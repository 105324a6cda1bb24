/*
 * Blends a source over a span of destination pixels under an 8-bit mask, with one byte of mask per
 * pixel. For each channel, the result either saturates to the product of the two alphas or is
 * found by dividing the destination term by a value derived from the source colour. Each override
 * walks `length` pixels and skips any pixel whose mask byte is 0. When the mask is below 255, it
 * scales only the source alpha by the mask, and it leaves the destination alone when that alpha
 * rounds to 0. The overloads differ only in pixel layout: packed ARGB integers, four-byte R,G,B,A
 * arrays, three-byte R,G,B destinations treated as opaque, or one-byte grey destinations fed by a
 * two-byte grey-and-alpha source. A single Int32 source paints the same colour on every pixel.
 * Offsets are element indices, and the arrays' own range checks are the only bounds checks.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds no fields of its own. Every override reads its inputs from its arguments and writes
    /// only into destinationBuf, so the result depends on nothing but the call.
    /// </summary>
    internal class OptionsStack : OptionsInfo
    {
        public OptionsStack()
            : base()
        {

        }
        #region IncreaseControl
        /// <summary>
        /// Packed-integer variant: source and destination are Int32 arrays with alpha in bits
        /// 24–31, then red, green and blue. Pixel i of the span is intitial[initOffset + i] blended
        /// over destinationBuf[destinationOffset + i], gated by layer[layerOffset + i]. The
        /// destination alpha takes part in the blend and is rewritten.
        /// </summary>
        internal override void IncreaseControl(Int32[] destinationBuf, Int32 destinationOffset, Int32 length, Int32[] intitial, Int32 initOffset, Byte[] layer, Int32 layerOffset)
        {
            Byte db, dg, dr, da, ib, ig, ir, ia;
            Int32 index;
            for (index = 0; index < length; index++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was, and the source
                // is not even read.
                if (layer[layerOffset + index] != 0)
                {
                    ia = (Byte)((intitial[initOffset + index] >> 24) & 0xff);
                    ir = (Byte)((intitial[initOffset + index] >> 16) & 0xff);
                    ig = (Byte)((intitial[initOffset + index] >> 8) & 0xff);
                    ib = (Byte)((intitial[initOffset + index] >> 0) & 0xff);

                    // Only alpha is scaled by the mask; the colour channels keep their full
                    // values. (a*m + 255) >> 8 approximates a*m/255: ia 200 under mask 128 gives
                    // (25600 + 255) >> 8 = 100. A full mask of 255 skips the step, leaving alpha
                    // as read.
                    if (layer[layerOffset + index] < 255)
                    {
                        ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                    }
                    // A masked alpha of 0 skips the pixel entirely. This also keeps the divisions
                    // by ia further down from ever seeing zero.
                    if (ia != 0)
                    {
                        da = (Byte)((destinationBuf[destinationOffset + index] >> 24) & 0xff);
                        dr = (Byte)((destinationBuf[destinationOffset + index] >> 16) & 0xff);
                        dg = (Byte)((destinationBuf[destinationOffset + index] >> 8) & 0xff);
                        db = (Byte)((destinationBuf[destinationOffset + index] >> 0) & 0xff);

                        // inverse_ia is 255 minus the destination alpha and weights the source
                        // colour. inverse_alpha is 255 minus the masked source alpha and weights
                        // the destination colour. Every tmp_ product is at most 255*255, well
                        // inside Int32.
                        Int32 inverse_ia = 255 - da;
                        Int32 inverse_alpha = 255 - ia;
                        Int32 tmp_r = dr * ia;
                        Int32 tmp_g = dg * ia;
                        Int32 tmp_b = db * ia;
                        Int32 tmp_fr = ir * da;
                        Int32 tmp_fg = ig * da;
                        Int32 tmp_fb = ib * da;
                        Int32 tmp_i = ia * da;

                        // Per channel: if ir*da + dr*ia reaches ia*da, the blend term is ia*da.
                        // Otherwise it is dr*ia divided by 255 - ir*256/ia, using integer
                        // division. Both branches add the cross terms ir*(255-da) + dr*(255-ia).
                        // In the first branch the >> 8 applies to the whole sum, because + binds
                        // tighter than >>. Example with both alphas 255: ir 200 and dr 100 give
                        // 51000 + 25500 >= 65025, so (65025 + 255) >> 8 = 255. Ir 50 and dr 60
                        // give 28050 < 65025, so 15300 / (255 - 50) = 74, plus 255 >> 8 = 0, for a
                        // result of 74.
                        dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                     tmp_i + (ir * inverse_ia + dr * inverse_alpha + 255) >> 8 :
                                     tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_ia + dr * inverse_alpha + 255) >> 8));

                        // Green uses the same rule as red, with ig, dg and the green products.
                        dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                     tmp_i + (ig * inverse_ia + dg * inverse_alpha + 255) >> 8 :
                                     tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_ia + dg * inverse_alpha + 255) >> 8));

                        // Blue likewise. The Byte cast keeps only the low eight bits of whichever
                        // branch is taken.
                        db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                     tmp_i + (ib * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                     tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_ia + db * inverse_alpha + 255) >> 8));

                        // Result alpha is ia + da - ia*da/255, rounded as above. For example, ia
                        // 100 and da 200 give 300 - ((20000 + 255) >> 8) = 300 - 79 = 221.
                        da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                        // Repacks the pixel as ARGB. An alpha of 128 or more lands in the sign bit
                        // and makes the stored Int32 negative; only the bit pattern matters.
                        destinationBuf[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the packed blend: intitial is one ARGB value used for every
        /// pixel of the span. Its channels are unpacked again on each masked pixel because the mask
        /// scaling overwrites ia.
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
                        Int32 tmp_r = dr * ia;
                        Int32 tmp_g = dg * ia;
                        Int32 tmp_b = db * ia;
                        Int32 tmp_fr = ir * da;
                        Int32 tmp_fg = ig * da;
                        Int32 tmp_fb = ib * da;
                        Int32 tmp_i = ia * da;

                        dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                     tmp_i + (ir * inverse_ia + dr * inverse_alpha + 255) >> 8 :
                                     tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_ia + dr * inverse_alpha + 255) >> 8));

                        dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                     tmp_i + (ig * inverse_ia + dg * inverse_alpha + 255) >> 8 :
                                     tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_ia + dg * inverse_alpha + 255) >> 8));

                        db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                     tmp_i + (ib * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                     tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_ia + db * inverse_alpha + 255) >> 8));

                        da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                        destinationBuf[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + (db << 0);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array variant: four bytes per pixel at offset + 4*i for both source and
        /// destination, while the mask still has one byte per pixel at layerOffset + i. The blend
        /// and the alpha update are the same as in the packed overloads.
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
                        // Byte order here is R,G,B,A, so alpha is the fourth byte, unlike the
                        // packed overloads where alpha is the high byte.
                        ir = intitial[initOffset + 4 * index];
                        ig = intitial[initOffset + 4 * index + 1];
                        ib = intitial[initOffset + 4 * index + 2];
                        ia = intitial[initOffset + 4 * index + 3];

                        if (layer[layerOffset + index] < 0xff)
                        {
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 4 * index];
                            dg = destinationBuf[destinationOffset + 4 * index + 1];
                            db = destinationBuf[destinationOffset + 4 * index + 2];
                            da = destinationBuf[destinationOffset + 4 * index + 3];

                            // inverse_da has the role that inverse_ia has in the packed overloads:
                            // 255 minus the destination alpha.
                            Int32 inverse_da = 255 - da;
                            Int32 inverse_alpha = 255 - ia;
                            Int32 tmp_r = dr * ia;
                            Int32 tmp_g = dg * ia;
                            Int32 tmp_b = db * ia;
                            Int32 tmp_fr = ir * da;
                            Int32 tmp_fg = ig * da;
                            Int32 tmp_fb = ib * da;
                            Int32 tmp_i = ia * da;

                            // Same two-branch rule as the packed overloads. For example, with ia
                            // 128, da 255, ir 0 and dr 10, the sum is 1280 < 32640, so 1280 / 255
                            // = 5, plus (10*127 + 255) >> 8 = 5, giving 10.
                            dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                         tmp_i + (ir * inverse_da + dr * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_da + dr * inverse_alpha + 255) >> 8));

                            dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                         tmp_i + (ig * inverse_da + dg * inverse_alpha + 255) >> 8 :
                                         tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_da + dg * inverse_alpha + 255) >> 8));

                            db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                         tmp_i + (ib * inverse_da + db * inverse_alpha + 255) >> 8 :
                                         tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_da + db * inverse_alpha + 255) >> 8));

                            da = (Byte)(ia + da - ((ia * da + 255) >> 8));

                            // All four bytes are written back, including the updated alpha in the
                            // fourth byte.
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
        /// Solid packed ARGB colour onto a four-byte R,G,B,A destination. The source alpha comes
        /// from the Int32's high byte, while the destination alpha is read from the fourth byte of
        /// each pixel.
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
                            Int32 tmp_r = dr * ia;
                            Int32 tmp_g = dg * ia;
                            Int32 tmp_b = db * ia;
                            Int32 tmp_fr = ir * da;
                            Int32 tmp_fg = ig * da;
                            Int32 tmp_fb = ib * da;
                            Int32 tmp_i = ia * da;

                            dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                         tmp_i + (ir * inverse_da + dr * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_da + dr * inverse_alpha + 255) >> 8));

                            dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                         tmp_i + (ig * inverse_da + dg * inverse_alpha + 255) >> 8 :
                                         tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_da + dg * inverse_alpha + 255) >> 8));

                            db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                         tmp_i + (ib * inverse_da + db * inverse_alpha + 255) >> 8 :
                                         tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_da + db * inverse_alpha + 255) >> 8));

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
        /// at destinationOffset + 3*i, gated by layer at layerOffset1 + i. The destination has no
        /// alpha channel, so da stays fixed at 0xff for every pixel, and no alpha is computed or
        /// stored.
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
                            // Only the source alpha is scaled by the mask, as in the other
                            // overloads of this class.
                            ia = (Byte)(((ia * layer[layerOffset1 + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 3 * index];
                            dg = destinationBuf[destinationOffset + 3 * index + 1];
                            db = destinationBuf[destinationOffset + 3 * index + 2];

                            // With da at 255, inverse_ia is 0, so the source-colour cross term
                            // drops out, and tmp_i is ia*255. The saturated branch then reduces to
                            // (ia*255 + dr*(255-ia) + 255) >> 8. For example, ia 255 gives 255
                            // whatever dr is.
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ia;
                            Int32 tmp_r = dr * ia;
                            Int32 tmp_g = dg * ia;
                            Int32 tmp_b = db * ia;
                            Int32 tmp_fr = ir * da;
                            Int32 tmp_fg = ig * da;
                            Int32 tmp_fb = ib * da;
                            Int32 tmp_i = ia * da;

                            dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                         tmp_i + (ir * inverse_ia + dr * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_ia + dr * inverse_alpha + 255) >> 8));

                            dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                         tmp_i + (ig * inverse_ia + dg * inverse_alpha + 255) >> 8 :
                                         tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_ia + dg * inverse_alpha + 255) >> 8));

                            db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                         tmp_i + (ib * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                         tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_ia + db * inverse_alpha + 255) >> 8));

                            // Only the three colour bytes are stored; this layout has no alpha
                            // byte to update.
                            destinationBuf[destinationOffset + 3 * index] = dr;
                            destinationBuf[destinationOffset + 3 * index + 1] = dg;
                            destinationBuf[destinationOffset + 3 * index + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto the three-byte opaque destination. It uses the same fixed
        /// da of 0xff as the array overload, with the colour re-extracted per pixel because the
        /// mask scaling overwrites ia.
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
                            ia = (Byte)(((ia * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ia != 0)
                        {
                            dr = destinationBuf[destinationOffset + 3 * index];
                            dg = destinationBuf[destinationOffset + 3 * index + 1];
                            db = destinationBuf[destinationOffset + 3 * index + 2];

                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ia;
                            Int32 tmp_r = dr * ia;
                            Int32 tmp_g = dg * ia;
                            Int32 tmp_b = db * ia;
                            Int32 tmp_fr = ir * da;
                            Int32 tmp_fg = ig * da;
                            Int32 tmp_fb = ib * da;
                            Int32 tmp_i = ia * da;

                            dr = (Byte)(tmp_fr + tmp_r >= tmp_i ?
                                         tmp_i + (ir * inverse_ia + dr * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ir << 8) / ia) + ((ir * inverse_ia + dr * inverse_alpha + 255) >> 8));

                            dg = (Byte)(tmp_fg + tmp_g >= tmp_i ?
                                         tmp_i + (ig * inverse_ia + dg * inverse_alpha + 255) >> 8 :
                                         tmp_g / (255 - (ig << 8) / ia) + ((ig * inverse_ia + dg * inverse_alpha + 255) >> 8));

                            db = (Byte)(tmp_fb + tmp_b >= tmp_i ?
                                         tmp_i + (ib * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                         tmp_b / (255 - (ib << 8) / ia) + ((ib * inverse_ia + db * inverse_alpha + 255) >> 8));

                            destinationBuf[destinationOffset + 3 * index] = dr;
                            destinationBuf[destinationOffset + 3 * index + 1] = dg;
                            destinationBuf[destinationOffset + 3 * index + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grey-and-alpha source, two bytes per pixel: laer[layerOffset + 2*i] is the grey value
        /// (held in ia) and the following byte is its alpha (held in ib). The destination is one
        /// grey byte per pixel treated as opaque (da 0xff), gated by layer at layerOffset1 + i.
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
                        // The names swap roles here: ia carries the colour and ib the alpha, the
                        // reverse of the colour overloads.
                        ia = laer[layerOffset + 2 * index];
                        db = destinationBuf[destinationOffset + index];
                        ib = laer[layerOffset + 2 * index + 1];
                        // Only the alpha ib is scaled by the mask; the grey value stays unscaled,
                        // matching the colour overloads of this class.
                        if (layer[layerOffset1 + index] < 255)
                        {
                            ib = (Byte)(((ib * layer[layerOffset1 + index]) + 255) >> 8);
                        }
                        // A masked alpha of 0 leaves the grey byte untouched and also keeps the
                        // division by ib below from seeing zero.
                        if (ib != 0)
                        {
                            // Same rule as the colour channels, with da fixed at 255. tmp_g is
                            // grey*255 and tmp_b is alpha*255, so the first branch yields
                            // (alpha*255 + db*(255-alpha) + 255) >> 8.
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ib;
                            Int32 tmp_r = db * ib;
                            Int32 tmp_g = ia * da;
                            Int32 tmp_b = ib * da;
                            db = (Byte)(tmp_g + tmp_r >= tmp_b ?
                                         tmp_b + (ia * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ia << 8) / ib) + ((ia * inverse_ia + db * inverse_alpha + 255) >> 8));

                            destinationBuf[destinationOffset + index] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid grey-and-alpha value packed in an Int32: bits 0–7 hold the grey and bits 8–15 the
        /// alpha, and higher bits are ignored. It is blended onto the one-byte opaque grey
        /// destination in the same way as the array overload.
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
                        // Both bytes are extracted again for each pixel because the mask scaling
                        // below overwrites ib.
                        ib = (Byte)(((laer >> 8) & 0xff));
                        ia = (Byte)((laer >> 0) & 0xff);
                        db = destinationBuf[destinationOffset + index];
                        if (layer[layerOffset + index] < 255)
                        {
                            ib = (Byte)(((ib * layer[layerOffset + index]) + 255) >> 8);
                        }
                        if (ib != 0)
                        {
                            Int32 inverse_ia = 255 - da;
                            Int32 inverse_alpha = 255 - ib;
                            Int32 tmp_r = db * ib;
                            Int32 tmp_g = ia * da;
                            Int32 tmp_b = ib * da;
                            db = (Byte)(tmp_g + tmp_r >= tmp_b ?
                                         tmp_b + (ia * inverse_ia + db * inverse_alpha + 255) >> 8 :
                                         tmp_r / (255 - (ia << 8) / ib) + ((ia * inverse_ia + db * inverse_alpha + 255) >> 8));
                            destinationBuf[destinationOffset + index] = db;
                        }
                    }
                }
            }
        }
    }
}
