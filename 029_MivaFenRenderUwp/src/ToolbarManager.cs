/*
 * Blends a run of source pixels into a destination buffer in place, weighting each pixel by its
 * own coverage byte. RebuildSelection handles packed 32-bit ARGB ints and 4-byte groups,
 * PrintDirectory handles 3-byte RGB groups, and SavePath handles one byte per pixel. Each method
 * has two forms: one reads a per-pixel source array, the other applies one packed source color to
 * the whole run. Every form walks cancelMap pixels from its destination, source and coverage
 * offsets and skips pixels whose coverage or scaled source alpha is zero. It premultiplies both
 * sides and combines them with s + d − s·d on 0–255 values. The methods share no state, so calls
 * can come in any order.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields, so each override works only on the arrays and offsets passed in. All
    /// products use (x*y + 255) &gt;&gt; 8 as an approximation of x*y/255, which maps 255*255 to
    /// 255 and keeps 0 at 0.
    /// </summary>
    internal class ToolbarManager : SymbolSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarManager"/> class.
        /// </summary>
        public ToolbarManager()
        {
        }

        #region Internal Methods

        /// <summary>
        /// Per-pixel form for packed ARGB. Pixel i of the destination is dataList[nodeInitialized +
        /// i], its source color is cancelDisposed[rootUri + i] with alpha in bits 24–31, and its
        /// coverage is outputDisposed[activeUrl + i]. Each range must hold cancelMap entries from
        /// its offset, or indexing throws.
        /// </summary>
        internal override void RebuildSelection(int[] dataList, int nodeInitialized, int cancelMap, int[] cancelDisposed,
            int rootUri, byte[] outputDisposed, int activeUrl)
        {
            int i;
            for( i = 0; i < cancelMap; i++ )
            {
                // Zero coverage leaves the destination pixel untouched, so uncovered pixels cost
                // only this test.
                if( outputDisposed[activeUrl + i] != 0 )
                {
                    //get color
                    byte rs = (byte)( ( cancelDisposed[rootUri + i] >> 24 ) & 0xff );
                    byte rr = (byte)( ( cancelDisposed[rootUri + i] >> 16 ) & 0xff );
                    byte rg = (byte)( ( cancelDisposed[rootUri + i] >> 8 ) & 0xff );
                    byte rb = (byte)( ( cancelDisposed[rootUri + i] ) & 0xff );

                    //apply source constant alpha
                    if( outputDisposed[activeUrl + i] < 255 )
                    {
                        // Partial coverage scales all four source channels, alpha included; for
                        // example alpha 255 at coverage 128 gives (255*128 + 255) >> 8 = 128. Full
                        // coverage can skip this step because (x*255 + 255) >> 8 returns x for
                        // every byte x.
                        rr = (byte)( ( rr * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        rg = (byte)( ( rg * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        rb = (byte)( ( rb * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        rs = (byte)( ( rs * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                    }

                    // A source whose alpha is zero after scaling contributes nothing and is
                    // skipped. This also keeps the result alpha computed below at one or more, so
                    // the later division never sees zero.
                    if( rs != 0 )
                    {
                        //blend
                        byte ar = (byte)( ( rr * rs + 255 ) >> 8 );
                        byte ag = (byte)( ( rg * rs + 255 ) >> 8 );
                        byte ab = (byte)( ( rb * rs + 255 ) >> 8 );

                        // The destination is unpacked the same way, alpha first, and its color
                        // channels are premultiplied by its own alpha so both sides are combined
                        // in premultiplied form.
                        byte called = (byte)( ( dataList[nodeInitialized + i] >> 24 ) & 0xff );
                        byte cdest = (byte)( ( dataList[nodeInitialized + i] >> 16 ) & 0xff );
                        byte cgreen = (byte)( ( dataList[nodeInitialized + i] >> 8 ) & 0xff );
                        byte cblue = (byte)( ( dataList[nodeInitialized + i] ) & 0xff );

                        byte revorg = (byte)( ( cdest * called + 255 ) >> 8 );
                        byte grenorg = (byte)( ( cgreen * called + 255 ) >> 8 );
                        byte blueorg = (byte)( ( cblue * called + 255 ) >> 8 );

                        // Each premultiplied channel, and the alpha, becomes s + d − s·d/255; for
                        // s = d = 128 that is 256 − ((16384 + 255) >> 8) = 192. The subtracted
                        // term never exceeds the smaller input, so results stay within 0–255 and
                        // the new alpha is at least the source alpha.
                        cdest = (byte)( ar + revorg - ( ( ar * revorg + 255 ) >> 8 ) );
                        cgreen = (byte)( ag + grenorg - ( ( ag * grenorg + 255 ) >> 8 ) );
                        cblue = (byte)( ab + blueorg - ( ( ab * blueorg + 255 ) >> 8 ) );
                        called = (byte)( rs + called - ( ( rs * called + 255 ) >> 8 ) );
                        // Dividing by the new alpha turns the color back into straight form for
                        // storage. Math.Min caps rounding overshoot at 255 before the byte cast.
                        cdest = (byte)System.Math.Min( 255, cdest * 255 / called );
                        cgreen = (byte)System.Math.Min( 255, cgreen * 255 / called );
                        cblue = (byte)System.Math.Min( 255, cblue * 255 / called );

                        // Repacks alpha into the top byte. With alpha 128 or more the int is
                        // negative, but the shift-and-mask unpacking above reads the same bits
                        // back.
                        dataList[nodeInitialized + i] = ( called << 24 ) | ( cdest << 16 ) | ( cgreen << 8 ) | cblue;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Constant-color form for packed ARGB destinations: cancelDisposed is one packed ARGB
        /// color used for every pixel, and rootUri[outputDisposed + i] is the coverage of pixel i;
        /// the steps and formulas match the per-pixel form above.
        /// </summary>
        internal override void RebuildSelection(int[] dataList, int nodeInitialized, int cancelMap, int cancelDisposed, byte[] rootUri, int outputDisposed)
        {
            {
                byte called, cdest, cgreen, cblue;
                byte ar, ag, ab;
                byte revorg, grenorg, blueorg;

                int i = 0;
                for (; i < cancelMap; i++)
                {
                    // The constant color is unpacked again for every covered pixel because the
                    // coverage scaling below overwrites these local channel values.
                    if (rootUri[outputDisposed + i] != 0)
                    {
                        byte rs = (byte)((cancelDisposed >> 24) & 0xff);
                        byte rr = (byte)((cancelDisposed >> 16) & 0xff);
                        byte rg = (byte)((cancelDisposed >> 8) & 0xff);
                        byte rb = (byte)((cancelDisposed) & 0xff);

                        //apply source constant alpha
                        if (rootUri[outputDisposed + i] < 255)
                        {
                            rr = (byte)((rr * rootUri[outputDisposed + i] + 255) >> 8);
                            rg = (byte)((rg * rootUri[outputDisposed + i] + 255) >> 8);
                            rb = (byte)((rb * rootUri[outputDisposed + i] + 255) >> 8);
                            rs = (byte)((rs * rootUri[outputDisposed + i] + 255) >> 8);
                        }

                        // A transparent constant color gives zero alpha at every coverage, so the
                        // whole run is left unchanged.
                        if (rs != 0)
                        {
                            //blend
                            ar = (byte)((rr * rs + 255) >> 8);
                            ag = (byte)((rg * rs + 255) >> 8);
                            ab = (byte)((rb * rs + 255) >> 8);

                            // A destination pixel with alpha 0 premultiplies to zero channels, so
                            // the screen step yields the premultiplied source and the division
                            // restores roughly the source color.
                            called = (byte)((dataList[nodeInitialized + i] >> 24) & 0xff);
                            cdest = (byte)((dataList[nodeInitialized + i] >> 16) & 0xff);
                            cgreen = (byte)((dataList[nodeInitialized + i] >> 8) & 0xff);
                            cblue = (byte)((dataList[nodeInitialized + i]) & 0xff);
                            revorg = (byte)((cdest * called + 255) >> 8);
                            grenorg = (byte)((cgreen * called + 255) >> 8);
                            blueorg = (byte)((cblue * called + 255) >> 8);

                            cdest = (byte)(ar + revorg - ((ar * revorg + 255) >> 8));
                            cgreen = (byte)(ag + grenorg - ((ag * grenorg + 255) >> 8));
                            cblue = (byte)(ab + blueorg - ((ab * blueorg + 255) >> 8));
                            called = (byte)(rs + called - ((rs * called + 255) >> 8));
                            // For an opaque source (alpha 255) the new alpha is 255 + d − d = 255,
                            // so this division leaves each channel exactly as computed.
                            cdest = (byte)System.Math.Min(255, cdest * 255 / called);
                            cgreen = (byte)System.Math.Min(255, cgreen * 255 / called);
                            cblue = (byte)System.Math.Min(255, cblue * 255 / called);

                            dataList[nodeInitialized + i] = (called << 24) | (cdest << 16) | (cgreen << 8) | cblue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel form for byte destinations. Each pixel is four bytes with alpha last, at
        /// dataList[nodeInitialized + 4*i], and the source uses the same layout at
        /// cancelDisposed[rootUri + 4*i]. Coverage stays one byte per pixel at
        /// outputDisposed[activeUrl + i].
        /// </summary>
        internal override void RebuildSelection(byte[] dataList, int nodeInitialized, int cancelMap,
                        byte[] cancelDisposed, int rootUri, byte[] outputDisposed, int activeUrl)
        {
            byte called, cdest, cgreen, cblue;
            byte ar, ag, ab;
            byte revorg, grenorg, blueorg;

            int i;
            for (i = 0; i < cancelMap; i++)
            {
                if (outputDisposed[activeUrl + i] != 0)
                {
                    //get color
                    byte rr = cancelDisposed[rootUri + 4 * i];
                    // Source channels are taken by position, three color bytes then alpha, unlike
                    // the packed forms where alpha is the high byte.
                    byte rg = cancelDisposed[rootUri + 4 * i + 1];
                    byte rb = cancelDisposed[rootUri + 4 * i + 2];
                    byte rs = cancelDisposed[rootUri + 4 * i + 3];

                    //apply source constant alpha
                    if (outputDisposed[activeUrl + i] < 255)
                    {
                        rr = (byte)((rr * outputDisposed[activeUrl + i] + 255) >> 8);
                        rg = (byte)((rg * outputDisposed[activeUrl + i] + 255) >> 8);
                        rb = (byte)((rb * outputDisposed[activeUrl + i] + 255) >> 8);
                        rs = (byte)((rs * outputDisposed[activeUrl + i] + 255) >> 8);
                    }

                    if (rs != 0)
                    {
                        //blend
                        ar = (byte)((rr * rs + 255) >> 8);
                        ag = (byte)((rg * rs + 255) >> 8);
                        ab = (byte)((rb * rs + 255) >> 8);

                        // Destination bytes are read, blended and written back in the same four
                        // positions, so the buffer keeps its layout.
                        cdest = dataList[nodeInitialized + 4 * i];
                        cgreen = dataList[nodeInitialized + 4 * i + 1];
                        cblue = dataList[nodeInitialized + 4 * i + 2];
                        called = dataList[nodeInitialized + 4 * i + 3];

                        revorg = (byte)((cdest * called + 255) >> 8);
                        grenorg = (byte)((cgreen * called + 255) >> 8);
                        blueorg = (byte)((cblue * called + 255) >> 8);

                        cdest = (byte)(ar + revorg - ((ar * revorg + 255) >> 8));
                        cgreen = (byte)(ag + grenorg - ((ag * grenorg + 255) >> 8));
                        cblue = (byte)(ab + blueorg - ((ab * blueorg + 255) >> 8));
                        called = (byte)(rs + called - ((rs * called + 255) >> 8));
                        // Result alpha is at least the scaled source alpha, which the check above
                        // keeps nonzero, so this division is always defined.
                        cdest = (byte)System.Math.Min(255, cdest * 255 / called);
                        cgreen = (byte)System.Math.Min(255, cgreen * 255 / called);
                        cblue = (byte)System.Math.Min(255, cblue * 255 / called);

                        dataList[nodeInitialized + 4 * i] = cdest;
                        dataList[nodeInitialized + 4 * i + 1] = cgreen;
                        dataList[nodeInitialized + 4 * i + 2] = cblue;
                        dataList[nodeInitialized + 4 * i + 3] = called;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-color form for four-byte destinations. The source is a packed int with alpha in
        /// the high byte, while destination bytes keep alpha in the fourth position, so the two
        /// sides are unpacked differently.
        /// </summary>
        internal override void RebuildSelection(byte[] dataList, int nodeInitialized, int cancelMap,
                        int cancelDisposed, byte[] rootUri, int outputDisposed)
        {
            {
                byte called, cdest, cgreen, cblue;
                byte ar, ag, ab;
                byte revorg, grenorg, blueorg;

                int i = 0;
                for (; i < cancelMap; i++)
                {
                    if (rootUri[outputDisposed + i] != 0)
                    {
                        byte rs = (byte)((cancelDisposed >> 24) & 0xff);
                        byte rr = (byte)((cancelDisposed >> 16) & 0xff);
                        byte rg = (byte)((cancelDisposed >> 8) & 0xff);
                        byte rb = (byte)((cancelDisposed) & 0xff);
                        
                        //apply source constant alpha
                        if (rootUri[outputDisposed + i] < 255)
                        {
                            rr = (byte)((rr * rootUri[outputDisposed + i] + 255) >> 8);
                            rg = (byte)((rg * rootUri[outputDisposed + i] + 255) >> 8);
                            rb = (byte)((rb * rootUri[outputDisposed + i] + 255) >> 8);
                            rs = (byte)((rs * rootUri[outputDisposed + i] + 255) >> 8);
                        }

                        // Scaling rounds up, so any nonzero coverage keeps a nonzero alpha
                        // nonzero: alpha 1 at coverage 1 gives (1 + 255) >> 8 = 1. Only a zero
                        // constant alpha is skipped here.
                        if (rs != 0)
                        {
                            //blend
                            ar = (byte)((rr * rs + 255) >> 8);
                            ag = (byte)((rg * rs + 255) >> 8);
                            ab = (byte)((rb * rs + 255) >> 8);

                            cdest = dataList[nodeInitialized + 4 * i];
                            cgreen = dataList[nodeInitialized + 4 * i + 1];
                            cblue = dataList[nodeInitialized + 4 * i + 2];
                            called = dataList[nodeInitialized + 4 * i + 3];
                            revorg = (byte)((cdest * called + 255) >> 8);
                            grenorg = (byte)((cgreen * called + 255) >> 8);
                            blueorg = (byte)((cblue * called + 255) >> 8);

                            // Colors are combined premultiplied and then divided by the new alpha,
                            // so the stored bytes are straight color with the combined alpha in
                            // the fourth byte.
                            cdest = (byte)(ar + revorg - ((ar * revorg + 255) >> 8));
                            cgreen = (byte)(ag + grenorg - ((ag * grenorg + 255) >> 8));
                            cblue = (byte)(ab + blueorg - ((ab * blueorg + 255) >> 8));
                            called = (byte)(rs + called - ((rs * called + 255) >> 8));
                            cdest = (byte)System.Math.Min(255, cdest * 255 / called);
                            cgreen = (byte)System.Math.Min(255, cgreen * 255 / called);
                            cblue = (byte)System.Math.Min(255, cblue * 255 / called);

                            dataList[nodeInitialized + 4 * i] = cdest;
                            dataList[nodeInitialized + 4 * i + 1] = cgreen;
                            dataList[nodeInitialized + 4 * i + 2] = cblue;
                            dataList[nodeInitialized + 4 * i + 3] = called;
                        }
                    }
                }
            }
        }

        #region Internal Methods

        /// <summary>
        /// Per-pixel form for three-byte destinations. The destination has no alpha, so it is
        /// treated as opaque through the fixed alpha rs = 0xff. The source is four bytes per pixel,
        /// alpha last, at cancelDisposed[rootUri + 4*i], with one coverage byte per pixel.
        /// </summary>
        internal override void PrintDirectory(byte[] dataList, int nodeInitialized, int cancelMap,
            byte[] cancelDisposed, int rootUri, byte[] outputDisposed, int activeUrl)
        {
            // Premultiplying by this fixed alpha leaves each channel as is, since (c*255 + 255) >>
            // 8 = c for every c from 0 to 255; for example 100 gives 25755 >> 8 = 100.
            byte rs = 0xff;

            int i;
            for( i = 0; i < cancelMap; i++ )
            {
                if( outputDisposed[activeUrl + i] != 0 )
                {
                    //get color
                    byte rr = cancelDisposed[rootUri + 4 * i];
                    byte rg = cancelDisposed[rootUri + 4 * i + 1];
                    byte rb = cancelDisposed[rootUri + 4 * i + 2];
                    byte ra = cancelDisposed[rootUri + 4 * i + 3];

                    //apply source constant alpha
                    if( outputDisposed[activeUrl + i] < 255 )
                    {
                        rr = (byte)( ( rr * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        rg = (byte)( ( rg * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        rb = (byte)( ( rb * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                        ra = (byte)( ( ra * outputDisposed[activeUrl + i] + 255 ) >> 8 );
                    }

                    if( ra != 0 )
                    {
                        //blend
                        byte ar = (byte)( ( rr * ra + 255 ) >> 8 );
                        byte ag = (byte)( ( rg * ra + 255 ) >> 8 );
                        byte ab = (byte)( ( rb * ra + 255 ) >> 8 );

                        // The destination index steps by 3 while the source steps by 4, so the two
                        // offsets advance at different rates through their buffers.
                        byte cr = dataList[nodeInitialized + 3 * i];
                        byte cg = dataList[nodeInitialized + 3 * i + 1];
                        byte cb = dataList[nodeInitialized + 3 * i + 2];

                        byte revorg = (byte)( ( cr * rs + 255 ) >> 8 );
                        byte grenorg = (byte)( ( cg * rs + 255 ) >> 8 );
                        byte blueorg = (byte)( ( cb * rs + 255 ) >> 8 );

                        // The result is written without dividing by alpha. With an opaque
                        // destination the combined alpha is 255, so premultiplied and straight
                        // values match and no alpha byte is stored.
                        cr = (byte)( ar + revorg - ( ( ar * revorg + 255 ) >> 8 ) );
                        cg = (byte)( ag + grenorg - ( ( ag * grenorg + 255 ) >> 8 ) );
                        cb = (byte)( ab + blueorg - ( ( ab * blueorg + 255 ) >> 8 ) );

                        dataList[nodeInitialized + 3 * i] = cr;
                        dataList[nodeInitialized + 3 * i + 1] = cg;
                        dataList[nodeInitialized + 3 * i + 2] = cb;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Constant-color form for three-byte destinations: cancelDisposed is a packed ARGB color,
        /// unpacked alpha first, applied to cancelMap pixels with coverage from
        /// rootUri[outputDisposed + i].
        /// </summary>
        internal override void PrintDirectory(byte[] dataList, int nodeInitialized, int cancelMap, int cancelDisposed, byte[] rootUri, int outputDisposed)
        {
            byte rs = 0xff;

            {
                int i = 0;
                for (; i < cancelMap; i++)
                {
                    if (rootUri[outputDisposed + i] != 0)
                    {
                        byte ra = (byte)((cancelDisposed >> 24) & 0xff);
                        byte rr = (byte)((cancelDisposed >> 16) & 0xff);
                        byte rg = (byte)((cancelDisposed >> 8) & 0xff);
                        byte rb = (byte)((cancelDisposed) & 0xff);

                        //apply source constant alpha
                        if (rootUri[outputDisposed + i] < 255)
                        {
                            rr = (byte)((rr * rootUri[outputDisposed + i] + 255) >> 8);
                            rg = (byte)((rg * rootUri[outputDisposed + i] + 255) >> 8);
                            rb = (byte)((rb * rootUri[outputDisposed + i] + 255) >> 8);
                            ra = (byte)((ra * rootUri[outputDisposed + i] + 255) >> 8);
                        }

                        // A transparent constant color makes ra zero for every pixel, so the whole
                        // run is left untouched.
                        if (ra != 0)
                        {
                            //blend
                            byte ar = (byte)((rr * ra + 255) >> 8);
                            byte ag = (byte)((rg * ra + 255) >> 8);
                            byte ab = (byte)((rb * ra + 255) >> 8);

                            byte cr = dataList[nodeInitialized + 3 * i];
                            byte cg = dataList[nodeInitialized + 3 * i + 1];
                            byte cb = dataList[nodeInitialized + 3 * i + 2];

                            byte revorg = (byte)((cr * rs + 255) >> 8);
                            byte grenorg = (byte)((cg * rs + 255) >> 8);
                            byte blueorg = (byte)((cb * rs + 255) >> 8);

                            // An opaque white source turns each channel into 255 + d − d = 255,
                            // while an opaque black source gives 0 + d − 0 and leaves the
                            // destination unchanged.
                            cr = (byte)(ar + revorg - ((ar * revorg + 255) >> 8));
                            cg = (byte)(ag + grenorg - ((ag * grenorg + 255) >> 8));
                            cb = (byte)(ab + blueorg - ((ab * blueorg + 255) >> 8));

                            dataList[nodeInitialized + 3 * i] = cr;
                            dataList[nodeInitialized + 3 * i + 1] = cg;
                            dataList[nodeInitialized + 3 * i + 2] = cb;
                        }
                    }
                }
            }
        }

        #region Internal Methods

        /// <summary>
        /// Per-pixel form for one-byte destinations, treated as opaque through rs = 0xff. The
        /// source is two bytes per pixel at cancelDisposed[rootUri + 2*i], a value byte followed by
        /// an alpha byte, and coverage is one byte per pixel.
        /// </summary>
        internal override void SavePath(byte[] dataList, int nodeInitialized, int cancelMap,
            byte[] cancelDisposed, int rootUri, byte[] outputDisposed, int activeUrl)
        {
            byte rs = 0xff;

            int i;
            for( i = 0; i < cancelMap; i++ )
            {
                if( outputDisposed[activeUrl + i] != 0 )
                {
                    //get color
                    byte ca = cancelDisposed[rootUri + 2 * i];
                    byte cv = cancelDisposed[rootUri + 2 * i + 1];

                    //apply source constant alpha
                    if( outputDisposed[activeUrl + i] < 255 )
                    {
                        ca = (byte)( ( ( ca * outputDisposed[activeUrl + i] ) + 255 ) >> 8 );
                        cv = (byte)( ( ( cv * outputDisposed[activeUrl + i] ) + 255 ) >> 8 );
                    }

                    // Only the second source byte acts as alpha: it gates the blend and
                    // premultiplies the first byte into s.
                    if( cv != 0 )
                    {
                        //blend
                        byte s = (byte)( ( ca * cv + 255 ) >> 8 );

                        byte c_dest = dataList[nodeInitialized + i];
                        // Premultiplying by the fixed 255 returns c_dest unchanged, so the blend
                        // below works on the raw destination byte; for s = 64 and d = 200 it gives
                        // 264 − ((12800 + 255) >> 8) = 264 − 50 = 214.
                        byte c_s_dest = (byte)( ( ( c_dest * rs ) + 255 ) >> 8 );

                        c_dest = (byte)( s + c_s_dest - ( ( s*c_s_dest + 255 ) >> 8 ) );

                        dataList[nodeInitialized + i] = c_dest;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Constant-color form for one-byte destinations. The packed int supplies alpha in bits
        /// 8–15 and the value in bits 0–7, and higher bits are ignored. Coverage comes from
        /// rootUri[outputDisposed + i].
        /// </summary>
        internal override void SavePath(byte[] dataList, int nodeInitialized, int cancelMap, int cancelDisposed, byte[] rootUri, int outputDisposed)
        {
            byte rs = 0xff;

            {
                int i = 0;
                for (; i < cancelMap; i++)
                {
                    if (rootUri[outputDisposed + i] != 0)
                    {
                        //get color
                        byte cv = (byte)((cancelDisposed >> 8) & 0xff);
                        byte ca = (byte)((cancelDisposed) & 0xff);

                        //apply source constant alpha
                        if (rootUri[outputDisposed + i] < 255)
                        {
                            // Both bytes are scaled by coverage, so the value is weighted by
                            // coverage and then again by the scaled alpha when s is formed.
                            ca = (byte)(((ca * rootUri[outputDisposed + i]) + 255) >> 8);
                            cv = (byte)(((cv * rootUri[outputDisposed + i]) + 255) >> 8);
                        }

                        if (cv != 0)
                        {
                            //blend
                            byte s = (byte)((ca * cv + 255) >> 8);

                            byte c_dest = dataList[nodeInitialized + i];
                            byte c_s_dest = (byte)(((c_dest * rs) + 255) >> 8);

                            // The result is stored directly with no division, since the
                            // destination carries no alpha of its own.
                            c_dest = (byte)(s + c_s_dest - ((s * c_s_dest + 255) >> 8));

                            dataList[nodeInitialized + i] = c_dest;
                        }
                    }
                }
            }
        }
    }
}
