/*
 * Blends rows of source pixels, or one repeated color, into destination pixel rows under a
 * per-pixel coverage mask, using integer fixed-point arithmetic on 8-bit channels. OutlineList
 * declares the row operations for several pixel layouts and rejects them by default, and
 * ContextConverter overrides every one with the same branch-wise channel formula. Under that
 * formula, when source channel times destination alpha plus destination channel times source alpha
 * stays at or below the product of the two alphas, a channel becomes only the two
 * complement-weighted terms; otherwise a quotient divided by the source channel is added.
 * ContextConverter's methods take a pixel count and explicit offsets into caller-owned arrays,
 * write results back in place, and leave untouched any pixel whose mask byte or scaled source
 * alpha is zero. EmulatorSettings is a separate holder pairing an AddinStack with a PdfBlendMode.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Mutable holder whose internal fields callers read and write directly; it offers a default
    /// state and a copy constructor.
    /// </summary>
    internal class EmulatorSettings {
        internal string versionCache;
        internal AddinStack currentHandler;
        /// <summary>
        /// The blend mode, set to PdfBlendMode.Normal by the parameterless constructor.
        /// </summary>
        internal PdfBlendMode activeTimer;

        /// <summary>
        /// Leaves versionCache and currentHandler null, so code that reads currentHandler after
        /// this constructor must allow for null.
        /// </summary>
        internal EmulatorSettings() {
            activeTimer = PdfBlendMode.Normal;
        }
        /// <summary>
        /// other must not be null. currentHandler gets a new AddinStack built from the other one
        /// rather than the same reference, and the enum value is copied.
        /// </summary>
        internal EmulatorSettings(EmulatorSettings other) {
            currentHandler = new AddinStack(other.currentHandler);
            activeTimer  = other.activeTimer;
        }
    };
    
    /// <summary>
    /// Base for the row blenders. Each overload takes a destination array and offset, a pixel
    /// count, a source (an array plus offset, or a packed color) and a mask array plus offset with
    /// one byte per pixel. Every overload throws NotSupportedException except the ReduceOutline
    /// color overload, which returns without effect.
    /// </summary>
    internal class OutlineList {
        public OutlineList() {
        }
        /// <summary>
        /// Packed-int layout: one int per pixel, with alpha in bits 24 to 31 followed by red, green
        /// and blue in the lower bytes.
        /// </summary>
        internal virtual void ConnectForm (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void ConnectForm (int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Byte layout with four bytes per pixel, in red, green, blue, alpha order.
        /// </summary>
        internal virtual void ConnectForm (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void ConnectForm (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        /// <summary>
        /// In ContextConverter, ShowDomain writes one byte per destination pixel from a two-byte
        /// value-and-alpha source, JoinImage writes two-byte value-and-alpha pixels, and
        /// ReduceOutline writes three-byte red, green, blue pixels.
        /// </summary>
        internal virtual void ShowDomain (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void ShowDomain (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void JoinImage (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void JoinImage (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        internal virtual void ReduceOutline (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This overload leaves dst as it is, so calling it on a subclass that does not override it
        /// is a no-op rather than an exception.
        /// </summary>
        internal virtual void ReduceOutline (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            
        }
    }
    
    /// <summary>
    /// Every override follows one per-pixel recipe: skip on a zero mask byte, scale source alpha by
    /// the mask, skip if that alpha is zero, blend each color channel, and where the destination
    /// has alpha, combine the alphas as sa + da - sa * da / 255. Channels are handled as
    /// premultiplied by alpha on both input and output.
    /// </summary>
    internal class ContextConverter : OutlineList {
        public ContextConverter() {
        }
        
        /////////////// ConnectForm ///////////////
        
        internal override void ConnectForm (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Each int in src and dst is one pixel, and i indexes both from their offsets.
            // maskOffset is post-incremented in the test below, so afterward mask[maskOffset - 1]
            // is this pixel's mask byte.
            for (int i = 0; i < count; i++) {
                if (mask[maskOffset++] != 0) {
                    // Unpacks alpha, red, green and blue; masking with 0xff after the shift keeps
                    // the higher bytes out of each channel.
                    byte sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    byte sr = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    byte sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    byte sb = (byte)(src[srcOffset + i] & 0xff);
                    // A mask byte of 255 means full coverage and keeps alpha as read. Otherwise
                    // (sa * m + 255) >> 8 approximates sa * m / 255, rounding up: sa = 255 and m =
                    // 128 give (32640 + 255) >> 8 = 128. Because of the +255, any nonzero sa and m
                    // give at least 1.
                    if (mask[maskOffset - 1] < 255)
                        sa = (byte)((sa * mask[maskOffset - 1] + 255) >> 8);
                    // A fully transparent source pixel leaves the destination pixel exactly as it
                    // was.
                    if (sa != 0) {
                        byte da = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                        byte dr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                        byte dg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                        byte db = (byte)(dst[dstOffset + i] & 0xff);
                        // Alpha complements 255 - da and 255 - sa, each between 0 and 255.
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        // Each channel is multiplied by the other pixel's alpha. These products
                        // are at most 255 * 255 = 65025, so the sums and comparisons below fit
                        // easily in int.
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        // Results are scaled by 256 before >> 8. When sr * da + dr * sa <= sa *
                        // da, the channel is sr * (255 - da) + dr * (255 - sa). Otherwise sa * (sr
                        // * da + dr * sa - sa * da) / sr is added, plus 255 for rounding, and the
                        // total is capped at 0xffff so the shift cannot exceed 255. The sr == 0
                        // test chooses the first branch before any division. Example with sa = da
                        // = 255 and sr = dr = 200: 102000 > 65025, then 255 * 36975 / 200 = 47143,
                        // plus 255 gives 47398, and >> 8 gives 185.
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    dg = (byte) (((sg == 0 || sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        System.Math.Min(sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255, 0xffff)) >> 8));
					    db = (byte) (((sb == 0 || sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        System.Math.Min(sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255, 0xffff)) >> 8));
					    // Combined alpha with a rounded-up product: sa = da = 128 gives 256 -
					    // ((16384 + 255) >> 8) = 256 - 64 = 192, and sa = da = 255 gives 510 - 255
					    // = 255.
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset + i] = ((da << 24) + (dr << 16) + (dg << 8) + db);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but every pixel uses one packed ARGB color as its source. Red, green and
        /// blue are unpacked once before the loop.
        /// </summary>
        internal override  void ConnectForm (int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {

            byte sr = (byte)((color >> 16) & 0xff);
            byte sg = (byte)((color >> 8) & 0xff);
            byte sb = (byte)(color & 0xff);
            
            for (int i = 0; i < count; i++, maskOffset++) {
                if (mask[maskOffset] != 0) {
                    // sa is rebuilt from the color on every pixel because mask scaling overwrites
                    // it.
                    byte sa = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset] < 255)
                        sa = (byte)((sa * mask[maskOffset] + 255) >> 8);
                    if (sa != 0) {
                        byte da = (byte)((dst[dstOffset] >> 24) & 0xff);
                        byte dr = (byte)((dst[dstOffset] >> 16) & 0xff);
                        byte dg = (byte)((dst[dstOffset] >> 8) & 0xff);
                        byte db = (byte)(dst[dstOffset] & 0xff);
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    dg = (byte) (((sg == 0 || sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        System.Math.Min(sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255, 0xffff)) >> 8));
					    db = (byte) (((sb == 0 || sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        System.Math.Min(sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255, 0xffff)) >> 8));
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset] = ((da << 24) + (dr << 16) + (dg << 8) + db);
                    }
                }
                // dst is indexed directly by dstOffset, which advances for every pixel, skipped
                // ones included, so it stays in step with maskOffset in the loop header.
                dstOffset++;
            }
        }


        /// <summary>
        /// Four-byte-per-pixel version: pixel i starts at offset + 4 * i in both src and dst, while
        /// the mask still has one byte per pixel.
        /// </summary>
        internal override void ConnectForm (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            for (int i = 0; i < count; i++) {
                if (mask[maskOffset++] != 0) {
                    byte sr = src[srcOffset + 4 * i];
                    byte sg = src[srcOffset + 4 * i + 1];
                    byte sb = src[srcOffset + 4 * i + 2];
                    byte sa = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset - 1] < 255)
                        sa = (byte)((sa * mask[maskOffset - 1] + 255) >> 8);
                    if (sa != 0) {
                        byte dr = dst[dstOffset + 4 * i];
                        byte dg = dst[dstOffset + 4 * i + 1];
                        byte db = dst[dstOffset + 4 * i + 2];
                        byte da = dst[dstOffset + 4 * i + 3];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    dg = (byte) (((sg == 0 || sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        System.Math.Min(sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255, 0xffff)) >> 8));
					    db = (byte) (((sb == 0 || sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        System.Math.Min(sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255, 0xffff)) >> 8));
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset + 4 * i] = dr;
                        dst[dstOffset + 4 * i + 1] = dg;
                        dst[dstOffset + 4 * i + 2] = db;
                        dst[dstOffset + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Color source blended into four-byte red, green, blue, alpha pixels. The color keeps the
        /// ARGB packing, with alpha in the top byte and blue in the lowest, which differs from the
        /// byte order in dst.
        /// </summary>
        internal override  void ConnectForm (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            byte sr = (byte)((color >> 16) & 0xff);
            byte sg = (byte)((color >> 8) & 0xff);
            byte sb = (byte)(color & 0xff);

            for (int i = 0; i < count; i++, maskOffset++) {
                if (mask[maskOffset] != 0) {
                    byte sa = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset] < 255)
                        sa = (byte)((sa * mask[maskOffset] + 255) >> 8);
                    if (sa != 0) {
                        byte dr = dst[dstOffset + 4 * i];
                        byte dg = dst[dstOffset + 4 * i + 1];
                        byte db = dst[dstOffset + 4 * i + 2];
                        byte da = dst[dstOffset + 4 * i + 3];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    dg = (byte) (((sg == 0 || sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        System.Math.Min(sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255, 0xffff)) >> 8));
					    db = (byte) (((sb == 0 || sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        System.Math.Min(sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255, 0xffff)) >> 8));
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset + 4 * i] = dr;
                        dst[dstOffset + 4 * i + 1] = dg;
                        dst[dstOffset + 4 * i + 2] = db;
                        dst[dstOffset + 4 * i + 3] = da;
                    }
                }
            }
        }
        
        /////////////// ReduceOutline ///////////////

        internal override void ReduceOutline (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // The destination has no alpha channel and is treated as opaque through a fixed da of
            // 255. That makes da_ zero, so every sr * da_ term drops out.
            byte da = 0xff;
            
            // Blends four-byte red, green, blue, alpha source pixels into three-byte red, green,
            // blue destination pixels: src steps by 4 * i, dst by 3 * i, and no alpha is written.
            for (int i = 0; i < count; i++) {
                if (mask[maskOffset++] != 0) {
                    byte sr = src[srcOffset + 4 * i];
                    byte sg = src[srcOffset + 4 * i + 1];
                    byte sb = src[srcOffset + 4 * i + 2];
                    byte sa = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset - 1] < 255)
                        sa = (byte)((sa * mask[maskOffset - 1] + 255) >> 8);
                    if (sa != 0) {
                        byte dr = dst[dstOffset + 3 * i];
                        byte dg = dst[dstOffset + 3 * i + 1];
                        byte db = dst[dstOffset + 3 * i + 2];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        // With da fixed at 255, sr == 0 gives sr * da = 0 and dr * sa <= 255 * sa
                        // = sada, so the first branch is taken and the division is never reached.
                        // In the second branch the quotient is at most sa * 255 and dr * sa_ at
                        // most 255 * (255 - sa), so the total plus 255 is at most 65280, which
                        // shifts to 255 with no cap.
                        dr = (byte) (((sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255) >> 8));
					    dg = (byte) (((sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255) >> 8));
					    db = (byte) (((sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255) >> 8));
                        
					    // pre-mult output
                        dst[dstOffset + 3 * i] = dr;
                        dst[dstOffset + 3 * i + 1] = dg;
                        dst[dstOffset + 3 * i + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Color version for three-byte destinations, with the color packed as alpha in the top
        /// byte followed by red, green and blue.
        /// </summary>
        internal override void ReduceOutline (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            byte da = 0xff;

            for (int i = 0; i < count; i++, maskOffset++) {
                if (mask[maskOffset] != 0) {
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);
                    byte sa = (byte)((color >> 24) & 0xff);
                    // Here a partial mask byte scales all four color components, not only alpha,
                    // each with the same (x * m + 255) >> 8 rounding. A mask byte of 255 leaves
                    // them as unpacked.
                    if (mask[maskOffset] < 255) {
                        sr = (byte)((sr * mask[maskOffset] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset] + 255) >> 8);
                        sa = (byte)((sa * mask[maskOffset] + 255) >> 8);
                    }
                    if (sa != 0) {
                        byte dr = dst[dstOffset + 3 * i];
                        byte dg = dst[dstOffset + 3 * i + 1];
                        byte db = dst[dstOffset + 3 * i + 2];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int dga = dg * sa;
                        int dba = db * sa;
                        int sra = sr * da;
                        int sga = sg * da;
                        int sba = sb * da;
                        int sada = sa * da;
                        // The fixed da = 255 bounds from the array version still apply after mask
                        // scaling: a zero sr takes the first branch, and the second branch cannot
                        // go past 255 after the shift.
                        dr = (byte) (((sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255) >> 8));
					    dg = (byte) (((sga + dga <= sada ?
						        sg * da_ + dg * sa_ :
						        sa * (sga + dga - sada)/sg + sg * da_ + dg * sa_ + 255) >> 8));
					    db = (byte) (((sba + dba <= sada ?
						        sb * da_ + db * sa_ :
						        sa * (sba + dba - sada)/sb + sb * da_ + db * sa_ + 255) >> 8));
                        
					    // pre-mult output
                        dst[dstOffset + 3 * i] = dr;
                        dst[dstOffset + 3 * i + 1] = dg;
                        dst[dstOffset + 3 * i + 2] = db;
                    }
                }
            }
        }
        
        /////////////// ShowDomain ///////////////
        
        internal override void ShowDomain (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Single-byte destinations have no alpha and are treated as opaque through this fixed
            // da of 255.
            byte da = 0xff;
            
            for (int i = 0; i < count; i++) {
                if (mask[maskOffset++] != 0) {
                    // The source has two bytes per pixel, a value then its alpha, read at 2 * i.
                    // dst advances one byte per pixel through dstOffset at the end of each
                    // iteration.
                    byte sr = src[srcOffset + 2 * i];
                    byte sa = src[srcOffset + 2 * i + 1];
                    if (mask[maskOffset - 1] < 255)
                        sa = (byte)((sa * mask[maskOffset - 1] + 255) >> 8);
                    if (sa != 0) {
                        // The destination value is read at dstOffset, not at an i-based index.
                        byte dr = dst[dstOffset];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int sra = sr * da;
                        int sada = sa * da;
                        // Single-channel form of the same formula. Because da is 255, a zero sr
                        // always takes the first branch, so neither a guard nor a cap is needed.
                        // Only the value byte is written back.
                        dr = (byte) (((sra + dra <= sada ?
                                sr * da_ + dr * sa_ :
                                sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset] = dr;
                    }
                }
                // Runs for every pixel, masked-out or transparent ones included, so dst stays
                // aligned with i and the mask.
                dstOffset++;
            }
        }

        /// <summary>
        /// Color version for single-byte destinations. The color packs the value in its low byte
        /// and alpha in bits 8 to 15, not the ARGB layout used by the other color overloads.
        /// </summary>
        internal override void ShowDomain (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            byte da = 0xff;
            // The value is unpacked once before the loop.
            byte sr = (byte)(color & 0xff);

            for (int i = 0; i < count; i++, maskOffset++) {
                if (mask[maskOffset] != 0) {
                    // sa is reloaded from the color on each pixel because mask scaling overwrites
                    // it.
                    byte sa = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset] < 255)
                        sa = (byte)((sa * mask[maskOffset] + 255) >> 8);
                    if (sa != 0) {
                        byte dr = dst[dstOffset];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int sra = sr * da;
                        int sada = sa * da;
                        dr = (byte) (((sra + dra <= sada ?
                                sr * da_ + dr * sa_ :
                                sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset] = dr;
                    }
                }
                dstOffset++;
            }
        }
        
        /////////////// JoinImage ///////////////
        
        internal override void JoinImage (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Blends two-byte value-and-alpha source pixels into two-byte value-and-alpha
            // destination pixels, both indexed by 2 * i. Unlike ShowDomain, the destination alpha
            // is read per pixel and updated.
            for (int i = 0; i < count; i++) {
                if (mask[maskOffset++] != 0) {
                    byte sr = src[srcOffset + 2 * i];
                    byte sa = src[srcOffset + 2 * i + 1];
                    if (mask[maskOffset - 1] < 255)
                        sa = (byte)((sa * mask[maskOffset - 1] + 255) >> 8);
                    if (sa != 0) {
                        // da comes from the destination here, so da_ is usually nonzero and both
                        // complement terms contribute.
                        byte dr = dst[dstOffset + 2 * i];
                        byte da = dst[dstOffset + 2 * i + 1];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int sra = sr * da;
                        int sada = sa * da;
                        // Because da varies, the sr == 0 guard and the 0xffff cap come back, just
                        // as in ConnectForm.
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
                                sr * da_ + dr * sa_ :
                                System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    // Alpha is combined as in ConnectForm and stored in the byte after the
					    // value.
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset + 2 * i] = dr;
                        dst[dstOffset + 2 * i + 1] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Color version of JoinImage. It uses the same packing as the ShowDomain color overload,
        /// with the value in the low byte and alpha in bits 8 to 15.
        /// </summary>
        internal override void JoinImage (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {

            // Only the value is unpacked before the loop, and alpha is rebuilt per pixel inside
            // it.
            byte sr = (byte)(color & 0xff);
            
            for (int i = 0; i < count; i++, maskOffset++) {
                if (mask[maskOffset] != 0) {
                    byte sa = (byte)((color >> 8) & 0xff);
                    if (mask[maskOffset] < 255)
                        sa = (byte)((sa * mask[maskOffset] + 255) >> 8);
                    if (sa != 0) {
                        byte dr = dst[dstOffset + 2 * i];
                        byte da = dst[dstOffset + 2 * i + 1];
                        byte da_ = (byte) (255 - da);
                        byte sa_ = (byte) (255 - sa);
                        int dra = dr * sa;
                        int sra = sr * da;
                        int sada = sa * da;
                        dr = (byte) (((sr == 0 || sra + dra <= sada ?
						        sr * da_ + dr * sa_ :
						        System.Math.Min(sa * (sra + dra - sada)/sr + sr * da_ + dr * sa_ + 255, 0xffff)) >> 8));
					    da = (byte) (sa + da - ((sa * da + 255) >> 8));
					    // pre-mult output
                        dst[dstOffset + 2 * i] = dr;
                        dst[dstOffset + 2 * i + 1] = da;
                    }
                }
            }
        }
    }
    
}
