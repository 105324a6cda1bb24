/*
 * Composites source pixels onto destinations with a per-channel two-branch formula that matches
 * the premultiplied overlay form. Each method walks sessionSet pixels, skips zero mask bytes and
 * zero masked alpha, evaluates one branch per channel and writes back in place. Where the
 * destination carries alpha, the colour is blended premultiplied and the new alpha is composed;
 * the private Unpremultiply then divides the colour back before it is stored. Opaque three-byte
 * and grey destinations use a fixed alpha of 255 and store the blend directly. No fields are kept.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Second blend mode. Per channel it chooses between two formulas depending on whether the
    /// premultiplied backdrop value is below half the backdrop alpha (2 * sr &lt; oa). It uses the
    /// same array layouts, offsets and mask rules as LineSite.
    /// </summary>
    class ProcessConverter : VectorEditor
    {
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;

            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {

                    // Source alpha sits in bits 24 to 31 and is masked before the colour is
                    // premultiplied by it, so the mask reaches the colour through ia.
                    ia = (byte)((managerHeader[previousSession + doc] >> 24) & 0xff);
                    ib = (byte)((managerHeader[previousSession + doc] >> 16) & 0xff);
                    ic = (byte)((managerHeader[previousSession + doc] >> 8) & 0xff);
                    id = (byte)(managerHeader[previousSession + doc] & 0xff);

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        // Premultiplies the source in place. All four source bytes are reloaded
                        // from managerHeader for each pixel, so nothing carries over.
                        ib = (byte)((ib * ia + 255) >> 8);
                        ic = (byte)((ic * ia + 255) >> 8);
                        id = (byte)((id * ia + 255) >> 8);
                        // No branch handles an empty destination. With oa 0, sr is 0 and the
                        // second branch gives (ib * 255 + 255) >> 8 = ib, the premultiplied
                        // source, with new alpha ia. For example, source colour 200 at alpha 128
                        // premultiplies to 100, and Unpremultiply(100, 128) stores 199.
                        oa = (byte)((wrapper[pathEnabled + doc] >> 24) & 0xff);
                        ob = (byte)((wrapper[pathEnabled + doc] >> 16) & 0xff);
                        oc = (byte)((wrapper[pathEnabled + doc] >> 8) & 0xff);
                        od = (byte)((wrapper[pathEnabled + doc] & 0xff));

                        // Premultiplied destination colour for the formulas below. The branch test
                        // itself uses the premultiplied sr/sg/sb against oa.
                        sr = (byte)((ob * oa + 255) >> 8);
                        sg = (byte)((oc * oa + 255) >> 8);
                        sb = (byte)((od * oa + 255) >> 8);

                        // Here ida is 255 - oa, the inverse destination alpha, and sra is 255 -
                        // ia. Through ib * ida and sr * sra, the first branch weights each side by
                        // the other side's transparency.
                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        // The condition compares sr, not raw ob, with oa. With oa 255, a backdrop
                        // of 127 takes the first branch and 128 takes the second. The second
                        // branch subtracts large products and depends on int arithmetic before the
                        // shift.
                        ob = (byte)((2 * sr < oa ? 2 * ib * sr + ib * ida + sr * sra : ib * (255 + oa) + sr * (255 + ia) - 2 * sr * ib - oa * ia + 255) >> 8);
                        // First-branch example with both alphas 255, ic 200 and sg 100: 200 < 255,
                        // so (2 * 200 * 100) >> 8 = 40000 >> 8 = 156.
                        oc = (byte)((2 * sg < oa ? 2 * ic * sg + ic * ida + sg * sra : ic * (255 + oa) + sg * (255 + ia) - 2 * sg * ic - oa * ia + 255) >> 8);
                        // Second-branch example with both alphas 255, id 200 and sb 200: 200 * 510
                        // * 2 - 2 * 200 * 200 - 65025 + 255 = 59230, and 59230 >> 8 = 231.
                        od = (byte)((2 * sb < oa ? 2 * id * sb + id * ida + sb * sra : id * (255 + oa) + sb * (255 + ia) - 2 * sb * id - oa * ia + 255) >> 8);
                        // The new alpha is at least ia, which is nonzero inside this block, so the
                        // Unpremultiply calls below never divide by zero.
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        // Unpremultiply returns at most 255, so each shifted field stays inside
                        // its own byte.
                        wrapper[pathEnabled + doc] = (oa << 24) + (Unpremultiply(ob, oa) << 16) + (Unpremultiply(oc, oa) << 8) + Unpremultiply(od, oa);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a premultiplied channel back into a straight one by c * 255 / a with integer
        /// truncation: c 100 at a 128 gives 199. Any result above 255 is clamped, such as c 130 at
        /// a 128, which gives 258. A zero a throws DivideByZeroException.
        /// </summary>
        private static int Unpremultiply(byte c, byte a)
        {
            int v = c * 255 / a;
            return v > 255 ? 255 : v;
        }

        /// <summary>
        /// Blends a solid packed colour over packed pixels, with the mask at
        /// previousSession[previousVersion + doc].
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;

            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    // All four channels are unpacked inside the loop because ia is masked and ib,
                    // ic and id are premultiplied in place, so each pixel needs fresh values.
                    ia = (byte)((managerHeader >> 24) & 0xff);
                    ib = (byte)((managerHeader >> 16) & 0xff);
                    ic = (byte)((managerHeader >> 8) & 0xff);
                    id = (byte)(managerHeader & 0xff);


                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ib = (byte)((ib * ia + 255) >> 8);
                        ic = (byte)((ic * ia + 255) >> 8);
                        id = (byte)((id * ia + 255) >> 8);

                        oa = (byte)((wrapper[pathEnabled + doc] >> 24) & 0xff);
                        ob = (byte)((wrapper[pathEnabled + doc] >> 16) & 0xff);
                        oc = (byte)((wrapper[pathEnabled + doc] >> 8) & 0xff);
                        od = (byte)((wrapper[pathEnabled + doc] & 0xff));

                        sr = (byte)((ob * oa + 255) >> 8);
                        sg = (byte)((oc * oa + 255) >> 8);
                        sb = (byte)((od * oa + 255) >> 8);

                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        ob = (byte)((2 * sr < oa ? 2 * ib * sr + ib * ida + sr * sra : ib * (255 + oa) + sr * (255 + ia) - 2 * sr * ib - oa * ia + 255) >> 8);
                        oc = (byte)((2 * sg < oa ? 2 * ic * sg + ic * ida + sg * sra : ic * (255 + oa) + sg * (255 + ia) - 2 * sg * ic - oa * ia + 255) >> 8);
                        od = (byte)((2 * sb < oa ? 2 * id * sb + id * ida + sb * sra : id * (255 + oa) + sb * (255 + ia) - 2 * sb * id - oa * ia + 255) >> 8);
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        wrapper[pathEnabled + doc] = (oa << 24) + (Unpremultiply(ob, oa) << 16) + (Unpremultiply(oc, oa) << 8) + Unpremultiply(od, oa);
                    }
                }
            }
        }

        /// <summary>
        /// Both sides use four-byte pixels with alpha last. The offsets are byte indices stepping
        /// by 4 * doc, while the mask steps by one.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;

            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {


                    ib = managerHeader[previousSession + 4 * doc];
                    ic = managerHeader[previousSession + 4 * doc + 1];
                    id = managerHeader[previousSession + 4 * doc + 2];
                    ia = managerHeader[previousSession + 4 * doc + 3];

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ib = (byte)((ib * ia + 255) >> 8);
                        ic = (byte)((ic * ia + 255) >> 8);
                        id = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 4 * doc];
                        oc = wrapper[pathEnabled + 4 * doc + 1];
                        od = wrapper[pathEnabled + 4 * doc + 2];
                        // As in the packed overloads, a transparent destination pixel goes through
                        // the second branch and ends as the source colour after Unpremultiply,
                        // within rounding.
                        oa = wrapper[pathEnabled + 4 * doc + 3];

                        sr = (byte)((ob * oa + 255) >> 8);
                        sg = (byte)((oc * oa + 255) >> 8);
                        sb = (byte)((od * oa + 255) >> 8);

                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        ob = (byte)((2 * sr < oa ? 2 * ib * sr + ib * ida + sr * sra : ib * (255 + oa) + sr * (255 + ia) - 2 * sr * ib - oa * ia + 255) >> 8);
                        oc = (byte)((2 * sg < oa ? 2 * ic * sg + ic * ida + sg * sra : ic * (255 + oa) + sg * (255 + ia) - 2 * sg * ic - oa * ia + 255) >> 8);
                        od = (byte)((2 * sb < oa ? 2 * id * sb + id * ida + sb * sra : id * (255 + oa) + sb * (255 + ia) - 2 * sb * id - oa * ia + 255) >> 8);
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        // The byte cast cannot wrap because Unpremultiply clamps to 255.
                        wrapper[pathEnabled + 4 * doc] = (byte)Unpremultiply(ob, oa);
                        wrapper[pathEnabled + 4 * doc + 1] = (byte)Unpremultiply(oc, oa);
                        wrapper[pathEnabled + 4 * doc + 2] = (byte)Unpremultiply(od, oa);
                        wrapper[pathEnabled + 4 * doc + 3] = oa;
                    }
                }
            }
        }

        /// <summary>
        /// The solid colour is packed with alpha in bits 24 to 31, over four-byte pixels that keep
        /// alpha in the fourth byte.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;

            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {


                    ia = (byte)((managerHeader >> 24) & 0xff);
                    ib = (byte)((managerHeader >> 16) & 0xff);
                    ic = (byte)((managerHeader >> 8) & 0xff);
                    id = (byte)(managerHeader & 0xff);


                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ib = (byte)((ib * ia + 255) >> 8);
                        ic = (byte)((ic * ia + 255) >> 8);
                        id = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 4 * doc];
                        oc = wrapper[pathEnabled + 4 * doc + 1];
                        od = wrapper[pathEnabled + 4 * doc + 2];
                        oa = wrapper[pathEnabled + 4 * doc + 3];

                        sr = (byte)((ob * oa + 255) >> 8);
                        sg = (byte)((oc * oa + 255) >> 8);
                        sb = (byte)((od * oa + 255) >> 8);

                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        ob = (byte)((2 * sr < oa ? 2 * ib * sr + ib * ida + sr * sra : ib * (255 + oa) + sr * (255 + ia) - 2 * sr * ib - oa * ia + 255) >> 8);
                        oc = (byte)((2 * sg < oa ? 2 * ic * sg + ic * ida + sg * sra : ic * (255 + oa) + sg * (255 + ia) - 2 * sg * ic - oa * ia + 255) >> 8);
                        od = (byte)((2 * sb < oa ? 2 * id * sb + id * ida + sb * sra : id * (255 + oa) + sb * (255 + ia) - 2 * sb * id - oa * ia + 255) >> 8);
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        wrapper[pathEnabled + 4 * doc] = (byte)Unpremultiply(ob, oa);
                        wrapper[pathEnabled + 4 * doc + 1] = (byte)Unpremultiply(oc, oa);
                        wrapper[pathEnabled + 4 * doc + 2] = (byte)Unpremultiply(od, oa);
                        wrapper[pathEnabled + 4 * doc + 3] = oa;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte source onto three opaque destination bytes per pixel at
        /// wrapper[pathEnabled + 3 * doc]. The result is stored directly, since the destination
        /// keeps no alpha.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa = 0xff;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;

            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {


                    ib = managerHeader[previousSession + 4 * doc];
                    ic = managerHeader[previousSession + 4 * doc + 1];
                    id = managerHeader[previousSession + 4 * doc + 2];
                    ia = managerHeader[previousSession + 4 * doc + 3];

                    // The mask scales colour and alpha alike. Unlike the four-channel overloads,
                    // the colour is not multiplied by ia afterwards, so the branches take the
                    // source bytes as given: colour 200 under mask 128 becomes (25600 + 255) >> 8
                    // = 100.
                    if (previousVersion[urlList + doc] < 255)
                    {
                        ib = (byte)((ib * previousVersion[urlList + doc] + 255) >> 8);
                        ic = (byte)((ic * previousVersion[urlList + doc] + 255) >> 8);
                        id = (byte)((id * previousVersion[urlList + doc] + 255) >> 8);
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ob = wrapper[pathEnabled + 3 * doc];
                        oc = wrapper[pathEnabled + 3 * doc + 1];
                        od = wrapper[pathEnabled + 3 * doc + 2];

                        sr = ob;
                        sg = oc;
                        sb = od;

                        // With oa fixed at 255, ida is always 0 and the ib * ida terms vanish; sra
                        // carries the destination through the source's transparency.
                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        // The test reads raw ob, which equals the premultiplied value at alpha
                        // 255. Second-branch example with ia 255, ib 100 and ob 200: 65025 - 2 *
                        // 55 * 155 + 255 = 48230, and 48230 >> 8 = 188.
                        ob = (byte)((2 * ob < oa ? 2 * ib * sr + ib * ida + sr * sra : ia * oa - 2 * (oa - sr) * (ia - ib) + ib * ida + sr * sra + 255) >> 8);
                        oc = (byte)((2 * oc < oa ? 2 * ic * sg + ic * ida + sg * sra : ia * oa - 2 * (oa - sg) * (ia - ic) + ic * ida + sg * sra + 255) >> 8);
                        od = (byte)((2 * od < oa ? 2 * id * sb + id * ida + sb * sra : ia * oa - 2 * (oa - sb) * (ia - id) + id * ida + sb * sra + 255) >> 8);
                        // Only the three colour bytes are written; the scaled alpha ia affects the
                        // result only through sra and the second branch.
                        wrapper[pathEnabled + 3 * doc] = ob;
                        wrapper[pathEnabled + 3 * doc + 1] = oc;
                        wrapper[pathEnabled + 3 * doc + 2] = od;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid packed colour onto three-byte opaque pixels. All four colour bytes are
        /// re-read per pixel because the mask scaling overwrites them.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa = 0xff;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib;
            byte ic;
            byte id;
            byte sr, sg, sb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    ia = (byte)((managerHeader >> 24) & 0xff);
                    ib = (byte)((managerHeader >> 16) & 0xff);
                    ic = (byte)((managerHeader >> 8) & 0xff);
                    id = (byte)(managerHeader & 0xff);


                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ib = (byte)((ib * previousSession[previousVersion + doc] + 255) >> 8);
                        ic = (byte)((ic * previousSession[previousVersion + doc] + 255) >> 8);
                        id = (byte)((id * previousSession[previousVersion + doc] + 255) >> 8);
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }
                    if (ia != 0)
                    {

                        ob = wrapper[pathEnabled + 3 * doc];
                        oc = wrapper[pathEnabled + 3 * doc + 1];
                        od = wrapper[pathEnabled + 3 * doc + 2];

                        sr = ob;
                        sg = oc;
                        sb = od;

                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - ia);


                        ob = (byte)((2 * ob < oa ? 2 * ib * sr + ib * ida + sr * sra : ia * oa - 2 * (oa - sr) * (ia - ib) + ib * ida + sr * sra + 255) >> 8);
                        oc = (byte)((2 * oc < oa ? 2 * ic * sg + ic * ida + sg * sra : ia * oa - 2 * (oa - sg) * (ia - ic) + ic * ida + sg * sra + 255) >> 8);
                        od = (byte)((2 * od < oa ? 2 * id * sb + id * ida + sb * sra : ia * oa - 2 * (oa - sb) * (ia - id) + id * ida + sb * sra + 255) >> 8);
                        wrapper[pathEnabled + 3 * doc] = ob;
                        wrapper[pathEnabled + 3 * doc + 1] = oc;
                        wrapper[pathEnabled + 3 * doc + 2] = od;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a grey source of two bytes per pixel onto one opaque grey byte. Here ba holds the
        /// grey from byte 0 and bb the alpha from byte 1.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa = 0xff;
            byte ob;
            byte ba;
            byte bb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {
                    ba = managerHeader[previousSession + 2 * doc];
                    bb = managerHeader[previousSession + 2 * doc + 1];
                    // The grey is premultiplied by its own alpha before the mask, then both are
                    // masked. Grey 200 at alpha 128 under mask 128 gives ba (25600 + 255) >> 8 =
                    // 100, then (12800 + 255) >> 8 = 50, and bb (16384 + 255) >> 8 = 64.
                    ba = (byte)((ba * bb + 255) >> 8);

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ba = (byte)((ba * previousVersion[urlList + doc] + 255) >> 8);
                        bb = (byte)((bb * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    // bb reaches zero here only if the source alpha was already zero, since
                    // masking keeps nonzero values at least 1.
                    if (bb != 0)
                    {

                        ob = wrapper[pathEnabled + doc];
                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - bb);


                        // Continuing the example onto destination grey 100: 200 < 255 selects the
                        // first branch, and with sra 191, (2 * 50 * 100 + 100 * 191 + 255) >> 8 =
                        // 29355 >> 8 = 114.
                        ob = (byte)((2 * ob < oa ? 2 * ba * ob + ba * ida + ob * sra : bb * oa - 2 * (oa - ob) * (bb - ba) + ba * ida + ob * sra + 255) >> 8);
                        wrapper[pathEnabled + doc] = ob;
                    }
                }
            }
        }
        /// <summary>
        /// For solid grey, alpha sits in bits 8 to 15 and grey in bits 0 to 7. Both are re-read
        /// each pixel because premultiplying and masking overwrite them.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa = 0xff;
            byte ob;
            byte bb;
            byte ba;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {


                    bb = (byte)((managerHeader >> 8) & 0xff);
                    ba = (byte)(managerHeader & 0xff);
                    // Premultiplying before masking follows the same steps as the per-pixel
                    // overload, so a solid colour and an equal per-pixel source round identically.
                    ba = (byte)((ba * bb + 255) >> 8);


                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ba = (byte)((ba * previousSession[previousVersion + doc] + 255) >> 8);
                        bb = (byte)((bb * previousSession[previousVersion + doc] + 255) >> 8);
                    }
                    if (bb != 0)
                    {

                        ob = wrapper[pathEnabled + doc];
                        byte ida = (byte)(255 - oa);
                        byte sra = (byte)(255 - bb);


                        ob = (byte)((2 * ob < oa ? 2 * ba * ob + ba * ida + ob * sra : bb * oa - 2 * (oa - ob) * (bb - ba) + ba * ida + ob * sra + 255) >> 8);
                        wrapper[pathEnabled + doc] = ob;
                    }
                }
            }
        }
    }
}
