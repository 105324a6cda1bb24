/*
 * Blends a source into a destination pixel buffer in place, one pixel at a time, for five
 * destination layouts: packed 32-bit ints with alpha in the top byte, 4-byte R,G,B,A, 3-byte
 * R,G,B, a single byte, and 2-byte value-plus-alpha. Each layout has two overloads: one reads a
 * source pixel from an array at its own offset, and the other applies one packed color to every
 * pixel. Both take one coverage byte per pixel that scales the source alpha, and a zero coverage
 * or zero scaled alpha leaves that destination pixel untouched. Every product is scaled back to
 * 0..255 with (x*y+255)>>8, and each color channel becomes src·dst + src·(1−dstA) + dst·(1−srcA)
 * on alpha-weighted values.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Implements all ten abstract overloads declared by LineStack; it has no fields, so calls
	/// share no state.
	/// </summary>
	internal class IconHelper : LineStack
	{
        public IconHelper()
        {
        }

        /// <summary>
        /// Blends managerAvailable packed ARGB source pixels from namesAvailable (from
        /// messageToken) into nextData (from pathCache), with coverage bytes from parentFilter
        /// (from nextMessage). Pixel i uses offset+i in each array, so each array must hold
        /// managerAvailable entries past its offset.
        /// </summary>
        internal override void AddContext(int[] nextData, int pathCache, int managerAvailable, int[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, da, dpa, dpg, dpb;
            for (var i = 0; i < managerAvailable; i++)
            {
                // Zero coverage skips the pixel before any unpacking, leaving the destination as
                // it was.
                if (parentFilter[nextMessage + i] == 0)
                    continue;

                // Shift binds tighter than &, so each line is (value >> n) & 255, and the top byte
                // is alpha.
                sa = (byte)(namesAvailable[messageToken + i] >> 24 & 255);
                sr = (byte)(namesAvailable[messageToken + i] >> 16 & 255);
                sg = (byte)(namesAvailable[messageToken + i] >> 8 & 255);
                sb = (byte)(namesAvailable[messageToken + i] & 255);
                // Full coverage of 255 keeps alpha unchanged; otherwise (sa*m+255)>>8 approximates
                // sa*m/255, e.g. sa=200 and m=128 give (25600+255)>>8 = 100.
                if (parentFilter[nextMessage + i] < 255)
                    sa = (byte)(sa * parentFilter[nextMessage + i] + 255 >> 8);

                // Alpha can only be 0 here if the source alpha was already 0, since any nonzero
                // product plus 255 shifts to at least 1.
                if (sa == 0)
                    continue;

                // Alpha-weighted source channels, each at most sa; for sr=255 and sa=128, pr =
                // (32640+255)>>8 = 128.
                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                da = (byte)(nextData[pathCache + i] >> 24 & 255);
                dr = (byte)(nextData[pathCache + i] >> 16 & 255);
                dg = (byte)(nextData[pathCache + i] >> 8 & 255);
                db = (byte)(nextData[pathCache + i] & 255);

                // A transparent destination has nothing to blend with, so the else branch copies
                // the source color and its scaled alpha.
                if (da != 0)
                {
                    // Destination channels weighted by destination alpha, each at most da; dpa,
                    // dpg and dpb hold red, green and blue.
                    dpa = (byte)(dr * da + 255 >> 8);
                    dpg = (byte)(dg * da + 255 >> 8);
                    dpb = (byte)(db * da + 255 >> 8);

                    // Complements of the two alphas, weighting the parts where the other layer is
                    // absent.
                    var a0 = (byte)(255 - sa);
                    var a1 = (byte)(255 - da);

                    // Because pr ≤ sa and dpa ≤ da, the sum is at most 255·sa + 255·da − sa·da ≤
                    // 65025, so after +255>>8 the result fits a byte.
                    dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                    dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                    db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                    // Union alpha sa + da − sa·da/255; for sa=da=128 it is 256 − ((16384+255)>>8)
                    // = 256 − 64 = 192.
                    da = (byte)(sa + da - (sa * da + 255 >> 8));
                }
                else
                {
                    dr = sr;
                    dg = sg;
                    db = sb;
                    da = sa;
                }

                // Repacks with alpha on top. An alpha of 128 or more sets the sign bit and makes
                // the int negative, which the >>24 & 255 unpacking still reads back correctly.
                nextData[pathCache + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Same blend into packed int pixels, but one packed ARGB color in namesAvailable is
        /// applied to all managerAvailable pixels, with coverage from messageToken at offset
        /// parentFilter.
        /// </summary>
        internal override void AddContext(int[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, da, dpa, dpg, dpb;
            // The color channels do not change between pixels, so they are unpacked once before
            // the loop.
            sr = (byte)(namesAvailable >> 16 & 255);
            sg = (byte)(namesAvailable >> 8 & 255);
            sb = (byte)(namesAvailable & 255);
            for (var i = 0; i < managerAvailable; i++)
            {
                if (messageToken[parentFilter + i] == 0)
                    continue;

                // Alpha is reloaded for each pixel because the coverage scaling below overwrites
                // sa.
                sa = (byte)(namesAvailable >> 24 & 255);
                if (messageToken[parentFilter + i] < 255)
                    sa = (byte)(sa * messageToken[parentFilter + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                da = (byte)(nextData[pathCache + i] >> 24 & 255);
                dr = (byte)(nextData[pathCache + i] >> 16 & 255);
                dg = (byte)(nextData[pathCache + i] >> 8 & 255);
                db = (byte)(nextData[pathCache + i] & 255);

                // A transparent destination pixel takes the unweighted color channels and the
                // coverage-scaled alpha.
                if (da != 0)
                {
                    dpa = (byte)(dr * da + 255 >> 8);
                    dpg = (byte)(dg * da + 255 >> 8);
                    dpb = (byte)(db * da + 255 >> 8);

                    var a0 = (byte)(255 - sa);
                    var a1 = (byte)(255 - da);

                    dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                    dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                    db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                    da = (byte)(sa + da - (sa * da + 255 >> 8));
                }
                else
                {
                    dr = sr;
                    dg = sg;
                    db = sb;
                    da = sa;
                }

                nextData[pathCache + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }

        }

        /// <summary>
        /// Byte-array form: source and destination hold four bytes per pixel in R,G,B,A order, so
        /// pixel i starts at offset + i*4, while coverage stays one byte per pixel at nextMessage +
        /// i.
        /// </summary>
        internal override void AddContext(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, da, dpa, dpg, dpb;
            for (var i = 0; i < managerAvailable; i++)
            {
                if (parentFilter[nextMessage + i] == 0)
                    continue;

                sr = namesAvailable[messageToken + i * 4];
                sg = namesAvailable[messageToken + i * 4 + 1];
                sb = namesAvailable[messageToken + i * 4 + 2];
                // Here alpha is the fourth byte, whereas the packed int form keeps it in the top
                // byte.
                sa = namesAvailable[messageToken + i * 4 + 3];
                if (parentFilter[nextMessage + i] < 255)
                    sa = (byte)(sa * parentFilter[nextMessage + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i * 4];
                dg = nextData[pathCache + i * 4 + 1];
                db = nextData[pathCache + i * 4 + 2];
                da = nextData[pathCache + i * 4 + 3];

                if (da != 0)
                {
                    dpa = (byte)(dr * da + 255 >> 8);
                    dpg = (byte)(dg * da + 255 >> 8);
                    dpb = (byte)(db * da + 255 >> 8);

                    var a0 = (byte)(255 - sa);
                    var a1 = (byte)(255 - da);
                    dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                    dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                    db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                    da = (byte)(sa + da - (sa * da + 255 >> 8));
                }
                else
                {
                    dr = sr;
                    dg = sg;
                    db = sb;
                    da = sa;
                }

                // All four bytes are written on both branches, so a pixel that was transparent
                // takes the source color with the scaled alpha.
                nextData[pathCache + i * 4] = dr;
                nextData[pathCache + i * 4 + 1] = dg;
                nextData[pathCache + i * 4 + 2] = db;
                nextData[pathCache + i * 4 + 3] = da;

            }
        }

        /// <summary>
        /// Constant-color form for 4-byte R,G,B,A destinations; the color still arrives as a packed
        /// ARGB int and is split into bytes before the loop.
        /// </summary>
        internal override void AddContext(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, da, dpa, dpg, dpb;
            sr = (byte)(namesAvailable >> 16 & 255);
            sg = (byte)(namesAvailable >> 8 & 255);
            sb = (byte)(namesAvailable & 255);
            for (var i = 0; i < managerAvailable; i++)
            {
                if (messageToken[parentFilter + i] == 0)
                    continue;

                sa = (byte)(namesAvailable >> 24 & 255);
                if (messageToken[parentFilter + i] < 255)
                    sa = (byte)(sa * messageToken[parentFilter + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i * 4];
                dg = nextData[pathCache + i * 4 + 1];
                db = nextData[pathCache + i * 4 + 2];
                da = nextData[pathCache + i * 4 + 3];

                if (da != 0)
                {
                    dpa = (byte)(dr * da + 255 >> 8);
                    dpg = (byte)(dg * da + 255 >> 8);
                    dpb = (byte)(db * da + 255 >> 8);

                    var a0 = (byte)(255 - sa);
                    var a1 = (byte)(255 - da);

                    dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                    dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                    db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                    da = (byte)(sa + da - (sa * da + 255 >> 8));
                }
                else
                {
                    dr = sr;
                    dg = sg;
                    db = sb;
                    da = sa;
                }



                nextData[pathCache + i * 4] = dr;
                nextData[pathCache + i * 4 + 1] = dg;
                nextData[pathCache + i * 4 + 2] = db;
                nextData[pathCache + i * 4 + 3] = da;

            }

        }

        /// <summary>
        /// Blends 4-byte R,G,B,A source pixels into a 3-byte R,G,B destination that has no alpha,
        /// so the source stride is i*4 and the destination stride is i*3.
        /// </summary>
        internal override void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            // The destination is treated as fully opaque: a1 becomes 0, and its channels need no
            // alpha weighting, which is why dpa, dpg and dpb are plain copies.
            var a = (byte)255;
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, dpa, dpg, dpb;
            for (var i = 0; i < managerAvailable; i++)
            {
                if (parentFilter[nextMessage + i] == 0)
                    continue;

                sr = namesAvailable[messageToken + i * 4];
                sg = namesAvailable[messageToken + i * 4 + 1];
                sb = namesAvailable[messageToken + i * 4 + 2];
                sa = namesAvailable[messageToken + i * 4 + 3];
                if (parentFilter[nextMessage + i] < 255)
                    sa = (byte)(sa * parentFilter[nextMessage + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i * 3];
                dg = nextData[pathCache + i * 3 + 1];
                db = nextData[pathCache + i * 3 + 2];

                dpa = dr;
                dpg = dg;
                dpb = db;

                var a0 = (byte)(255 - sa);
                var a1 = (byte)(255 - a);

                // With a1 = 0 this reduces to (pr·dr + dr·(255−sa) + 255)>>8; e.g. sr=0, sa=128
                // and dr=100 give pr=0 and (12700+255)>>8 = 50.
                dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                // Only the three color bytes change; there is no alpha byte to update.
                nextData[pathCache + i * 3] = dr;
                nextData[pathCache + i * 3 + 1] = dg;
                nextData[pathCache + i * 3 + 2] = db;

            }
        }

        /// <summary>
        /// Constant-color form for 3-byte destinations; the packed ARGB int supplies the color, and
        /// coverage comes from messageToken at parentFilter.
        /// </summary>
        internal override void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            var a = (byte)255;
            byte sa, sr, sg, sb, pr, pg, pb, dr, dg, db, dpa, dpg, dpb;
            sr = (byte)(namesAvailable >> 16 & 255);
            sg = (byte)(namesAvailable >> 8 & 255);
            sb = (byte)(namesAvailable & 255);
            for (var i = 0; i < managerAvailable; i++)
            {
                if (messageToken[parentFilter + i] == 0)
                    continue;

                sa = (byte)(namesAvailable >> 24 & 255);
                if (messageToken[parentFilter + i] < 255)
                    sa = (byte)(sa * messageToken[parentFilter + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                pr = (byte)(sr * sa + 255 >> 8);
                pg = (byte)(sg * sa + 255 >> 8);
                pb = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i * 3];
                dg = nextData[pathCache + i * 3 + 1];
                db = nextData[pathCache + i * 3 + 2];

                dpa = dr;
                dpg = dg;
                dpb = db;

                var a0 = (byte)(255 - sa);
                var a1 = (byte)(255 - a);

                dr = (byte)(pr * dpa + pr * a1 + dpa * a0 + 255 >> 8);
                dg = (byte)(pg * dpg + pg * a1 + dpg * a0 + 255 >> 8);
                db = (byte)(pb * dpb + pb * a1 + dpb * a0 + 255 >> 8);

                nextData[pathCache + i * 3] = dr;
                nextData[pathCache + i * 3 + 1] = dg;
                nextData[pathCache + i * 3 + 2] = db;

            }
        }

        /// <summary>
        /// Blends a two-byte source (value, then alpha, stride i*2) into a one-byte-per-pixel
        /// destination, which the fixed alpha of 255 again treats as opaque.
        /// </summary>
        internal override void OpenPath(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            var a = (byte)255;
            byte pr, sa, dr, dpr;
            for (var i = 0; i < managerAvailable; i++)
            {
                if (parentFilter[nextMessage + i] == 0)
                    continue;

                pr = namesAvailable[messageToken + i * 2];
                sa = namesAvailable[messageToken + i * 2 + 1];
                if (parentFilter[nextMessage + i] < 255)
                    sa = (byte)(sa * parentFilter[nextMessage + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                var spa = (byte)(pr * sa + 255 >> 8);

                dr = nextData[pathCache + i];
                dpr = dr;

                var a0 = (byte)(255 - sa);
                var a1 = (byte)(255 - a);

                // The color formula on a single channel; with a1 = 0 the middle term drops out.
                dr = (byte)(spa * dpr + spa * a1 + dpr * a0 + 255 >> 8);

                nextData[pathCache + i] = dr;
            }
        }

        /// <summary>
        /// Constant form for one-byte destinations: the value comes from the low byte of
        /// namesAvailable and the alpha from the byte above it, not from the ARGB positions the
        /// color overloads use.
        /// </summary>
        internal override void OpenPath(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            var a = (byte)255;
            byte sb, sa, dr, dpr;
            sb = (byte)(namesAvailable & 255);
            for (var i = 0; i < managerAvailable; i++)
            {
                if (messageToken[parentFilter + i] == 0)
                    continue;

                // Bits 8–15 hold alpha in this overload.
                sa = (byte)(namesAvailable >> 8 & 255);
                if (messageToken[parentFilter + i] < 255)
                    sa = (byte)(sa * messageToken[parentFilter + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                var spa = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i];
                dpr = dr;

                var a0 = (byte)(255 - sa);
                var a1 = (byte)(255 - a);

                dr = (byte)(spa * dpr + spa * a1 + dpr * a0 + 255 >> 8);

                nextData[pathCache + i] = dr;
            }
        }

        /// <summary>
        /// Blends a two-byte value/alpha source into a two-byte value/alpha destination and updates
        /// both bytes of each pixel.
        /// </summary>
        internal override void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte pr, sa, dr, da, dpr;
            for (var i = 0; i < managerAvailable; i++)
            {
                if (parentFilter[nextMessage + i] == 0)
                    continue;

                pr = namesAvailable[messageToken + i * 2];
                sa = namesAvailable[messageToken + i * 2 + 1];
                if (parentFilter[nextMessage + i] < 255)
                    sa = (byte)(sa * parentFilter[nextMessage + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                var spa = (byte)(pr * sa + 255 >> 8);

                dr = nextData[pathCache + i * 2];
                da = nextData[pathCache + i * 2 + 1];
                // The destination value is used as read, without weighting by its alpha, and no
                // separate branch handles a transparent destination.
                dpr = dr;

                var a0 = (byte)(255 - sa);
                // Unlike the opaque one-byte case, a1 comes from the stored destination alpha.
                var a1 = (byte)(255 - da);

                dr = (byte)(spa * dpr + spa * a1 + dpr * a0 + 255 >> 8);
                // The same union alpha as in the four-channel overloads.
                da = (byte)(sa + da - (sa * da + 255 >> 8));

                nextData[pathCache + i * 2] = dr;
                nextData[pathCache + i * 2 + 1] = da;
            }
        }

        /// <summary>
        /// Constant form of the two-byte blend; the value and alpha are read from the low two bytes
        /// of namesAvailable.
        /// </summary>
        internal override void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte sb, sa, dr, da, dpr;
            sb = (byte)(namesAvailable & 255);
            for (var i = 0; i < managerAvailable; i++)
            {
                if (messageToken[parentFilter + i] == 0)
                    continue;

                sa = (byte)(namesAvailable >> 8 & 255);
                if (messageToken[parentFilter + i] < 255)
                    sa = (byte)(sa * messageToken[parentFilter + i] + 255 >> 8);

                if (sa == 0)
                    continue;

                var spa = (byte)(sb * sa + 255 >> 8);

                dr = nextData[pathCache + i * 2];
                da = nextData[pathCache + i * 2 + 1];
                dpr = dr;

                var a0 = (byte)(255 - sa);
                var a1 = (byte)(255 - da);

                dr = (byte)(spa * dpr + spa * a1 + dpr * a0 + 255 >> 8);
                da = (byte)(sa + da - (sa * da + 255 >> 8));

                nextData[pathCache + i * 2] = dr;
                nextData[pathCache + i * 2 + 1] = da;
            }
        }
    }
}
