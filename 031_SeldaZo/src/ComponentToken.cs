/*
 * Blends a source into a destination pixel run with the difference operator and writes the results
 * back into the destination array in place. Each PrintForm overload loops over parentAddress
 * pixels and skips any pixel whose mask byte is zero. It scales the source colour and alpha for
 * partial coverage and blends only where the scaled source alpha is nonzero. The four overloads
 * differ only in storage: the destination is packed ARGB ints or 4-byte R,G,B,A runs, and the
 * source is either a per-pixel run or one packed colour reused for every pixel.
 */
using System;
using System.Linq;

namespace SeldaZo
{
    /// <summary>
    /// Has no fields, so each PrintForm call depends only on the arrays and offsets passed to it.
    /// </summary>
    internal class ComponentToken : ActivityStack
    {
        public ComponentToken()
        {

        }

        /// <summary>
        /// Packed-int form. generator (from currentManager) and syncObjectLength (from childName)
        /// hold ints with alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, and
        /// keywordsHandle (from rootGenerator) holds one mask byte per pixel. Each range needs
        /// parentAddress entries or indexing throws; a parentAddress of zero or less leaves
        /// generator untouched.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte sa, da, dr, dg, db, assets, sr, sg, sb;

                for (int n = 0; n < parentAddress; n++)
                {
                    // A zero mask byte means no coverage, so the pixel is skipped without reading
                    // the source.
                    if (keywordsHandle[rootGenerator + n] != 0)
                    {

                        assets = (byte)((syncObjectLength[childName + n] >> 24) & 0xff);

                        sr = (byte)((syncObjectLength[childName + n] >> 16) & 0xff);
                        sg = (byte)((syncObjectLength[childName + n] >> 8) & 0xff);
                        sb = (byte)((syncObjectLength[childName + n] >> 0) & 0xff);

                        // A mask of 255 leaves the source exact. Lower masks scale all four
                        // channels by (x * m + 255) >> 8, so alpha 255 at mask 64 becomes (16320 +
                        // 255) >> 8 = 64.
                        if (keywordsHandle[rootGenerator + n] < 255)
                        {
                            sr = (byte)((sr * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sg = (byte)((sg * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            sb = (byte)((sb * keywordsHandle[rootGenerator + n] + 255) >> 8);
                            assets = (byte)((assets * keywordsHandle[rootGenerator + n] + 255) >> 8);
                        }

                        // A scaled source alpha of zero would add nothing, so the destination
                        // pixel keeps its value.
                        if (assets != 0)
                        {
                            da = (byte)((generator[currentManager + n] >> 24) & 0xff);

                            dr = (byte)((generator[currentManager + n] >> 16) & 0xff);
                            dg = (byte)((generator[currentManager + n] >> 8) & 0xff);
                            db = (byte)((generator[currentManager + n] >> 0) & 0xff);

                            // The result is source plus destination minus twice the smaller of
                            // sr*da and dr*assets, with +255 applied before >> 8 because shift
                            // binds looser than +. With sr 200, dr 100 and both alphas 255, the
                            // minimum is 25500 and (51000 + 255) >> 8 = 200, so 200 + 100 - 200
                            // gives 100, the distance between the two colours.
                            dr = (byte)((sr + dr) - (2 * System.Math.Min((sr * da), (dr * assets)) + 255 >> 8));
                            dg = (byte)((sg + dg) - (2 * System.Math.Min((sg * da), (dg * assets)) + 255 >> 8));
                            db = (byte)((sb + db) - (2 * System.Math.Min((sb * da), (db * assets)) + 255 >> 8));
                            // Alpha becomes the union of both alphas. Two opaque inputs give 510 -
                            // 255 = 255, and a destination alpha of 0 yields the source alpha
                            // unchanged.
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            // Repacks the channels into the same bit layout they were unpacked
                            // from.
                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: syncObjectLength is one packed ARGB value, childName is the mask
        /// array and keywordsHandle its start. The colour is unpacked again for each covered pixel
        /// because masking overwrites the channel locals. Reusing them would compound the mask from
        /// pixel to pixel.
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

                            dr = (byte)((sr + dr) - (2 * System.Math.Min((sr * da), (dr * assets)) + 255 >> 8));
                            dg = (byte)((sg + dg) - (2 * System.Math.Min((sg * da), (dg * assets)) + 255 >> 8));
                            db = (byte)((sb + db) - (2 * System.Math.Min((sb * da), (db * assets)) + 255 >> 8));
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            generator[currentManager + n] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte form: generator and syncObjectLength store four bytes per pixel in R, G, B, A order
        /// at offset + n * 4, while the mask stays one byte per pixel at rootGenerator + n. The
        /// arithmetic matches the packed-int overload.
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

                            dr = (byte)((sr + dr) - (2 * System.Math.Min((sr * da), (dr * assets)) + 255 >> 8));
                            dg = (byte)((sg + dg) - (2 * System.Math.Min((sg * da), (dg * assets)) + 255 >> 8));
                            db = (byte)((sb + db) - (2 * System.Math.Min((sb * da), (db * assets)) + 255 >> 8));
                            da = (byte)((assets + da) - ((assets * da + 255) >> 8));

                            // All four bytes go back, including the merged alpha at offset + 3.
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
        /// childName, starting at keywordsHandle. The source alpha comes from bits 24-31 and the
        /// destination alpha from byte offset + 3.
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
                            dr = generator[currentManager + n * 4];
                            dg = generator[currentManager + n * 4 + 1];
                            db = generator[currentManager + n * 4 + 2];
                            da = generator[currentManager + n * 4 + 3];

                            dr = (byte)((sr + dr) - (2 * System.Math.Min((sr * da), (dr * assets)) + 255 >> 8));
                            dg = (byte)((sg + dg) - (2 * System.Math.Min((sg * da), (dg * assets)) + 255 >> 8));
                            db = (byte)((sb + db) - (2 * System.Math.Min((sb * da), (db * assets)) + 255 >> 8));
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
