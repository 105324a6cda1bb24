/*
 * Blends a source into a destination pixel run with the hard light operator and writes the results
 * back in place. Every overload loops over parentAddress pixels, skips zero mask bytes and blends
 * only where the masked source alpha is nonzero. PrintForm handles 4-channel destinations (packed
 * ARGB ints or R,G,B,A bytes) and updates their alpha. SortImage writes 3-byte R,G,B destinations
 * and ShowStub 1-byte gray ones; both treat the destination as opaque and write no alpha. Each
 * family takes either a per-pixel source run or one packed colour reused for every pixel.
 */
using System.IO.Compression;
using System.Windows;
using System.Windows.Media.Animation;

namespace SeldaZo
{
    /// <summary>
    /// Hard light blend for packed ints, 4-byte, 3-byte and 2-byte gray pixels. The coverage mask
    /// scales the source alpha and colour channels.
    /// </summary>
    internal class DeploymentHelper : ActivityStack
    {

        /// <summary>
        /// Has no fields, so results depend only on the arguments of each call.
        /// </summary>
        public DeploymentHelper()
        {

        }

        /// <summary>
        /// Packed-int form. generator (from currentManager) and syncObjectLength (from childName)
        /// are ints with alpha in bits 24-31, and keywordsHandle (from rootGenerator) gives one
        /// mask byte per pixel. Each range must hold parentAddress entries or indexing throws; a
        /// parentAddress of zero or less does nothing.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    // A zero mask byte skips the pixel without reading the source.
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {
                        assets = (byte)((syncObjectLength[childName + n] >> 24) & 0xff);

                        sr = (byte)((syncObjectLength[childName + n] >> 16) & 0xff);
                        sg = (byte)((syncObjectLength[childName + n] >> 8) & 0xff);
                        sb = (byte)((syncObjectLength[childName + n] >> 0) & 0xff);

                        // Partial coverage scales alpha and colour, using (a * m + 255) >> 8.
                        // For example, alpha 255 at mask 128 gives 128.
                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        // A masked source alpha of zero would leave the destination unchanged, so
                        // the pixel is skipped.
                        if (assets != 0)
                        {
                            da = (byte)((generator[currentManager + n] >> 24) & 0xff);

                            dr = (byte)((generator[currentManager + n] >> 16) & 0xff);
                            dg = (byte)((generator[currentManager + n] >> 8) & 0xff);
                            db = (byte)((generator[currentManager + n] >> 0) & 0xff);

                            /*
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x αb' + Cb x αs' ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x αb' + Cb x αs’
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x (1 - αb) + Cb x (1 - αs) ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x (1 - αb) + Cb x (1 - αs)
                             */

                            byte ida = (byte)(255 - da);
                            // ias is the source's inverse alpha and ida the destination's. The
                            // terms sr*ida and dr*ias add each layer where the other is absent, so
                            // over a transparent destination only the source shows.
                            byte ias = (byte)(255 - assets);

                            // p is the product of both alphas, used by the screen branch; two
                            // opaque layers give 65025.
                            int p = assets * da;

                            // Twice the source channel is compared with the source alpha: strictly
                            // below takes the multiply form, otherwise the screen form, then >> 8.
                            // With sr 50, dr 100 and both alphas 255, 100 < 255 gives 10000 >> 8 =
                            // 39. With sr 200, 400 is not below 255, so 65025 - 2*155*55 + 255 =
                            // 48230 and >> 8 gives 188.
                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (da - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (da - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (da - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);
                            // Alpha becomes the union of both alphas; a transparent destination
                            // takes the masked source alpha as it is.
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            // Repacks the channels into the ARGB bit layout that was read.
                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hard light with one packed source colour and a per-pixel mask. The colour is unpacked
        /// per covered pixel and its alpha and colour are masked.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (childName[keywordsHandle + n] != 0)
                    {
                        // The colour must be re-read on every covered pixel because the masking
                        // step overwrites assets, sr, sg and sb. With masks of 128 on two pixels,
                        // reusing the locals would give alpha 128 and then 64.
                        assets = (byte)((syncObjectLength >> 24) & 0xff);

                        sr = (byte)((syncObjectLength >> 16) & 0xff);
                        sg = (byte)((syncObjectLength >> 8) & 0xff);
                        sb = (byte)((syncObjectLength >> 0) & 0xff);

                        if (childName[keywordsHandle + n] < 255)
                        {
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                            sg = (byte)((sg * childName[keywordsHandle + n] + 255) >> 8);
                            sb = (byte)((sb * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            da = (byte)((generator[currentManager + n] >> 24) & 0xff);

                            dr = (byte)((generator[currentManager + n] >> 16) & 0xff);
                            dg = (byte)((generator[currentManager + n] >> 8) & 0xff);
                            db = (byte)((generator[currentManager + n] >> 0) & 0xff);

                            /*
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x αb' + Cb x αs' ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x αb' + Cb x αs’
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x (1 - αb) + Cb x (1 - αs) ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x (1 - αb) + Cb x (1 - αs)
                             */

                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            int p = assets * da;

                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (da - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (da - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (da - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte form: generator and syncObjectLength hold R, G, B, A bytes per pixel at offset + n
        /// * 4, with one mask byte per pixel from rootGenerator. The branch choice and arithmetic
        /// match the packed-int overload.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {

                        // Alpha is the fourth byte here, not the top byte as in the packed form.
                        sr = syncObjectLength[childName + n * 4];
                        sg = syncObjectLength[childName + n * 4 + 1];
                        sb = syncObjectLength[childName + n * 4 + 2];
                        assets = syncObjectLength[childName + n * 4 + 3];

                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n * 4];
                            dg = generator[currentManager + n * 4 + 1];
                            db = generator[currentManager + n * 4 + 2];
                            da = generator[currentManager + n * 4 + 3];

                            /*
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x αb' + Cb x αs' ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x αb' + Cb x αs’
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x (1 - αb) + Cb x (1 - αs) ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x (1 - αb) + Cb x (1 - αs)
                             */

                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            // Same p as the packed form, so a transparent destination makes p 0
                            // and the screen branch reduces to the cross and inverse-alpha terms.
                            int p = assets * da;

                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (da - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (da - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (da - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);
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
        /// childName from keywordsHandle. The source alpha comes from bits 24-31 of the int, and
        /// the destination alpha from byte offset + 3.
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
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                            sg = (byte)((sg * childName[keywordsHandle + n] + 255) >> 8);
                            sb = (byte)((sb * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n * 4];
                            dg = generator[currentManager + n * 4 + 1];
                            db = generator[currentManager + n * 4 + 2];
                            da = generator[currentManager + n * 4 + 3];

                            /*
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x αb' + Cb x αs' ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x αb' + Cb x αs’
                               B(Cb, Cs) = IF 2 x Cs ≤ αs THEN 2 x Cs x Cb + Cs x (1 - αb) + Cb x (1 - αs) ELSE αs x αb - 2 x (αb - Cb) x (αs - Cs) + Cs x (1 - αb) + Cb x (1 - αs)
                             */

                            byte ida = (byte)(255 - da);
                            byte ias = (byte)(255 - assets);

                            int p = assets * da;

                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (da - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (da - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (da - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);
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

        /// <summary>
        /// Three-byte destination: generator holds R, G, B at currentManager + n * 3 with no alpha
        /// byte, while the source in syncObjectLength still has four R, G, B, A bytes per pixel at
        /// childName + n * 4. Swapping the two strides would misalign every pixel after the first.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                // sa is fixed at 255 and takes the destination-alpha role in the hard light terms,
                // so the destination counts as opaque: ida is 0 and p is assets * 255.
                byte sa = 255, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {

                        sr = syncObjectLength[childName + n * 4];
                        sg = syncObjectLength[childName + n * 4 + 1];
                        sb = syncObjectLength[childName + n * 4 + 2];
                        assets = syncObjectLength[childName + n * 4 + 3];

                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            // Only three bytes are read; with no destination alpha, none is merged
                            // or written.
                            dr = generator[currentManager + n * 3];
                            dg = generator[currentManager + n * 3 + 1];
                            db = generator[currentManager + n * 3 + 2];


                            byte ida = (byte)(255 - sa);
                            byte ias = (byte)(255 - assets);

                            int p = assets * sa;

                            // Same branch test as the 4-channel form, with the sr*ida term always
                            // 0. For example, with assets 128, sr 30 and dr 100, 60 < 128 picks
                            // multiply: 6000 + 100*127 = 18700 and >> 8 gives 73.
                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (sa - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (sa - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (sa - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);

                            generator[currentManager + n * 3] = dr;
                            generator[currentManager + n * 3 + 1] = dg;
                            generator[currentManager + n * 3 + 2] = db;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into a 3-byte R,G,B destination under the mask in
        /// childName from keywordsHandle. Alpha comes from bits 24-31, and the colour is re-read
        /// per covered pixel because masking overwrites the locals.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte sa = 255, dr, dg, db, assets, sr, sg, sb;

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
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                            sg = (byte)((sg * childName[keywordsHandle + n] + 255) >> 8);
                            sb = (byte)((sb * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n * 3];
                            dg = generator[currentManager + n * 3 + 1];
                            db = generator[currentManager + n * 3 + 2];

                            byte ida = (byte)(255 - sa);
                            byte ias = (byte)(255 - assets);

                            int p = assets * sa;

                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (sa - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);
                            dg = (byte)((2 * sg < assets ? 2 * sg * dg + sg * ida + dg * ias : p - 2 * (sa - dg) * (assets - sg) + sg * ida + dg * ias + 255) >> 8);
                            db = (byte)((2 * sb < assets ? 2 * sb * db + sb * ida + db * ias : p - 2 * (sa - db) * (assets - sb) + sb * ida + db * ias + 255) >> 8);

                            // Only the three colour bytes are written; the destination keeps no
                            // alpha.
                            generator[currentManager + n * 3] = dr;
                            generator[currentManager + n * 3 + 1] = dg;
                            generator[currentManager + n * 3 + 2] = db;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Gray form: syncObjectLength holds two bytes per pixel, gray then alpha, at childName + n
        /// * 2, while generator holds one gray byte per pixel at currentManager + n. The mask is
        /// one byte per pixel from rootGenerator.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                // As in SortImage, sa fixed at 255 makes the destination opaque, so ida is 0 and
                // only ias weights the destination term.
                byte sa = 255, dr, assets, sr;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {
                        sr = syncObjectLength[childName + n * 2];
                        assets = syncObjectLength[childName + n * 2 + 1];

                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n];

                            byte ida = (byte)(255 - sa);
                            byte ias = (byte)(255 - assets);

                            int p = assets * sa;

                            // One channel runs the same test. With sr 100, dr 200 and assets 255,
                            // 200 < 255 picks multiply: 2*100*200 = 40000 and >> 8 gives 156.
                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (sa - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);

                            generator[currentManager + n] = dr;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Packed gray form: syncObjectLength carries alpha in bits 8-15 and gray in bits 0-7, not
        /// the ARGB layout of the colour overloads, and higher bits are ignored. The mask comes
        /// from childName starting at keywordsHandle.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte sa = 255, dr, assets, sr;

                for (int n = 0; n < parentAddress; n++)
                {
                    if (childName[keywordsHandle + n] != 0)
                    {
                        // Alpha is taken from the second byte. An ARGB int passed here would have
                        // its green read as alpha and its blue as gray.
                        assets = (byte)((syncObjectLength >> 8) & 0xff);

                        sr = (byte)((syncObjectLength >> 0) & 0xff);

                        if (childName[keywordsHandle + n] < 255)
                        {
                            assets = (byte)((assets * childName[keywordsHandle + n] + 255) >> 8);
                            sr = (byte)((sr * childName[keywordsHandle + n] + 255) >> 8);
                        }

                        if (assets != 0)
                        {
                            dr = generator[currentManager + n];

                            byte ida = (byte)(255 - sa);
                            byte ias = (byte)(255 - assets);

                            int p = assets * sa;

                            // The result overwrites the single destination byte at currentManager
                            // + n; no alpha is produced.
                            dr = (byte)((2 * sr < assets ? 2 * sr * dr + sr * ida + dr * ias : p - 2 * (sa - dr) * (assets - sr) + sr * ida + dr * ias + 255) >> 8);

                            generator[currentManager + n] = dr;
                        }
                    }
                }

            }
        }
    }
}
