/*
 * Composites source pixels onto a destination with the premultiplied multiply formula, repeated
 * for several pixel layouts: packed 32-bit ints with alpha in the top byte, four bytes per pixel
 * with alpha last, three opaque colour bytes, one opaque grey byte, and grey followed by alpha.
 * Every method walks sessionSet pixels, reads one mask byte per pixel, skips pixels whose mask or
 * scaled source alpha is zero, and overwrites the destination in place. Overloads taking an int
 * source blend one solid colour in place of a per-pixel source array. No fields are kept, so calls
 * share no state.
 */
namespace MivaFen.Render.Mono
{
    class LineSite : VectorEditor
    {
        /// <summary>
        /// For pixel doc, wrapper[pathEnabled + doc] is the destination,
        /// managerHeader[previousSession + doc] is the source and previousVersion[urlList + doc] is
        /// the mask. Each int holds alpha in bits 24 to 31 and the three colour bytes below it. If
        /// an array is too short for sessionSet entries past its offset, indexing throws partway
        /// through, after earlier pixels have already been written.
        /// </summary>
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

            byte sb,sg,sr;//buf
            byte bb,bc,bd;//color

            for (int doc = 0; doc < sessionSet; doc++)
            {
                // A zero mask byte skips the pixel before anything is read, so masked-out pixels
                // keep their exact bits.
                if (previousVersion[urlList + doc] != 0)
                {

                    // Each byte is isolated with a shift and & 0xff. The mask matters because an
                    // alpha of 128 or more makes the int negative, and >> then fills the high bits
                    // with ones.
                    ia = (byte)((managerHeader[previousSession + doc] >> 24) & 0xff);
                    ib = (byte)((managerHeader[previousSession + doc] >> 16) & 0xff);
                    ic = (byte)((managerHeader[previousSession + doc] >> 8) & 0xff);
                    id = (byte)(managerHeader[previousSession + doc] & 0xff);

                    // (x * m + 255) >> 8 approximates x * m / 255, keeping 0 at 0 and 255 * 255 at
                    // 255; ia 200 under mask 128 gives (25600 + 255) >> 8 = 100. A mask of 255 is
                    // skipped because the formula would return ia unchanged: 255 * (ia + 1) / 256
                    // floors to ia.
                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    // Masking cannot turn a nonzero alpha into zero, since ia * m + 255 is at
                    // least 256 when both are at least 1. This test therefore only skips sources
                    // whose own alpha is zero.
                    if (ia != 0)
                    {
                        // Premultiplies into bb, bc and bd, and keeps ib, ic and id straight for
                        // the empty-destination branch. Each product is at most ia.
                        bb = (byte)((ib * ia + 255) >> 8);
                        bc = (byte)((ic * ia + 255) >> 8);
                        bd = (byte)((id * ia + 255) >> 8);

                        oa = (byte)((wrapper[pathEnabled + doc] >> 24) & 0xff);
                        ob = (byte)((wrapper[pathEnabled + doc] >> 16) & 0xff);
                        oc = (byte)((wrapper[pathEnabled + doc] >> 8) & 0xff);
                        od = (byte)((wrapper[pathEnabled + doc] & 0xff));

                        // A destination alpha of zero takes the else branch, which stores the
                        // straight source colour and the masked alpha without blending.
                        if (oa != 0)
                        {
                            // These are the premultiplied destination channels, in the read order
                            // ob, oc, od whatever their names say. Each is at most oa.
                            sb = (byte)((ob * oa + 255) >> 8);
                            sg = (byte)((oc * oa + 255) >> 8);
                            sr = (byte)((od * oa + 255) >> 8);


                            // ida is the inverse source alpha and sra the inverse destination
                            // alpha; ProcessConverter uses the two names the other way round.
                            byte ida = (byte)(255 - ia);
                            byte sra = (byte)(255 - oa);


                            // Each channel is source times destination, plus source times (255 -
                            // oa), plus destination times (255 - ia). Because bb is at most ia and
                            // sb at most oa, the sum stays within 255 * 255, so the byte cast
                            // never wraps. With both alphas 255, bb 128 and sb 200 give (25600 +
                            // 255) >> 8 = 100.
                            ob = (byte)((bb * sb + bb * sra + sb * ida + 255) >> 8);
                            oc = (byte)((bc * sg + bc * sra + sg * ida + 255) >> 8);
                            od = (byte)((bd * sr + bd * sra + sr * ida + 255) >> 8);
                            // Alpha becomes ia + oa - ia * oa / 255, which is never below the
                            // larger of the two: ia 128 over oa 128 gives 256 - ((16384 + 255) >>
                            // 8) = 192.
                            oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        }
                        else
                        {
                            ob = ib;
                            oc = ic;
                            od = id;
                            oa = ia;
                        }
                        // The fields are added, not OR-ed; since each lies in 0 to 255 within its
                        // own byte, the bits come out the same. The colour is packed as computed,
                        // with no division by the new alpha.
                        wrapper[pathEnabled + doc] = (oa << 24) + (ob << 16) + (oc << 8) + od;
                    }
                }
            }
        }

        /// <summary>
        /// In this solid-colour form, managerHeader is one packed colour used for all pixels, and
        /// the mask is previousSession[previousVersion + doc].
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib = (byte)((managerHeader >> 16) & 0xff);
            byte ic = (byte)((managerHeader >> 8) & 0xff);
            byte id = (byte)((managerHeader & 0xff));

            byte sb,sg,sr;
            byte bb, bc, bd;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    // Alpha is re-read for every pixel because the mask scaling below overwrites
                    // ia. Reading it once before the loop would compound the masks of earlier
                    // pixels.
                    ia = (byte)((managerHeader >> 24) & 0xff);

                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        // Results go to bb, bc and bd instead of back into ib, ic and id, so the
                        // straight colour read before the loop survives for later pixels.
                        bb = (byte)((ib * ia + 255) >> 8);
                        bc = (byte)((ic * ia + 255) >> 8);
                        bd = (byte)((id * ia + 255) >> 8);

                        oa = (byte)((wrapper[pathEnabled + doc] >> 24) & 0xff);
                        ob = (byte)((wrapper[pathEnabled + doc] >> 16) & 0xff);
                        oc = (byte)((wrapper[pathEnabled + doc] >> 8) & 0xff);
                        od = (byte)((wrapper[pathEnabled + doc] & 0xff));

                        if (oa != 0)
                        {
                            sb = (byte)((ob * oa + 255) >> 8);
                            sg = (byte)((oc * oa + 255) >> 8);
                            sr = (byte)((od * oa + 255) >> 8);

                            byte ida = (byte)(255 - ia);
                            byte sra = (byte)(255 - oa);


                            ob = (byte)((bb * sb + bb * sra + sb * ida + 255) >> 8);
                            oc = (byte)((bc * sg + bc * sra + sg * ida + 255) >> 8);
                            od = (byte)((bd * sr + bd * sra + sr * ida + 255) >> 8);
                            oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        }
                        else
                        {
                            ob = ib;
                            oc = ic;
                            od = id;
                            oa = ia;
                        }
                        wrapper[pathEnabled + doc] = (oa << 24) + (ob << 16) + (oc << 8) + od;
                    }
                }
            }
        }

        /// <summary>
        /// Each pixel takes four bytes, with colour at offsets 0 to 2 and alpha at 3. So
        /// pathEnabled and previousSession are byte indices, and 4 * sessionSet bytes are needed
        /// past each; the mask stays one byte per pixel.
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

            byte sb,sg,sr;
            byte bb, bc,bd;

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
                        bb = (byte)((ib * ia + 255) >> 8);
                        bc = (byte)((ic * ia + 255) >> 8);
                        bd = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 4 * doc];
                        oc = wrapper[pathEnabled + 4 * doc + 1];
                        od = wrapper[pathEnabled + 4 * doc + 2];
                        oa = wrapper[pathEnabled + 4 * doc + 3];

                        // An empty destination gets the straight source colour and the masked
                        // alpha: a source of alpha 255 under mask 64 leaves alpha (16320 + 255) >>
                        // 8 = 64.
                        if (oa != 0)
                        {

                            sb = (byte)((ob * oa + 255) >> 8);
                            sg = (byte)((oc * oa + 255) >> 8);
                            sr = (byte)((od * oa + 255) >> 8);


                            byte ida = (byte)(255 - ia);
                            byte sra = (byte)(255 - oa);
            
                            ob = (byte)((bb * sb + bb * sra + sb * ida + 255) >> 8);
                            oc = (byte)((bc * sg + bc * sra + sg * ida + 255) >> 8);
                            od = (byte)((bd * sr + bd * sra + sr * ida + 255) >> 8);
                            oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        }
                        else
                        {
                            ob = ib;
                            oc = ic;
                            od = id;
                            oa = ia;
                        }
                        wrapper[pathEnabled + 4 * doc] = ob;
                        wrapper[pathEnabled + 4 * doc + 1] = oc;
                        wrapper[pathEnabled + 4 * doc + 2] = od;
                        wrapper[pathEnabled + 4 * doc + 3] = oa;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid colour over four-byte pixels. The colour is packed with alpha in bits 24
        /// to 31, while each destination pixel keeps its alpha in the fourth byte.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib = (byte)((managerHeader >> 16) & 0xff);
            byte ic = (byte)((managerHeader >> 8) & 0xff);
            byte id = (byte)((managerHeader & 0xff));

            byte sb,sg,sr;
            byte bb, bc, bd;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    ia = (byte)((managerHeader >> 24) & 0xff);

                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        bb = (byte)((ib * ia + 255) >> 8);
                        bc = (byte)((ic * ia + 255) >> 8);
                        bd = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 4 * doc];
                        oc = wrapper[pathEnabled + 4 * doc + 1];
                        od = wrapper[pathEnabled + 4 * doc + 2];
                        oa = wrapper[pathEnabled + 4 * doc + 3];

                        if (oa != 0)
                        {

                            sb = (byte)((ob * oa + 255) >> 8);
                            sg = (byte)((oc * oa + 255) >> 8);
                            sr = (byte)((od * oa + 255) >> 8);

                            byte ida = (byte)(255 - ia);
                            byte sra = (byte)(255 - oa);


                            ob = (byte)((bb * sb + bb * sra + sb * ida + 255) >> 8);
                            oc = (byte)((bc * sg + bc * sra + sg * ida + 255) >> 8);
                            od = (byte)((bd * sr + bd * sra + sr * ida + 255) >> 8);
                            oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        }
                        else
                        {
                            ob = ib;
                            oc = ic;
                            od = id;
                            oa = ia;
                        }
                        wrapper[pathEnabled + 4 * doc] = ob;
                        wrapper[pathEnabled + 4 * doc + 1] = oc;
                        wrapper[pathEnabled + 4 * doc + 2] = od;
                        wrapper[pathEnabled + 4 * doc + 3] = oa;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, at wrapper[pathEnabled + 3 *
        /// doc]; the source has four bytes per pixel with alpha last.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            // Fixing oa at 255 treats every destination pixel as opaque. sra below is then 0,
            // which drops the source-times-(255 - oa) term, and no alpha is written back.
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

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        // Premultiplying in place works here because ib, ic and id are reloaded
                        // from managerHeader at the start of every pixel.
                        ib = (byte)((ib * ia + 255) >> 8);
                        ic = (byte)((ic * ia + 255) >> 8);
                        id = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 3 * doc];
                        oc = wrapper[pathEnabled + 3 * doc + 1];
                        od = wrapper[pathEnabled + 3 * doc + 2];

                        // At alpha 255 premultiplying returns the same byte, since (x * 255 + 255)
                        // >> 8 = x, so the raw destination bytes serve as sr, sg and sb.
                        sr = ob;
                        sg = oc;
                        sb = od;

                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);


                        // Example: premultiplied source 100 at ia 128 over destination 200 gives
                        // (20000 + 0 + 200 * 127 + 255) >> 8 = 45655 >> 8 = 178.
                        ob = (byte)((ib * sr + ib * sra + sr * ida + 255) >> 8);
                        oc = (byte)((ic * sg + ic * sra + sg * ida + 255) >> 8);
                        od = (byte)((id * sb + id * sra + sb * ida + 255) >> 8);
                        wrapper[pathEnabled + 3 * doc] = ob;
                        wrapper[pathEnabled + 3 * doc + 1] = oc;
                        wrapper[pathEnabled + 3 * doc + 2] = od;
                    }
                }
            }
        }

        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa = 0xff;
            byte ob;
            byte oc;
            byte od;
            byte ia;
            byte ib = (byte)((managerHeader >> 16) & 0xff);
            byte ic = (byte)((managerHeader >> 8) & 0xff);
            byte id = (byte)((managerHeader & 0xff));

            byte sb, sr, sg;
            byte bb, bc, bd;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    // ia is re-read per pixel because masking overwrites it. The straight colour
                    // was read once above and is premultiplied into bb, bc and bd.
                    ia = (byte)((managerHeader >> 24) & 0xff);

                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        bb = (byte)((ib * ia + 255) >> 8);
                        bc = (byte)((ic * ia + 255) >> 8);
                        bd = (byte)((id * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 3 * doc];
                        oc = wrapper[pathEnabled + 3 * doc + 1];
                        od = wrapper[pathEnabled + 3 * doc + 2];

                        sr = ob;
                        sg = oc;
                        sb = od;

                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);

                        ob = (byte)((bb * sr + bb * sra + sr * ida + 255) >> 8);
                        oc = (byte)((bc * sg + bc * sra + sg * ida + 255) >> 8);
                        od = (byte)((bd * sb + bd * sra + sb * ida + 255) >> 8);
                        wrapper[pathEnabled + 3 * doc] = ob;
                        wrapper[pathEnabled + 3 * doc + 1] = oc;
                        wrapper[pathEnabled + 3 * doc + 2] = od;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a grey source of two bytes per pixel (grey, then alpha) onto a one-byte opaque
        /// grey destination; the mask is one byte per pixel.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa = 0xff;
            byte ob;
            byte oc;
            byte ia;
            byte ib;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {

                    ib = managerHeader[previousSession + 2 * doc];
                    ia = managerHeader[previousSession + 2 * doc + 1];

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ib = (byte)((ib * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + doc];
                        oc = ob;

                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);

                        // With sra 0 this is ib * oc / 255 plus oc * (255 - ia) / 255. White at
                        // full alpha leaves grey 200 at (51000 + 255) >> 8 = 200.
                        ob = (byte)((ib * oc + ib * sra + oc * ida + 255) >> 8);
                        wrapper[pathEnabled + doc] = ob;
                    }
                }
            }
        }

        /// <summary>
        /// For solid grey, managerHeader holds grey in bits 0 to 7 and alpha in bits 8 to 15;
        /// higher bits are ignored.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
            byte[] previousSession, int previousVersion)
        {
            byte oa = 0xff;
            byte ob;
            byte oc;
            byte ia;
            byte ib = (byte)((managerHeader & 0xff));

            byte bb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    ia = (byte)((managerHeader >> 8) & 0xff);

                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        bb = (byte)((ib * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + doc];
                        oc = ob;

                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);

                        ob = (byte)((bb * oc + bb * sra + oc * ida + 255) >> 8);
                        wrapper[pathEnabled + doc] = ob;
                    }
                }
            }
        }

        /// <summary>
        /// Grey plus alpha takes two bytes per pixel on both sides, so both array offsets advance
        /// by 2 * doc; the mask stays one byte per pixel.
        /// </summary>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader,
            int previousSession, byte[] previousVersion, int urlList)
        {
            byte oa;
            byte ob;
            byte ia;
            byte ib;

            byte sb;//buf

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousVersion[urlList + doc] != 0)
                {

                    ib = managerHeader[previousSession + 2 * doc];
                    ia = managerHeader[previousSession + 2 * doc + 1];

                    if (previousVersion[urlList + doc] < 255)
                    {
                        ia = (byte)((ia * previousVersion[urlList + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        ib = (byte)((ib * ia + 255) >> 8);

                        // Destination grey is premultiplied by its own alpha, and there is no
                        // separate path for destination alpha 0.
                        ob = wrapper[pathEnabled + 2 * doc];
                        oa = wrapper[pathEnabled + 2 * doc + 1];

                        // With oa 0, sb is (0 + 255) >> 8 = 0 and sra is 255. The grey then
                        // becomes (ib * 255 + 255) >> 8 = ib, the premultiplied source grey, and
                        // alpha becomes ia.
                        sb = (byte)((ob * oa + 255) >> 8);

                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);


                        ob = (byte)((ib * sb + ib * sra + sb * ida + 255) >> 8);
                        // A fully opaque destination stays opaque, since ia + 255 - ((ia * 255 +
                        // 255) >> 8) = 255 for any ia.
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        wrapper[pathEnabled + 2 * doc] = ob;
                        wrapper[pathEnabled + 2 * doc + 1] = oa;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey plus alpha: grey sits in bits 0 to 7 and alpha in bits 8 to 15.
        /// </summary>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            byte oa;
            byte ob;
            byte ia;
            byte ib = (byte)((managerHeader & 0xff));

            byte sb;
            byte bb;

            for (int doc = 0; doc < sessionSet; doc++)
            {
                if (previousSession[previousVersion + doc] != 0)
                {

                    ia = (byte)((managerHeader >> 8) & 0xff);

                    if (previousSession[previousVersion + doc] < 255)
                    {
                        ia = (byte)((ia * previousSession[previousVersion + doc] + 255) >> 8);
                    }

                    if (ia != 0)
                    {
                        // The premultiplied grey goes to bb, so ib keeps the straight grey for
                        // every later pixel.
                        bb = (byte)((ib * ia + 255) >> 8);

                        ob = wrapper[pathEnabled + 2 * doc];
                        oa = wrapper[pathEnabled + 2 * doc + 1];

                        sb = (byte)((ob * oa + 255) >> 8);


                        byte ida = (byte)(255 - ia);
                        byte sra = (byte)(255 - oa);


                        ob = (byte)((bb * sb + bb * sra + sb * ida + 255) >> 8);
                        oa = (byte)(ia + oa - ((ia * oa + 255) >> 8));
                        wrapper[pathEnabled + 2 * doc] = ob;
                        wrapper[pathEnabled + 2 * doc + 1] = oa;
                    }
                }
            }
        }
    }
}
