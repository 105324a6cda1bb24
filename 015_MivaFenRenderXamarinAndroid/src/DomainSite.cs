/*
 * Blends a source onto a destination pixel buffer in place, using the separable hard-light formula
 * on 8-bit channels in premultiplied form, for several pixel layouts. Every overload walks
 * valuesMap pixels from a start offset and reads one coverage byte per pixel. It skips pixels
 * whose coverage is zero, scales the source channels when coverage is partial, and skips pixels
 * whose scaled source alpha is zero. It then writes the blended channels back into the destination
 * array. Overloads taking an int blend one packed colour over the whole run, while those taking a
 * source array read one source pixel per destination pixel. The class holds no fields, so calls do
 * not depend on each other or on their order.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;

	/// <summary>
	/// Supplies only overrides of the StoreSettings blend entry points and keeps no state of its
	/// own.
	/// </summary>
	internal class DomainSite : StoreSettings
	{
		public DomainSite() 
		{
        }

        /// <summary>
        /// Blends packed 32-bit source pixels onto packed 32-bit destination pixels, both with
        /// alpha in bits 24–31, red in 16–23, green in 8–15 and blue in 0–7. currentSession,
        /// queryInitialized and childWrapper are the start indices into the destination, source and
        /// coverage arrays. Pixel i uses start+i in each of them, so every array must hold at least
        /// start+valuesMap entries.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;
            Byte xA;

            Byte yB;
            Byte yG;
            Byte yR;
            Byte yA;


            // valuesMap is the pixel count; zero or a negative count leaves the destination
            // unchanged.
            for (i = 0; i < valuesMap; i++)
            {
                // Coverage 0 leaves the destination pixel untouched without reading either pixel.
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    yA = (Byte)((Byte)(valuesToken[queryInitialized + i] >> 24 & 0xFF));
                    yR = (Byte)((Byte)(valuesToken[queryInitialized + i] >> 16 & 0xFF));
                    yG = (Byte)((Byte)(valuesToken[queryInitialized + i] >> 8 & 0xFF));
                    yB = (Byte)((Byte)(valuesToken[queryInitialized + i] & 0xFF));

                    // Coverage 255 means full coverage, so scaling is skipped. Below that each
                    // source channel becomes (channel*coverage+255)>>8, since + binds tighter than
                    // >>; e.g. 200 at coverage 128 gives (25600+255)>>8 = 100.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        yA = (Byte)(yA * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yB = (Byte)(yB * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yG = (Byte)(yG * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yR = (Byte)(yR * propStoreHeader[childWrapper + i] + 255 >> 8);
                    }

                    // A source whose alpha is zero after scaling contributes nothing, so the
                    // destination pixel is left as it was.
                    if (yA != 0)
                    {
                        xA = (Byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
                        xR = (Byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
                        xG = (Byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
                        xB = (Byte)(firstWindow[currentSession + i] & 0xFF);

                        // negSa and negSs are the inverse destination and source alphas, which
                        // weight the parts of each side that the other leaves uncovered; product
                        // is both alphas multiplied, on a 0–65025 scale.
                        Byte negSa = (Byte)(255 - xA);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * xA;

                        // The source channel picks the branch: below half the source alpha it
                        // multiplies, otherwise it screens, and both branches add the uncovered
                        // parts before shifting back to 0–255. With both alphas 255, source 64
                        // over destination 100 gives 2*64*100 = 12800, >>8 = 50. Source 200 over
                        // 100 gives 65025 - 2*155*55 + 255 = 48230, >>8 = 188.
                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (xA - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (xA - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (xA - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);
                        // Output alpha follows source-over, sa + da - sa*da/255; e.g. 128 and 128
                        // give 256 - ((16384+255)>>8) = 256 - 64 = 192.
                        xA = (Byte)(yA + xA - (yA * xA + 255 >> 8));

                        // Repacks the channels into the same ARGB bit positions they were read
                        // from.
                        firstWindow[currentSession + i] = (xA << 24) + (xR << 16) + (xG << 8) + xB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the packed-array overload, except that every covered pixel receives the
        /// one packed ARGB colour valuesToken. Only the destination and coverage arrays are
        /// indexed, at currentSession+i and propStoreHeader+i.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;
            Byte xA;

            Byte yB;
            Byte yG;
            Byte yR;
            Byte yA;


            for (i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // The colour is unpacked again for each covered pixel because the coverage
                    // scaling below overwrites these locals.
                    yA = (Byte)((Byte)(valuesToken >> 24 & 0xFF));
                    yR = (Byte)((Byte)(valuesToken >> 16 & 0xFF));
                    yG = (Byte)((Byte)(valuesToken >> 8 & 0xFF));
                    yB = (Byte)((Byte)(valuesToken & 0xFF));

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        yA = (Byte)(yA * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yB = (Byte)(yB * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yG = (Byte)(yG * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yR = (Byte)(yR * queryInitialized[propStoreHeader + i] + 255 >> 8);
                    }

                    if (yA != 0)
                    {
                        xA = (Byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
                        xR = (Byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
                        xG = (Byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
                        xB = (Byte)(firstWindow[currentSession + i] & 0xFF);

                        Byte negSa = (Byte)(255 - xA);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * xA;

                        // Same hard-light channel formula and source-over alpha as the
                        // packed-array overload.
                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (xA - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (xA - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (xA - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);
                        xA = (Byte)(yA + xA - (yA * xA + 255 >> 8));

                        firstWindow[currentSession + i] = (xA << 24) + (xR << 16) + (xG << 8) + xB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the blend: each pixel is four bytes in R, G, B, A order, so pixel i
        /// starts at offset+4*i in both the destination and the source. The coverage array still
        /// advances one byte per pixel, and the pixel arrays need offset+4*valuesMap bytes from
        /// their start offsets.
        /// </summary>
        internal override void DisableClient(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;
            Byte xA;

            Byte yB;
            Byte yG;
            Byte yR;
            Byte yA;


            for (i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    yR = valuesToken[queryInitialized + 4 * i + 0];
                    yG = valuesToken[queryInitialized + 4 * i + 1];
                    yB = valuesToken[queryInitialized + 4 * i + 2];
                    yA = valuesToken[queryInitialized + 4 * i + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        yA = (Byte)(yA * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yB = (Byte)(yB * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yG = (Byte)(yG * propStoreHeader[childWrapper + i] + 255 >> 8);
                        yR = (Byte)(yR * propStoreHeader[childWrapper + i] + 255 >> 8);
                    }

                    // When the scaled source alpha is zero, all four destination bytes, alpha
                    // included, stay as they were.
                    if (yA != 0)
                    {
                        xR = firstWindow[currentSession + 4 * i + 0];
                        xG = firstWindow[currentSession + 4 * i + 1];
                        xB = firstWindow[currentSession + 4 * i + 2];
                        xA = firstWindow[currentSession + 4 * i + 3];

                        Byte negSa = (Byte)(255 - xA);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * xA;

                        // The channel math is identical to the packed overloads; only the byte
                        // order of loading and storing differs.
                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (xA - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (xA - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (xA - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);
                        xA = (Byte)(yA + xA - (yA * xA + 255 >> 8));

                        // Writes back in the R, G, B, A order used for reading, so the buffer's
                        // layout is preserved.
                        firstWindow[currentSession + 4 * i + 0] = xR;
                        firstWindow[currentSession + 4 * i + 1] = xG;
                        firstWindow[currentSession + 4 * i + 2] = xB;
                        firstWindow[currentSession + 4 * i + 3] = xA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for four-byte R, G, B, A destinations. The colour arrives as packed
        /// ARGB in an int with alpha in bits 24–31, is unpacked and coverage-scaled per covered
        /// pixel, then blended and stored byte-wise as in the byte-array overload.
        /// </summary>
        internal override void DisableClient(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;
            Byte xA;

            Byte yB;
            Byte yG;
            Byte yR;
            Byte yA;


            for (i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    yA = (Byte)((Byte)(valuesToken >> 24 & 0xFF));
                    yR = (Byte)((Byte)(valuesToken >> 16 & 0xFF));
                    yG = (Byte)((Byte)(valuesToken >> 8 & 0xFF));
                    yB = (Byte)((Byte)(valuesToken & 0xFF));

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        yA = (Byte)(yA * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yB = (Byte)(yB * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yG = (Byte)(yG * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yR = (Byte)(yR * queryInitialized[propStoreHeader + i] + 255 >> 8);
                    }

                    if (yA != 0)
                    {
                        xR = firstWindow[currentSession + 4 * i + 0];
                        xG = firstWindow[currentSession + 4 * i + 1];
                        xB = firstWindow[currentSession + 4 * i + 2];
                        xA = firstWindow[currentSession + 4 * i + 3];

                        Byte negSa = (Byte)(255 - xA);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * xA;

                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (xA - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (xA - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (xA - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);
                        xA = (Byte)(yA + xA - (yA * xA + 255 >> 8));

                        firstWindow[currentSession + 4 * i + 0] = xR;
                        firstWindow[currentSession + 4 * i + 1] = xG;
                        firstWindow[currentSession + 4 * i + 2] = xB;
                        firstWindow[currentSession + 4 * i + 3] = xA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto three-byte R, G, B destination pixels, so
        /// the source advances 4 bytes per pixel and the destination 3. The destination has no
        /// alpha channel and is blended as fully opaque.
        /// </summary>
        internal override void FreeConfig(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
	        // Destination alpha is fixed at 255 because three-byte pixels carry none.
	        Byte a = 255;

	        int i;

	        Byte xB;
	        Byte xG;
			Byte xR;

			Byte yB;
			Byte yG;
			Byte yR;
			Byte yA;

			for (i = 0; i < valuesMap; i++)
			{
				if (propStoreHeader[childWrapper + i] != 0)
				{
					yR = valuesToken[queryInitialized + 4 * i + 0];
					yG = valuesToken[queryInitialized + 4 * i + 1];
					yB = valuesToken[queryInitialized + 4 * i + 2];
					yA = valuesToken[queryInitialized + 4 * i + 3];

					if (propStoreHeader[childWrapper + i] < 255)
					{
						yA = (Byte)(yA * propStoreHeader[childWrapper + i] + 255 >> 8);
						yB = (Byte)(yB * propStoreHeader[childWrapper + i] + 255 >> 8);
						yG = (Byte)(yG * propStoreHeader[childWrapper + i] + 255 >> 8);
						yR = (Byte)(yR * propStoreHeader[childWrapper + i] + 255 >> 8);
					}

					if (yA != 0)
					{
						xR = firstWindow[currentSession + 3 * i + 0];
						xG = firstWindow[currentSession + 3 * i + 1];
						xB = firstWindow[currentSession + 3 * i + 2];

                        // With destination alpha 255, negSa is 0, so the term passing source
                        // colour through uncovered destination drops out, and product is yA*255.
                        Byte negSa = (Byte)(255 - a);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * a;

                        // Example with a half-transparent source, yA 128, source 32 and
                        // destination 200: 64 < 128 selects the multiply branch, giving (2*32*200
                        // + 0 + 200*127)>>8 = 38200>>8 = 149.
                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (a - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (a - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (a - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);

						// No alpha byte exists to update, so only the three colour bytes change.
						firstWindow[currentSession + 3 * i + 0] = xR;
						firstWindow[currentSession + 3 * i + 1] = xG;
						firstWindow[currentSession + 3 * i + 2] = xB;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the three-byte blend. The packed ARGB colour supplies alpha from
		/// bits 24–31, and its bits 16–23, 8–15 and 0–7 are blended into bytes 0, 1 and 2 of each
		/// destination pixel.
		/// </summary>
		internal override void FreeConfig(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
		{
			Byte a = 255;

			int i;

			Byte xB;
			Byte xG;
			Byte xR;

			Byte yB;
			Byte yG;
			Byte yR;
			Byte yA;

			for (i = 0; i < valuesMap; i++)
			{
				if (queryInitialized[propStoreHeader + i] != 0)
				{
					yA = (Byte)((Byte)(valuesToken >> 24 & 0xFF));
					yR = (Byte)((Byte)(valuesToken >> 16 & 0xFF));
					yG = (Byte)((Byte)(valuesToken >> 8 & 0xFF));
					yB = (Byte)((Byte)(valuesToken & 0xFF));

					if (queryInitialized[propStoreHeader + i] < 255)
					{
						yA = (Byte)(yA * queryInitialized[propStoreHeader + i] + 255 >> 8);
						yB = (Byte)(yB * queryInitialized[propStoreHeader + i] + 255 >> 8);
						yG = (Byte)(yG * queryInitialized[propStoreHeader + i] + 255 >> 8);
						yR = (Byte)(yR * queryInitialized[propStoreHeader + i] + 255 >> 8);
					}

					if (yA != 0)
					{
						xR = firstWindow[currentSession + 3 * i + 0];
						xG = firstWindow[currentSession + 3 * i + 1];
						xB = firstWindow[currentSession + 3 * i + 2];

                        Byte negSa = (Byte)(255 - a);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * a;

                        xR = (Byte)((2 * yR < yA ? 2 * yR * xR + yR * negSa + xR * negSs : product - 2 * (a - xR) * (yA - yR) + yR * negSa + xR * negSs + 255) >> 8);
                        xG = (Byte)((2 * yG < yA ? 2 * yG * xG + yG * negSa + xG * negSs : product - 2 * (a - xG) * (yA - yG) + yG * negSa + xG * negSs + 255) >> 8);
                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (a - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);

						firstWindow[currentSession + 3 * i + 0] = xR;
						firstWindow[currentSession + 3 * i + 1] = xG;
						firstWindow[currentSession + 3 * i + 2] = xB;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend: each source pixel is two bytes, a value then its alpha, and each
		/// destination pixel is one opaque byte. The source advances by 2*i and the destination by
		/// i.
		/// </summary>
		internal override void OpenDisk(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
		{
			Byte a = 255;

			int i;

			Byte xB;

			Byte yB;
			Byte yA;

			for (i = 0; i < valuesMap; i++)
			{
				if (propStoreHeader[childWrapper + i] != 0)
				{
					yB = valuesToken[queryInitialized + 2 * i + 0];
					yA = valuesToken[queryInitialized + 2 * i + 1];

					if (propStoreHeader[childWrapper + i] < 255)
					{
						yA = (Byte)(yA * propStoreHeader[childWrapper + i] + 255 >> 8);
						yB = (Byte)(yB * propStoreHeader[childWrapper + i] + 255 >> 8);
					}

					if (yA != 0)
					{
						xB = firstWindow[currentSession + i];

						Byte negSa = (Byte)(255 - a);
						Byte negSs = (Byte)(255 - yA);
						int product = yA * a;

						// Hard light on the one channel with an opaque destination. For yA 255, yB
						// 200 and destination 50, 400 >= 255 selects the screen branch: (65025 -
						// 2*205*55 + 255)>>8 = 42730>>8 = 166.
						xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (a - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);

						firstWindow[currentSession + i] = xB;
					}
				}
			}
		}

        /// <summary>
        /// Solid form of the single-channel blend: bits 8–15 of the colour are the alpha and bits
        /// 0–7 the value, and higher bits are ignored.
        /// </summary>
        internal override void OpenDisk(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            Byte a = 255;

            int i;

            Byte xB;

            Byte yB;
            Byte yA;

            for (i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    yA = (Byte)(valuesToken >> 8 & 0xFF);
                    yB = (Byte)(valuesToken & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        yA = (Byte)(yA * queryInitialized[propStoreHeader + i] + 255 >> 8);
                        yB = (Byte)(yB * queryInitialized[propStoreHeader + i] + 255 >> 8);
                    }

                    if (yA != 0)
                    {
                        xB = firstWindow[currentSession + i];

                        Byte negSa = (Byte)(255 - a);
                        Byte negSs = (Byte)(255 - yA);
                        int product = yA * a;

                        xB = (Byte)((2 * yB < yA ? 2 * yB * xB + yB * negSa + xB * negSs : product - 2 * (a - xB) * (yA - yB) + yB * negSa + xB * negSs + 255) >> 8);

                        firstWindow[currentSession + i] = xB;
                    }
                }
            }
        }
    }
}
