/*
 * Alpha-blends a source onto a destination pixel buffer in place, mixing each straight
 * (non-premultiplied) colour channel linearly in floating point, with the source alpha halved
 * before use. Each overload walks valuesMap pixels and weights the source by its halved alpha and
 * a per-pixel coverage byte. When the destination has an alpha channel that is not opaque, the
 * overload raises that alpha by the source-over rule and rescales the colour weight to the
 * source's share of the new alpha. Overloads taking an int blend one packed colour over the run,
 * the rest one source pixel per destination pixel, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;

	/// <summary>
	/// Supplies only overrides of the StoreSettings blend entry points and keeps no fields.
	/// </summary>
	internal class NetworkToken : StoreSettings
	{
		public NetworkToken() 
		{
		}

		/// <summary>
		/// Blends packed ARGB int source pixels onto packed ARGB int destination pixels, applying
		/// coverage before halving. Alpha 255 at coverage 255 gives (65025+255)&gt;&gt;8 = 255,
		/// halved to 127, so opacity tops out near one half. Coverage 0 gives (0+255)&gt;&gt;8 = 0,
		/// so uncovered pixels fall out at the yA check without a separate coverage test.
		/// </summary>
		internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
		{
			int i;

			Byte xA;
			Byte xB;
			Byte xG;
			Byte xR;

			Byte yB;
			Byte yG;
			Byte yR;
			Byte yA;

			double t;
			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				yA = (Byte)((Byte)(valuesToken[queryInitialized + i] >> 24 & 0xFF) * propStoreHeader[childWrapper + i] + 255 >> 8);
				yA = (Byte)(yA / 2);

				if (yA != 0)
				{
					if (yA == 255)
					{
						firstWindow[currentSession + i] = valuesToken[queryInitialized + i];
					}
					else
					{
						yR = (Byte)((valuesToken[queryInitialized + i] >> 16) & 0xFF);
						yG = (Byte)((valuesToken[queryInitialized + i] >> 8) & 0xFF);
						yB = (Byte)(valuesToken[queryInitialized + i] & 0xFF);

						xA = (Byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
						xR = (Byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
						xG = (Byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
						xB = (Byte)(firstWindow[currentSession + i] & 0xFF);

						// t is the source opacity as a fraction; e.g. 127 gives about 0.498.
						t = (double)yA / (double)255;

						// An opaque destination stays opaque and t is used as is. Otherwise the
						// new alpha is da + t - da*t, stored truncated, and t is divided by it so
						// the colour weight becomes the source's share of the combined alpha. A is
						// at least t, which is above zero here, so the division never divides by
						// zero. Example: destination alpha 0 and t 0.392 give A 0.392 and t 1, so
						// the colour comes entirely from the source.
						if (xA != 255)
						{
							A = (double)xA / (double)255;
							A = A + t - A * t;
							xA = (Byte)(A * (double)255);
							t /= A;
						}

						_256Minus = 1 - t;

						// Each channel is a linear mix truncated by the cast; e.g. t 0.5,
						// destination 100 and source 200 give 150.
						xB = (Byte)(xB * _256Minus + yB * t);
						xG = (Byte)(xG * _256Minus + yG * t);
						xR = (Byte)(xR * _256Minus + yR * t);


						firstWindow[currentSession + i] = (xA << 24) + (xR << 16) + (xG << 8) + xB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour. Its colour channels are unpacked once before the
		/// loop because they never change, while its alpha is rescaled by each pixel's coverage and
		/// then halved.
		/// </summary>
		internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
		{
			Byte sourceAlpha = (Byte)(valuesToken >> 24 & 0xFF);
			Byte yA;
			Byte yR = (Byte)(valuesToken >> 16 & 0xFF);
			Byte yG = (Byte)(valuesToken >> 8 & 0xFF);
			Byte yB = (Byte)(valuesToken & 0xFF);

			Byte xA;
			Byte xB;
			Byte xG;
			Byte xR;

			int i;

			double t;
			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				yA = (Byte)(sourceAlpha * queryInitialized[propStoreHeader + i] + 255 >> 8);
				yA = (Byte)(yA / 2);

				if (yA != 0)
				{
					if (yA == 255)
					{
						firstWindow[currentSession + i] = valuesToken;
					}
					else
					{
						xA = (Byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
						xR = (Byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
						xG = (Byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
						xB = (Byte)(firstWindow[currentSession + i] & 0xFF);

						t = (double)yA / (double)255;

						if (xA != 255)
						{
							A = (double)xA / (double)255;
							A = A + t - A * t;
							xA = (Byte)(A * (double)255);
							t /= A;
						}

						_256Minus = 1 - t;

						xB = (Byte)(xB * _256Minus + yB * t);
						xG = (Byte)(xG * _256Minus + yG * t);
						xR = (Byte)(xR * _256Minus + yR * t);


						firstWindow[currentSession + i] = (xA << 24) + (xR << 16) + (xG << 8) + xB;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A pixels on both sides. Here coverage is not folded into the alpha
		/// byte; instead t = coverage * halvedAlpha / 255 / 255, so coverage 255 with alpha 255
		/// gives 255*127/65025 ≈ 0.498.
		/// </summary>
		internal override void DisableClient(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
		{
			int i;

			Byte xA;
			Byte xB;
			Byte xG;
			Byte xR;

			Byte yB;
			Byte yG;
			Byte yR;
			Byte yA;

			double t;
			double _256Minus;
			double A;		

			for (i = 0; i < valuesMap; i++)
			{
				if (propStoreHeader[childWrapper + i] != 0)
				{
					yA = valuesToken[queryInitialized + 4 * i + 3];
					yA = (Byte)(yA / 2);

					if (yA != 0)
					{
						yR = valuesToken[queryInitialized + 4 * i + 0];
						yG = valuesToken[queryInitialized + 4 * i + 1];
						yB = valuesToken[queryInitialized + 4 * i + 2];

						xR = firstWindow[currentSession + 4 * i];
						xG = firstWindow[currentSession + 4 * i + 1];
						xB = firstWindow[currentSession + 4 * i + 2];
						xA = firstWindow[currentSession + 4 * i + 3];

						t = (double)(propStoreHeader[childWrapper + i] * yA) / (double)255 / (double)255; 

						if (xA != 255)
						{
							A = (double)xA / (double)255;
							A = A + t - A * t;
							xA = (Byte)(A * (double)255);
							t /= A;
						}

						_256Minus = 1 - t;

						xB = (Byte)(xB * _256Minus + yB * t);
						xG = (Byte)(xG * _256Minus + yG * t);
						xR = (Byte)(xR * _256Minus + yR * t);

						firstWindow[currentSession + 4 * i] = xR;
						firstWindow[currentSession + 4 * i + 1] = xG;
						firstWindow[currentSession + 4 * i + 2] = xB;
						firstWindow[currentSession + 4 * i + 3] = xA;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour onto four-byte pixels: the colour's alpha is halved first and then scaled
		/// by coverage with (yA*coverage+255)&gt;&gt;8. For example, alpha 200 halves to 100 and at
		/// coverage 128 becomes (12800+255)&gt;&gt;8 = 50.
		/// </summary>
		internal override void DisableClient(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
		{
			Byte yA;
			Byte yR = (Byte)(valuesToken >> 16 & 0xFF);
			Byte yG = (Byte)(valuesToken >> 8 & 0xFF);
			Byte yB = (Byte)(valuesToken & 0xFF);

			Byte xA;
			Byte xB;
			Byte xG;
			Byte xR;

			int i;

			double t;
			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				if (queryInitialized[propStoreHeader + i] != 0)
				{
					yA = (Byte)((Byte)(valuesToken >> 24 & 0xFF));
					yA = (Byte)(yA / 2);

					if (yA != 0)
					{
						yA = (Byte)(yA * queryInitialized[propStoreHeader + i] + 255 >> 8);

						if (yA == 255)
						{
							firstWindow[currentSession + 4 * i] = yR;
							firstWindow[currentSession + 4 * i + 1] = yG;
							firstWindow[currentSession + 4 * i + 2] = yB;
							firstWindow[currentSession + 4 * i + 3] = yA;
						}
						else
						{
							xR = firstWindow[currentSession + 4 * i];
							xG = firstWindow[currentSession + 4 * i + 1];
							xB = firstWindow[currentSession + 4 * i + 2];
							xA = firstWindow[currentSession + 4 * i + 3];

							// t is taken straight from the coverage-scaled byte alpha, unlike the
							// byte-array source overload, which divides by 255 twice.
							t = (double)yA / (double)255;


							if (xA != 255)
							{
								A = (double)xA / (double)255;
								A = A + t - A * t;
								xA = (Byte)(A * (double)255);
								t /= A;
							}

							_256Minus = 1 - t;

							xB = (Byte)(xB * _256Minus + yB * t);
							xG = (Byte)(xG * _256Minus + yG * t);
							xR = (Byte)(xR * _256Minus + yR * t);

							firstWindow[currentSession + 4 * i] = xR;
							firstWindow[currentSession + 4 * i + 1] = xG;
							firstWindow[currentSession + 4 * i + 2] = xB;
							firstWindow[currentSession + 4 * i + 3] = xA;
						}
					}
				}
			}
		}

		/// <summary>
		/// Two-byte source pixels, value then alpha, are mixed into one-byte destination pixels
		/// that carry no alpha, so only the linear mix is done and nothing besides the value is
		/// written.
		/// </summary>
		internal override void OpenDisk(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
		{
			int i;

			Byte xB;

			Byte yB;
			Byte yA;

		    double _256Minus;
		    double A;

			for (i = 0; i < valuesMap; i++)
			{
				if (propStoreHeader[childWrapper + i] != 0)
				{
					yB = valuesToken[queryInitialized + 2 * i + 0];
					yA = valuesToken[queryInitialized + 2 * i + 1];

					yA = (Byte)(yA / 2);

					if (yA != 0)
					{
						xB = firstWindow[currentSession + i];

						// The weight folds coverage and halved alpha into one fraction; e.g.
						// coverage 255 with alpha 127 gives 32385/65025 ≈ 0.498.
						A = (double)(propStoreHeader[childWrapper + i] * yA) / (double)255 / (double)255;
						_256Minus = 1 - A;

						xB = (Byte)(xB * _256Minus + yB * A);

						firstWindow[currentSession + i] = xB;
					}
				}
			}
		}

		/// <summary>
		/// Solid form: bits 8–15 of the colour are the alpha, halved once outside the loop, and
		/// bits 0–7 the value. Because yA is fixed, a halved alpha of zero leaves every pixel
		/// untouched.
		/// </summary>
		internal override void OpenDisk(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
		{
			int i;

			Byte xB;

			Byte yA = (Byte)((valuesToken >> 8 & 0xFF) / 2);
			Byte yB = (Byte)(valuesToken & 0xFF);

			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				if (queryInitialized[propStoreHeader + i] != 0)
				{
					if (yA != 0)
					{
						xB = firstWindow[currentSession + i];

						A = (double)(queryInitialized[propStoreHeader + i] * yA) / (double)255 / (double)255;
						_256Minus = 1 - A;

						xB = (Byte)(xB * _256Minus + yB * A);

						firstWindow[currentSession + i] = xB;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte value-and-alpha pixels on both sides. The destination's second byte is its
		/// alpha, updated by the same source-over rule as the four-byte overloads, and the value is
		/// weighted by the source's share of the new alpha.
		/// </summary>
		internal override void SplitDirectory(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
		{
			int i;

			Byte xA;
			Byte xB;

			Byte yB;
			Byte yA;

			double t;
			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				if (propStoreHeader[childWrapper + i] != 0)
				{
					yA = valuesToken[queryInitialized + 2 * i + 1];
					yA = (Byte)(yA / 2);

					if (yA != 0)
					{
						yB = valuesToken[queryInitialized + 2 * i + 0];

						xB = firstWindow[currentSession + 2 * i];
						xA = firstWindow[currentSession + 2 * i + 1];

						t = (double)(propStoreHeader[childWrapper + i] * yA) / (double)255 / (double)255;

						// An opaque destination alpha of 255 is kept, and the weight is used
						// unchanged.
						if (xA != 255)
						{
							A = (double)xA / (double)255;
							A = A + t - A * t;
							xA = (Byte)(A * (double)255);
							t /= A;
						}

						_256Minus = 1 - t;

						xB = (Byte)(xB * _256Minus + yB * t);


						firstWindow[currentSession + 2 * i] = xB;
						firstWindow[currentSession + 2 * i + 1] = xA;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour for the two-byte layout: alpha comes from bits 8–15, halved once before the
		/// loop, and the value from bits 0–7.
		/// </summary>
		internal override void SplitDirectory(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
		{
			int i;

			Byte xA;
			Byte xB;

			Byte yA = (Byte)((valuesToken >> 8 & 0xFF) / 2);
			Byte yB = (Byte)(valuesToken & 0xFF);

			double t;
			double _256Minus;
			double A;

			for (i = 0; i < valuesMap; i++)
			{
				if (queryInitialized[propStoreHeader + i] != 0)
				{
					if (yA != 0)
					{

						xB = firstWindow[currentSession + 2 * i];
						xA = firstWindow[currentSession + 2 * i + 1];

						t = (double)(queryInitialized[propStoreHeader + i] * yA) / (double)255 / (double)255;

						if (xA != 255)
						{
							A = (double)xA / (double)255;
							A = A + t - A * t;
							xA = (Byte)(A * (double)255);
							t /= A;
						}

						_256Minus = 1 - t;

						xB = (Byte)(xB * _256Minus + yB * t);


						firstWindow[currentSession + 2 * i] = xB;
						firstWindow[currentSession + 2 * i + 1] = xA;
					}
				}
			}
		}

        /// <summary>
        /// Four-byte R, G, B, A source onto three-byte destination pixels with no alpha, so the mix
        /// uses the weight directly and no alpha is written.
        /// </summary>
        internal override void FreeConfig(Byte[] firstWindow, int currentSession, int valuesMap, Byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;


            Byte yB;
            Byte yG;
            Byte yR;
            Byte yA;

            double _256Minus;
            double A;

            for (i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {

                    yA = valuesToken[queryInitialized + 4 * i + 3];

                    yA = (Byte)(yA / 2);

                    if (yA != 0)
                    {
                        yR = valuesToken[queryInitialized + 4 * i + 0];
                        yG = valuesToken[queryInitialized + 4 * i + 1];
                        yB = valuesToken[queryInitialized + 4 * i + 2];

                        xR = firstWindow[currentSession + 3 * i + 0];
                        xG = firstWindow[currentSession + 3 * i + 1];
                        xB = firstWindow[currentSession + 3 * i + 2];

                        // Coverage and halved source alpha combine into one weight; coverage 0
                        // never reaches here because of the test above.
                        A = (double)(propStoreHeader[childWrapper + i] * yA) / (double)255 / (double)255;
                        _256Minus = 1 - A;

                        xB = (Byte)(xB * _256Minus + yB * A);
                        xG = (Byte)(xG * _256Minus + yG * A);
                        xR = (Byte)(xR * _256Minus + yR * A);

                        firstWindow[currentSession + 3 * i + 0] = xR;
                        firstWindow[currentSession + 3 * i + 1] = xG;
                        firstWindow[currentSession + 3 * i + 2] = xB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour onto three-byte pixels, with alpha taken from bits 24–31 and halved once
        /// before the loop.
        /// </summary>
        internal override void FreeConfig(Byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            int i;

            Byte xB;
            Byte xG;
            Byte xR;

            Byte yA = (Byte)((valuesToken >> 24 & 0xFF) / 2);

            // Here the locals named B hold bits 16–23 and byte 0, and those named R hold bits 0–7
            // and byte 2. Bits 16–23 therefore end up in byte 0, matching the placement in
            // DomainSite's solid-colour three-byte blend.
            Byte yB = (Byte)(valuesToken >> 16 & 0xFF);
            Byte yG = (Byte)(valuesToken >> 8 & 0xFF);
            Byte yR = (Byte)(valuesToken & 0xFF);

            double _256Minus;
            double A;

            for (i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    if (yA != 0)
                    {

                        xB = firstWindow[currentSession + 3 * i + 0];
                        xG = firstWindow[currentSession + 3 * i + 1];
                        xR = firstWindow[currentSession + 3 * i + 2];

                        A = (double)(queryInitialized[propStoreHeader + i] * yA) / (double)255 / (double)255;
                        _256Minus = 1 - A;

                        xR = (Byte)(xR * _256Minus + yR * A);
                        xG = (Byte)(xG * _256Minus + yG * A);
                        xB = (Byte)(xB * _256Minus + yB * A);

                        firstWindow[currentSession + 3 * i + 0] = xB;
                        firstWindow[currentSession + 3 * i + 1] = xG;
                        firstWindow[currentSession + 3 * i + 2] = xR;
                    }
                }
            }
        }
    }
}
