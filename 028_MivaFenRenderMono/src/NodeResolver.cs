/*
 * Blends source pixels onto destination pixel buffers in place, using the premultiplied-alpha
 * colour-burn formula on 8-bit channels. A mask byte per pixel skips the pixel at 0 and scales the
 * source below 255. The overloads differ in pixel layout: packed ARGB ints, four-byte RGBA,
 * three-byte opaque RGB, one-byte opaque gray, and two-byte gray plus alpha. Each layout has one
 * variant that reads a source buffer and one that applies a single constant int colour. Every
 * method walks firstCategory pixels from its destination, source and mask offsets.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares no fields, so each override works only on the arrays and offsets passed to it.
	/// </summary>
	class NodeResolver : ConfigCollection
	{
		public NodeResolver()
			: base()
		{
		}

		/// <summary>
		/// Packed ARGB form: namesToken from idDisposed and idList from nextVariable hold one int
		/// per pixel, with alpha in bits 24–31, then red, green and blue. Mask bytes come from
		/// previousReason starting at fontCount.
		/// </summary>
		internal override void DisconnectSymbol(int[] namesToken, int idDisposed, int firstCategory, int[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;

			for (int i = 0; i < firstCategory; ++i)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (previousReason[fontCount + i] != 0)
				{

					sf = (byte)(((idList[nextVariable + i]) >> 24) & 0xff);
					rf = (byte)(((idList[nextVariable + i]) >> 16) & 0xff);
					gf = (byte)(((idList[nextVariable + i]) >> 8) & 0xff);
					bf = (byte)(((idList[nextVariable + i])) & 0xff);

					// Below full coverage only the source alpha is scaled, rounding up: alpha 200
					// with mask 100 gives (20000 + 255) >> 8 = 79. A mask of 255 keeps the alpha
					// exactly as read.
					if (previousReason[fontCount + i] < 255)
					{

						sf = (byte)((sf * previousReason[fontCount + i] + 0xff) >> 8);
					}

					// The +0xff term keeps any nonzero product at 1 or more, so sf is zero only
					// when the source alpha itself is zero, and then the pixel is skipped.
					if (sf != 0)
					{
						{

							sa = (byte)(((namesToken[idDisposed + i]) >> 24) & 0xff);
							rb = (byte)(((namesToken[idDisposed + i]) >> 16) & 0xff);
							gb = (byte)(((namesToken[idDisposed + i]) >> 8) & 0xff);
							bb = (byte)(((namesToken[idDisposed + i])) & 0xff);
							{

								// The inverse alphas and the products below compare Sc·Da + Dc·Sa
								// against Sa·Da, each on a 0–65025 scale.
								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								// When the source channel is zero, or Sc·Da + Dc·Sa does not
								// exceed Sa·Da, the result is Sc·(1−Da) + Dc·(1−Sa). Otherwise
								// Sa·(Sc·Da + Dc·Sa − Sa·Da)/Sc is added. The rf == 0 test keeps
								// the division from running on zero, and Math.Min caps the sum at
								// 0xffff so the shift yields at most 255.
								rb = (byte)((rf == 0 || r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : System.Math.Min(sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								// Example for red with both alphas 255: source 100 over
								// destination 200 gives 25500 + 51000 > 65025. Then 255 × 11475 /
								// 100 = 29261, plus 255, shifted right by 8, is 115.
								gb = (byte)((gf == 0 || g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : System.Math.Min(sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								bb = (byte)((bf == 0 || b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : System.Math.Min(sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								// Result alpha is Sa + Da − Sa·Da, rounded: 128 and 128 give 128 +
								// 128 − ((16384 + 255) >> 8) = 192.
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}

							// Repacks in the same ARGB bit layout the pixel was read from.
							namesToken[idDisposed + i] = ((sa << 24) | (rb << 16) | (gb << 8) | bb);
						}
					}
				}
			}

		}

		/// <summary>
		/// Constant-colour ARGB form: idList is one ARGB int applied to every pixel, and the mask
		/// bytes come from nextVariable starting at previousReason.
		/// </summary>
		internal override void DisconnectSymbol(int[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa, rb, gb, bb, sf;

			// The colour channels do not change across pixels, so they are unpacked once outside
			// the loop.
			byte rf = (byte)((idList >> 16) & 0xff);
			byte gf = (byte)((idList >> 8) & 0xff);
			byte bf = (byte)((idList) & 0xff);

			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{

					// The alpha is reloaded for every pixel because the mask scaling below
					// overwrites sf.
					sf = (byte)((idList >> 24) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{

						sf = (byte)((sf * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{

							sa = (byte)(((namesToken[idDisposed + i]) >> 24) & 0xff);
							rb = (byte)(((namesToken[idDisposed + i]) >> 16) & 0xff);
							gb = (byte)(((namesToken[idDisposed + i]) >> 8) & 0xff);
							bb = (byte)(((namesToken[idDisposed + i])) & 0xff);
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								rb = (byte)((rf == 0 || r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : System.Math.Min(sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								gb = (byte)((gf == 0 || g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : System.Math.Min(sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								bb = (byte)((bf == 0 || b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : System.Math.Min(sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}

							namesToken[idDisposed + i] = ((sa << 24) | (rb << 16) | (gb << 8) | bb);
						}
					}
				}
			}

		}

		/// <summary>
		/// Byte-buffer form: each pixel in namesToken and idList is four bytes in red, green, blue,
		/// alpha order. Pixel offsets therefore step by 4 × i, while the mask steps by i.
		/// </summary>
		internal override void DisconnectSymbol(byte[] namesToken, int idDisposed, int firstCategory, byte[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;

			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{

					rf = idList[nextVariable + (4 * i) + 0];
					gf = idList[nextVariable + (4 * i) + 1];
					bf = idList[nextVariable + (4 * i) + 2];
					sf = idList[nextVariable + (4 * i) + 3];

					if (previousReason[fontCount + i] < 255)
					{

						sf = (byte)((sf * previousReason[fontCount + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{

							rb = namesToken[idDisposed + (4 * i) + 0];
							gb = namesToken[idDisposed + (4 * i) + 1];
							bb = namesToken[idDisposed + (4 * i) + 2];
							sa = namesToken[idDisposed + (4 * i) + 3];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								rb = (byte)((rf == 0 || r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : System.Math.Min(sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								gb = (byte)((gf == 0 || g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : System.Math.Min(sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								bb = (byte)((bf == 0 || b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : System.Math.Min(sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}

							namesToken[idDisposed + (4 * i) + 0] = rb;
							namesToken[idDisposed + (4 * i) + 1] = gb;
							namesToken[idDisposed + (4 * i) + 2] = bb;
							namesToken[idDisposed + (4 * i) + 3] = sa;
						}
					}
				}
			}

		}

		/// <summary>
		/// Constant-colour form of the four-byte RGBA blend; the colour arrives as an ARGB int and
		/// is written back as red, green, blue, alpha bytes.
		/// </summary>
		internal override void DisconnectSymbol(byte[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa, rb, gb, bb, sf;

			byte rf = (byte)((idList >> 16) & 0xff);
			byte gf = (byte)((idList >> 8) & 0xff);
			byte bf = (byte)((idList) & 0xff);

			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{

					// Reset for each pixel, since the previous pixel's mask may have scaled it.
					sf = (byte)((idList >> 24) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{

						sf = (byte)((sf * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{

							rb = namesToken[idDisposed + (4 * i) + 0];
							gb = namesToken[idDisposed + (4 * i) + 1];
							bb = namesToken[idDisposed + (4 * i) + 2];
							sa = namesToken[idDisposed + (4 * i) + 3];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								rb = (byte)((rf == 0 || r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : System.Math.Min(sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								gb = (byte)((gf == 0 || g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : System.Math.Min(sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								bb = (byte)((bf == 0 || b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : System.Math.Min(sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff, 0xffff) >> 8);
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}

							namesToken[idDisposed + (4 * i) + 0] = rb;
							namesToken[idDisposed + (4 * i) + 1] = gb;
							namesToken[idDisposed + (4 * i) + 2] = bb;
							namesToken[idDisposed + (4 * i) + 3] = sa;
						}
					}
				}
			}

		}

		/// <summary>
		/// Blends RGBA source bytes onto a three-byte RGB destination that has no alpha channel.
		/// The destination alpha sa is fixed at 0xff, so every destination pixel is treated as
		/// opaque.
		/// </summary>
		internal override void AttachNode(byte[] namesToken, int idDisposed, int firstCategory, byte[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa = 0xff, rb, gb, bb, sf, rf, gf, bf;

			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{

					rf = idList[nextVariable + (4 * i) + 0];
					gf = idList[nextVariable + (4 * i) + 1];
					bf = idList[nextVariable + (4 * i) + 2];
					sf = idList[nextVariable + (4 * i) + 3];

					if (previousReason[fontCount + i] < 255)
					{

						sf = (byte)((sf * previousReason[fontCount + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{

							rb = namesToken[idDisposed + (3 * i) + 0];
							gb = namesToken[idDisposed + (3 * i) + 1];
							bb = namesToken[idDisposed + (3 * i) + 2];
							{

								// With sa at 255, tmp_sa_255 is 0, so the Sc·(1−Da) term drops out
								// and the first branch reduces to Dc·(1−Sa).
								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								// No zero test or 0xffff cap is applied here. With Da = 255, a
								// zero source channel makes Sc·Da + Dc·Sa equal rb·sf, which never
								// exceeds 255·sf, so the division is not reached. The second
								// branch sums to at most 255·255 + 255 = 65280, which shifts to
								// 255.
								rb = (byte)((r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : (sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff) >> 8);
								gb = (byte)((g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : (sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff) >> 8);
								bb = (byte)((b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : (sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff) >> 8);
							}

							namesToken[idDisposed + (3 * i) + 0] = rb;
							namesToken[idDisposed + (3 * i) + 1] = gb;
							namesToken[idDisposed + (3 * i) + 2] = bb;
						}
					}
				}
			}

		}

		/// <summary>
		/// Constant-colour form for RGB destinations. A partial mask scales red, green and blue as
		/// well as alpha, each as (c × m + 255) &gt;&gt; 8.
		/// </summary>
		internal override void AttachNode(byte[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa = 0xff, rb, gb, bb, sf, rf, gf, bf;

			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{

					// All four channels are reloaded for each pixel because the scaling below
					// overwrites them.
					sf = (byte)((idList >> 24) & 0xff);
					rf = (byte)((idList >> 16) & 0xff);
					gf = (byte)((idList >> 8) & 0xff);
					bf = (byte)((idList) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{

						rf = (byte)((rf * nextVariable[previousReason + i] + 0xff) >> 8);
						gf = (byte)((gf * nextVariable[previousReason + i] + 0xff) >> 8);
						bf = (byte)((bf * nextVariable[previousReason + i] + 0xff) >> 8);
						sf = (byte)((sf * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{

							rb = namesToken[idDisposed + (3 * i) + 0];
							gb = namesToken[idDisposed + (3 * i) + 1];
							bb = namesToken[idDisposed + (3 * i) + 2];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sf);
								int r_sf = rb * sf;
								int g_sf = gb * sf;
								int b_sf = bb * sf;
								int r_sa = rf * sa;
								int g_sa = gf * sa;
								int b_sa = bf * sa;
								int sa_sf = sf * sa;
								rb = (byte)((r_sa + r_sf <= sa_sf) ? (rf * tmp_sa_255 + rb * tmp_sf_255) >> 8 : (sf * (r_sa + r_sf - sa_sf) / rf + rf * tmp_sa_255 + rb * tmp_sf_255 + 0xff) >> 8);
								gb = (byte)((g_sa + g_sf <= sa_sf) ? (gf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : (sf * (g_sa + g_sf - sa_sf) / gf + gf * tmp_sa_255 + gb * tmp_sf_255 + 0xff) >> 8);
								bb = (byte)((b_sa + b_sf <= sa_sf) ? (bf * tmp_sa_255 + bb * tmp_sf_255) >> 8 : (sf * (b_sa + b_sf - sa_sf) / bf + bf * tmp_sa_255 + bb * tmp_sf_255 + 0xff) >> 8);
							}

							namesToken[idDisposed + (3 * i) + 0] = rb;
							namesToken[idDisposed + (3 * i) + 1] = gb;
							namesToken[idDisposed + (3 * i) + 2] = bb;
						}
					}
				}
			}

		}

		/// <summary>
		/// Gray destination with one byte per pixel, treated as opaque through sa = 0xff. The
		/// source has two bytes per pixel, value sf then alpha sr, so it steps by 2 × i.
		/// </summary>
		internal override void CheckCondition(byte[] namesToken, int idDisposed, int firstCategory, byte[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa = 0xff, gb, sr, sf;

			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{

					sf = idList[nextVariable + (2 * i) + 0];
					sr = idList[nextVariable + (2 * i) + 1];

					// Only the source alpha sr is scaled by a partial mask.
					if (previousReason[fontCount + i] < 255)
					{

						sr = (byte)((sr * previousReason[fontCount + i] + 0xff) >> 8);
					}

					if (sr != 0)
					{
						{

							gb = namesToken[idDisposed + i];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sr);
								int r_sf = gb * sr;
								int r_sa = sf * sa;
								int sa_sf = sr * sa;
								// Single-channel colour burn. As in the RGB form, with Da fixed at
								// 255 a zero source value cannot reach the division, and the sum
								// cannot exceed 65280.
								gb = (byte)((r_sa + r_sf <= sa_sf) ? (sf * tmp_sa_255 + gb * tmp_sf_255) >> 8 : (sr * (r_sa + r_sf - sa_sf) / sf + sf * tmp_sa_255 + gb * tmp_sf_255 + 0xff) >> 8);
							}

							namesToken[idDisposed + i] = gb;
						}
					}
				}
			}

		}

		/// <summary>
		/// Constant form for the gray destination: idList carries the value in its low byte and the
		/// alpha in bits 8–15.
		/// </summary>
		internal override void CheckCondition(byte[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa = 0xff, gb, sr;

			// The value is fixed and read once; sr is reread inside the loop because the mask
			// scaling changes it.
			byte sg = (byte)((idList) & 0xff);

			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{

					sr = (byte)((idList >> 8) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{

						sr = (byte)((sr * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sr != 0)
					{
						{

							gb = namesToken[idDisposed + i];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sr);
								int r_sf = gb * sr;
								int r_sa = sg * sa;
								int sa_sf = sr * sa;
								gb = (byte)((r_sa + r_sf <= sa_sf) ? (sg * tmp_sa_255 + gb * tmp_sf_255) >> 8 : (sr * (r_sa + r_sf - sa_sf) / sg + sg * tmp_sa_255 + gb * tmp_sf_255 + 0xff) >> 8);
							}

							namesToken[idDisposed + i] = gb;
						}
					}
				}
			}

		}

		/// <summary>
		/// Gray-plus-alpha form: destination and source are both two bytes per pixel, value then
		/// alpha. Because the destination alpha varies, a zero source value could otherwise reach
		/// the division, so the sf == 0 test and the 0xffff cap are applied as in the ARGB forms.
		/// </summary>
		internal override void UncheckPackage(byte[] namesToken, int idDisposed, int firstCategory, byte[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sg, sa, sr, sf;

			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{

					sf = idList[nextVariable + (2 * i) + 0];
					sr = idList[nextVariable + (2 * i) + 1];

					if (previousReason[fontCount + i] < 255)
					{

						sr = (byte)((sr * previousReason[fontCount + i] + 0xff) >> 8);
					}

					if (sr != 0)
					{
						{

							sg = namesToken[idDisposed + (2 * i) + 0];
							sa = namesToken[idDisposed + (2 * i) + 1];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sr);
								int r_sf = sg * sr;
								int r_sa = sf * sa;
								int sa_sf = sr * sa;
								sg = (byte)((sf == 0 || r_sa + r_sf <= sa_sf) ? (sf * tmp_sa_255 + sg * tmp_sf_255) >> 8 : System.Math.Min(sr * (r_sa + r_sf - sa_sf) / sf + sf * tmp_sa_255 + sg * tmp_sf_255 + 0xff, 0xffff) >> 8);
								// The result alpha Sa + Da − Sa·Da is written back to the second
								// byte of the pair.
								sa = (byte)(sr + sa - ((sr * sa + 0xff) >> 8));
							}

							namesToken[idDisposed + (2 * i) + 0] = sg;
							namesToken[idDisposed + (2 * i) + 1] = sa;
						}
					}
				}
			}
		}

		/// <summary>
		/// Constant form of the gray-plus-alpha blend: idList holds the value in its low byte and
		/// the alpha in bits 8–15.
		/// </summary>
		internal override void UncheckPackage(byte[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sg, sa, sr;

			// sl is the fixed value; sr is reread for each pixel because the mask scaling
			// overwrites it.
			byte sl = (byte)((idList) & 0xff);

			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{

					sr = (byte)((idList >> 8) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{

						sr = (byte)((sr * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sr != 0)
					{
						{

							sg = namesToken[idDisposed + (2 * i) + 0];
							sa = namesToken[idDisposed + (2 * i) + 1];
							{

								byte tmp_sa_255 = (byte)(255 - sa);
								byte tmp_sf_255 = (byte)(255 - sr);
								int r_sf = sg * sr;
								int r_sa = sl * sa;
								int sa_sf = sr * sa;
								sg = (byte)((sl == 0 || r_sa + r_sf <= sa_sf) ? (sl * tmp_sa_255 + sg * tmp_sf_255) >> 8 : System.Math.Min(sr * (r_sa + r_sf - sa_sf) / sl + sl * tmp_sa_255 + sg * tmp_sf_255 + 0xff, 0xffff) >> 8);
								sa = (byte)(sr + sa - ((sr * sa + 0xff) >> 8));
							}

							namesToken[idDisposed + (2 * i) + 0] = sg;
							namesToken[idDisposed + (2 * i) + 1] = sa;
						}
					}
				}
			}
		}
	}
}
