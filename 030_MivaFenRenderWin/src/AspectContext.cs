/*
 * Composites source pixels onto a destination buffer in place, using integer arithmetic on 0–255
 * channels and the premultiplied colour-dodge formula. A channel saturates when
 * source×destination-alpha plus destination×source-alpha reaches the product of the two alphas;
 * otherwise the destination term is divided by one minus the source-to-alpha ratio. Each method
 * walks firstLock pixels and reads a per-pixel coverage byte: zero skips the pixel, and below 255
 * it scales the source alpha. Overloads differ in destination layout (packed ints, four-byte,
 * three-byte or one-byte pixels) and in whether the source is a run of pixels or one packed colour
 * reused for every pixel.
 */
namespace MivaFen.Render.Win
{
	internal class AspectContext : SolutionLoader
	{
		public AspectContext() { }
		/// <summary>
		/// Packed-int variant: the source and destination are int runs starting at userDataCache
		/// and currentNames, and the coverage run in propStoreAvailable starts at optionsID. Each
		/// array must hold at least firstLock entries past its offset. Both packed formats keep
		/// alpha in bits 24–31, so here B1 receives the source alpha and A1 the source's lowest
		/// byte.
		/// </summary>
		internal override void NavigateMemory(int[] nextPropStore, int currentNames, int firstLock, int[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID)
		{
            {
                byte A0, R0, G0, B0, A1, R1, G1, B1;

                int i = 0;
                // i indexes all three runs together; a firstLock of zero or less leaves everything
                // unchanged.
                for (; i < firstLock; ++i)
                {
                    // Zero coverage leaves the destination pixel exactly as it was.
                    if (propStoreAvailable[optionsID + i] != 0)
                    {
                        B1 = (byte)((sessionCache[userDataCache + i] >> 24) & 0xff);
                        R1 = (byte)((sessionCache[userDataCache + i] >> 16) & 0xff);
                        G1 = (byte)((sessionCache[userDataCache + i] >> 8) & 0xff);
                        A1 = (byte)((sessionCache[userDataCache + i]) & 0xff);

                        // Coverage 255 needs no scaling. Otherwise only the alpha byte is scaled
                        // and the colour bytes keep their stored values. The +255 before >>8
                        // rounds up: alpha 255 at coverage 128 gives (32640+255)>>8 = 128, and any
                        // nonzero alpha with nonzero coverage stays at least 1.
                        if (propStoreAvailable[optionsID + i] < 0xff)
                        {
                            B1 = (byte)((B1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        // Because of that rounding, B1 is zero here only when the stored source
                        // alpha was zero, so fully transparent source pixels are skipped and the
                        // destination is not read.
                        if (B1 != 0)
                        {
                            A0 = (byte)((nextPropStore[currentNames + i] >> 24) & 0xff);
                            R0 = (byte)((nextPropStore[currentNames + i] >> 16) & 0xff);
                            G0 = (byte)((nextPropStore[currentNames + i] >> 8) & 0xff);
                            B0 = (byte)((nextPropStore[currentNames + i]) & 0xff);

                            // ia and ib are the complements of destination and source alpha,
                            // weighting the part of each layer that the other layer does not
                            // cover.
                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            // dX is a destination channel times source alpha, sX a source channel
                            // times destination alpha, and sasa the product of both alphas, all on
                            // a 0–65025 scale.
                            int dR = R0 * B1;
                            int dG = G0 * B1;
                            int dB = B0 * B1;

                            int sR = R1 * A0;
                            int sG = G1 * A0;
                            int sB = A1 * A0;

                            int sasa = B1 * A0;

                            // >> binds looser than +, so each whole sum is shifted. When sR+dR
                            // reaches sasa, the channel is sasa plus both uncovered parts; with
                            // both alphas 255, ia=ib=0 and the result is (65025+255)>>8 = 255.
                            // Otherwise dR is divided by 255 minus (R1<<8)/B1, which shrinks as
                            // the source channel nears its alpha, and the uncovered parts are
                            // added. The cast keeps the low byte.
                            R0 = (byte)((sR + dR >= sasa) ? sasa + R1 * ia + R0 * ib + 0xff >> 8 : dR / (255 - (R1 << 8) / B1) + (R1 * ia + R0 * ib + 0xff >> 8));
                            G0 = (byte)((sG + dG >= sasa) ? sasa + G1 * ia + G0 * ib + 0xff >> 8 : dG / (255 - (G1 << 8) / B1) + (G1 * ia + G0 * ib + 0xff >> 8));
                            B0 = (byte)((sB + dB >= sasa) ? sasa + A1 * ia + B0 * ib + 0xff >> 8 : dB / (255 - (A1 << 8) / B1) + (A1 * ia + B0 * ib + 0xff >> 8));

                            // Output alpha is source-over a+b−a·b/255 with the same rounding;
                            // alphas 128 and 128 give 256 − ((16384+255)>>8) = 192.
                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            // Repacked in the destination's own order: alpha in the high byte,
                            // then the three computed channels.
                            nextPropStore[currentNames + i] = (A0 << 24) | (R0 << 16) | (G0 << 8) | (B0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour variant for int destinations: sessionCache is one packed colour applied to
        /// every pixel, userDataCache is the coverage run and propStoreAvailable its start offset.
        /// </summary>
        internal override void NavigateMemory(int[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable)
        {
            {
                byte A0, R0, G0, B0, A1, R1, G1, B1;

                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (userDataCache[propStoreAvailable + i] != 0)
                    {
                        // The colour is unpacked inside the loop because a previous iteration may
                        // have overwritten B1 with a coverage-scaled value.
                        B1 = (byte)((sessionCache >> 24) & 0xff);
                        R1 = (byte)((sessionCache >> 16) & 0xff);
                        G1 = (byte)((sessionCache >> 8) & 0xff);
                        A1 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            B1 = (byte)((B1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                        }

                        if (B1 != 0)
                        {
                            A0 = (byte)((nextPropStore[currentNames + i] >> 24) & 0xff);
                            R0 = (byte)((nextPropStore[currentNames + i] >> 16) & 0xff);
                            G0 = (byte)((nextPropStore[currentNames + i] >> 8) & 0xff);
                            B0 = (byte)((nextPropStore[currentNames + i]) & 0xff);

                            byte ia = (byte)(255 - A0);
                            byte ib = (byte)(255 - B1);

                            int dR = R0 * B1;
                            int dG = G0 * B1;
                            int dB = B0 * B1;

                            int sR = R1 * A0;
                            int sG = G1 * A0;
                            int sB = A1 * A0;

                            int sasa = B1 * A0;

                            R0 = (byte)((sR + dR >= sasa) ? sasa + R1 * ia + R0 * ib + 0xff >> 8 : dR / (255 - (R1 << 8) / B1) + (R1 * ia + R0 * ib + 0xff >> 8));
                            G0 = (byte)((sG + dG >= sasa) ? sasa + G1 * ia + G0 * ib + 0xff >> 8 : dG / (255 - (G1 << 8) / B1) + (G1 * ia + G0 * ib + 0xff >> 8));
                            B0 = (byte)((sB + dB >= sasa) ? sasa + A1 * ia + B0 * ib + 0xff >> 8 : dB / (255 - (A1 << 8) / B1) + (A1 * ia + B0 * ib + 0xff >> 8));

                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            nextPropStore[currentNames + i] = (A0 << 24) | (R0 << 16) | (G0 << 8) | (B0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte pixels: destination bytes 0–3 are read as R0, G0, B0, A0, and source bytes 0–3
        /// go to R1, G1, A1, B1, so B1 is again the alpha. Offsets count bytes, and pixel i starts
        /// at offset + 4*i while coverage is one byte per pixel.
        /// </summary>
        internal override void NavigateMemory(byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID)
        {
            {
                byte A0, R0, G0, B0, A1, R1, G1, B1;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (propStoreAvailable[optionsID + i] != 0)
                    {
                        R1 = sessionCache[userDataCache + 4 * i + 0];
                        G1 = sessionCache[userDataCache + 4 * i + 1];
                        A1 = sessionCache[userDataCache + 4 * i + 2];
                        B1 = sessionCache[userDataCache + 4 * i + 3];

                        if (propStoreAvailable[optionsID + i] < 0xff)
                        {
                            B1 = (byte)((B1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        if (B1 != 0)
                        {
                            // The destination pixel is read only after the coverage and alpha
                            // checks pass.
                            R0 = nextPropStore[currentNames + 4 * i + 0];
                            G0 = nextPropStore[currentNames + 4 * i + 1];
                            B0 = nextPropStore[currentNames + 4 * i + 2];
                            A0 = nextPropStore[currentNames + 4 * i + 3];

                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            int dR = R0 * B1;
                            int dG = G0 * B1;
                            int dB = B0 * B1;

                            int sR = R1 * A0;
                            int sG = G1 * A0;
                            int sB = A1 * A0;

                            int sasa = B1 * A0;

                            R0 = (byte)((sR + dR >= sasa) ? sasa + R1 * ia + R0 * ib + 0xff >> 8 : dR / (255 - (R1 << 8) / B1) + (R1 * ia + R0 * ib + 0xff >> 8));
                            G0 = (byte)((sG + dG >= sasa) ? sasa + G1 * ia + G0 * ib + 0xff >> 8 : dG / (255 - (G1 << 8) / B1) + (G1 * ia + G0 * ib + 0xff >> 8));
                            B0 = (byte)((sB + dB >= sasa) ? sasa + A1 * ia + B0 * ib + 0xff >> 8 : dB / (255 - (A1 << 8) / B1) + (A1 * ia + B0 * ib + 0xff >> 8));

                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            // The four results go back in the same byte order they were read from.
                            nextPropStore[currentNames + 4 * i + 0] = (byte)R0;
                            nextPropStore[currentNames + 4 * i + 1] = (byte)G0;
                            nextPropStore[currentNames + 4 * i + 2] = (byte)B0;
                            nextPropStore[currentNames + 4 * i + 3] = (byte)A0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour onto four-byte pixels: the colour's bits 24–31 become B1 (the alpha) and
        /// bits 16–23, 8–15 and 0–7 become R1, G1 and A1, then the blend runs as in the byte-array
        /// variant.
        /// </summary>
        internal override void NavigateMemory(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable)
        {
            {
                byte A0, R0, G0, B0, A1, R1, G1, B1;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (userDataCache[propStoreAvailable + i] != 0)
                    {
                        // As in the int overload, the colour is unpacked per pixel since B1 is
                        // scaled in place.
                        B1 = (byte)((sessionCache >> 24) & 0xff);
                        R1 = (byte)((sessionCache >> 16) & 0xff);
                        G1 = (byte)((sessionCache >> 8) & 0xff);
                        A1 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            B1 = (byte)((B1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                        }

                        if (B1 != 0)
                        {
                            R0 = nextPropStore[currentNames + 4 * i + 0];
                            G0 = nextPropStore[currentNames + 4 * i + 1];
                            B0 = nextPropStore[currentNames + 4 * i + 2];
                            A0 = nextPropStore[currentNames + 4 * i + 3];

                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            int dR = R0 * B1;
                            int dG = G0 * B1;
                            int dB = B0 * B1;

                            int sR = R1 * A0;
                            int sG = G1 * A0;
                            int sB = A1 * A0;

                            int sasa = B1 * A0;

                            R0 = (byte)((sR + dR >= sasa) ? sasa + R1 * ia + R0 * ib + 0xff >> 8 : dR / (255 - (R1 << 8) / B1) + (R1 * ia + R0 * ib + 0xff >> 8));
                            G0 = (byte)((sG + dG >= sasa) ? sasa + G1 * ia + G0 * ib + 0xff >> 8 : dG / (255 - (G1 << 8) / B1) + (G1 * ia + G0 * ib + 0xff >> 8));
                            B0 = (byte)((sB + dB >= sasa) ? sasa + A1 * ia + B0 * ib + 0xff >> 8 : dB / (255 - (A1 << 8) / B1) + (A1 * ia + B0 * ib + 0xff >> 8));

                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            nextPropStore[currentNames + 4 * i + 0] = (byte)R0;
                            nextPropStore[currentNames + 4 * i + 1] = (byte)G0;
                            nextPropStore[currentNames + 4 * i + 2] = (byte)B0;
                            nextPropStore[currentNames + 4 * i + 3] = (byte)A0;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Three-byte destination without alpha: FA fixes destination alpha at 255, so ia is 0, the
		/// source's uncovered part drops out, and sasa becomes source alpha × 255. Source pixels
		/// are four bytes with alpha in the fourth (G0). Destination pixel i starts at currentNames
		/// + 3*i, and no alpha is written back.
		/// </summary>
		internal override void AllocateVector(byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID)
		{
            byte FA = 255;
            {
                byte RGB0, RGB1, RGB2, G0, G1, G2, G3;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (propStoreAvailable[optionsID + i] != 0)
                    {
                        // Source bytes 0–2 are the colour channels G1–G3 and byte 3 is the alpha
                        // G0.
                        G1 = sessionCache[userDataCache + 4 * i + 0];
                        G2 = sessionCache[userDataCache + 4 * i + 1];
                        G3 = sessionCache[userDataCache + 4 * i + 2];
                        G0 = sessionCache[userDataCache + 4 * i + 3];

                        if (propStoreAvailable[optionsID + i] < 0xff)
                        {
                            // Same round-up coverage scaling as elsewhere; only the alpha G0 is
                            // changed.
                            G0 = (byte)((G0 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        if (G0 != 0)
                        {
                            RGB0 = nextPropStore[currentNames + 3 * i + 0];
                            RGB1 = nextPropStore[currentNames + 3 * i + 1];
                            RGB2 = nextPropStore[currentNames + 3 * i + 2];

                            byte ia = (byte)(0xff - FA);
                            byte ib = (byte)(0xff - G0);

                            int dR = RGB0 * G0;
                            int dG = RGB1 * G0;
                            int dB = RGB2 * G0;

                            int sR = G1 * FA;
                            int sG = G2 * FA;
                            int sB = G3 * FA;

                            int sasa = G0 * FA;

                            // With FA 255, the saturate test is G1·255 + RGB0·G0 ≥ G0·255. For
                            // example, source alpha 255 with channel 255 gives (65025+255)>>8 =
                            // 255.
                            RGB0 = (byte)((sR + dR >= sasa) ? sasa + G1 * ia + RGB0 * ib + 0xff >> 8 : dR / (255 - (G1 << 8) / G0) + (G1 * ia + RGB0 * ib + 0xff >> 8));
                            RGB1 = (byte)((sG + dG >= sasa) ? sasa + G2 * ia + RGB1 * ib + 0xff >> 8 : dG / (255 - (G2 << 8) / G0) + (G2 * ia + RGB1 * ib + 0xff >> 8));
                            RGB2 = (byte)((sB + dB >= sasa) ? sasa + G3 * ia + RGB2 * ib + 0xff >> 8 : dB / (255 - (G3 << 8) / G0) + (G3 * ia + RGB2 * ib + 0xff >> 8));

                            nextPropStore[currentNames + 3 * i + 0] = (byte)RGB0;
                            nextPropStore[currentNames + 3 * i + 1] = (byte)RGB1;
                            nextPropStore[currentNames + 3 * i + 2] = (byte)RGB2;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Solid colour onto three-byte pixels: sessionCache bits 24–31 give the alpha G0, and the
		/// three lower bytes give G1, G2 and G3 in that order.
		/// </summary>
		internal override void AllocateVector(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable)
		{
            byte FA = 255;
            {
                byte RGB0, RGB1, RGB2, G0, G1, G2, G3;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (userDataCache[propStoreAvailable + i] != 0)
                    {
                        // Unpacked per pixel because G0 is scaled in place below.
                        G0 = (byte)((sessionCache >> 24) & 0xff);
                        G1 = (byte)((sessionCache >> 16) & 0xff);
                        G2 = (byte)((sessionCache >> 8) & 0xff);
                        G3 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            G0 = (byte)((G0 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                        }

                        if (G0 != 0)
                        {
                            RGB0 = nextPropStore[currentNames + 3 * i + 0];
                            RGB1 = nextPropStore[currentNames + 3 * i + 1];
                            RGB2 = nextPropStore[currentNames + 3 * i + 2];

                            byte ia = (byte)(0xff - FA);
                            byte ib = (byte)(0xff - G0);

                            int dR = RGB0 * G0;
                            int dG = RGB1 * G0;
                            int dB = RGB2 * G0;

                            int sR = G1 * FA;
                            int sG = G2 * FA;
                            int sB = G3 * FA;

                            int sasa = G0 * FA;

                            RGB0 = (byte)((sR + dR >= sasa) ? sasa + G1 * ia + RGB0 * ib + 0xff >> 8 : dR / (255 - (G1 << 8) / G0) + (G1 * ia + RGB0 * ib + 0xff >> 8));
                            RGB1 = (byte)((sG + dG >= sasa) ? sasa + G2 * ia + RGB1 * ib + 0xff >> 8 : dG / (255 - (G2 << 8) / G0) + (G2 * ia + RGB1 * ib + 0xff >> 8));
                            RGB2 = (byte)((sB + dB >= sasa) ? sasa + G3 * ia + RGB2 * ib + 0xff >> 8 : dB / (255 - (G3 << 8) / G0) + (G3 * ia + RGB2 * ib + 0xff >> 8));

                            nextPropStore[currentNames + 3 * i + 0] = (byte)RGB0;
                            nextPropStore[currentNames + 3 * i + 1] = (byte)RGB1;
                            nextPropStore[currentNames + 3 * i + 2] = (byte)RGB2;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// One-channel destination: each destination byte is a single value with implied alpha 255.
		/// The source run has two bytes per pixel, value then alpha, and the same dodge rule is
		/// applied to that one channel.
		/// </summary>
		internal override void ExitOptions(byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID)
		{
            byte FA = 255;
            {
                byte C0, G0, D0;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (propStoreAvailable[optionsID + i] != 0)
                    {
                        G0 = sessionCache[userDataCache + 2 * i + 0];
                        C0 = sessionCache[userDataCache + 2 * i + 1];

                        if (propStoreAvailable[optionsID + i] < 0xff)
                        {
                            C0 = (byte)((C0 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        if (C0 != 0)
                        {
                            D0 = nextPropStore[currentNames + i];

                            byte ia = (byte)(0xff - FA);
                            byte ib = (byte)(0xff - C0);

                            int dR = D0 * C0;

                            int sR = G0 * FA;

                            int sasa = C0 * FA;

                            // With source alpha 255, ib is 0 and sasa is 65025, so whenever G0 +
                            // D0 ≥ 255 the result is (65025+255)>>8 = 255.
                            D0 = (byte)((sR + dR >= sasa) ? sasa + G0 * ia + D0 * ib + 0xff >> 8 : dR / (255 - (G0 << 8) / C0) + (G0 * ia + D0 * ib + 0xff >> 8));

                            nextPropStore[currentNames + i] = (byte)D0;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Solid colour onto one-byte pixels: bits 8–15 of sessionCache are the alpha C0 and bits
		/// 0–7 the value G0; higher bits are ignored.
		/// </summary>
		internal override void ExitOptions(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable)
		{
            byte FA = 255;
            {
                byte C0, G0, D0;
                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (userDataCache[propStoreAvailable + i] != 0)
                    {
                        // Re-read for each pixel because C0 is scaled in place below.
                        C0 = (byte)((sessionCache >> 8) & 0xff);
                        G0 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            C0 = (byte)((C0 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                        }

                        if (C0 != 0)
                        {
                            D0 = nextPropStore[currentNames + i];

                            byte ia = (byte)(0xff - FA);
                            byte ib = (byte)(0xff - C0);

                            int dR = D0 * C0;

                            int sR = G0 * FA;

                            int sasa = C0 * FA;

                            D0 = (byte)((sR + dR >= sasa) ? sasa + G0 * ia + D0 * ib + 0xff >> 8 : dR / (255 - (G0 << 8) / C0) + (G0 * ia + D0 * ib + 0xff >> 8));

                            nextPropStore[currentNames + i] = (byte)D0;
                        }
                    }
                }
            }
        }
	}
}
