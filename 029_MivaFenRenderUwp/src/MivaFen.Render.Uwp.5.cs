/*
 * Composites a source onto a destination buffer using the overlay blend mode, pixel by pixel,
 * under an 8-bit coverage mask. Project supplies eight overrides of OutlineManager.
 * ProcessPartition handles four-channel pixels stored as packed ARGB ints or as R, G, B, A byte
 * quadruples. ClosePane handles opaque three-byte RGB destinations, and NavigateDockingPane
 * handles opaque one-byte grey destinations fed by grey-plus-alpha sources. Each method family has
 * overloads that read per-pixel source data and overloads that use one packed colour, and all skip
 * pixels whose mask byte is zero or whose coverage-scaled source alpha is zero. EmulatorProvider
 * is a separate holder of five double fields.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overlay blender whose eight overrides differ only in pixel layout and source kind. The
    /// per-channel formula is the same in every one, written in two algebraically equal forms. No
    /// method reads or writes fields, so calls don't depend on one another's order.
    /// </summary>
    class Project : OutlineManager
    {
        public Project()
        {
        }

        /// <summary>
        /// Blends count packed ARGB source pixels into packed ARGB destination pixels, with alpha
        /// in bits 24-31, then red, green and blue down to bits 0-7. Both buffers hold straight
        /// colour, so each pixel is premultiplied, blended, then divided back by the new alpha.
        /// source, destination and mask must each hold count entries from their offsets, or
        /// indexing throws IndexOutOfRangeException after earlier pixels have already been written.
        /// </summary>
        internal override void ProcessPartition(int[] destination, int destOffset, int count, int[] source, int sourceOffset, byte[] mask,
          int maskOffset)
        {
            {
                byte da, dr, dg, db;
                byte psr, psg, psb;
                byte sa, sr, sg;
                byte sb, pdr, pdg;
              int i = 0;
              for (; i < count; i++)
              {
                // A zero mask byte means no coverage, so the destination pixel is left exactly as
                // it was.
                if (mask[maskOffset + i] != 0x0)
                {
                  sa = ((byte)(source[sourceOffset + i] >> 0x18 & 0xFF));
                  sr = ((byte)(source[sourceOffset + i] >> 0x10 & 0xFF));
                  sg = ((byte)(source[sourceOffset + i] >> 0x8 & 0xFF));
                  sb = ((byte)(source[sourceOffset + i] & 0xFF));
                  // Full coverage of 255 keeps sa as read, while partial coverage scales it: sa
                  // 200 with mask 128 gives (25600+255)>>8 = 100.
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  // A zero source alpha, whether read or produced by the scaling above,
                  // contributes nothing, so the pixel is skipped; this also keeps the later divide
                  // by the result alpha away from zero.
                  if (sa != (byte) (0x0))
                  {
                    // Premultiplies by the coverage-scaled alpha, so partial coverage reaches the
                    // colour through sa. (x*y+255)>>8 approximates x*y/255: 255*255 gives 255, 0*y
                    // gives 0 and 128*255 gives 128.
                    psr = (byte) (sr * sa + 0xFF >> 8);
                    psg = (byte) (sg * sa + 0xFF >> 8);
                    psb = (byte) (sb * sa + 0xFF >> 8);
                    da = (byte) (destination[destOffset + i] >> 0x18 & 0xFF);
                    dr = (byte) (destination[destOffset + i] >> 0x10 & 0xFF);
                    dg = (byte) (destination[destOffset + i] >> 0x8 & 0xFF);
                    db = (byte) (destination[destOffset + i] & 0xFF);
                    // The destination is premultiplied by its own alpha so both operands share one
                    // scale. When da is 0, pdr is 0 and the test 2*pdr < da is false, so the
                    // screen branch runs and reduces to (psr*255+255)>>8, which is just the
                    // premultiplied source.
                    pdr = (byte) (dr * da + 0xFF >> 8);
                    pdg = (byte) (dg * da + 0xFF >> 8);
                    var pdb = (byte) (db * da + 0xFF >> 8);
                    // invDa and invSa weight the part of each layer that the other layer does not
                    // cover.
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    // Dst channel under half of dst alpha takes the multiply branch (2*Sc*Dc plus
                    // the two non-overlapping terms), otherwise the screen branch; testing the
                    // destination channel makes this overlay, not soft-light. Inputs here are
                    // premultiplied, so the test compares pdr against da, not against 0xFF.
                    dr = (byte) ((2 * pdr < da ? 2 * psr * pdr + psr * invDa + pdr * invSa
                      : psr * (0xFF + da) + pdr * (0xFF + sa) - 2 * pdr * psr - da * sa + 0xFF) >> 8);
                    dg = (byte) ((2 * pdg < da ? 2 * psg * pdg + psg * invDa + pdg * invSa
                      : psg * (0xFF + da) + pdg * (0xFF + sa) - 2 * pdg * psg - da * sa + 0xFF) >> 8);
                    db = (byte) ((2 * pdb < da ? 2 * psb * pdb + psb * invDa + pdb * invSa
                      : psb * (0xFF + da) + pdb * (0xFF + sa) - 2 * pdb * psb - da * sa + 0xFF) >> 8);
                    // Union alpha, sa + da - sa*da on the 0-255 scale. With sa 128 and da 128,
                    // (16384+255)>>8 = 64, so da becomes 192. The subtracted product never exceeds
                    // either input, so the result is at least sa and is nonzero on this path.
                    da = (byte) (sa + da - (sa * da + 0xFF >> 8));
                    // Un-premultiplies by the new alpha, and Min caps the channel at 255 when it
                    // exceeds its alpha. For example, dr 96 with da 192 gives 96*255/192 = 127 in
                    // integer division.
                    dr = (byte) System.Math.Min(0xFF, dr * 0xFF / da);
                    dg = (byte) System.Math.Min(0xFF, dg * 0xFF / da);
                    db = (byte) System.Math.Min(0xFF, db * 0xFF / da);
                    // The shifts put each channel back where it was read from; the fields don't
                    // overlap, so + acts as a bitwise OR. A da of 128 or more sets the sign bit,
                    // which the >> 0x18 & 0xFF read above masks off again.
                    destination[destOffset + i] = (da << 0x18) + (dr << 0x10) + (dg << 0x8) + db;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Same blend as the packed-source overload, except that every covered pixel uses the one
        /// packed ARGB colour as its source.
        /// </summary>
        internal override void ProcessPartition(int[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte da, dr, dg, db;
                byte psr, psg, psb;
                byte sa, sr, sg;
                byte sb, pdr, pdg;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  // The colour is unpacked again for each covered pixel because the coverage step
                  // below overwrites sa; reusing the previous pixel's value would apply coverage
                  // twice.
                  sa = ((byte)(color >> 0x18 & 0xFF));
                  sr = ((byte)(color >> 0x10 & 0xFF));
                  sg = ((byte)(color >> 0x8 & 0xFF));
                  sb = ((byte)(color & 0xFF));
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    psr = (byte) (sr * sa + 0xFF >> 8);
                    psg = (byte) (sg * sa + 0xFF >> 8);
                    psb = (byte) (sb * sa + 0xFF >> 8);
                    da = (byte) (destination[destOffset + i] >> 0x18 & 0xFF);
                    dr = (byte) (destination[destOffset + i] >> 0x10 & 0xFF);
                    dg = (byte) (destination[destOffset + i] >> 0x8 & 0xFF);
                    db = (byte) (destination[destOffset + i] & 0xFF);
                    pdr = (byte) (dr * da + 0xFF >> 8);
                    pdg = (byte) (dg * da + 0xFF >> 8);
                    var pdb = (byte) (db * da + 0xFF >> 8);
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    dr = (byte) ((2 * pdr < da ? 2 * psr * pdr + psr * invDa + pdr * invSa
                      : psr * (0xFF + da) + pdr * (0xFF + sa) - 2 * pdr * psr - da * sa + 0xFF) >> 8);
                    dg = (byte) ((2 * pdg < da ? 2 * psg * pdg + psg * invDa + pdg * invSa
                      : psg * (0xFF + da) + pdg * (0xFF + sa) - 2 * pdg * psg - da * sa + 0xFF) >> 8);
                    db = (byte) ((2 * pdb < da ? 2 * psb * pdb + psb * invDa + pdb * invSa
                      : psb * (0xFF + da) + pdb * (0xFF + sa) - 2 * pdb * psb - da * sa + 0xFF) >> 8);
                    da = (byte) (sa + da - (sa * da + 0xFF >> 8));
                    dr = (byte) System.Math.Min(0xFF, dr * 0xFF / da);
                    dg = (byte) System.Math.Min(0xFF, dg * 0xFF / da);
                    db = (byte) System.Math.Min(0xFF, db * 0xFF / da);
                    destination[destOffset + i] = (da << 0x18) + (dr << 0x10) + (dg << 0x8) + db;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Byte-buffer variant in which source and destination store each pixel as four bytes in R,
        /// G, B, A order. Pixel i therefore starts at offset + 4*i, while the mask still advances
        /// by one per pixel. The arithmetic matches the int overloads; only the reads and writes
        /// differ.
        /// </summary>
        internal override void ProcessPartition(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask,
          int maskOffset)
        {
            {
                byte da, dr, dg, db;
                byte psr, psg, psb;
                byte sr, sg, sb;
                byte sa, pdr, pdg;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  sr = source[sourceOffset + 0x4 * i];
                  sg = source[sourceOffset + 0x4 * i + 0x1];
                  sb = source[sourceOffset + 0x4 * i + 0x2];
                  sa = source[sourceOffset + 0x4 * i + 0x3];
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    psr = (byte) (sr * sa + 0xFF >> 8);
                    psg = (byte) (sg * sa + 0xFF >> 8);
                    psb = (byte) (sb * sa + 0xFF >> 8);
                    // The destination is read as straight colour and premultiplied below, as in
                    // the int overloads.
                    dr = destination[destOffset + 0x4 * i];
                    dg = destination[destOffset + 0x4 * i + 0x1];
                    db = destination[destOffset + 0x4 * i + 0x2];
                    da = destination[destOffset + 0x4 * i + 0x3];
                    pdr = (byte) (dr * da + 0xFF >> 8);
                    pdg = (byte) (dg * da + 0xFF >> 8);
                    var pdb = (byte) (db * da + 0xFF >> 8);
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    dr = (byte) ((2 * pdr < da ? 2 * psr * pdr + psr * invDa + pdr * invSa
                      : psr * (0xFF + da) + pdr * (0xFF + sa) - 2 * pdr * psr - da * sa + 0xFF) >> 8);
                    dg = (byte) ((2 * pdg < da ? 2 * psg * pdg + psg * invDa + pdg * invSa
                      : psg * (0xFF + da) + pdg * (0xFF + sa) - 2 * pdg * psg - da * sa + 0xFF) >> 8);
                    db = (byte) ((2 * pdb < da ? 2 * psb * pdb + psb * invDa + pdb * invSa
                      : psb * (0xFF + da) + pdb * (0xFF + sa) - 2 * pdb * psb - da * sa + 0xFF) >> 8);
                    da = (byte) (sa + da - (sa * da + 0xFF >> 8));
                    dr = (byte) System.Math.Min(0xFF, dr * 0xFF / da);
                    dg = (byte) System.Math.Min(0xFF, dg * 0xFF / da);
                    db = (byte) System.Math.Min(0xFF, db * 0xFF / da);
                    // All four bytes are written back in the same R, G, B, A order, with alpha
                    // last.
                    destination[destOffset + 0x4 * i] = dr;
                    destination[destOffset + 0x4 * i + 0x1] = dg;
                    destination[destOffset + 0x4 * i + 0x2] = db;
                    destination[destOffset + 0x4 * i + 0x3] = da;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Single-colour version of the byte-buffer blend. The colour still arrives packed as ARGB
        /// in an int even though the destination bytes are ordered R, G, B, A.
        /// </summary>
        internal override void ProcessPartition(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte da, dr, dg, db;
                byte psr, psg, psb;
                byte sa, sr, sg;
                byte sb, pdr, pdg;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  // As in the packed-colour overload, unpacking inside the loop restores the
                  // unscaled alpha for every pixel.
                  sa = ((byte)(color >> 0x18 & 0xFF));
                  sr = ((byte)(color >> 0x10 & 0xFF));
                  sg = ((byte)(color >> 0x8 & 0xFF));
                  sb = ((byte)(color & 0xFF));
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    psr = (byte) (sr * sa + 0xFF >> 8);
                    psg = (byte) (sg * sa + 0xFF >> 8);
                    psb = (byte) (sb * sa + 0xFF >> 8);
                    dr = destination[destOffset + 0x4 * i];
                    dg = destination[destOffset + 0x4 * i + 0x1];
                    db = destination[destOffset + 0x4 * i + 0x2];
                    da = destination[destOffset + 0x4 * i + 0x3];
                    pdr = (byte) (dr * da + 0xFF >> 8);
                    pdg = (byte) (dg * da + 0xFF >> 8);
                    var pdb = (byte) (db * da + 0xFF >> 8);
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    dr = (byte) ((2 * pdr < da ? 2 * psr * pdr + psr * invDa + pdr * invSa
                      : psr * (0xFF + da) + pdr * (0xFF + sa) - 2 * pdr * psr - da * sa + 0xFF) >> 8);
                    dg = (byte) ((2 * pdg < da ? 2 * psg * pdg + psg * invDa + pdg * invSa
                      : psg * (0xFF + da) + pdg * (0xFF + sa) - 2 * pdg * psg - da * sa + 0xFF) >> 8);
                    db = (byte) ((2 * pdb < da ? 2 * psb * pdb + psb * invDa + pdb * invSa
                      : psb * (0xFF + da) + pdb * (0xFF + sa) - 2 * pdb * psb - da * sa + 0xFF) >> 8);
                    da = (byte) (sa + da - (sa * da + 0xFF >> 8));
                    dr = (byte) System.Math.Min(0xFF, dr * 0xFF / da);
                    dg = (byte) System.Math.Min(0xFF, dg * 0xFF / da);
                    db = (byte) System.Math.Min(0xFF, db * 0xFF / da);
                    destination[destOffset + 0x4 * i] = dr;
                    destination[destOffset + 0x4 * i + 0x1] = dg;
                    destination[destOffset + 0x4 * i + 0x2] = db;
                    destination[destOffset + 0x4 * i + 0x3] = da;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto three-byte R, G, B destination pixels
        /// that have no alpha and are treated as opaque. The destination is not premultiplied or
        /// un-premultiplied, and no alpha is written, so only the three colour bytes of covered
        /// pixels change.
        /// </summary>
        internal override void ClosePane(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask,
          int maskOffset)
        {
            // Fixing the destination alpha at 255 makes invDa zero, which drops the source-only
            // terms, and turns the branch test into whether the destination channel is below 128.
            byte da = 0xFF;
            {
                byte dr, dg, db, sa, sr, sg, sb;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  sr = source[sourceOffset + 0x4 * i];
                  sg = source[sourceOffset + 0x4 * i + 0x1];
                  sb = source[sourceOffset + 0x4 * i + 0x2];
                  sa = source[sourceOffset + 0x4 * i + 0x3];
                  // Premultiplies by the source's own alpha before coverage is applied, whereas
                  // ProcessPartition scales alpha by coverage first and premultiplies with the
                  // scaled value.
                  sr = (byte) (sr * sa + 0xFF >> 8);
                  sg = (byte) (sg * sa + 0xFF >> 8);
                  sb = (byte) (sb * sa + 0xFF >> 8);
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    // This variant scales colour as well as alpha by coverage, because the source
                    // colour is already premultiplied by sa above.
                    sr = (byte) (sr * mask[maskOffset + i] + 0xFF >> 8);
                    sg = (byte) (sg * mask[maskOffset + i] + 0xFF >> 8);
                    sb = (byte) (sb * mask[maskOffset + i] + 0xFF >> 8);
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    // Destination pixel i starts at offset + 3*i, while source pixel i starts at
                    // 4*i. Opaque values need no premultiplying, since (d*255+255)>>8 returns d
                    // for every d from 0 to 255.
                    dr = destination[destOffset + 0x3 * i];
                    dg = destination[destOffset + 0x3 * i + 0x1];
                    db = destination[destOffset + 0x3 * i + 0x2];
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    int saDa = sa * da;
                    // The screen branch is written as sa*da - 2*(da-d)*(sa-s) plus the two
                    // non-overlapping terms, which expands to the ProcessPartition form. Opaque
                    // white over dr 100 takes the multiply branch: 2*255*100 = 51000, and >>8
                    // gives 199. Opaque black over dr 200 takes the screen branch: 65025 -
                    // 2*55*255 + 255 = 37230, and >>8 gives 145.
                    dr = (byte) ((2 * dr < da ? 2 * sr * dr + sr * invDa + dr * invSa
                      : saDa - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xFF) >> 8);
                    dg = (byte) ((2 * dg < da ? 2 * sg * dg + sg * invDa + dg * invSa
                      : saDa - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xFF) >> 8);
                    db = (byte) ((2 * db < da ? 2 * sb * db + sb * invDa + db * invSa
                      : saDa - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xFF) >> 8);
                    destination[destOffset + 0x3 * i] = dr;
                    destination[destOffset + 0x3 * i + 0x1] = dg;
                    destination[destOffset + 0x3 * i + 0x2] = db;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Single-colour counterpart of the three-byte destination blend; the colour is packed
        /// ARGB, and the colour bytes are premultiplied before coverage is applied.
        /// </summary>
        internal override void ClosePane(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 0xFF;
            {
                byte dr, dg, db, sa, sr, sg, sb;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  sa = ((byte)(color >> 0x18 & 0xFF));
                  sr = ((byte)(color >> 0x10 & 0xFF));
                  sg = ((byte)(color >> 0x8 & 0xFF));
                  sb = ((byte)(color & 0xFF));
                  sr = (byte) (sr * sa + 0xFF >> 8);
                  sg = (byte) (sg * sa + 0xFF >> 8);
                  sb = (byte) (sb * sa + 0xFF >> 8);
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    // Unlike the byte-source overload, sa is scaled first here. This gives the
                    // same values because the colour bytes were already premultiplied before this
                    // block.
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                    sr = (byte) (sr * mask[maskOffset + i] + 0xFF >> 8);
                    sg = (byte) (sg * mask[maskOffset + i] + 0xFF >> 8);
                    sb = (byte) (sb * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    dr = destination[destOffset + 0x3 * i];
                    dg = destination[destOffset + 0x3 * i + 0x1];
                    db = destination[destOffset + 0x3 * i + 0x2];
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    int saDa = sa * da;
                    dr = (byte) ((2 * dr < da ? 2 * sr * dr + sr * invDa + dr * invSa
                      : saDa - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xFF) >> 8);
                    dg = (byte) ((2 * dg < da ? 2 * sg * dg + sg * invDa + dg * invSa
                      : saDa - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xFF) >> 8);
                    db = (byte) ((2 * db < da ? 2 * sb * db + sb * invDa + db * invSa
                      : saDa - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xFF) >> 8);
                    destination[destOffset + 0x3 * i] = dr;
                    destination[destOffset + 0x3 * i + 0x1] = dg;
                    destination[destOffset + 0x3 * i + 0x2] = db;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Single-channel version in which the source holds two bytes per pixel, value then alpha,
        /// and the destination holds one opaque byte per pixel. It is the ClosePane formula reduced
        /// to one channel with da fixed at 255.
        /// </summary>
        internal override void NavigateDockingPane(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset,
          byte[] mask, int maskOffset)
        {
            byte da = 0xFF;
            {
                byte dv, sa, sv;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  sv = source[sourceOffset + 0x2 * i];
                  sa = source[sourceOffset + 0x2 * i + 0x1];
                  sv = (byte) (sv * sa + 0xFF >> 8);
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sv = (byte) (sv * mask[maskOffset + i] + 0xFF >> 8);
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    dv = destination[destOffset + i];
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    int saDa = sa * da;
                    // Example: source value 255 and alpha 255 under mask 128 become 128 and 128. A
                    // dv of 64 then takes the multiply branch: 2*128*64 + 64*127 = 24512, and >>8
                    // gives 95.
                    dv = (byte) ((2 * dv < da ? 2 * sv * dv + sv * invDa + dv * invSa
                      : saDa - 2 * (da - dv) * (sa - sv) + sv * invDa + dv * invSa + 0xFF) >> 8);
                    destination[destOffset + i] = dv;
                  }
                }
              }
            }
        }

        /// <summary>
        /// Single-colour grey blend that reads only the low 16 bits of color: alpha comes from bits
        /// 8-15 and the value from bits 0-7, and any higher bits are ignored.
        /// </summary>
        internal override void NavigateDockingPane(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 0xFF;
            {
                byte dv, sa, sv;
              int i = 0;
              for (; i < count; i++)
              {
                if (mask[maskOffset + i] != 0x0)
                {
                  sa = ((byte)(color >> 0x8 & 0xFF));
                  sv = ((byte)(color & 0xFF));
                  sv = (byte) (sv * sa + 0xFF >> 8);
                  if (mask[maskOffset + i] < 0xFF)
                  {
                    sv = (byte) (sv * mask[maskOffset + i] + 0xFF >> 8);
                    sa = (byte) (sa * mask[maskOffset + i] + 0xFF >> 8);
                  }

                  if (sa != (byte) (0x0))
                  {
                    dv = destination[destOffset + i];
                    byte invDa = (byte) (0xFF - da);
                    byte invSa = (byte) (0xFF - sa);
                    int saDa = sa * da;
                    dv = (byte) ((2 * dv < da ? 2 * sv * dv + sv * invDa + dv * invSa
                      : saDa - 2 * (da - dv) * (sa - sv) + sv * invDa + dv * invSa + 0xFF) >> 8);
                    destination[destOffset + i] = dv;
                  }
                }
              }
            }
        }

    }

    /// <summary>
    /// Holds five internal double fields and has no behaviour; the empty constructor leaves each
    /// field at its default of 0.0.
    /// </summary>
    internal class EmulatorProvider
    {
        internal double uriEnabled;
        internal double keywordsSet;
        internal double messageSet;
        internal double nameInitialized;
        internal double nameEnabled;
        public EmulatorProvider()
        {
        }
    }
}
