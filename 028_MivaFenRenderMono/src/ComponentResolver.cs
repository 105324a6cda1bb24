/*
 * Blends a source color into pixel buffers in place using the three-branch soft-light formula,
 * pixel by pixel, weighted by one 8-bit coverage byte per pixel. The SortPane overloads take
 * either packed 32-bit ARGB int buffers or 4-byte RGBA byte buffers. Each is paired with either a
 * per-pixel source buffer or one packed source color. OpenPackage handles 3-byte RGB destinations
 * read as opaque. For each pixel the code unpacks both colors to doubles in [0,1], picks a branch
 * per channel, rounds back to bytes, and combines the two alphas as a union. Pixels whose
 * coverage-weighted source alpha is zero are left untouched.
 */
namespace MivaFen.Render.Mono
{
    using System;
    /// <summary>
    /// The class has no fields, so each override reads and writes only its arguments and calls
    /// share no state.
    /// </summary>
    internal class ComponentResolver : ServerTable
    {
        #region Methods
        public ComponentResolver()
        {
        }

        /// <summary>
        /// Per-pixel source over packed ints: activeUserData holds the destination from
        /// generatorHandle, optionsToken the source from uriMap, and rootVersion one coverage byte
        /// per pixel from syncObjectCount. filterList pixels are processed. Every array must hold
        /// filterList entries past its offset, otherwise indexing throws IndexOutOfRangeException
        /// partway through, after earlier pixels were already written.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte A, R, G, B, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                // Zero coverage skips the pixel before any unpacking, so the destination int stays
                // bit-for-bit unchanged.
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    // Packed layout is alpha in bits 24–31, then red, green, blue in the lower
                    // bytes.
                    FA = (byte)((optionsToken[uriMap + i] >> 24) & 0xFF);
                    FR = (byte)((optionsToken[uriMap + i] >> 16) & 0xFF);
                    FG = (byte)((optionsToken[uriMap + i] >> 8) & 0xFF);
                    FB = (byte)(optionsToken[uriMap + i] & 0xFF);
                    // Channel times coverage over 65025 maps into [0,1]; e.g. FR 255 at coverage
                    // 128 gives 32640/65025 ≈ 0.502. sr carries red, sb green and sg blue,
                    // matching dr, db and dg below; the source is not divided by its alpha.
                    double sr = (FR * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sb = (FG * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sg = (FB * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sa = (FA * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    // Coverage is nonzero here, so this only skips pixels whose source alpha is 0.
                    if (sa > 0.0)
                    {
                        A = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                        R = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                        G = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                        B = (byte)(activeUserData[generatorHandle + i] & 0xFF);
                        // Destination channels are divided by 255 only; they are used as they
                        // stand against da in the formula.
                        double dr = R / (double)255;
                        double db = G / (double)255;
                        double dg = B / (double)255;
                        int aa = A;
                        // A zero destination alpha is replaced by 1 so that da becomes 1/255 ≈
                        // 0.0039 instead of 0, keeping the dr/da, db/da and dg/da divisions
                        // finite.
                        if (A == 0)
                        {
                            aa = 1;
                        }
                        double da = aa / (double)255;
                        // FA is rescaled only after sa has been taken, so this affects the output
                        // alpha alone. Coverage 255 can be skipped because (FA*255+255)>>8 equals
                        // FA for every byte. Example: FA 200 at coverage 128 gives (25600+255)>>8
                        // = 100.
                        if (rootVersion[syncObjectCount + i] < 255)
                        {

                            FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                        }
                        // Dark-source branch. Example: dr 0.2, da 1, sr 0.3, sa 1 gives
                        // 0.2*(1+0.8*(0.6−1)) = 0.136. The sr*(1−da) and dr*(1−sa) terms vanish
                        // when both alphas are 1.
                        if ((2 * sr) < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if ((8 * dr) <= da)
                        {
                            // Reached only when 2*sr ≥ sa and the destination is dark. Example: dr
                            // 0.1, da 1, sr 0.8, sa 1 gives 0.1*(1+0.9*0.6*(3−0.8)) ≈ 0.2188.
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            // Light source over a brighter destination uses the square root.
                            // Example: dr 0.25, da 1, sr 0.8, sa 1 gives 0.25+(0.5−0.25)*0.6 =
                            // 0.4.
                            dr = dr * sa + (System.Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }

                        // The same three branches are applied to green, with sb and db in place of
                        // sr and dr.
                        if ((2 * sb) < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if ((8 * db) <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (System.Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }


                        // Blue repeats the pattern with sg and dg; the three channels are
                        // independent, so their order does not matter.
                        if ((2 * sg) < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if ((8 * dg) <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (System.Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }

                        // Adding 0.5 before the byte cast rounds to nearest; e.g. 0.4*255+0.5 =
                        // 102.5 truncates to 102.
                        R = (byte)(dr * 255 + 0.5);
                        G = (byte)(db * 255 + 0.5);
                        B = (byte)(dg * 255 + 0.5);
                        // Alpha union FA+A−FA*A/255 with the +255 rounding; e.g. FA 128 and A 128
                        // give 128+128−64 = 192. A destination alpha of 255 stays 255.
                        A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                        // Addition acts as bitwise OR because the shifted fields do not overlap.
                        // An alpha of 128 or more makes the int negative, which is the intended
                        // bit pattern.
                        activeUserData[generatorHandle + i] = ((A << 24) + (R << 16) + (G << 8) + B);
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant: optionsToken is one packed ARGB color, uriMap holds the coverage
        /// bytes and rootVersion is their offset. There is no explicit zero-coverage test; zero
        /// coverage makes sa 0, so the sa check below skips the pixel instead.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A, R, G, B, FA, FR, FG, FB;
            int i;

            // The color is constant for the call, so it is unpacked once before the loop.
            FA = (byte)((optionsToken >> 24) & 0xFF);
            FR = (byte)((optionsToken >> 16) & 0xFF);
            FG = (byte)((optionsToken >> 8) & 0xFF);
            FB = (byte)(optionsToken & 0xFF);

            for (i = 0; i < filterList; i++)
            {
                double sr = (FR * uriMap[rootVersion + i]) / ((double)255 * 255);
                double sb = (FG * uriMap[rootVersion + i]) / ((double)255 * 255);
                double sg = (FB * uriMap[rootVersion + i]) / ((double)255 * 255);
                double sa = (FA * uriMap[rootVersion + i]) / ((double)255 * 255);
                // Zero coverage or a zero source alpha both give sa 0 here, and the pixel is left
                // untouched.
                if (sa > 0.0)
                {
                    A = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                    R = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                    G = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                    B = (byte)(activeUserData[generatorHandle + i] & 0xFF);
                    double dr = R / (double)255;
                    double db = G / (double)255;
                    double dg = B / (double)255;

                    int aa = A;
                    if (A == 0)
                    {
                        aa = 1;
                    }
                    double da = aa / (double)255;


                    // The scaled alpha goes into a local because FA is reused by every iteration.
                    // Overwriting FA as the per-pixel overloads do would compound the scaling from
                    // pixel to pixel.
                    byte scaledFA = FA;
                    if (uriMap[rootVersion + i] < 255)
                    {

                        scaledFA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    {
                        if ((2 * sr) < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if ((8 * dr) <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (System.Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }

                        if ((2 * sb) < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if ((8 * db) <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (System.Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }


                        if ((2 * sg) < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if ((8 * dg) <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (System.Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }

                        R = (byte)(dr * 255 + 0.5);
                        G = (byte)(db * 255 + 0.5);
                        B = (byte)(dg * 255 + 0.5);
                        // The alpha union uses scaledFA, the coverage-weighted source alpha for
                        // this pixel only.
                        A = (byte)((scaledFA + A - ((scaledFA * A + 255) >> 8)));

                        // The destination int is rewritten only for pixels that passed the sa
                        // check.
                        activeUserData[generatorHandle + i] = ((A << 24) + (R << 16) + (G << 8) + B);
                    }
                }
            }
        }


        /// <summary>
        /// Byte-buffer variant: source and destination each use 4 bytes per pixel in R, G, B, A
        /// order, so uriMap and generatorHandle are byte offsets. Coverage stays one byte per pixel
        /// at syncObjectCount + i.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte A, R, G, B, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    // Source bytes for pixel i sit at uriMap+4i through uriMap+4i+3; e.g. pixel 2
                    // reads offsets +8 to +11.
                    FR = optionsToken[uriMap + 4 * i];
                    FG = optionsToken[uriMap + 4 * i + 1];
                    FB = optionsToken[uriMap + 4 * i + 2];
                    FA = optionsToken[uriMap + 4 * i + 3];
                    double sr = (FR * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sb = (FG * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sg = (FB * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sa = (FA * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    if (sa > 0.0)
                    {
                        // Alpha is the fourth byte here, unlike the packed ints where it is the
                        // top byte.
                        R = activeUserData[generatorHandle + 4 * i];
                        G = activeUserData[generatorHandle + 4 * i + 1];
                        B = activeUserData[generatorHandle + 4 * i + 2];
                        A = activeUserData[generatorHandle + 4 * i + 3];
                        double dr = R / (double)255;
                        double db = G / (double)255;
                        double dg = B / (double)255;
                        int aa = A;
                        if (A == 0)
                        {
                            aa = 1;
                        }
                        double da = aa / (double)255;
                        // As in the int overload, FA is rescaled after sa is taken and feeds only
                        // the alpha written below.
                        if (rootVersion[syncObjectCount + i] < 255)
                        {

                            FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                        }
                        if ((2 * sr) < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if ((8 * dr) <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (System.Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }

                        if ((2 * sb) < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if ((8 * db) <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (System.Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }


                        if ((2 * sg) < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if ((8 * dg) <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (System.Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }

                        R = (byte)(dr * 255 + 0.5);
                        G = (byte)(db * 255 + 0.5);
                        B = (byte)(dg * 255 + 0.5);
                        A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                        // All four bytes are written back in the same R, G, B, A order they were
                        // read.
                        activeUserData[generatorHandle + 4 * i] = R;
                        activeUserData[generatorHandle + 4 * i + 1] = G;
                        activeUserData[generatorHandle + 4 * i + 2] = B;
                        activeUserData[generatorHandle + 4 * i + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one solid color: optionsToken is still a packed ARGB int, even
        /// though the destination bytes are stored as R, G, B, A. uriMap holds coverage at
        /// rootVersion.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A, R, G, B, FA, FR, FG, FB;
            int i;

            // The alpha comes from the top byte of the int, while the destination's alpha is its
            // fourth byte.
            FA = (byte)((optionsToken >> 24) & 0xFF);
            FR = (byte)((optionsToken >> 16) & 0xFF);
            FG = (byte)((optionsToken >> 8) & 0xFF);
            FB = (byte)(optionsToken & 0xFF);

            for (i = 0; i < filterList; i++)
            {
                {
                    double sr = (FR * uriMap[rootVersion + i]) / ((double)255 * 255);
                    double sb = (FG * uriMap[rootVersion + i]) / ((double)255 * 255);
                    double sg = (FB * uriMap[rootVersion + i]) / ((double)255 * 255);
                    double sa = (FA * uriMap[rootVersion + i]) / ((double)255 * 255);
                    // Zero coverage makes sa 0, so untouched pixels need no separate coverage
                    // test.
                    if (sa > 0.0)
                    {
                        R = activeUserData[generatorHandle + 4 * i];
                        G = activeUserData[generatorHandle + 4 * i + 1];
                        B = activeUserData[generatorHandle + 4 * i + 2];
                        A = activeUserData[generatorHandle + 4 * i + 3];

                        double dr = R / (double)255;
                        double db = G / (double)255;
                        double dg = B / (double)255;

                        int aa = A;
                        if (A == 0)
                        {
                            aa = 1;
                        }
                        double da = aa / (double)255;


                        // A per-pixel copy keeps the shared FA intact across iterations.
                        byte scaledFA = FA;
                        if (uriMap[rootVersion + i] < 255)
                        {

                            scaledFA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                        }

                        {
                            if ((2 * sr) < sa)
                            {
                                dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                            }
                            else if ((8 * dr) <= da)
                            {
                                dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                            }
                            else
                            {
                                dr = dr * sa + (System.Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                            }

                            if ((2 * sb) < sa)
                            {
                                db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                            }
                            else if ((8 * db) <= da)
                            {
                                db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                            }
                            else
                            {
                                db = db * sa + (System.Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                            }


                            if ((2 * sg) < sa)
                            {
                                dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                            }
                            else if ((8 * dg) <= da)
                            {
                                dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                            }
                            else
                            {
                                dg = dg * sa + (System.Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                            }

                            R = (byte)(dr * 255 + 0.5);
                            G = (byte)(db * 255 + 0.5);
                            B = (byte)(dg * 255 + 0.5);
                            // The output alpha combines this pixel's scaled source alpha with the
                            // stored destination alpha.
                            A = (byte)((scaledFA + A - ((scaledFA * A + 255) >> 8)));

                            activeUserData[generatorHandle + 4 * i] = R;
                            activeUserData[generatorHandle + 4 * i + 1] = G;
                            activeUserData[generatorHandle + 4 * i + 2] = B;
                            activeUserData[generatorHandle + 4 * i + 3] = A;
                        }
                    }
                }
            }
        }       

        /// <summary>
        /// The destination has 3 bytes per pixel (R, G, B) with no alpha, while the source keeps
        /// 4-byte RGBA. Coverage is one byte per pixel at syncObjectCount.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte A, R, G, B, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    FR = optionsToken[uriMap + 4 * i];
                    FG = optionsToken[uriMap + 4 * i + 1];
                    FB = optionsToken[uriMap + 4 * i + 2];
                    FA = optionsToken[uriMap + 4 * i + 3];
                    double sr = (FR * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sb = (FG * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sg = (FB * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    double sa = (FA * rootVersion[syncObjectCount + i]) / ((double)255 * 255);
                    if (sa > 0.0)
                    {
                        // The destination stride is 3 while the source stride is 4; e.g. pixel 2
                        // reads destination offsets +6 to +8 and source offsets +8 to +11.
                        R = activeUserData[generatorHandle + 3 * i];
                        G = activeUserData[generatorHandle + 3 * i + 1];
                        B = activeUserData[generatorHandle + 3 * i + 2];
                        // The destination counts as opaque, so da is exactly 1, the A==0 guard
                        // below cannot fire, and the (1−da) terms drop out.
                        A = 255;
                        double dr = R / (double)255;
                        double db = G / (double)255;
                        double dg = B / (double)255;
                        int aa = A;
                        if (A == 0)
                        {
                            aa = 1;
                        }
                        double da = aa / (double)255;
                        if (rootVersion[syncObjectCount + i] < 255)
                        {

                            FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                        }
                        if ((2 * sr) < sa)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else if ((8 * dr) <= da)
                        {
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        }
                        else
                        {
                            dr = dr * sa + (System.Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        }

                        if ((2 * sb) < sa)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else if ((8 * db) <= da)
                        {
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        }
                        else
                        {
                            db = db * sa + (System.Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        }


                        if ((2 * sg) < sa)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else if ((8 * dg) <= da)
                        {
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        }
                        else
                        {
                            dg = dg * sa + (System.Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        }

                        R = (byte)(dr * 255 + 0.5);
                        G = (byte)(db * 255 + 0.5);
                        B = (byte)(dg * 255 + 0.5);

                        // Only the three color bytes are written; the computed FA has nowhere to
                        // go in a 3-byte pixel.
                        activeUserData[generatorHandle + 3 * i] = R;
                        activeUserData[generatorHandle + 3 * i + 1] = G;
                        activeUserData[generatorHandle + 3 * i + 2] = B;
                    }
                }
            }
        }
        #endregion
    }
}
