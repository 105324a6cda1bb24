/*
 * Multiply-blends a source into a destination buffer in place under an 8-bit coverage mask.
 * Overloads cover per-pixel or single packed-color sources and packed-int ARGB, 4-byte RGBA,
 * 3-byte opaque RGB, 1-byte gray and 2-byte gray-plus-alpha destinations. Each overload skips
 * pixels whose mask byte is 0, scales only the source alpha by the mask, skips pixels whose scaled
 * alpha is 0, premultiplies, and computes S·D + S·(1−Da) + D·(1−Sa) in bytes. Destinations with
 * alpha then take the screened combined alpha and are divided back by it. A fully transparent
 * destination pixel instead takes the source color and scaled alpha directly.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Multiply blending.
	/// </summary>
	internal class MenuList : TeltanexSettings
	{
		public MenuList()
		{
		}

		/// <summary>
		/// Destination topOffset from scopeSession and source opStatus from tag hold packed ARGB
		/// ints with alpha in bits 24–31. The mask cachePtr from bridgeManager has one byte per
		/// pixel, and workloadIndex pixels are processed.
		/// </summary>
		internal override void SaveAddin(int[] topOffset, int scopeSession, int workloadIndex, int[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte _a;
			byte _r;
			byte _g;
			byte _b;
			byte t1;
			byte t2;
			byte t3;
			byte t4;
			byte g1;
			byte b1;
			byte novo;
			byte ia;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					sa = (byte)((opStatus[tag + _i] >> 24) & 0xFF);
					sr = (byte)((opStatus[tag + _i] >> 16) & 0xFF);
					sg = (byte)((opStatus[tag + _i] >> 8) & 0xFF);
					sb = (byte)(opStatus[tag + _i] & 0xFF);
					// Unlike the screen blend, coverage scales only the source alpha; the color
					// channels stay as read and are weighted through alpha in the premultiply
					// below.
					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						sa = (byte)((sa * cachePtr[bridgeManager + _i] + 0xFF) >> 8);

					}
					// After masking, a transparent source leaves the destination unchanged.
					if (sa == 0x00) continue;
					t1 = (byte)((sr * sa + 0xFF) >> 8);
					t2 = (byte)((sg * sa + 0xFF) >> 8);
					t3 = (byte)((sb * sa + 0xFF) >> 8);
					_a = (byte)((topOffset[scopeSession + _i] >> 24) & 0xFF);
					_r = (byte)((topOffset[scopeSession + _i] >> 16) & 0xFF);
					_g = (byte)((topOffset[scopeSession + _i] >> 8) & 0xFF);
					_b = (byte)(topOffset[scopeSession + _i] & 0xFF);
					// A transparent destination takes the source directly, which also avoids a
					// division by a zero combined alpha.
					if (_a != 0x00)
					{
						// destination pixel        
						t4 = (byte)((_r * _a + 0xFF) >> 8);
						g1 = (byte)((_g * _a + 0xFF) >> 8);
						b1 = (byte)((_b * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - sa);

						ia = (byte)(0xFF - _a);

						// Multiply with both alphas: the product term darkens where both layers
						// are present, and the t1*ia and t4*novo terms keep each color where the
						// other layer is transparent. With opaque pixels, t1 200 and t4 100 give
						// (20000+255)>>8 = 79.
						_r = (byte)((t1 * t4 + t1 * ia + t4 * novo + 0xFF) >> 8);

						_g = (byte)((t2 * g1 + t2 * ia + g1 * novo + 0xFF) >> 8);

						_b = (byte)((t3 * b1 + t3 * ia + b1 * novo + 0xFF) >> 8);

						// The combined alpha is the screen of both alphas and is nonzero here, so
						// the divisions below cannot divide by zero; the results are clamped at
						// 255 before the byte cast.
						_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
						_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
						_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
						_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);
					}
					else
					{
						// The destination was empty: copy the source color and the mask-scaled
						// source alpha.
						_r = sr;
						_g = sg;
						_b = sb;
						_a = sa;
					}
					topOffset[scopeSession + _i] = ((_a << 24) + (_r << 16) + (_g << 8) + _b);
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB color: red, green and blue are extracted once before the loop because
		/// the mask changes only alpha, which is re-extracted per pixel.
		/// </summary>
		internal override void SaveAddin(int[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte _a;
			byte _r;
			byte _g;
			byte _b;
			byte t1;
			byte t2;
			byte t3;
			byte t4;
			byte g1;
			byte b1;
			byte novo;
			byte ia;
			byte sa;
			byte sr = (byte)((opStatus >> 16) & 0xFF);
			byte sg = (byte)((opStatus >> 8) & 0xFF);
			byte sb = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						sa = (byte)((sa * tag[cachePtr + _i] + 0xFF) >> 8);

					}
					if (sa == 0x00) continue;
					t1 = (byte)((sr * sa + 0xFF) >> 8);
					t2 = (byte)((sg * sa + 0xFF) >> 8);
					t3 = (byte)((sb * sa + 0xFF) >> 8);
					_a = (byte)((topOffset[scopeSession + _i] >> 24) & 0xFF);
					_r = (byte)((topOffset[scopeSession + _i] >> 16) & 0xFF);
					_g = (byte)((topOffset[scopeSession + _i] >> 8) & 0xFF);
					_b = (byte)(topOffset[scopeSession + _i] & 0xFF);
					if (_a != 0x00)
					{
						// destination pixel        
						t4 = (byte)((_r * _a + 0xFF) >> 8);
						g1 = (byte)((_g * _a + 0xFF) >> 8);
						b1 = (byte)((_b * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - sa);

						ia = (byte)(0xFF - _a);

						_r = (byte)((t1 * t4 + t1 * ia + t4 * novo + 0xFF) >> 8);

						_g = (byte)((t2 * g1 + t2 * ia + g1 * novo + 0xFF) >> 8);

						_b = (byte)((t3 * b1 + t3 * ia + b1 * novo + 0xFF) >> 8);

						_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
						_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
						_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
						_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);
					}
					else
					{
						_r = sr;
						_g = sg;
						_b = sb;
						_a = sa;
					}
					topOffset[scopeSession + _i] = ((_a << 24) + (_r << 16) + (_g << 8) + _b);
				}
			}
		}
		/// <summary>
		/// Source and destination are 4 bytes per pixel in R, G, B, A order, at tag + 4*i and
		/// scopeSession + 4*i; the mask is one byte per pixel.
		/// </summary>
		internal override void SaveAddin(byte[] topOffset, int scopeSession, int workloadIndex, byte[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte _a;
			byte _r;
			byte _g;
			byte _b;
			byte t1;
			byte t2;
			byte t3;
			byte t4;
			byte g1;
			byte b1;
			byte novo;
			byte ia;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					sr = opStatus[tag + 4 * _i];
					sg = opStatus[tag + 4 * _i + 1];
					sb = opStatus[tag + 4 * _i + 2];
					sa = opStatus[tag + 4 * _i + 3];

					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						sa = (byte)((sa * cachePtr[bridgeManager + _i] + 0xFF) >> 8);

					}
					if (sa == 0x00) continue;
					t1 = (byte)((sr * sa + 0xFF) >> 8);
					t2 = (byte)((sg * sa + 0xFF) >> 8);
					t3 = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 4 * _i];
					_g = topOffset[scopeSession + 4 * _i + 1];
					_b = topOffset[scopeSession + 4 * _i + 2];
					_a = topOffset[scopeSession + 4 * _i + 3];

					if (_a != 0x00)
					{
						// destination pixel        
						t4 = (byte)((_r * _a + 0xFF) >> 8);
						g1 = (byte)((_g * _a + 0xFF) >> 8);
						b1 = (byte)((_b * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - sa);

						ia = (byte)(0xFF - _a);

						_r = (byte)((t1 * t4 + t1 * ia + t4 * novo + 0xFF) >> 8);

						_g = (byte)((t2 * g1 + t2 * ia + g1 * novo + 0xFF) >> 8);

						_b = (byte)((t3 * b1 + t3 * ia + b1 * novo + 0xFF) >> 8);

						_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
						_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
						_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
						_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);
					}
					else
					{
						_r = sr;
						_g = sg;
						_b = sb;
						_a = sa;
					}
					topOffset[scopeSession + 4 * _i] = (_r);
					topOffset[scopeSession + 4 * _i + 1] = (_g);
					topOffset[scopeSession + 4 * _i + 2] = (_b);
					topOffset[scopeSession + 4 * _i + 3] = (_a);
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB color onto a 4-byte R, G, B, A destination; the color is extracted
		/// once and the alpha per pixel.
		/// </summary>
		internal override void SaveAddin(byte[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte _a;
			byte _r;
			byte _g;
			byte _b;
			byte t1;
			byte t2;
			byte t3;
			byte t4;
			byte g1;
			byte b1;
			byte novo;
			byte ia;
			byte sa;
			byte sr = (byte)((opStatus >> 16) & 0xFF);
			byte sg = (byte)((opStatus >> 8) & 0xFF);
			byte sb = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						sa = (byte)((sa * tag[cachePtr + _i] + 0xFF) >> 8);

					}

					if (sa == 0x00) continue;

					t1 = (byte)((sr * sa + 0xFF) >> 8);
					t2 = (byte)((sg * sa + 0xFF) >> 8);
					t3 = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 4 * _i];
					_g = topOffset[scopeSession + 4 * _i + 1];
					_b = topOffset[scopeSession + 4 * _i + 2];
					_a = topOffset[scopeSession + 4 * _i + 3];

					if (_a != 0x00)
					{
						// destination pixel        
						t4 = (byte)((_r * _a + 0xFF) >> 8);
						g1 = (byte)((_g * _a + 0xFF) >> 8);
						b1 = (byte)((_b * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - sa);

						ia = (byte)(0xFF - _a);

						_r = (byte)((t1 * t4 + t1 * ia + t4 * novo + 0xFF) >> 8);

						_g = (byte)((t2 * g1 + t2 * ia + g1 * novo + 0xFF) >> 8);

						_b = (byte)((t3 * b1 + t3 * ia + b1 * novo + 0xFF) >> 8);

						_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
						_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
						_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
						_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);
					}
					else
					{
						_r = sr;
						_g = sg;
						_b = sb;
						_a = sa;
					}
					topOffset[scopeSession + 4 * _i] = (_r);
					topOffset[scopeSession + 4 * _i + 1] = (_g);
					topOffset[scopeSession + 4 * _i + 2] = (_b);
					topOffset[scopeSession + 4 * _i + 3] = (_a);
				}
			}
		}

		/// <summary>
		/// 3-byte opaque RGB destination at scopeSession + 3*i with a 4-byte R, G, B, A source. _a
		/// is fixed at 255, so the destination bytes serve directly as premultiplied color and
		/// nothing is divided back.
		/// </summary>
		internal override void CloseConfig(byte[] topOffset, int scopeSession, int workloadIndex, byte[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			byte _a = 0xFF;
			byte _r;
			byte _g;
			byte _b;
			byte lg;
			byte lf;
			byte l;
			byte ll;
			byte lm;
			byte ln;
			byte novo;
			byte ia;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					sr = opStatus[tag + 4 * _i];
					sg = opStatus[tag + 4 * _i + 1];
					sb = opStatus[tag + 4 * _i + 2];
					sa = opStatus[tag + 4 * _i + 3];

					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						sa = (byte)((sa * cachePtr[bridgeManager + _i] + 0xFF) >> 8);

					}
					if (sa == 0x00) continue;

					ll = (byte)((sr * sa + 0xFF) >> 8);
					lm = (byte)((sg * sa + 0xFF) >> 8);
					ln = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 3 * _i];
					_g = topOffset[scopeSession + 3 * _i + 1];
					_b = topOffset[scopeSession + 3 * _i + 2];
					lg = _r;
					lf = _g;
					l = _b;
					// inverted alpha values        
					novo = (byte)(0xFF - sa);

					// Always 0 because _a is the constant 255, which drops the ll*ia terms below.
					ia = (byte)(0xFF - _a);

					// For example, a white source at alpha 128 has ll 128 and novo 127, and over a
					// destination of 200 it gives (25600 + 0 + 25400 + 255)>>8 = 200, so white
					// leaves the destination as it was.
					_r = (byte)((ll * lg + ll * ia + lg * novo + 0xFF) >> 8);

					_g = (byte)((lm * lf + lm * ia + lf * novo + 0xFF) >> 8);

					_b = (byte)((ln * l + ln * ia + l * novo + 0xFF) >> 8);

					topOffset[scopeSession + 3 * _i] = (_r);
					topOffset[scopeSession + 3 * _i + 1] = (_g);
					topOffset[scopeSession + 3 * _i + 2] = (_b);
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB color onto the 3-byte opaque RGB destination; red, green and blue are
		/// extracted once and alpha per pixel.
		/// </summary>
		internal override void CloseConfig(byte[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			byte _a = 0xFF;
			byte _r;
			byte _g;
			byte _b;
			byte lg;
			byte lf;
			byte l;
			byte ll;
			byte lm;
			byte ln;
			byte novo;
			byte ia;
			sr = (byte)((opStatus >> 16) & 0xFF);
			sg = (byte)((opStatus >> 8) & 0xFF);
			sb = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						sa = (byte)((sa * tag[cachePtr + _i] + 0xFF) >> 8);

					}
					if (sa == 0x00) continue;

					ll = (byte)((sr * sa + 0xFF) >> 8);
					lm = (byte)((sg * sa + 0xFF) >> 8);
					ln = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 3 * _i];
					_g = topOffset[scopeSession + 3 * _i + 1];
					_b = topOffset[scopeSession + 3 * _i + 2];
					lg = _r;
					lf = _g;
					l = _b;
					// inverted alpha values        
					novo = (byte)(0xFF - sa);

					ia = (byte)(0xFF - _a);

					_r = (byte)((ll * lg + ll * ia + lg * novo + 0xFF) >> 8);

					_g = (byte)((lm * lf + lm * ia + lf * novo + 0xFF) >> 8);

					_b = (byte)((ln * l + ln * ia + l * novo + 0xFF) >> 8);

					topOffset[scopeSession + 3 * _i] = (_r);
					topOffset[scopeSession + 3 * _i + 1] = (_g);
					topOffset[scopeSession + 3 * _i + 2] = (_b);
				}
			}
		}

		/// <summary>
		/// 1-byte gray destination treated as opaque through sa = 255. The source is 2 bytes per
		/// pixel, the value t1 and then the alpha ln; only ln is scaled by the mask.
		/// </summary>
		internal override void JoinDeployment(byte[] topOffset, int scopeSession, int workloadIndex, byte[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte sa = 0xFF;
			byte _l;
			byte ln;
			byte t1;
			byte ll;
			byte novo;
			byte ia;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					t1 = opStatus[tag + 2 * _i];
					ln = opStatus[tag + 2 * _i + 1];
					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						ln = (byte)((ln * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
					}
					// ln is the source alpha; zero after masking means no change.
					if (ln == 0x00) continue;
					ll = (byte)((t1 * ln + 0xFF) >> 8);
					_l = topOffset[scopeSession + _i];
					// inverted alpha values        
					novo = (byte)(0xFF - ln);

					ia = (byte)(0xFF - sa);

					// ia is 0 here, so the result is the product ll*_l plus the destination
					// weighted by the source's transparency novo.
					_l = (byte)((ll * _l + ll * ia + _l * novo + 0xFF) >> 8);

					topOffset[scopeSession + _i] = (_l);
				}
			}
		}

		/// <summary>
		/// Solid gray source: the low byte of opStatus is the value ln, extracted once, and bits
		/// 8–15 are the alpha t1, which the mask scales per pixel.
		/// </summary>
		internal override void JoinDeployment(byte[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte sa = 0xFF;
			byte _l;
			byte t1;
			byte ll;
			byte novo;
			byte ia;
			byte ln = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					t1 = (byte)((opStatus >> 8) & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						t1 = (byte)((t1 * tag[cachePtr + _i] + 0xFF) >> 8);
					}
					if (t1 == 0x00) continue;
					ll = (byte)((ln * t1 + 0xFF) >> 8);
					_l = topOffset[scopeSession + _i];
					// inverted alpha values        
					novo = (byte)(0xFF - t1);

					ia = (byte)(0xFF - sa);

					_l = (byte)((ll * _l + ll * ia + _l * novo + 0xFF) >> 8);

					topOffset[scopeSession + _i] = (_l);
				}
			}
		}
		/// <summary>
		/// 2-byte destination holding the value and then the alpha at scopeSession + 2*i. The
		/// source is also 2 bytes, the value t1 and then the alpha ln.
		/// </summary>
		internal override void OrderPane(byte[] topOffset, int scopeSession, int workloadIndex, byte[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte _l;
			byte _a;
			byte t1;
			byte ln;
			byte ll;
			byte lg;
			byte novo;
			byte ia;
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					t1 = opStatus[tag + 2 * _i];
					ln = opStatus[tag + 2 * _i + 1];
					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						ln = (byte)((ln * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
					}
					if (ln == 0x00) continue;
					ll = (byte)((t1 * ln + 0xFF) >> 8);
					_l = topOffset[scopeSession + 2 * _i];
					_a = topOffset[scopeSession + 2 * _i + 1];

					// An empty destination takes the source value and the scaled alpha as they
					// are.
					if (_a != 0)
					{
						lg = (byte)((_l * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - ln);

						ia = (byte)(0xFF - _a);

						_l = (byte)((ll * lg + ll * ia + lg * novo + 0xFF) >> 8);

						// The screened combined alpha is nonzero because ln is; the value is then
						// divided back by it and clamped at 255.
						_a = (byte)(ln + _a - ((ln * _a + 0xFF) >> 8));
						_l = (byte)System.Math.Min(0xFF, _l * 0xFF / _a);
					}
					else
					{
						_l = t1;
						_a = ln;
					}
					topOffset[scopeSession + 2 * _i] = (_l);
					topOffset[scopeSession + 2 * _i + 1] = (_a);
				}
			}
		}
		/// <summary>
		/// Solid gray source onto the 2-byte value-plus-alpha destination. The opStatus low byte is
		/// the value ln, fixed for all pixels, and bits 8–15 are the alpha t1, which the mask
		/// scales per pixel.
		/// </summary>
		internal override void OrderPane(byte[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte _l;
			byte _a;
			byte t1;
			byte ll;
			byte lg;
			byte novo;
			byte ia;
			byte ln = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					t1 = (byte)((opStatus >> 8) & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						t1 = (byte)((t1 * tag[cachePtr + _i] + 0xFF) >> 8);
					}
					if (t1 == 0x00) continue;
					ll = (byte)((ln * t1 + 0xFF) >> 8);
					_l = topOffset[scopeSession + 2 * _i];
					_a = topOffset[scopeSession + 2 * _i + 1];

					if (_a != 0)
					{
						lg = (byte)((_l * _a + 0xFF) >> 8);
						// inverted alpha values        
						novo = (byte)(0xFF - t1);

						ia = (byte)(0xFF - _a);

						// The same multiply formula as the color overloads, applied to the single
						// channel with the destination premultiplied by its own alpha.
						_l = (byte)((ll * lg + ll * ia + lg * novo + 0xFF) >> 8);

						_a = (byte)(t1 + _a - ((t1 * _a + 0xFF) >> 8));
						_l = (byte)System.Math.Min(0xFF, _l * 0xFF / _a);
					}
					else
					{
						_l = ln;
						_a = t1;
					}
					topOffset[scopeSession + 2 * _i] = (_l);
					topOffset[scopeSession + 2 * _i + 1] = (_a);
				}
			}
		}
	}
}
