/*
 * Composites spans of source pixels onto destination pixel buffers in place. Each pixel is
 * weighted by a coverage byte from a mask array, and colors are combined with a premultiplied
 * multiply formula: source times backdrop, plus each color times the other's transparency. Every
 * method walks currentData pixels and skips any pixel whose mask byte, or whose source alpha after
 * scaling, is zero. The overloads differ in pixel layout: packed ARGB ints, four-byte pixels,
 * three-byte opaque pixels, one-byte opaque gray and two-byte gray-plus-alpha. Each layout has a
 * variant that takes a per-pixel source array and one that takes a single packed color.
 */
namespace SeldaZo
{
	/// <summary>
	/// Holds no fields; each override reads and writes only the arrays passed to it, so calls share
	/// no state.
	/// </summary>
	internal class ToolboxSet : DockingPaneConverter
	{
		#region Methods

		/// <summary>
		/// Blends packed ARGB ints from timerEnabled (from captionDisposed) into messageInitialized
		/// (from userDataCache), with one mask byte per pixel from outputToken at filterDisposed.
		/// All three indexes advance together, so every array must hold currentData entries past
		/// its offset.
		/// </summary>
		internal override void UpdateTextFile(int[] messageInitialized, int userDataCache, int currentData, int[] timerEnabled, int captionDisposed, byte[] outputToken, int filterDisposed)
		{
			// unchecked keeps the narrowing (byte) casts truncating rather than throwing if the
			// project enables overflow checking.
			unchecked
			{
				for (int _i = 0; _i < currentData; _i++)
				{
					// A zero mask byte means no coverage, so the destination pixel is left
					// untouched.
					if (outputToken[filterDisposed + _i] != 0)
					{
						byte pixelA = (byte)((timerEnabled[captionDisposed + _i] >> 24) & 0xff);
						byte pixelR = (byte)((timerEnabled[captionDisposed + _i] >> 16) & 0xff);
						byte pixelG = (byte)((timerEnabled[captionDisposed + _i] >> 8) & 0xff);
						byte pixelB = (byte)((timerEnabled[captionDisposed + _i] >> 0) & 0xff);

						// A full mask of 255 keeps source alpha as is. Partial coverage scales it
						// as (a*m+255)>>8; for example, alpha 255 with mask 128 gives
						// (32640+255)>>8 = 128.
						if (outputToken[filterDisposed + _i] < 255)
						{
							pixelA = (byte)((pixelA * outputToken[filterDisposed + _i] + 255) >> 8);
						}

						// Coverage can round alpha down to zero, in which case nothing is written
						// for this pixel.
						if (pixelA != 0)
						{
							// Premultiplies the source channels by alpha with the same +255
							// rounding; for example, red 200 at alpha 128 gives (25600+255)>>8 =
							// 100.
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							byte dstA = (byte)((messageInitialized[userDataCache + _i] >> 24) & 0xff);
							byte dstR = (byte)((messageInitialized[userDataCache + _i] >> 16) & 0xff);
							byte dstG = (byte)((messageInitialized[userDataCache + _i] >> 8) & 0xff);
							byte dstB = (byte)((messageInitialized[userDataCache + _i] >> 0) & 0xff);

							// A fully transparent destination takes the unpremultiplied source
							// color and alpha directly; otherwise the two are mixed.
							if (dstA != 0)
							{
								// Premultiplies the backdrop so that both operands of the blend
								// are in the same form.
								byte backR = (byte)((dstR * dstA + 255) >> 8);
								byte backG = (byte)((dstG * dstA + 255) >> 8);
								byte backB = (byte)((dstB * dstA + 255) >> 8);

								byte inverseSrcA = (byte)(255 - pixelA);
								byte inverseDstA = (byte)(255 - dstA);

								// Multiply in premultiplied form: src*back covers the overlap,
								// src*(255-dstA) the part with no backdrop, and back*(255-srcA)
								// the part the source leaves uncovered. With src and back both 100
								// and both alphas 128 (inverses 127): (10000+12700+12700+255)>>8 =
								// 139.
								dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
								dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
								dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

								// Result alpha is the union a_s + a_d - a_s*a_d; alphas 128 and
								// 128 give 256 - ((16384+255)>>8) = 256 - 64 = 192.
								dstA = (byte)(pixelA + dstA - ((pixelA * dstA + 255) >> 8));
							}
							else
							{
								dstR = pixelR;
								dstG = pixelG;
								dstB = pixelB;
								dstA = pixelA;
							}
							// Repacks with alpha in bits 24-31, red in 16-23, green in 8-15 and
							// blue in 0-7, the same layout read above. An alpha of 128 or more
							// makes the resulting int negative.
							messageInitialized[userDataCache + _i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
						}
					}
				}
			}
		}


		/// <summary>
		/// Same blend as the ARGB-array overload, but every covered pixel uses the single packed
		/// ARGB color timerEnabled, with the mask in captionDisposed at outputToken.
		/// </summary>
		internal override void UpdateTextFile(int[] messageInitialized, int userDataCache, int currentData, int timerEnabled, byte[] captionDisposed, int outputToken)
		{
			unchecked
			{
				// Color channels are unpacked once, outside the loop, since they do not change
				// from pixel to pixel.
				byte pixelR = (byte)((timerEnabled >> 16) & 0xff);
				byte pixelG = (byte)((timerEnabled >> 8) & 0xff);
				byte pixelB = (byte)((timerEnabled >> 0) & 0xff);

				for (int _i = 0; _i < currentData; _i++)
				{
					if (captionDisposed[outputToken + _i] != 0)
					{
						// Alpha is re-read for each pixel because the mask scaling below
						// overwrites it.
						byte pixelA = (byte)((timerEnabled >> 24) & 0xff);

						if (captionDisposed[outputToken + _i] < 255)
						{
							pixelA = (byte)((pixelA * captionDisposed[outputToken + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							byte dstA = (byte)((messageInitialized[userDataCache + _i] >> 24) & 0xff);
							byte dstR = (byte)((messageInitialized[userDataCache + _i] >> 16) & 0xff);
							byte dstG = (byte)((messageInitialized[userDataCache + _i] >> 8) & 0xff);
							byte dstB = (byte)((messageInitialized[userDataCache + _i] >> 0) & 0xff);

							if (dstA != 0)
							{
								byte backR = (byte)((dstR * dstA + 255) >> 8);
								byte backG = (byte)((dstG * dstA + 255) >> 8);
								byte backB = (byte)((dstB * dstA + 255) >> 8);

								byte inverseSrcA = (byte)(255 - pixelA);
								byte inverseDstA = (byte)(255 - dstA);

								dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
								dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
								dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

								dstA = (byte)(pixelA + dstA - ((pixelA * dstA + 255) >> 8));
							}
							else
							{
								dstR = pixelR;
								dstG = pixelG;
								dstB = pixelB;
								dstA = pixelA;
							}
							messageInitialized[userDataCache + _i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
						}
					}
				}
			}
		}


		/// <summary>
		/// Uses four-byte pixels in both buffers, stepped by _i*4 from their offsets, while the
		/// mask advances one byte per pixel. Source and destination bytes are both taken in blue,
		/// green, red, alpha order.
		/// </summary>
		internal override void UpdateTextFile(byte[] messageInitialized, int userDataCache, int currentData, byte[] timerEnabled, int captionDisposed, byte[] outputToken, int filterDisposed)
		{
			unchecked
			{
				for (int _i = 0; _i < currentData; _i++)
				{
					if (outputToken[filterDisposed + _i] != 0)
					{
						byte pixelA;
						byte pixelB = timerEnabled[captionDisposed + _i * 4];
						byte pixelG = timerEnabled[captionDisposed + _i * 4 + 1];
						byte pixelR = timerEnabled[captionDisposed + _i * 4 + 2];

						pixelA = timerEnabled[captionDisposed + _i * 4 + 3];

						if (outputToken[filterDisposed + _i] < 255)
						{
							pixelA = (byte)((pixelA * outputToken[filterDisposed + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							byte dstB = messageInitialized[userDataCache + _i * 4];
							byte dstG = messageInitialized[userDataCache + _i * 4 + 1];
							byte dstR = messageInitialized[userDataCache + _i * 4 + 2];
							byte dstA = messageInitialized[userDataCache + _i * 4 + 3];

							if (dstA != 0)
							{
								byte backR = (byte)((dstR * dstA + 255) >> 8);
								byte backG = (byte)((dstG * dstA + 255) >> 8);
								byte backB = (byte)((dstB * dstA + 255) >> 8);

								byte inverseSrcA = (byte)(255 - pixelA);
								byte inverseDstA = (byte)(255 - dstA);

								dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
								dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
								dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

								dstA = (byte)(pixelA + dstA - ((pixelA * dstA + 255) >> 8));
							}
							else
							{
								dstR = pixelR;
								dstG = pixelG;
								dstB = pixelB;
								dstA = pixelA;
							}
							// Writes back in blue, green, red, alpha order, matching how the
							// destination was read.
							messageInitialized[userDataCache + _i * 4] = dstB;
							messageInitialized[userDataCache + _i * 4 + 1] = dstG;
							messageInitialized[userDataCache + _i * 4 + 2] = dstR;
							messageInitialized[userDataCache + _i * 4 + 3] = dstA;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a single packed ARGB color into four-byte destination pixels, using the mask to
		/// weight each pixel.
		/// </summary>
		internal override void UpdateTextFile(byte[] messageInitialized, int userDataCache, int currentData, int timerEnabled, byte[] captionDisposed, int outputToken)
		{
			unchecked
			{
				byte pixelR = (byte)((timerEnabled >> 16) & 0xff);
				byte pixelG = (byte)((timerEnabled >> 8) & 0xff);
				byte pixelB = (byte)((timerEnabled >> 0) & 0xff);

				for (int _i = 0; _i < currentData; _i++)
				{
					if (captionDisposed[outputToken + _i] != 0)
					{
						byte pixelA = (byte)((timerEnabled >> 24) & 0xff);
						if (captionDisposed[outputToken + _i] < 255)
						{
							pixelA = (byte)((pixelA * captionDisposed[outputToken + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							// Byte 0 of each destination pixel is taken as red here, whereas the
							// two-array overload takes byte 0 as blue.
							byte dstR = messageInitialized[userDataCache + _i * 4];
							byte dstG = messageInitialized[userDataCache + _i * 4 + 1];
							byte dstB = messageInitialized[userDataCache + _i * 4 + 2];
							byte dstA = messageInitialized[userDataCache + _i * 4 + 3];

							if (dstA != 0)
							{
								byte backR = (byte)((dstR * dstA + 255) >> 8);
								byte backG = (byte)((dstG * dstA + 255) >> 8);
								byte backB = (byte)((dstB * dstA + 255) >> 8);

								byte inverseSrcA = (byte)(255 - pixelA);
								byte inverseDstA = (byte)(255 - dstA);

								dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
								dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
								dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

								dstA = (byte)(pixelA + dstA - ((pixelA * dstA + 255) >> 8));
							}
							else
							{
								dstR = pixelR;
								dstG = pixelG;
								dstB = pixelB;
								dstA = pixelA;
							}
							messageInitialized[userDataCache + _i * 4] = dstR;
							messageInitialized[userDataCache + _i * 4 + 1] = dstG;
							messageInitialized[userDataCache + _i * 4 + 2] = dstB;
							messageInitialized[userDataCache + _i * 4 + 3] = dstA;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends four-byte blue-green-red-alpha source pixels into three-byte destination pixels
		/// that carry no alpha, treating the destination as opaque.
		/// </summary>
		internal override void AddOutline(byte[] messageInitialized, int userDataCache, int currentData, byte[] timerEnabled, int captionDisposed, byte[] outputToken, int filterDisposed)
		{
			unchecked
			{
				// A fixed destination alpha of 255 makes inverseDstA zero, so the src*(255-dstA)
				// term drops out of the blend.
				byte dstA = 255;
				byte pixelA;
				byte pixelB;
				byte pixelG;
				byte pixelR;
				for (int _i = 0; _i < currentData; _i++)
				{
					if (outputToken[filterDisposed + _i] != 0)
					{
						pixelB = timerEnabled[captionDisposed + _i * 4];
						pixelG = timerEnabled[captionDisposed + _i * 4 + 1];
						pixelR = timerEnabled[captionDisposed + _i * 4 + 2];

						pixelA = timerEnabled[captionDisposed + _i * 4 + 3];

						if (outputToken[filterDisposed + _i] < 255)
						{
							pixelA = (byte)((pixelA * outputToken[filterDisposed + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							byte dstB = messageInitialized[userDataCache + _i * 3];
							byte dstG = messageInitialized[userDataCache + _i * 3 + 1];
							byte dstR = messageInitialized[userDataCache + _i * 3 + 2];

							// The backdrop is used without premultiplying, since (c*255+255)>>8
							// returns c unchanged for every byte value.
							byte backR = dstR;
							byte backG = dstG;
							byte backB = dstB;

							byte inverseSrcA = (byte)(255 - pixelA);
							byte inverseDstA = (byte)(255 - dstA);

							// Reduces to (src*back + back*(255-srcA) + 255)>>8. For example,
							// opaque red 200 over backdrop 100 gives (20000+0+255)>>8 = 79, a
							// darkened color.
							dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
							dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
							dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

							// Only the three color bytes are written; there is no alpha to update.
							messageInitialized[userDataCache + _i * 3] = dstB;
							messageInitialized[userDataCache + _i * 3 + 1] = dstG;
							messageInitialized[userDataCache + _i * 3 + 2] = dstR;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a single packed ARGB color over three-byte opaque destination pixels, read and
		/// written as red, green, blue rather than the blue-first order of the array overload.
		/// </summary>
		internal override void AddOutline(byte[] messageInitialized, int userDataCache, int currentData, int timerEnabled, byte[] captionDisposed, int outputToken)
		{
			unchecked
			{
				byte dstA = 255;
				byte pixelA;
				byte pixelR = (byte)((timerEnabled >> 16) & 0xff);
				byte pixelG = (byte)((timerEnabled >> 8) & 0xff);
				byte pixelB = (byte)((timerEnabled >> 0) & 0xff);

				for (int _i = 0; _i < currentData; _i++)
				{
					if (captionDisposed[outputToken + _i] != 0)
					{
						pixelA = (byte)((timerEnabled >> 24) & 0xff);
						if (captionDisposed[outputToken + _i] < 255)
						{
							pixelA = (byte)((pixelA * captionDisposed[outputToken + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcR = (byte)((pixelR * pixelA + 255) >> 8);
							byte srcG = (byte)((pixelG * pixelA + 255) >> 8);
							byte srcB = (byte)((pixelB * pixelA + 255) >> 8);

							byte dstR = messageInitialized[userDataCache + _i * 3];
							byte dstG = messageInitialized[userDataCache + _i * 3 + 1];
							byte dstB = messageInitialized[userDataCache + _i * 3 + 2];

							byte backR = dstR;
							byte backG = dstG;
							byte backB = dstB;

							byte inverseSrcA = (byte)(255 - pixelA);
							byte inverseDstA = (byte)(255 - dstA);

							dstR = (byte)((srcR * backR + srcR * inverseDstA + backR * inverseSrcA + 255) >> 8);
							dstG = (byte)((srcG * backG + srcG * inverseDstA + backG * inverseSrcA + 255) >> 8);
							dstB = (byte)((srcB * backB + srcB * inverseDstA + backB * inverseSrcA + 255) >> 8);

							messageInitialized[userDataCache + _i * 3] = dstR;
							messageInitialized[userDataCache + _i * 3 + 1] = dstG;
							messageInitialized[userDataCache + _i * 3 + 2] = dstB;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends two-byte gray-plus-alpha source pixels (gray at the even byte, alpha at the odd
		/// byte) onto one-byte opaque gray destination pixels.
		/// </summary>
		internal override void ListVector(byte[] messageInitialized, int userDataCache, int currentData, byte[] timerEnabled, int captionDisposed, byte[] outputToken, int filterDisposed)
		{
			unchecked
			{
				// Despite its name, this is the destination's fixed alpha of 255, which zeroes
				// inverseDstA; the source alpha is held in pixelA_local.
				byte pixelA = 255;
				byte pixelL;
				byte pixelA_local;
				for (int _i = 0; _i < currentData; _i++)
				{
					if (outputToken[filterDisposed + _i] != 0)
					{
						pixelL = timerEnabled[captionDisposed + _i * 2];
						pixelA_local = timerEnabled[captionDisposed + _i * 2 + 1];

						if (outputToken[filterDisposed + _i] < 255)
						{
							pixelA_local = (byte)((pixelA_local * outputToken[filterDisposed + _i] + 255) >> 8);
						}

						if (pixelA_local != 0)
						{
							byte srcGray = (byte)((pixelL * pixelA_local + 255) >> 8);
							byte dstR = messageInitialized[userDataCache + _i];
							byte backR = dstR;

							byte inverseSrcA = (byte)(255 - pixelA_local);
							byte inverseDstA = (byte)(255 - pixelA);
							// Same single-channel multiply as the color overloads over an opaque
							// backdrop; for example, gray 200 at full alpha over 100 gives 79.
							dstR = (byte)((srcGray * backR + srcGray * inverseDstA + backR * inverseSrcA + 255) >> 8);

							messageInitialized[userDataCache + _i] = dstR;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a packed gray color, with gray in bits 0-7 and alpha in bits 8-15, onto one-byte
		/// opaque gray destination pixels through the mask.
		/// </summary>
		internal override void ListVector(byte[] messageInitialized, int userDataCache, int currentData, int timerEnabled, byte[] captionDisposed, int outputToken)
		{
			unchecked
			{
				byte dstA = 255;
				byte pixelA;
				byte pixelGray = (byte)((timerEnabled >> 0) & 0xff);
				for (int _i = 0; _i < currentData; _i++)
				{
					if (captionDisposed[outputToken + _i] != 0)
					{
						// Alpha comes from bits 8-15 here, not 24-31 as in the ARGB overloads, and
						// is re-read for each pixel because mask scaling overwrites it.
						pixelA = (byte)((timerEnabled >> 8) & 0xff);
						if (captionDisposed[outputToken + _i] < 255)
						{
							pixelA = (byte)((pixelA * captionDisposed[outputToken + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcGray = (byte)((pixelGray * pixelA + 255) >> 8);
							byte dstR = messageInitialized[userDataCache + _i];
							byte backR = dstR;

							byte inverseSrcA = (byte)(255 - pixelA);
							byte inverseDstA = (byte)(255 - dstA);
							dstR = (byte)((srcGray * backR + srcGray * inverseDstA + backR * inverseSrcA + 255) >> 8);

							messageInitialized[userDataCache + _i] = dstR;
						}
					}
				}
			}
		}


		/// <summary>
		/// Uses two-byte gray-plus-alpha pixels in both source and destination, so unlike the
		/// one-byte overloads the destination alpha is read and updated.
		/// </summary>
		internal override void RebuildOptions(byte[] messageInitialized, int userDataCache, int currentData, byte[] timerEnabled, int captionDisposed, byte[] outputToken, int filterDisposed)
		{
			unchecked
			{
				for (int _i = 0; _i < currentData; _i++)
				{
					if (outputToken[filterDisposed + _i] != 0)
					{
						byte pixelL = timerEnabled[captionDisposed + _i * 2];
						byte pixelA_local = timerEnabled[captionDisposed + _i * 2 + 1];

						if (outputToken[filterDisposed + _i] < 255)
						{
							pixelA_local = (byte)((pixelA_local * outputToken[filterDisposed + _i] + 255) >> 8);
						}

						if (pixelA_local != 0)
						{
							byte srcGray = (byte)((pixelL * pixelA_local + 255) >> 8);

							byte dstL = messageInitialized[userDataCache + _i * 2];
							byte dstA = messageInitialized[userDataCache + _i * 2 + 1];
							// The destination gray is used as is, without premultiplying by dstA,
							// and there is no separate branch for a fully transparent destination.
							byte backL = dstL;

							byte inverseSrcA = (byte)(255 - pixelA_local);
							byte inverseDstA = (byte)(255 - dstA);

							dstL = (byte)((srcGray * backL + srcGray * inverseDstA + backL * inverseSrcA + 255) >> 8);
							// Alpha union as in the ARGB overloads; a transparent destination
							// (dstA 0) ends with the source alpha, for example 128 + 0 -
							// ((0+255)>>8) = 128.
							dstA = (byte)(pixelA_local + dstA - ((pixelA_local * dstA + 255) >> 8));

							messageInitialized[userDataCache + _i * 2] = dstL;
							messageInitialized[userDataCache + _i * 2 + 1] = dstA;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a packed gray color (gray in bits 0-7, alpha in bits 8-15) onto two-byte
		/// gray-plus-alpha destination pixels, with the same channel and alpha handling as the
		/// two-array overload.
		/// </summary>
		internal override void RebuildOptions(byte[] messageInitialized, int userDataCache, int currentData, int timerEnabled, byte[] captionDisposed, int outputToken)
		{
			unchecked
			{
				byte pixelA;
				byte pixelGray = (byte)((timerEnabled >> 0) & 0xff);

				for (int _i = 0; _i < currentData; _i++)
				{
					if (captionDisposed[outputToken + _i] != 0)
					{
						// Re-read for each pixel because partial coverage scales it in place.
						pixelA = (byte)((timerEnabled >> 8) & 0xff);
						if (captionDisposed[outputToken + _i] < 255)
						{
							pixelA = (byte)((pixelA * captionDisposed[outputToken + _i] + 255) >> 8);
						}

						if (pixelA != 0)
						{
							byte srcGray = (byte)((pixelGray * pixelA + 255) >> 8);
							byte dstL = messageInitialized[userDataCache + _i * 2];
							byte dstA = messageInitialized[userDataCache + _i * 2 + 1];
							byte backL = dstL;

							byte inverseSrcA = (byte)(255 - pixelA);
							byte inverseDstA = (byte)(255 - dstA);

							dstL = (byte)((srcGray * backL + srcGray * inverseDstA + backL * inverseSrcA + 255) >> 8);
							dstA = (byte)(pixelA + dstA - ((pixelA * dstA + 255) >> 8));

							messageInitialized[userDataCache + _i * 2] = dstL;
							messageInitialized[userDataCache + _i * 2 + 1] = dstA;
						}
					}
				}
			}
		}
		#endregion
	}
}
