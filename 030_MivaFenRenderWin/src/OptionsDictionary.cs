/*
 * Composites source pixels onto a destination in place with the premultiplied exclusion formula:
 * each channel becomes s·Da + d·Sa − 2·s·d plus the uncovered parts s·(1−Da) and d·(1−Sa). It
 * works on a 0–255 integer scale, adding 255 to round before >>8. It offers the same four
 * NavigateMemory shapes as AspectContext (packed ints or four-byte pixels, a source run or one
 * packed colour), each with a per-pixel coverage byte. Unlike AspectContext, coverage below 255
 * scales all four source bytes, so colour and alpha fade together. Calls to overloads it does not
 * override reach SolutionLoader.
 */
namespace MivaFen.Render.Win
{
	internal class OptionsDictionary : SolutionLoader
	{
		public OptionsDictionary() { }
		/// <summary>
		/// Packed-int source run: bits 24–31 land in B1 and act as source alpha, and bits 0–7 land
		/// in A1; the coverage run starts at optionsID.
		/// </summary>
		internal override void NavigateMemory(int[] nextPropStore, int currentNames, int firstLock, int[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID)
		{
            {
                byte A0, R0, G0, B0, A1, R1, G1, B1;

                int i = 0;
                for (; i < firstLock; ++i)
                {
                    if (propStoreAvailable[optionsID + i] != 0)
                    {
                        B1 = (byte)((sessionCache[userDataCache + i] >> 24) & 0xff);
                        R1 = (byte)((sessionCache[userDataCache + i] >> 16) & 0xff);
                        G1 = (byte)((sessionCache[userDataCache + i] >> 8) & 0xff);
                        A1 = (byte)((sessionCache[userDataCache + i]) & 0xff);

                        // Each of the four source bytes is scaled by coverage with round-up; 200
                        // at coverage 128 becomes (25600+255)>>8 = 100.
                        if (propStoreAvailable[optionsID + i] < 0xff)
                        {
                            G1 = (byte)((G1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            R1 = (byte)((R1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            A1 = (byte)((A1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            B1 = (byte)((B1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        // Zero only if the stored alpha was zero, since the rounding keeps any
                        // nonzero product at least 1.
                        if (B1 != 0)
                        {
                            A0 = (byte)((nextPropStore[currentNames + i] >> 24) & 0xff);
                            R0 = (byte)((nextPropStore[currentNames + i] >> 16) & 0xff);
                            G0 = (byte)((nextPropStore[currentNames + i] >> 8) & 0xff);
                            B0 = (byte)((nextPropStore[currentNames + i]) & 0xff);

                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            // The whole sum is shifted, since >> binds looser than +. For two
                            // opaque pixels, ia=ib=0, so source 255 over destination 255 gives
                            // (65025+65025−130050+255)>>8 = 0, and 255 over 0 gives (65025+255)>>8
                            // = 255.
                            G0 = (byte)(G1 * A0 + G0 * B1 - 2 * G1 * G0 + G1 * ia + G0 * ib + 0xff >> 8);
                            R0 = (byte)(R1 * A0 + R0 * B1 - 2 * R1 * R0 + R1 * ia + R0 * ib + 0xff >> 8);
                            B0 = (byte)(A1 * A0 + B0 * B1 - 2 * A1 * B0 + A1 * ia + B0 * ib + 0xff >> 8);

                            // Alpha combines as source-over, with the same rounding as the colour
                            // channels.
                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            nextPropStore[currentNames + i] = (A0 << 24) | (R0 << 16) | (G0 << 8) | (B0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour variant: one packed sessionCache colour for all pixels, with the coverage
        /// run in userDataCache starting at propStoreAvailable.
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
                        // Unpacked again per pixel because all four values are overwritten by the
                        // coverage scaling below.
                        B1 = (byte)((sessionCache >> 24) & 0xff);
                        R1 = (byte)((sessionCache >> 16) & 0xff);
                        G1 = (byte)((sessionCache >> 8) & 0xff);
                        A1 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            G1 = (byte)((G1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                            R1 = (byte)((R1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                            A1 = (byte)((A1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                            B1 = (byte)((B1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                        }

                        if (B1 != 0)
                        {
                            A0 = (byte)((nextPropStore[currentNames + i] >> 24) & 0xff);
                            R0 = (byte)((nextPropStore[currentNames + i] >> 16) & 0xff);
                            G0 = (byte)((nextPropStore[currentNames + i] >> 8) & 0xff);
                            B0 = (byte)((nextPropStore[currentNames + i]) & 0xff);

                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            G0 = (byte)(G1 * A0 + G0 * B1 - 2 * G1 * G0 + G1 * ia + G0 * ib + 0xff >> 8);
                            R0 = (byte)(R1 * A0 + R0 * B1 - 2 * R1 * R0 + R1 * ia + R0 * ib + 0xff >> 8);
                            B0 = (byte)(A1 * A0 + B0 * B1 - 2 * A1 * B0 + A1 * ia + B0 * ib + 0xff >> 8);

                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            nextPropStore[currentNames + i] = (A0 << 24) | (R0 << 16) | (G0 << 8) | (B0);
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Four-byte pixels: source bytes 0–3 go to R1, G1, A1, B1 (B1 as alpha), destination bytes
		/// 0–3 go to R0, G0, B0, A0, and pixel i starts at offset + 4*i.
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
                            G1 = (byte)((G1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            R1 = (byte)((R1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            A1 = (byte)((A1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                            B1 = (byte)((B1 * propStoreAvailable[optionsID + i] + 0xff) >> 8);
                        }

                        if (B1 != 0)
                        {
                            R0 = nextPropStore[currentNames + 4 * i + 0];
                            G0 = nextPropStore[currentNames + 4 * i + 1];
                            B0 = nextPropStore[currentNames + 4 * i + 2];
                            A0 = nextPropStore[currentNames + 4 * i + 3];

                            byte ia = (byte)(0xff - A0);
                            byte ib = (byte)(0xff - B1);

                            G0 = (byte)(G1 * A0 + G0 * B1 - 2 * G1 * G0 + G1 * ia + G0 * ib + 0xff >> 8);
                            R0 = (byte)(R1 * A0 + R0 * B1 - 2 * R1 * R0 + R1 * ia + R0 * ib + 0xff >> 8);
                            B0 = (byte)(A1 * A0 + B0 * B1 - 2 * A1 * B0 + A1 * ia + B0 * ib + 0xff >> 8);

                            A0 = (byte)(B1 + A0 - ((B1 * A0 + 0xff) >> 8));

                            // Written back in read order; pixels with zero coverage or zero source
                            // alpha are never written.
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
        /// Solid packed colour onto four-byte pixels; bits 24–31 become the alpha B1, and all four
        /// values are rescaled each pixel.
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
                        B1 = (byte)((sessionCache >> 24) & 0xff);
                        R1 = (byte)((sessionCache >> 16) & 0xff);
                        G1 = (byte)((sessionCache >> 8) & 0xff);
                        A1 = (byte)((sessionCache) & 0xff);

                        if (userDataCache[propStoreAvailable + i] < 0xff)
                        {
                            G1 = (byte)((G1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                            R1 = (byte)((R1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
                            A1 = (byte)((A1 * userDataCache[propStoreAvailable + i] + 0xff) >> 8);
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

                            G0 = (byte)(G1 * A0 + G0 * B1 - 2 * G1 * G0 + G1 * ia + G0 * ib + 0xff >> 8);
                            R0 = (byte)(R1 * A0 + R0 * B1 - 2 * R1 * R0 + R1 * ia + R0 * ib + 0xff >> 8);
                            B0 = (byte)(A1 * A0 + B0 * B1 - 2 * A1 * B0 + A1 * ia + B0 * ib + 0xff >> 8);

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
	}
}
