/*
 * Blends source pixels into a destination buffer in place with a color-dodge rule computed in
 * integer arithmetic, with a coverage mask gating and scaling each pixel. Each overload walks
 * nodeList pixels and skips those whose mask byte is 0. It scales source alpha by the mask and,
 * when the scaled alpha is nonzero, replaces the destination channels with the dodge result. The
 * overloads differ only in storage: packed ARGB ints, 4-byte RGBA, 3-byte RGB treated as opaque,
 * or a 1-byte gray destination fed from gray-alpha pairs. ShowPage is not overridden here, so
 * calling it on this class reaches the base and throws NotSupportedException.
 */
using MivaFen;

namespace SeldaZo 
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arguments of the call.
    /// </summary>
    internal class DeploymentManager : LineSerializer 
    {
        public DeploymentManager() 
        {
        }


        /// <summary>
        /// Blends a run of packed ARGB source ints starting at versionAvailable onto packed ARGB
        /// destination ints starting at childAddress, reading one mask byte per pixel from
        /// pathCount on. Both sides keep alpha in bits 24–31, red in 16–23, green in 8–15 and blue
        /// in 0–7. If an array is shorter than its offset plus nodeList, the loop throws
        /// IndexOutOfRangeException partway, after earlier pixels are already written. A nodeList
        /// of 0 or less writes nothing.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            var i = 0;
            for (; i < nodeList; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (lockHeader[pathCount + i] != 0) {
                    var sa = (byte)((lockCollection[versionAvailable + i] >> 24) & 255);
                    var sr = (byte)((lockCollection[versionAvailable + i] >> 16) & 255);
                    var sg = (byte)((lockCollection[versionAvailable + i] >> 8) & 255);
                    var sb = (byte)(lockCollection[versionAvailable + i] & 255);
                    
                    // A mask of 255 keeps sa unchanged; a smaller mask scales it with a rounding
                    // shift, e.g. sa 200 and mask 128 give (25600+255)>>8 = 100.
                    if(lockHeader[pathCount + i] < 255) 
                        sa = (byte)(sa * lockHeader[pathCount + i] + 255 >> 8);

                    // A source alpha of zero after masking contributes nothing, and skipping it
                    // also keeps the division by sa in the channel formula from dividing by zero.
                    if (sa != 0) {
                        var da = (byte)((windowToken[childAddress + i] >> 24) & 255);
                        var dr = (byte)((windowToken[childAddress + i] >> 16) & 255);
                        var dg = (byte)((windowToken[childAddress + i] >> 8) & 255);
                        var db = (byte)(windowToken[childAddress + i] & 255);

                        // nda and nsa are the complements 255-da and 255-sa, the "one minus alpha"
                        // weights of the uncovered terms.
                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        // These products feed the test Sc*Da + Dc*Sa >= Sa*Da. t1..t3 are source
                        // channel times destination alpha, t4..t6 are destination channel times
                        // source alpha, and t0 is the product of both alphas. The channels are
                        // combined as stored, without dividing out alpha first.
                        int t4 = dr * sa;
                        int t5 = dg * sa;
                        int t6 = db * sa;
                        int t1 = sr * da;
                        int t2 = sg * da;
                        int t3 = sb * da;
                        int t0 = sa * da;

                        // When the test holds, the channel saturates to Sa*Da plus the two
                        // uncovered terms, scaled by >>8. Otherwise it is Dc*Sa divided by 255
                        // minus Sc*256/Sa, plus the same uncovered terms. Example with sa=da=255,
                        // sr=128, dr=100: 32640+25500 < 65025, so 25500/(255-128) = 200 and the
                        // extra terms give 255>>8 = 0, for a result of 200. With dr=150 the sum
                        // passes 65025 and the result is 65280>>8 = 255.
                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));
                        // Result alpha is the union sa + da - sa*da/255, with the +255 rounding
                        // the product up; e.g. sa 128 and da 100 give 13055>>8 = 50, so da becomes
                        // 178.
                        da = (byte)(sa + da - (sa * da + 255 >> 8));

                        // The fields don't overlap, so the sum equals a bitwise OR. A da of 128 or
                        // more makes the int negative, but with the same bits.
                        windowToken[childAddress + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }
        /// <summary>
        /// Same dodge as the array overload, but the source is one packed ARGB color applied to
        /// every pixel. Here versionAvailable is the mask array and lockHeader its start index.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader) 
        {
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    // The color is unpacked again for each masked pixel because the mask scaling
                    // overwrites sa, and an alpha scaled for one pixel must not carry into the
                    // next.
                    var sa = (byte)((lockCollection >> 24) & 255);
                    var sr = (byte)((lockCollection >> 16) & 255);
                    var sg = (byte)((lockCollection >> 8) & 255);
                    var sb = (byte)(lockCollection & 255);

                    if (versionAvailable[lockHeader + i] < 255)
                        sa = (byte)(sa * versionAvailable[lockHeader + i] + 255 >> 8);

                    if (sa != 0)
                    {
                        var da = (byte)((windowToken[childAddress + i] >> 24) & 255);
                        var dr = (byte)((windowToken[childAddress + i] >> 16) & 255);
                        var dg = (byte)((windowToken[childAddress + i] >> 8) & 255);
                        var db = (byte)(windowToken[childAddress + i] & 255);

                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        int t4 = dr * sa;
                        int t5 = dg * sa;
                        int t6 = db * sa;
                        int t1 = sr * da;
                        int t2 = sg * da;
                        int t3 = sb * da;
                        int t0 = sa * da;

                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));
                        da = (byte)(sa + da - (sa * da + 255 >> 8));

                        windowToken[childAddress + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }


        /// <summary>
        /// Byte-buffer form of the dodge: source and destination both hold four bytes per pixel in
        /// R, G, B, A order. So childAddress and versionAvailable are byte positions and pixel i
        /// starts at offset + 4*i, while the mask stays one byte per pixel at pathCount + i.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0) 
                {
                    var sr = lockCollection[versionAvailable + 4 * i];
                    var sg = lockCollection[versionAvailable + 4 * i + 1];
                    var sb = lockCollection[versionAvailable + 4 * i + 2];
                    var sa = lockCollection[versionAvailable + 4 * i + 3];

                    if(lockHeader[pathCount + i] < 255) 
                        sa = (byte)((sa * lockHeader[pathCount + i]) + 255 >> 8);

                    if (sa != 0) 
                    {
                        var dr = windowToken[childAddress + 4 * i];
                        var dg = windowToken[childAddress + 4 * i + 1];
                        var db = windowToken[childAddress + 4 * i + 2];
                        var da = windowToken[childAddress + 4 * i + 3];

                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        int t4 = dr * sa;
                        int t5 = dg * sa;
                        int t6 = db * sa;
                        int t1 = sr * da;
                        int t2 = sg * da;
                        int t3 = sb * da;
                        int t0 = sa * da;

                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));
                        // Alpha grows by the union rule and is stored with the channels, so a
                        // later call over the same pixels sees the increased coverage.
                        da = (byte)(sa + da - (sa * da + 255 >> 8));

                        windowToken[childAddress + 4 * i] = dr;
                        windowToken[childAddress + 4 * i + 1] = dg;
                        windowToken[childAddress + 4 * i + 2] = db;
                        windowToken[childAddress + 4 * i + 3] = da;
                    }
                }
            }
        }
        /// <summary>
        /// Solid color onto a 4-byte RGBA destination. The packed int uses ARGB bit order while the
        /// buffer uses R, G, B, A byte order, so the alpha taken from bits 24–31 ends up in the
        /// fourth byte.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0) 
                {
                    var sa = (byte)((lockCollection >> 24) & 255);
                    var sr = (byte)((lockCollection >> 16) & 255);
                    var sg = (byte)((lockCollection >> 8) & 255);
                    var sb = (byte)(lockCollection & 255);

                    if (versionAvailable[lockHeader + i] < 255)
                        sa = (byte)(sa * versionAvailable[lockHeader + i] + 255 >> 8);

                    if (sa != 0)
                    {
                        var dr = windowToken[childAddress + 4 * i];
                        var dg = windowToken[childAddress + 4 * i + 1];
                        var db = windowToken[childAddress + 4 * i + 2];
                        var da = windowToken[childAddress + 4 * i + 3];

                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        // The (int) casts change nothing: byte operands already widen to int
                        // before multiplying, exactly as in the other overloads.
                        int t4 = dr * (int)sa;
                        int t5 = dg * (int)sa;
                        int t6 = db * (int)sa;
                        int t1 = sr * (int)da;
                        int t2 = sg * (int)da;
                        int t3 = sb * (int)da;
                        int t0 = sa * da;

                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));
                        da = (byte)(sa + da - (sa * da + 255 >> 8));

                        windowToken[childAddress + 4 * i] = dr;
                        windowToken[childAddress + 4 * i + 1] = dg;
                        windowToken[childAddress + 4 * i + 2] = db;
                        windowToken[childAddress + 4 * i + 3] = da;
                    }
                }
            }
        }



        /// <summary>
        /// Dodge from a 4-byte RGBA source onto a 3-byte RGB destination without an alpha channel.
        /// The fixed da of 255 treats the destination as fully opaque, which makes nda 0, drops the
        /// Sc*(1-Da) term, and leaves no alpha to write back.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            byte da = 255;
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0) 
                {
                    var sr = lockCollection[versionAvailable + 4 * i];
                    var sg = lockCollection[versionAvailable + 4 * i + 1];
                    var sb = lockCollection[versionAvailable + 4 * i + 2];
                    var sa = lockCollection[versionAvailable + 4 * i + 3];

                    if(lockHeader[pathCount + i] < 255) 
                        sa = (byte)(sa * lockHeader[pathCount + i] + 255 >> 8);

                    if (sa != 0) 
                    {
                        // Destination pixel i starts at childAddress + 3*i while the source uses a
                        // 4-byte stride, so the two offsets advance at different rates.
                        var dr = windowToken[childAddress + 3 * i];
                        var dg = windowToken[childAddress + 3 * i + 1];
                        var db = windowToken[childAddress + 3 * i + 2];

                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        int t4 = dr * sa;
                        int t5 = dg * sa;
                        int t6 = db * sa;
                        int t1 = sr * da;
                        int t2 = sg * da;
                        int t3 = sb * da;
                        int t0 = sa * da;

                        // With da at 255 the test becomes sr*255 + dr*sa >= sa*255. For example,
                        // sa 255, sr 0 and dr 100 take the second branch: 25500/255 = 100, so a
                        // black source leaves the channel as it was.
                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));

                        windowToken[childAddress + 3 * i] = dr;
                        windowToken[childAddress + 3 * i + 1] = dg;
                        windowToken[childAddress + 3 * i + 2] = db;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB color dodged onto 3-byte RGB pixels. As in the array form, da is fixed
        /// at 255 and the color's alpha enters only through sa.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            byte da = 255;
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0) 
                {
                    var sa = (byte)((lockCollection >> 24) & 255);
                    var sr = (byte)((lockCollection >> 16) & 255);
                    var sg = (byte)((lockCollection >> 8) & 255);
                    var sb = (byte)(lockCollection & 255);

                    if (versionAvailable[lockHeader + i] < 255)
                        sa = (byte)(sa * versionAvailable[lockHeader + i] + 255 >> 8);

                    if (sa != 0)
                    {
                        var dr = windowToken[childAddress + 3 * i];
                        var dg = windowToken[childAddress + 3 * i + 1];
                        var db = windowToken[childAddress + 3 * i + 2];

                        var nda = (byte)(255 - da);
                        var nsa = (byte)(255 - sa);

                        int t4 = dr * (int)sa;
                        int t5 = dg * (int)sa;
                        int t6 = db * (int)sa;
                        int t1 = sr * (int)da;
                        int t2 = sg * (int)da;
                        int t3 = sb * (int)da;
                        int t0 = sa * da;

                        dr = (byte)(t1 + t4 >= t0 ? t0 + (sr * nda) + (dr * nsa) + 255 >> 8 : t4 / (255 - ((sr << 8) / sa)) + ((sr * nda) + (dr * nsa) + 255 >> 8));
                        dg = (byte)(t2 + t5 >= t0 ? t0 + (sg * nda) + (dg * nsa) + 255 >> 8 : t5 / (255 - ((sg << 8) / sa)) + ((sg * nda) + (dg * nsa) + 255 >> 8));
                        db = (byte)(t3 + t6 >= t0 ? t0 + (sb * nda) + (db * nsa) + 255 >> 8 : t6 / (255 - ((sb << 8) / sa)) + ((sb * nda) + (db * nsa) + 255 >> 8));

                        windowToken[childAddress + 3 * i] = dr;
                        windowToken[childAddress + 3 * i + 1] = dg;
                        windowToken[childAddress + 3 * i + 2] = db;
                    }
                }
            }
        }




        /// <summary>
        /// Single-channel dodge. The destination is one gray byte per pixel, the source is two
        /// bytes per pixel (gray, then alpha), and the destination is again taken as opaque through
        /// da 255.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount) 
        {
            byte da = 255;
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0) 
                {
                    var ga = lockCollection[versionAvailable + 2 * i + 0];
                    var a = lockCollection[versionAvailable + 2 * i + 1];

                    if(lockHeader[pathCount + i] < 255) 
                        a = (byte)((a * lockHeader[pathCount + i]) + 255 >> 8);

                    if (a != 0) 
                    {
                        var g = windowToken[childAddress + i];

                        var nda = (byte)(255 - da);
                        var noa = (byte)(255 - a);
                        
                        int t5 = g * a;
                        int t0 = ga * da;
                        int t1 = a * da;

                        // Same rule as the color channels, with ga as the source value and a as
                        // the source alpha. Here t0 is source value times destination alpha and t1
                        // the product of both alphas, so the roles of the names are swapped
                        // relative to the color overloads.
                        g = (byte)(t0 + t5 >= t1 ? t1 + (ga * nda) + (g * noa) + 255 >> 8 : t5 / (255 - ((ga << 8) / a)) + ((ga * nda) + (g * noa) + 255 >> 8));
                        windowToken[childAddress + i] = g;
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray form: the packed int carries alpha in bits 8–15 and gray in bits 0–7, and its
        /// higher bits are ignored.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader) 
        {
            byte da = 255;
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0) 
                {
                    // a is read again for each pixel because the mask scaling overwrites it.
                    var a = (byte)((lockCollection >> 8) & 255);
                    var ga = (byte)(lockCollection & 255);

                    if(versionAvailable[lockHeader + i] < 255) 
                        a = (byte)(a * versionAvailable[lockHeader +i] + 255 >> 8);

                    if (a != 0) 
                    {
                        var g = windowToken[childAddress + i];

                        var nda = (byte)(255 - da);
                        var noa = (byte)(255 - a);
                        
                        int t5 = g * a;
                        int t0 = ga * da;
                        int t1 = a * da;

                        g = (byte)(t0 + t5 >= t1 ? t1 + (ga * nda) + (g * noa) + 255 >> 8 : t5 / (255 - ((ga << 8) / a)) + ((ga * nda) + (g * noa) + 255 >> 8));
                        windowToken[childAddress + i] = g;
                    }
                }
            }
        }
    }
}
