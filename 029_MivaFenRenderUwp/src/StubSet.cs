/*
 * Performs the same masked composites as AssistantService with the same overload shapes, but as a
 * straight source-over mix in double arithmetic: each channel becomes destination * (1 - alpha) +
 * source * alpha, truncated to a byte. The source alpha is halved first, so an opaque source under
 * a full mask weighs 127/255. DisableNode and CheckToolbox widen a non-opaque destination alpha to
 * the union of both alphas and reweight the source by its share of it; HideBookmark and
 * ResolveControl have no destination alpha and mix directly. Pixels whose mask or halved alpha is
 * zero stay unchanged.
 */
using System.Runtime.ExceptionServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps no fields. Every weight stays below 1 (at most 255 * 127 / 255 squared, about 0.498,
    /// before any reweighting), and reweighting divides by a union no smaller than the weight, so
    /// each mix is a convex combination and the byte casts cannot wrap.
    /// </summary>
    internal class StubSet: PageSite
    {
        public StubSet()
        {
        }

        /// <summary>
        /// Packed-int form, alpha in bits 24-31. There is no separate mask test: a zero mask makes
        /// sa1 (0 + 255) &gt;&gt; 8 = 0, which the sa1 != 0 test then skips.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
		    byte sr,sg,sb;
            byte sa1, da, dr, dg, db;
            double ao, ao_inv;
            double alpha, alpha_inv;

		    for (int i = 0; i < valuesMap; i++)
		    {
                // Mask-scaled source alpha, rounded with +0xff, then halved: alpha 255 under mask
                // 255 gives (65025 + 255) >> 8 = 255, halved to 127.
                sa1 = (byte)((((captionEnabled[containerID + i] >> 24) & 0xff) * cancelMap[windowLength + i] + 0xff) >> 8);
                sa1 = (byte)(sa1 / 2);

                if (sa1 != 0)
			    {
                    if (sa1 == 255)
                        timer[nextContainer + i] = captionEnabled[containerID + i];
                    else
                    {
                        // The & 0xff after each shift drops the sign bits copied in from a
                        // negative packed int.
                        sr = (byte)((captionEnabled[containerID + i] >> 16) & 0xff);
                        sg = (byte)((captionEnabled[containerID + i] >> 8) & 0xff);
                        sb = (byte)((captionEnabled[containerID + i] & 0xff));

                        da = (byte)((timer[nextContainer + i] >> 24) & 0xff);
                        dr = (byte)((timer[nextContainer + i] >> 16) & 0xff);
                        dg = (byte)((timer[nextContainer + i] >> 8) & 0xff);
                        db = (byte)((timer[nextContainer + i] & 0xff));

                        ao = sa1 / 255.0;
				        // For a non-opaque destination the result alpha becomes the union da + ao
				        // - da * ao and ao becomes its share of that union; da 128 with ao 127/255
				        // gives a union of about 0.75, stored truncated as 191, and a weight of
				        // about 0.664. The union is at least ao, which is nonzero here, so the
				        // division is defined. An opaque destination keeps alpha 255 and ao
				        // unchanged.
				        if (da != 0xff)
				        {
                            ao_inv = da / 255.0;
					        ao_inv = ao_inv + ao - ao_inv * ao;
					        da = (byte)(ao_inv * 255);
					        ao = ao / ao_inv;
				        }

				        alpha = ao;
				        alpha_inv = 1 - alpha;

				        // Straight mix, truncated: with ao 127/255 over an opaque destination, dr
				        // 100 and sr 200 give about 50.2 + 99.6 = 149.8, stored as 149.
				        db = (byte)(db * alpha_inv + sb * alpha);
				        dg = (byte)(dg * alpha_inv + sg * alpha);
				        dr = (byte)(dr * alpha_inv + sr * alpha);

                        // Repacked with the possibly widened alpha; da << 24 may set the sign bit,
                        // which matches the unpacking.
                        timer[nextContainer + i] = (da << 24) +
									 (dr << 16) +
									 (dg << 8) +
									 (db);
                    }
			    }
		    }
            }
        }

        /// <summary>
        /// Solid-colour form: the one packed colour is unpacked once, and containerID is the mask
        /// array with cancelMap its offset.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            {
		    byte sa1, da, dr, dg, db;
		    byte csa1= (byte)((captionEnabled >> 24) & 0xff);
		    byte csr= (byte)((captionEnabled >> 16) & 0xff);
		    byte csg= (byte)((captionEnabled >> 8) & 0xff);
		    byte csb= (byte)((captionEnabled) & 0xff);

		    double ao, ao_inv;
		    double alpha, alpha_inv;

            for (int i = 0; i < valuesMap; i++)
            {
                // Mask scaling and halving as in the per-pixel form; a zero mask again yields zero
                // and skips the pixel.
                sa1 = (byte)((csa1 * containerID[cancelMap + i] + 0xff) >> 8);
                sa1 = (byte)(sa1 / 2);
                if (sa1 != 0)
			    {
                    if (sa1 == 255)
                        timer[nextContainer + i] = captionEnabled;
                    else
                    {
                        da = (byte)((timer[nextContainer + i] >> 24) & 0xff);
                        dr = (byte)((timer[nextContainer + i] >> 16) & 0xff);
                        dg = (byte)((timer[nextContainer + i] >> 8) & 0xff);
                        db = (byte)((timer[nextContainer + i] & 0xff));

                        ao = sa1 / 255.0;
				        if (da != 0xff)
				        {
					        ao_inv = da / 255.0;
					        ao_inv = ao_inv + ao - ao_inv * ao;

					        da = (byte)(ao_inv * 255);

					        ao = ao / ao_inv;
				        }

				        alpha = ao;
				        alpha_inv = 1 - alpha;

				        db = (byte)(db * alpha_inv + csb * alpha);
				        dg = (byte)(dg * alpha_inv + csg * alpha);
				        dr = (byte)(dr * alpha_inv + csr * alpha);

                        timer[nextContainer + i] = (da << 24) +
									 (dr << 16) +
									 (dg << 8) +
									 (db);
                    }
			    }
            }
		}
        }

        /// <summary>
        /// RGBA byte form, four bytes per pixel in R, G, B, A order. The mask is tested first, and
        /// the halved source alpha is combined with it in floating point instead of by integer
        /// rounding.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
		    byte sr,sg,sb;
            byte sa1, da, dr, dg, db;
            double ao, ao_inv;
            double alpha, alpha_inv;

		    for (int i = 0; i < valuesMap; i++)
		    {
                if (cancelMap[windowLength + i] != 0)
                {
                    sa1 = captionEnabled[containerID + 4 * i + 3];
                    sa1 = (byte)(sa1 / 2);
                    if (sa1 != 0)
                    {
                        sr = captionEnabled[containerID + 4 * i];
                        sg = captionEnabled[containerID + 4 * i + 1];
                        sb = captionEnabled[containerID + 4 * i + 2];
                        dr = timer[nextContainer + 4 * i];
                        dg = timer[nextContainer + 4 * i + 1];
                        db = timer[nextContainer + 4 * i + 2];
                        da = timer[nextContainer + 4 * i + 3];

                        // mask * sa1 is an int product (at most 255 * 127) before the division by
                        // 255.0 makes it a double; mask 255 with alpha 255 gives 32385 / 65025,
                        // about 0.498.
                        ao = cancelMap[windowLength + i] * sa1 / 255.0 / 255.0;
                        if (da != 0xff)
                        {
                            ao_inv = da/255.0;
                            ao_inv = ao_inv + ao - ao_inv * ao;

                            da = (byte)(ao_inv * 255);

                            ao = ao / ao_inv;
                        }

                        alpha = ao;
                        alpha_inv = 1 - alpha;

                        db = (byte)(db * alpha_inv + sb * alpha);
                        dg = (byte)(dg * alpha_inv + sg * alpha);
                        dr = (byte)(dr * alpha_inv + sr * alpha);

                        timer[nextContainer + 4 * i] = dr;
                        timer[nextContainer + 4 * i + 1] = dg;
                        timer[nextContainer + 4 * i + 2] = db;
                        timer[nextContainer + 4 * i + 3] = da;
                    }
			    }
		    }
            }
        }

        /// <summary>
        /// Solid colour onto RGBA bytes. The halved alpha is tested before mask scaling; scaling
        /// with +0xff then keeps it at least 1 for a nonzero mask (1 under mask 1 gives 256
        /// &gt;&gt; 8 = 1), so ao stays above zero.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            {
		    byte sa1, da, dr, dg, db;
		    byte csa1 = (byte)((captionEnabled >> 24) & 0xff);
		    byte csr = (byte)((captionEnabled >> 16) & 0xff);
		    byte csg = (byte)((captionEnabled >> 8) & 0xff);
		    byte csb = (byte)((captionEnabled) & 0xff);

		    double ao, ao_inv;
		    double alpha, alpha_inv;

		    for (int i = 0; i < valuesMap; i++)
		    {
			    if (containerID[cancelMap + i] != 0)
			    {
				    sa1 = csa1;
				    sa1 = (byte)(sa1 / 2);
				    if (sa1 != 0)
				    {
					    sa1 = (byte)((sa1 * containerID[cancelMap + i] + 0xff) >> 8); 
					    if (sa1 == 255)
					    {
						    timer[nextContainer + 4 * i] = (byte)(csr);
						    timer[nextContainer + 4 * i + 1] = (byte)(csg);
						    timer[nextContainer + 4 * i + 2] = (byte)(csb);
						    timer[nextContainer + 4 * i + 3] = sa1;
					    }
					    else
					    {
						    dr = timer[nextContainer + 4 * i];
						    dg = timer[nextContainer + 4 * i + 1];
						    db = timer[nextContainer + 4 * i + 2];
						    da = timer[nextContainer + 4 * i + 3];

						    ao = sa1 / 255.0;
						    if (da != 0xff)
						    {
							    ao_inv = da / 255.0;
							    ao_inv = ao_inv + ao - ao_inv * ao;

							    da = (byte)(ao_inv * 255);

							    ao = ao / ao_inv;
						    }

						    alpha = ao;
						    alpha_inv = 1 - alpha;

						    db = (byte)(db * alpha_inv + csb * alpha);
						    dg = (byte)(dg * alpha_inv + csg * alpha);
						    dr = (byte)(dr * alpha_inv + csr * alpha);

						    timer[nextContainer + 4 * i] = dr;
						    timer[nextContainer + 4 * i + 1] = dg;
						    timer[nextContainer + 4 * i + 2] = db;
						    timer[nextContainer + 4 * i + 3] = da;
					    }
				    }
			    }
		    }
			}
        }

        /// <summary>
        /// Single-channel form: one destination byte per pixel and a value/alpha pair per source
        /// pixel; db is the source value and da the destination. With no destination alpha it is a
        /// direct mix: mask 255, alpha 255, value 200 over 100 gives about 149.8, stored as 149.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
            byte db, sa, da;
            double alpha, alpha_inv;
		    for (int i = 0; i < valuesMap; i++)
		    {
                if (cancelMap[windowLength + i] != 0)
                {
                    sa = captionEnabled[containerID + 2 * i + 1];
                    sa = (byte)(sa / 2);
                    if (sa != 0)
                    {
                        db = captionEnabled[containerID + 2 * i];
                        da = timer[nextContainer + i];

                        alpha = cancelMap[windowLength + i] * sa / 255.0 / 255.0;
                        alpha_inv = 1 - alpha;

                        da = (byte)(da * alpha_inv + db * alpha);

                        timer[nextContainer + i] = da;
                    }
                }
            }
            }
        }

        /// <summary>
        /// Solid form: csa is alpha from bits 8-15 and csb the value from bits 0-7.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte db, da, sa;
            byte csa = (byte)((captionEnabled >> 8) & 0xff);
            byte csb = (byte)((captionEnabled) & 0xff);

            double alpha, alpha_inv;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    db = csb;
                    sa = csa;
                    sa = (byte)(sa / 2);
                    if (sa != 0)
                    {
                        da = timer[nextContainer+i];

                        // The weight is mask times halved alpha over 255 squared, so a mask of 128
                        // with alpha 255 gives 128 * 127 / 65025, about 0.25.
                        alpha = containerID[cancelMap + i] * sa / 255.0 / 255.0;
                        alpha_inv = 1 - alpha;

                        da = (byte)(da * alpha_inv + db * alpha);

                        timer[nextContainer + i] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Value/alpha pairs on both sides; sa holds the destination alpha and is widened to the
        /// union as in DisableNode, while da holds the destination value that is mixed.
        /// </summary>
        internal override void CheckToolbox(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
            byte sa1, sa, db, da;
            double ao, ao_inv;
            double alpha, alpha_inv;
		    for (int i = 0; i < valuesMap; i++)
		    {
                if (cancelMap[windowLength + i] != 0)
                {
                    sa1 = captionEnabled[containerID + 2 * i + 1];
                    sa1 = (byte)(sa1 / 2);
                    if (sa1 != 0)
                    {
                        db = captionEnabled[containerID + 2 * i];
                        da = timer[nextContainer + 2 * i];
                        sa = timer[nextContainer + 2 * i + 1];

                        ao = cancelMap[windowLength + i] * sa1 / 255.0 / 255.0;
                        if (sa != 0xff)
                        {
                            ao_inv = sa/255.0;
                            ao_inv = ao_inv + ao - ao_inv * ao;

                            sa = (byte)(ao_inv * 255);

                            ao = ao / ao_inv;
                        }

                        alpha = ao;
                        alpha_inv = 1 - alpha;

                        da = (byte)(da * alpha_inv + db * alpha);

                        // Both bytes of the pair are rewritten: the mixed value, then the possibly
                        // widened alpha.
                        timer[nextContainer + 2 * i] = da;
                        timer[nextContainer + 2 * i + 1] = sa;
                    }
                }
            }
            }
        }

        /// <summary>
        /// Solid form: db1 is alpha from bits 8-15, db2 the value from bits 0-7, and db here holds
        /// the destination alpha byte.
        /// </summary>
        internal override void CheckToolbox(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte sa, da, db;
            byte db1 = (byte)((captionEnabled >> 8) & 0xff);
            byte db2 = (byte)((captionEnabled) & 0xff);
            double ao, ao_inv;
            double alpha, alpha_inv;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    sa = db1;
                    sa = (byte)(sa / 2);
                    if (sa != 0)
                    {
                        da = timer[nextContainer + 2 * i];
                        db = timer[nextContainer + 2 * i + 1];

                        ao = containerID[cancelMap + i] * sa / 255.0 / 255.0;
                        // Same union and reweighting as the per-pixel overload, applied to the
                        // destination alpha held in db.
                        if (db != 0xff)
                        {
                            ao_inv = db/255.0;
                            ao_inv = ao_inv + ao - ao_inv * ao;

                            db = (byte)(ao_inv * 255);

                            ao = ao / ao_inv;
                        }

                        alpha = ao;
                        alpha_inv = 1 - alpha;

                        da = (byte)(da * alpha_inv + db2 * alpha);

                        timer[nextContainer + 2 * i] = da;
                        timer[nextContainer + 2 * i + 1] = db;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination of three bytes per pixel under a four-byte RGBA source; with no
        /// destination alpha there is no union step, and the weight is mask times halved source
        /// alpha over 255 squared.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
            byte sr1, sg1, sb1, sa1, dr, dg, db;
            double alpha, alpha_inv;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    sa1 = captionEnabled[containerID + 4 * i + 3];
                    sa1 = (byte)(sa1/ 2);
                    if (sa1 != 0)
                    {
                        sr1 = captionEnabled[containerID + 4 * i];
                        sg1 = captionEnabled[containerID + 4 * i + 1];
                        sb1 = captionEnabled[containerID + 4 * i + 2];
                        // The destination stride is 3 against the source stride of 4.
                        dr = timer[nextContainer + 3 * i];
                        dg = timer[nextContainer + 3 * i + 1];
                        db = timer[nextContainer + 3 * i + 2];


                        alpha = cancelMap[windowLength + i] * sa1/ 255.0 / 255.0;
                        alpha_inv = 1 - alpha;

                        db = (byte)(db * alpha_inv + sb1 * alpha);
                        dg = (byte)(dg * alpha_inv + sg1 * alpha);
                        dr = (byte)(dr * alpha_inv + sr1 * alpha);

                        timer[nextContainer + 3 * i] = dr;
                        timer[nextContainer + 3 * i + 1] = dg;
                        timer[nextContainer + 3 * i + 2] = db;
                    }
                }
            }
            }
        }

        /// <summary>
        /// Solid-colour RGB form, with channels unpacked once and containerID as the mask array.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte sa1, dr, dg, db;
            byte csa1 = (byte)((captionEnabled >> 24) & 0xff);
            byte csr1 = (byte)((captionEnabled >> 16) & 0xff);
            byte csg1 = (byte)((captionEnabled >> 8) & 0xff);
            byte csb1 = (byte)((captionEnabled) & 0xff);

            double alpha, alpha_inv;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    sa1 = csa1;
                    sa1 = (byte)(sa1 / 2);
                    if (sa1 != 0)
                    {
                        dr = timer[nextContainer + 3 * i];
                        dg = timer[nextContainer + 3 * i + 1];
                        db = timer[nextContainer + 3 * i + 2];

                        // Weight from mask and halved alpha: mask 64 with alpha 255 gives 64 * 127
                        // / 65025, about 0.125.
                        alpha = containerID[cancelMap + i] * sa1 / 255.0 / 255.0;
                        alpha_inv = 1 - alpha;

                        db = (byte)(db * alpha_inv + csb1 * alpha);
                        dg = (byte)(dg * alpha_inv + csg1 * alpha);
                        dr = (byte)(dr * alpha_inv + csr1 * alpha);

                        timer[nextContainer + 3 * i] = dr;
                        timer[nextContainer + 3 * i + 1] = dg;
                        timer[nextContainer + 3 * i + 2] = db;
                    }
                }
            }
        }
    }
}
