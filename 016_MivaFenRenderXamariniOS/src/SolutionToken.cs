/*
 * Applies the overlay blend mode, controlled by a per-pixel mask, to spans of pixels in several
 * layouts: ARGB values packed in ints, four-byte RGBA, three-byte RGB destinations and one-byte
 * single-channel destinations. Each override walks count pixels and reads one mask byte per pixel.
 * It skips pixels whose mask or masked source alpha is zero, and blends the rest channel by
 * channel with a premultiplied overlay formula whose branch depends on the destination value.
 * Results are written back into dst in place. The source is either a parallel array or one
 * constant colour passed as an int, and the overloads share no state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides the blend routines of TreeNodeSerializer with overlay. The four CheckClient
    /// overloads keep and update the destination alpha. OrderPage and AttachDevice write to
    /// destinations that store no alpha and treat them as fully opaque.
    /// </summary>
    class SolutionToken : TreeNodeSerializer
    {
        public SolutionToken() { }
        #region Internal Methods
        /// <summary>
        /// Blends count packed ARGB source pixels onto packed ARGB destination pixels. The
        /// destination alpha takes part in the blend, and the result is stored un-premultiplied
        /// with the combined alpha.
        /// </summary>
        internal override void CheckClient(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db, sr, sg, sb, m, psr, psg, psb, pdr, pdg, pdb;
            // i counts pixels, so src, dst and mask are each indexed at their own offset plus i. A
            // mask byte of zero leaves that destination pixel untouched.
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in bits 24 to 31, with red, green and blue in the three lower
                    // bytes.
                    m = (byte)((src[srcOffset + i] >> 24) & 0xFF);
                    sr = (byte)((src[srcOffset + i] >> 16) & 0xFF);
                    sg = (byte)((src[srcOffset + i] >> 8) & 0xFF);
                    sb = (byte)((src[srcOffset + i]) & 0xFF);
                    // A partial mask scales the source alpha, using (x*y+255)>>8 as a fast divide
                    // by 255. For example, m=255 and mask=128 give (32640+255)>>8 = 128. A full
                    // mask of 255 skips the multiply and keeps m as read.
                    if (mask[maskOffset + i] < 255)
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    // Skipping pixels whose masked alpha is zero leaves them unchanged. It also
                    // keeps the later division by the new alpha away from zero.
                    if (m == 0)
                        continue;
                    // Premultiplying by the masked alpha keeps psr, psg and psb at or below m, the
                    // form the blend expects.
                    psr = (byte)((sr * m + 255) >> 8);
                    psg = (byte)((sg * m + 255) >> 8);
                    psb = (byte)((sb * m + 255) >> 8);
                    da = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                    dr = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                    dg = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                    db = (byte)((dst[dstOffset + i]) & 0xFF);
                    // The destination channels are premultiplied by their own alpha, so both
                    // operands of the blend are in the same form.
                    pdr = (byte)((dr * da + 255) >> 8);
                    pdg = (byte)((dg * da + 255) >> 8);
                    pdb = (byte)((db * da + 255) >> 8);
                    // a1 weights the source where the destination is transparent, and mi weights
                    // the destination where the source is transparent. They feed only the first
                    // branch, because the second branch expands the same terms into 0xFF+da and
                    // 0xFF+m.
                    byte a1 = (byte)(255 - da);
                    byte mi = (byte)(255 - m);
                    // The branch is picked by comparing the premultiplied destination value with half
                    // its alpha. Both branches work on premultiplied values. For example, with
                    // da=255, dr=64, sr=200 and m=255, the test 128 < 255 takes the first branch:
                    // psr=200, pdr=64, a1=0 and mi=0, so the result is (2*200*64) >> 8 = 100.
                    dr = (byte)(((2 * pdr < da
                        ? 2 * psr * pdr + psr * a1 + pdr * mi
                        : psr * (0xFF + da) + pdr * (0xFF + m) - 2 * pdr * psr - da * m + 255)) >> 8);
                    dg = (byte)(((2 * pdg < da
                        ? 2 * psg * pdg + psg * a1 + pdg * mi
                        : psg * (0xFF + da) + pdg * (0xFF + m) - 2 * pdg * psg - da * m + 255)) >> 8);
                    db = (byte)(((2 * pdb < da
                        ? 2 * psb * pdb + psb * a1 + pdb * mi
                        : psb * (0xFF + da) + pdb * (0xFF + m) - 2 * pdb * psb - da * m + 255)) >> 8);
                    // The combined alpha is m + da - m*da/255. The subtracted term never exceeds
                    // da, so the result is at least m and therefore at least 1 here. With m=128
                    // and da=128 it is 256 - 64 = 192.
                    da = (byte)(m + da - ((m * da + 255) >> 8));
                    // Each channel is converted back to straight colour by dividing by the new
                    // alpha, rounded to nearest through da/2 and clamped at 255. For example,
                    // dr=100 and da=255 give (25500+127)/255 = 100.
                    dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
                    dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
                    db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
                    // The pixel is repacked as ARGB with alpha in the top byte. Each channel fits
                    // in its own byte, so the sum never carries between channels.
                    dst[dstOffset + i] = (da << 24)
                        + (dr << 16) + (dg << 8) + db;
                }
        }
        /// <summary>
        /// Same blend as the overload above, but every pixel uses one constant ARGB colour, so only
        /// the mask and destination vary along the span.
        /// </summary>
        internal override void CheckClient(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db, sr, sg, sb, m, psr, psg, psb, pdr, pdg, pdb;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    // The colour is unpacked again for each pixel because the mask scaling below
                    // overwrites m.
                    m = (byte)((color >> 24) & 0xFF);
                    sr = (byte)((color >> 16) & 0xFF);
                    sg = (byte)((color >> 8) & 0xFF);
                    sb = (byte)((color) & 0xFF);
                    if (mask[maskOffset + i] < 255)
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    if (m == 0)
                        continue;
                    psr = (byte)((sr * m + 255) >> 8);
                    psg = (byte)((sg * m + 255) >> 8);
                    psb = (byte)((sb * m + 255) >> 8);
                    da = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                    dr = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                    dg = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                    db = (byte)((dst[dstOffset + i]) & 0xFF);
                    pdr = (byte)((dr * da + 255) >> 8);
                    pdg = (byte)((dg * da + 255) >> 8);
                    pdb = (byte)((db * da + 255) >> 8);
                    byte a1 = (byte)(255 - da);
                    byte mi = (byte)(255 - m);
                    dr = (byte)(((2 * pdr < da
                        ? 2 * psr * pdr + psr * a1 + pdr * mi
                        : psr * (0xFF + da) + pdr * (0xFF + m) - 2 * pdr * psr - da * m + 255)) >> 8);
                    dg = (byte)(((2 * pdg < da
                        ? 2 * psg * pdg + psg * a1 + pdg * mi
                        : psg * (0xFF + da) + pdg * (0xFF + m) - 2 * pdg * psg - da * m + 255)) >> 8);
                    db = (byte)(((2 * pdb < da
                        ? 2 * psb * pdb + psb * a1 + pdb * mi
                        : psb * (0xFF + da) + pdb * (0xFF + m) - 2 * pdb * psb - da * m + 255)) >> 8);
                    // The combined alpha is at least m, which is nonzero here, so the divisions
                    // below cannot divide by zero.
                    da = (byte)(m + da - ((m * da + 255) >> 8));
                    dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
                    dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
                    db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
                    dst[dstOffset + i] = (da << 24) + (dr << 16)
                        + (dg << 8) + db;
                }
        }
        /// <summary>
        /// Byte-array form of the blend. Each pixel takes four bytes in R, G, B, A order, so pixel
        /// i starts at offset + 4*i, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void CheckClient(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db, sr, sg, sb, m, psr, psg, psb, pdr, pdg, pdb;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    sr = src[srcOffset + 4 * i + 0];
                    sg = src[srcOffset + 4 * i + 1];
                    sb = src[srcOffset + 4 * i + 2];
                    // Here the source alpha is the fourth byte of the pixel, not the top byte as
                    // in the packed form.
                    m = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    if (m == 0)
                        continue;
                    psr = (byte)((sr * m + 255) >> 8);
                    psg = (byte)((sg * m + 255) >> 8);
                    psb = (byte)((sb * m + 255) >> 8);
                    dr = dst[dstOffset + 4 * i + 0];
                    dg = dst[dstOffset + 4 * i + 1];
                    db = dst[dstOffset + 4 * i + 2];
                    // The destination alpha comes from the fourth byte and feeds both the
                    // premultiplication and the branch test.
                    da = dst[dstOffset + 4 * i + 3];
                    pdr = (byte)((dr * da + 255) >> 8);
                    pdg = (byte)((dg * da + 255) >> 8);
                    pdb = (byte)((db * da + 255) >> 8);
                    byte a1 = (byte)(255 - da);
                    byte mi = (byte)(255 - m);
                    dr = (byte)(((2 * pdr < da
                        ? 2 * psr * pdr + psr * a1 + pdr * mi
                        : psr * (0xFF + da) + pdr * (0xFF + m) - 2 * pdr * psr - da * m + 255)) >> 8);
                    dg = (byte)(((2 * pdg < da
                        ? 2 * psg * pdg + psg * a1 + pdg * mi
                        : psg * (0xFF + da) + pdg * (0xFF + m) - 2 * pdg * psg - da * m + 255)) >> 8);
                    db = (byte)(((2 * pdb < da
                        ? 2 * psb * pdb + psb * a1 + pdb * mi
                        : psb * (0xFF + da) + pdb * (0xFF + m) - 2 * pdb * psb - da * m + 255)) >> 8);
                    // The result goes straight back into dst, un-premultiplied by the new alpha,
                    // which is at least m and so never zero.
                    da = (byte)(m + da - ((m * da + 255) >> 8));
                    dst[dstOffset + 4 * i + 0] = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 1] = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 2] = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 3] = da;
                }
        }
        /// <summary>
        /// Constant-colour variant for RGBA byte destinations. color keeps the packed ARGB layout
        /// with alpha in bits 24 to 31, even though dst stores alpha last.
        /// </summary>
        internal override void CheckClient(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db, sr, sg, sb, m, psr, psg, psb, pdr, pdg, pdb;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    // Unpacked again for each pixel, since m is overwritten whenever the mask is
                    // partial.
                    m = (byte)((color >> 24) & 0xFF);
                    sr = (byte)((color >> 16) & 0xFF);
                    sg = (byte)((color >> 8) & 0xFF);
                    sb = (byte)((color) & 0xFF);
                    if (mask[maskOffset + i] < 255)
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    if (m == 0)
                        continue;
                    psr = (byte)((sr * m + 255) >> 8);
                    psg = (byte)((sg * m + 255) >> 8);
                    psb = (byte)((sb * m + 255) >> 8);
                    dr = dst[dstOffset + 4 * i + 0];
                    dg = dst[dstOffset + 4 * i + 1];
                    db = dst[dstOffset + 4 * i + 2];
                    da = dst[dstOffset + 4 * i + 3];
                    pdr = (byte)((dr * da + 255) >> 8);
                    pdg = (byte)((dg * da + 255) >> 8);
                    pdb = (byte)((db * da + 255) >> 8);
                    byte a1 = (byte)(255 - da);
                    byte mi = (byte)(255 - m);
                    dr = (byte)(((2 * pdr < da
                        ? 2 * psr * pdr + psr * a1 + pdr * mi
                        : psr * (0xFF + da) + pdr * (0xFF + m) - 2 * pdr * psr - da * m + 255)) >> 8);
                    dg = (byte)(((2 * pdg < da
                        ? 2 * psg * pdg + psg * a1 + pdg * mi
                        : psg * (0xFF + da) + pdg * (0xFF + m) - 2 * pdg * psg - da * m + 255)) >> 8);
                    db = (byte)(((2 * pdb < da
                        ? 2 * psb * pdb + psb * a1 + pdb * mi
                        : psb * (0xFF + da) + pdb * (0xFF + m) - 2 * pdb * psb - da * m + 255)) >> 8);
                    da = (byte)(m + da - ((m * da + 255) >> 8));
                    dst[dstOffset + 4 * i + 0] = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 1] = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 2] = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
                    dst[dstOffset + 4 * i + 3] = da;
                }
        }
        /// <summary>
        /// Blends four-byte RGBA source pixels onto three-byte RGB destination pixels. The
        /// destination has no alpha channel, so the code treats it as fully opaque by fixing its
        /// alpha at 255.
        /// </summary>
        internal override void OrderPage(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // This stands in for the destination alpha. With it fixed at 255, a1 below is always
            // zero, and the test 2*dr < 255 takes the multiply branch for dr up to 127.
            byte maxColorComponent = 255;
            byte dr, dg, db, sr, sg, sb, m;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    // Source pixels advance four bytes, destination pixels three and the mask one,
                    // all driven by the same i.
                    sr = src[srcOffset + 4 * i + 0];
                    sg = src[srcOffset + 4 * i + 1];
                    sb = src[srcOffset + 4 * i + 2];
                    m = src[srcOffset + 4 * i + 3];
                    sr = (byte)((sr * m + 255) >> 8);
                    sg = (byte)((sg * m + 255) >> 8);
                    sb = (byte)((sb * m + 255) >> 8);
                    // The source colour is premultiplied by its own alpha above. Here the mask
                    // scales colour and alpha alike.
                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A zero alpha after masking leaves the destination pixel as it was.
                    if (m == 0)
                        continue;
                    dr = dst[dstOffset + 3 * i + 0];
                    dg = dst[dstOffset + 3 * i + 1];
                    db = dst[dstOffset + 3 * i + 2];
                    byte a1 = (byte)(255 - maxColorComponent);
                    byte mi = (byte)(255 - m);
                    // srca is the source alpha times the fixed destination alpha of 255, the sa*da
                    // term of the second branch.
                    int srca = m * maxColorComponent;

                    // Overlay on an opaque destination: below half it is 2*s*d plus the
                    // destination weighted by 255-m, otherwise srca - 2*(255-d)*(m-s) plus the
                    // same weights. For example, dr=200, sr=100 and m=255 give 65025 - 17050 + 255
                    // = 48230, and 48230>>8 = 188.
                    dr = (byte)(((2 * dr < maxColorComponent
                                  ? 2 * sr * dr + sr * a1 + dr * mi
                                  : srca - 2 * (maxColorComponent - dr) * (m - sr)
                                  + sr * a1 + dr * mi + 255)) >> 8);
                    dg = (byte)(((2 * dg < maxColorComponent
                                  ? 2 * sg * dg + sg * a1 + dg * mi
                                  : srca - 2 * (maxColorComponent - dg) * (m - sg)
                                  + sg * a1 + dg * mi + 255)) >> 8);
                    db = (byte)(((2 * db < maxColorComponent
                                  ? 2 * sb * db + sb * a1 + db * mi
                                  : srca - 2 * (maxColorComponent - db) * (m - sb)
                                  + sb * a1 + db * mi + 255)) >> 8);
                    // No alpha is stored and no un-premultiply step is needed, because the
                    // destination is treated as opaque.
                    dst[dstOffset + 3 * i + 0] = dr;
                    dst[dstOffset + 3 * i + 1] = dg;
                    dst[dstOffset + 3 * i + 2] = db;
                }
        }
        /// <summary>
        /// Constant-colour form of the RGB blend above. The ARGB colour is unpacked, premultiplied
        /// and masked again for each pixel before blending.
        /// </summary>
        internal override void OrderPage(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte maxColorComponent = 255;
            byte dr, dg, db, sr, sg, sb, m;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    m = (byte)((color >> 24) & 0xFF);
                    sr = (byte)((color >> 16) & 0xFF);
                    sg = (byte)((color >> 8) & 0xFF);
                    sb = (byte)((color) & 0xFF);
                    sr = (byte)((sr * m + 255) >> 8);
                    sg = (byte)((sg * m + 255) >> 8);
                    sb = (byte)((sb * m + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (m == 0)
                        continue;

                    dr = dst[dstOffset + 3 * i + 0];
                    dg = dst[dstOffset + 3 * i + 1];
                    db = dst[dstOffset + 3 * i + 2];
                    byte a1 = (byte)(255 - maxColorComponent);
                    byte mi = (byte)(255 - m);
                    int srca = m * maxColorComponent;
                    dr = (byte)(((2 * dr < maxColorComponent
                                  ? 2 * sr * dr + sr * a1 + dr * mi
                                  : srca - 2 * (maxColorComponent - dr) * (m - sr)
                                  + sr * a1 + dr * mi + 255)) >> 8);
                    dg = (byte)(((2 * dg < maxColorComponent
                                  ? 2 * sg * dg + sg * a1 + dg * mi
                                  : srca - 2 * (maxColorComponent - dg) * (m - sg)
                                  + sg * a1 + dg * mi + 255)) >> 8);
                    db = (byte)(((2 * db < maxColorComponent
                                  ? 2 * sb * db + sb * a1 + db * mi
                                  : srca - 2 * (maxColorComponent - db) * (m - sb)
                                  + sb * a1 + db * mi + 255)) >> 8);
                    dst[dstOffset + 3 * i + 0] = dr;
                    dst[dstOffset + 3 * i + 1] = dg;
                    dst[dstOffset + 3 * i + 2] = db;
                }
        }
        /// <summary>
        /// Single-channel form. src holds two bytes per pixel, value then alpha, and dst holds one
        /// byte per pixel that is treated as fully opaque, so only one channel is blended.
        /// </summary>
        internal override void AttachDevice(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte maxColorComponent = 255;
            byte dr, sr, m;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    sr = src[srcOffset + 2 * i + 0];
                    m = src[srcOffset + 2 * i + 1];
                    // The value is premultiplied by its own alpha first. A partial mask then
                    // scales value and alpha together so they stay consistent.
                    sr = (byte)((sr * m + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (m == 0)
                        continue;
                    dr = dst[dstOffset + i];
                    byte a1 = (byte)(255 - maxColorComponent);
                    byte mi = (byte)(255 - m);
                    int srca = m * maxColorComponent;

                    // Same opaque overlay as in OrderPage. For example, dr=50 with a premultiplied
                    // sr of 255 and m=255 takes the first branch and gives (2*255*50)>>8 = 99.
                    dr = (byte)(((2 * dr < maxColorComponent
                                  ? 2 * sr * dr + sr * a1 + dr * mi
                                  : srca - 2 * (maxColorComponent - dr) * (m - sr)
                                  + sr * a1 + dr * mi + 255)) >> 8);
                    dst[dstOffset + i] = dr;
                }
        }
        /// <summary>
        /// Constant form for one-byte destinations. color packs alpha in bits 8 to 15 and the value
        /// in bits 0 to 7, unlike the ARGB layout used by the other constant overloads.
        /// </summary>
        internal override void AttachDevice(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte maxColorComponent = 255;
            byte dr, sr, m;
            for (int i = 0; i < count; i++)
                if (mask[maskOffset + i] != 0)
                {
                    // The alpha is read from the second byte of color, not the top byte.
                    m = (byte)((color >> 8) & 0xFF);
                    sr = (byte)((color) & 0xFF);
                    sr = (byte)((sr * m + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        m = (byte)((m * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (m == 0)
                        continue;
                    dr = dst[dstOffset + i];
                    byte a1 = (byte)(255 - maxColorComponent);
                    byte mi = (byte)(255 - m);
                    int srca = m * maxColorComponent;
                    dr = (byte)(((2 * dr < maxColorComponent
                                  ? 2 * sr * dr + sr * a1 + dr * mi
                                  : srca - 2 * (maxColorComponent - dr) * (m - sr)
                                  + sr * a1 + dr * mi + 255)) >> 8);
                    // The blended value is stored as is, since the one-byte destination has no
                    // alpha to update.
                    dst[dstOffset + i] = dr;
                }
        }
        #endregion
    }
}
