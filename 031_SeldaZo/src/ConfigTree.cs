/*
 * Blends a source into a destination pixel run with the exclusion operator and updates the
 * destination array in place. Each PrintForm overload loops over parentAddress pixels and skips
 * zero mask bytes. It scales the source colour and alpha for partial coverage and blends only
 * where the scaled source alpha is nonzero; the resulting alpha is the union of both alphas. The
 * overloads cover packed ARGB ints and 4-byte R,G,B,A runs for the destination, and either a
 * per-pixel source run or one packed colour reused for every pixel.
 */
namespace SeldaZo
{
    /// <summary>
    /// Has no fields; each call reads and writes only the arrays passed to it.
    /// </summary>
    internal class ConfigTree : ActivityStack
    {
        public ConfigTree()
        {

        }
        /// <summary>
        /// Packed-int form. generator (from currentManager) and syncObjectLength (from childName)
        /// hold ints with alpha in bits 24-31 and red, green and blue in the lower three bytes, and
        /// keywordsHandle (from rootGenerator) holds one mask byte per pixel. Each range needs
        /// parentAddress entries or the indexer throws; a parentAddress of zero or less does
        /// nothing.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    // Zero coverage skips the pixel and leaves the destination unchanged.
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {

                        assets = (byte)((syncObjectLength[childName + n] >> 24) & 0xff);

                        sr = (byte)((syncObjectLength[childName + n] >> 16) & 0xff);
                        sg = (byte)((syncObjectLength[childName + n] >> 8) & 0xff);
                        sb = (byte)((syncObjectLength[childName + n] >> 0) & 0xff);

                        // A mask of 255 bypasses the scaling so full coverage keeps the source
                        // exact. Lower masks scale each channel by (x * m + 255) >> 8.
                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        // A scaled source alpha of zero contributes nothing, so no write happens.
                        if (assets != 0)
                        {
                            da = (byte)((generator[currentManager + n] >> 24) & 0xff);

                            dr = (byte)((generator[currentManager + n] >> 16) & 0xff);
                            dg = (byte)((generator[currentManager + n] >> 8) & 0xff);
                            db = (byte)((generator[currentManager + n] >> 0) & 0xff);

                            // ida and ias are the inverse alphas. In the blend, sr * ida adds the
                            // source where the destination is transparent and dr * ias adds the
                            // destination where the source is. With both layers opaque, both terms
                            // are 0 and only the cross terms remain.
                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            /*
                               B(Cb, Cs) = Cs x αb + Cb x αs - 2 x Cs x Cb + Cs x αb' + Cb x αs'
                          
                               x' = 1 - x
                             */

                            dr = (byte)((((sr * da + dr * assets) - ((2 * sr * dr) - (sr * ida + dr * ias))) + 255) >> 8);
                            // Each channel sums byte products, adds 255 and shifts right by 8.
                            // With sr 200, dr 100 and both alphas 255: 51000 + 25500 - 40000 + 255
                            // = 36755, and >> 8 gives 143, close to 200 + 100 - 2*200*100/255.
                            // Over an empty destination (da 0, dr 0), only sr * 255 survives, so
                            // sr 200 yields 200 and the source shows unaltered.
                            dg = (byte)((((sg * da + dg * assets) - ((2 * sg * dg) - (sg * ida + dg * ias))) + 255) >> 8);
                            db = (byte)((((sb * da + db * assets) - ((2 * sb * db) - (sb * ida + db * ias))) + 255) >> 8);
                            // Alpha union: a half-covered source alpha of 128 over an opaque
                            // destination gives 383 - 128 = 255, and over a transparent one it
                            // stays 128.
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            // Repacks in the same ARGB bit layout that was read.
                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: syncObjectLength is one packed ARGB value used for every pixel, and
        /// the mask comes from childName starting at keywordsHandle. The colour is unpacked again
        /// for each covered pixel because masking overwrites the channel locals.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (childName[keywordsHandle + n] != 0)
                    {
                        assets = (byte)((syncObjectLength >> 24) & 0xff);

                        sr = (byte)((syncObjectLength >> 16) & 0xff);
                        sg = (byte)((syncObjectLength >> 8) & 0xff);
                        sb = (byte)((syncObjectLength >> 0) & 0xff);

                        if (childName[keywordsHandle + n] < 255)
                        {
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                            sg = (byte)((sg * childName[keywordsHandle + n] + 255) >> 8);
                            sb = (byte)((sb * childName[keywordsHandle + n] + 255) >> 8);
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            da = (byte)((generator[currentManager + n] >> 24) & 0xff);

                            dr = (byte)((generator[currentManager + n] >> 16) & 0xff);
                            dg = (byte)((generator[currentManager + n] >> 8) & 0xff);
                            db = (byte)((generator[currentManager + n] >> 0) & 0xff);

                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            /*
                               B(Cb, Cs) = Cs x αb + Cb x αs - 2 x Cs x Cb + Cs x αb' + Cb x αs'
                          
                               x' = 1 - x
                             */

                            dr = (byte)((((sr * da + dr * assets) - ((2 * sr * dr) - (sr * ida + dr * ias))) + 255) >> 8);
                            dg = (byte)((((sg * da + dg * assets) - ((2 * sg * dg) - (sg * ida + dg * ias))) + 255) >> 8);
                            db = (byte)((((sb * da + db * assets) - ((2 * sb * db) - (sb * ida + db * ias))) + 255) >> 8);
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Byte form: generator and syncObjectLength hold R, G, B, A bytes per pixel at offset + n
        /// * 4, and the mask is one byte per pixel from rootGenerator. The blend arithmetic matches
        /// the packed-int overload.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {

                        // The source is read in R, G, B, A order, so alpha is the fourth byte
                        // rather than the top byte of an int.
                        sr = syncObjectLength[childName + n * 4];
                        sg = syncObjectLength[childName + n * 4 + 1];
                        sb = syncObjectLength[childName + n * 4 + 2];
                        assets = syncObjectLength[childName + n * 4 + 3];

                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n * 4];
                            dg = generator[currentManager + n * 4 + 1];
                            db = generator[currentManager + n * 4 + 2];
                            da = generator[currentManager + n * 4 + 3];

                            // Inverse alphas computed as in the packed-int form; they must come
                            // from the unmodified da before da is overwritten below.
                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            /*
                               B(Cb, Cs) = Cs x αb + Cb x αs - 2 x Cs x Cb + Cs x αb' + Cb x αs'
                          
                               x' = 1 - x
                             */

                            dr = (byte)((((sr * da + dr * assets) - ((2 * sr * dr) - (sr * ida + dr * ias))) + 255) >> 8);
                            dg = (byte)((((sg * da + dg * assets) - ((2 * sg * dg) - (sg * ida + dg * ias))) + 255) >> 8);
                            db = (byte)((((sb * da + db * assets) - ((2 * sb * db) - (sb * ida + db * ias))) + 255) >> 8);
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            // All four bytes are written back, including the merged alpha at
                            // offset + 3.
                            generator[currentManager + n * 4] = dr;
                            generator[currentManager + n * 4 + 1] = dg;
                            generator[currentManager + n * 4 + 2] = db;
                            generator[currentManager + n * 4 + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into a 4-byte R,G,B,A destination under the mask in
        /// childName from keywordsHandle. The source alpha comes from bits 24-31 of the int, while
        /// the destination alpha is the byte at offset + 3.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (childName[keywordsHandle + n] != 0)
                    {
                        assets = (byte)((syncObjectLength >> 24) & 0xff);

                        sr = (byte)((syncObjectLength >> 16) & 0xff);
                        sg = (byte)((syncObjectLength >> 8) & 0xff);
                        sb = (byte)((syncObjectLength >> 0) & 0xff);

                        if (childName[keywordsHandle + n] < 255)
                        {
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                            sg = (byte)((sg * childName[keywordsHandle + n] + 255) >> 8);
                            sb = (byte)((sb * childName[keywordsHandle + n] + 255) >> 8);
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            // The destination is read in R, G, B, A order, matching the write-back
                            // below.
                            dr = generator[currentManager + n * 4];
                            dg = generator[currentManager + n * 4 + 1];
                            db = generator[currentManager + n * 4 + 2];
                            da = generator[currentManager + n * 4 + 3];

                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            /*
                               B(Cb, Cs) = Cs x αb + Cb x αs - 2 x Cs x Cb + Cs x αb' + Cb x αs'
                          
                               x' = 1 - x
                             */

                            dr = (byte)((((sr * da + dr * assets) - ((2 * sr * dr) - (sr * ida + dr * ias))) + 255) >> 8);
                            dg = (byte)((((sg * da + dg * assets) - ((2 * sg * dg) - (sg * ida + dg * ias))) + 255) >> 8);
                            db = (byte)((((sb * da + db * assets) - ((2 * sb * db) - (sb * ida + db * ias))) + 255) >> 8);
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            generator[currentManager + n * 4] = dr;
                            generator[currentManager + n * 4 + 1] = dg;
                            generator[currentManager + n * 4 + 2] = db;
                            generator[currentManager + n * 4 + 3] = da;
                        }
                    }
                }

            }
        }
    }
}
