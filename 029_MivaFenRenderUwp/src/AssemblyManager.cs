/*
 * Screen-blends a source into a destination buffer in place, one pixel at a time, under an 8-bit
 * coverage mask. Each overload pairs a source kind (per-pixel buffer or one packed color) with a
 * destination layout (packed-int ARGB, 4-byte RGBA, 3-byte opaque RGB or 1-byte gray). Every
 * overload follows the same path: skip pixels whose mask byte is 0, scale the source by the mask
 * when it is below 255, skip pixels whose alpha is then 0, premultiply both sides and combine with
 * a + b − ab. Destinations with an alpha channel are then divided back by the combined alpha.
 * Products use (x*y+255)>>8 as an integer approximation of x*y/255.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Screen blending.
	/// </summary>
	internal class AssemblyManager : TeltanexSettings
	{
		public AssemblyManager()
		{
		}

		/// <summary>
		/// Packed-int overload: source pixel i is opStatus[tag + i] and destination pixel i is
		/// topOffset[scopeSession + i], both with alpha in bits 24–31 followed by red, green and
		/// blue. The mask byte is cachePtr[bridgeManager + i], and workloadIndex is the pixel
		/// count. The destination is overwritten in place.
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
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				// A zero mask byte leaves the destination pixel untouched; a mask of 255 uses the
				// source as read.
				if (cachePtr[bridgeManager + _i] != 0)
				{
					sa = (byte)((opStatus[tag + _i] >> 24) & 0xFF);
					sr = (byte)((opStatus[tag + _i] >> 16) & 0xFF);
					sg = (byte)((opStatus[tag + _i] >> 8) & 0xFF);
					sb = (byte)(opStatus[tag + _i] & 0xFF);
					// Partial coverage scales all four source channels, not only alpha; for
					// example, mask 128 and sr 200 give (200*128+255)>>8 = 100.
					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						sr = (byte)((sr * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sg = (byte)((sg * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sb = (byte)((sb * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sa = (byte)((sa * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
					}
					// After scaling, a transparent source has nothing to add, and skipping here
					// also keeps the divisor used further down nonzero.
					if (sa == 0x00) continue;
					// Premultiply the source color by its alpha; for example, 255*255 gives 255
					// and 128*255 gives 128 under (x*y+255)>>8.
					t1 = (byte)((sr * sa + 0xFF) >> 8);
					t2 = (byte)((sg * sa + 0xFF) >> 8);
					t3 = (byte)((sb * sa + 0xFF) >> 8);
					_a = (byte)((topOffset[scopeSession + _i] >> 24) & 0xFF);
					_r = (byte)((topOffset[scopeSession + _i] >> 16) & 0xFF);
					_g = (byte)((topOffset[scopeSession + _i] >> 8) & 0xFF);
					_b = (byte)(topOffset[scopeSession + _i] & 0xFF);
					// destination pixel
					t4 = (byte)((_r * _a + 0xFF) >> 8);
					g1 = (byte)((_g * _a + 0xFF) >> 8);
					b1 = (byte)((_b * _a + 0xFF) >> 8);

					// Screen per channel, a + b − a*b/255, which is never darker than either
					// input; for example, 100 and 128 give 100 + 128 − 50 = 178.
					_r = (byte)(t1 + t4 - ((t1 * t4 + 0xFF) >> 8));

					_g = (byte)(t2 + g1 - ((t2 * g1 + 0xFF) >> 8));

					_b = (byte)(t3 + b1 - ((t3 * b1 + 0xFF) >> 8));

					// Combined alpha uses the same screen formula and is at least 1 because sa is
					// nonzero here, so the three divisions that follow cannot divide by zero.
					_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
					// Un-premultiply by the combined alpha, clamped at 255 so the byte cast cannot
					// wrap.
					_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
					_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
					_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);

					// For alpha of 128 or more, the shifted alpha sets the int's sign bit, which
					// still gives the ARGB bit pattern that was read.
					topOffset[scopeSession + _i] = ((_a << 24) + (_r << 16) + (_g << 8) + _b);
				}
			}
		}

		/// <summary>
		/// Solid-color overload: opStatus is one packed ARGB color for every pixel, tag is the mask
		/// array and cachePtr is its start index. The color is re-extracted each iteration because
		/// mask scaling overwrites the channel locals.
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
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					sr = (byte)((opStatus >> 16) & 0xFF);
					sg = (byte)((opStatus >> 8) & 0xFF);
					sb = (byte)(opStatus & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						sr = (byte)((sr * tag[cachePtr + _i] + 0xFF) >> 8);
						sg = (byte)((sg * tag[cachePtr + _i] + 0xFF) >> 8);
						sb = (byte)((sb * tag[cachePtr + _i] + 0xFF) >> 8);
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
					// destination pixel
					t4 = (byte)((_r * _a + 0xFF) >> 8);
					g1 = (byte)((_g * _a + 0xFF) >> 8);
					b1 = (byte)((_b * _a + 0xFF) >> 8);

					_r = (byte)(t1 + t4 - ((t1 * t4 + 0xFF) >> 8));

					_g = (byte)(t2 + g1 - ((t2 * g1 + 0xFF) >> 8));

					_b = (byte)(t3 + b1 - ((t3 * b1 + 0xFF) >> 8));

					_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
					_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
					_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
					_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);

					topOffset[scopeSession + _i] = ((_a << 24) + (_r << 16) + (_g << 8) + _b);
				}
			}
		}

		/// <summary>
		/// Byte-buffer overload: source and destination are 4 bytes per pixel in R, G, B, A order,
		/// at tag + 4*i and scopeSession + 4*i, while the mask stays one byte per pixel.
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
						sr = (byte)((sr * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sg = (byte)((sg * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sb = (byte)((sb * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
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

					t4 = (byte)((_r * _a + 0xFF) >> 8);
					g1 = (byte)((_g * _a + 0xFF) >> 8);
					b1 = (byte)((_b * _a + 0xFF) >> 8);

					_r = (byte)(t1 + t4 - ((t1 * t4 + 0xFF) >> 8));

					_g = (byte)(t2 + g1 - ((t2 * g1 + 0xFF) >> 8));

					_b = (byte)(t3 + b1 - ((t3 * b1 + 0xFF) >> 8));

					_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
					_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
					_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
					_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);

					// Written back in the same R, G, B, A order it was read in.
					topOffset[scopeSession + 4 * _i] = (_r);
					topOffset[scopeSession + 4 * _i + 1] = (_g);
					topOffset[scopeSession + 4 * _i + 2] = (_b);
					topOffset[scopeSession + 4 * _i + 3] = (_a);
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB color onto a 4-byte R, G, B, A destination; mask handling and blending
		/// match the byte overload above.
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
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					sr = (byte)((opStatus >> 16) & 0xFF);
					sg = (byte)((opStatus >> 8) & 0xFF);
					sb = (byte)(opStatus & 0xFF);

					if (tag[cachePtr + _i] < 0xFF)
					{
						sr = (byte)((sr * tag[cachePtr + _i] + 0xFF) >> 8);
						sg = (byte)((sg * tag[cachePtr + _i] + 0xFF) >> 8);
						sb = (byte)((sb * tag[cachePtr + _i] + 0xFF) >> 8);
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

					t4 = (byte)((_r * _a + 0xFF) >> 8);
					g1 = (byte)((_g * _a + 0xFF) >> 8);
					b1 = (byte)((_b * _a + 0xFF) >> 8);

					_r = (byte)(t1 + t4 - ((t1 * t4 + 0xFF) >> 8));

					_g = (byte)(t2 + g1 - ((t2 * g1 + 0xFF) >> 8));

					_b = (byte)(t3 + b1 - ((t3 * b1 + 0xFF) >> 8));

					_a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
					_r = (byte)System.Math.Min(0xFF, _r * 0xFF / _a);
					_g = (byte)System.Math.Min(0xFF, _g * 0xFF / _a);
					_b = (byte)System.Math.Min(0xFF, _b * 0xFF / _a);

					topOffset[scopeSession + 4 * _i] = (_r);
					topOffset[scopeSession + 4 * _i + 1] = (_g);
					topOffset[scopeSession + 4 * _i + 2] = (_b);
					topOffset[scopeSession + 4 * _i + 3] = (_a);
				}
			}
		}


		/// <summary>
		/// Destination is 3 bytes per pixel (R, G, B at scopeSession + 3*i) with no alpha channel.
		/// _a stays 255, so the destination is treated as opaque and there is no un-premultiply
		/// step; the source is 4-byte R, G, B, A.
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
						sr = (byte)((sr * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sg = (byte)((sg * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sb = (byte)((sb * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						sa = (byte)((sa * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
					}
					if (sa == 0x00) continue;

					ll = (byte)((sr * sa + 0xFF) >> 8);
					lm = (byte)((sg * sa + 0xFF) >> 8);
					ln = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 3 * _i];
					_g = topOffset[scopeSession + 3 * _i + 1];
					_b = topOffset[scopeSession + 3 * _i + 2];

					// With _a at 255, this premultiply returns each destination byte unchanged,
					// since (x*255+255)>>8 equals x for every x from 0 to 255.
					lg = (byte)((_r * _a + 0xFF) >> 8);
					lf = (byte)((_g * _a + 0xFF) >> 8);
					l = (byte)((_b * _a + 0xFF) >> 8);

					// Screen of the premultiplied source over the opaque destination; for example,
					// a source red of 0 gives x + 0 − 0, keeping the destination red x.
					_r = (byte)(ll + lg - ((ll * lg + 0xFF) >> 8));

					_g = (byte)(lm + lf - ((lm * lf + 0xFF) >> 8));

					_b = (byte)(ln + l - ((ln * l + 0xFF) >> 8));

					topOffset[scopeSession + 3 * _i] = (_r);
					topOffset[scopeSession + 3 * _i + 1] = (_g);
					topOffset[scopeSession + 3 * _i + 2] = (_b);
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color onto the 3-byte opaque RGB destination; the color is
		/// re-extracted per pixel because mask scaling overwrites it.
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
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					sa = (byte)((opStatus >> 24) & 0xFF);
					sr = (byte)((opStatus >> 16) & 0xFF);
					sg = (byte)((opStatus >> 8) & 0xFF);
					sb = (byte)(opStatus & 0xFF);

					if (tag[cachePtr + _i] < 0xFF)
					{
						sr = (byte)((sr * tag[cachePtr + _i] + 0xFF) >> 8);
						sg = (byte)((sg * tag[cachePtr + _i] + 0xFF) >> 8);
						sb = (byte)((sb * tag[cachePtr + _i] + 0xFF) >> 8);
						sa = (byte)((sa * tag[cachePtr + _i] + 0xFF) >> 8);
					}
					if (sa == 0x00) continue;

					ll = (byte)((sr * sa + 0xFF) >> 8);
					lm = (byte)((sg * sa + 0xFF) >> 8);
					ln = (byte)((sb * sa + 0xFF) >> 8);
					_r = topOffset[scopeSession + 3 * _i];
					_g = topOffset[scopeSession + 3 * _i + 1];
					_b = topOffset[scopeSession + 3 * _i + 2];

					lg = (byte)((_r * _a + 0xFF) >> 8);
					lf = (byte)((_g * _a + 0xFF) >> 8);
					l = (byte)((_b * _a + 0xFF) >> 8);

					_r = (byte)(ll + lg - ((ll * lg + 0xFF) >> 8));

					_g = (byte)(lm + lf - ((lm * lf + 0xFF) >> 8));

					_b = (byte)(ln + l - ((ln * l + 0xFF) >> 8));

					topOffset[scopeSession + 3 * _i] = (_r);
					topOffset[scopeSession + 3 * _i + 1] = (_g);
					topOffset[scopeSession + 3 * _i + 2] = (_b);
				}
			}
		}

		/// <summary>
		/// Single-channel destination with one byte per pixel at scopeSession + i. The source is 2
		/// bytes per pixel at tag + 2*i, the value (t1) first and then the alpha (ln). The
		/// destination counts as opaque through sa = 255.
		/// </summary>
		internal override void JoinDeployment(byte[] topOffset, int scopeSession, int workloadIndex, byte[] opStatus, int tag, byte[] cachePtr, int bridgeManager)
		{
			byte sa = 0xFF;
			byte _l;
			byte ln;
			byte t1;
			byte ll;
			byte lg;
			int _i;

			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (cachePtr[bridgeManager + _i] != 0)
				{
					t1 = opStatus[tag + 2 * _i];
					ln = opStatus[tag + 2 * _i + 1];
					if (cachePtr[bridgeManager + _i] < 0xFF)
					{
						t1 = (byte)((t1 * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
						ln = (byte)((ln * cachePtr[bridgeManager + _i] + 0xFF) >> 8);
					}
					// ln carries the source alpha in this overload, so a pixel whose scaled alpha
					// is 0 is skipped.
					if (ln == 0x00) continue;
					ll = (byte)((t1 * ln + 0xFF) >> 8);
					_l = topOffset[scopeSession + _i];
					lg = (byte)((_l * sa + 0xFF) >> 8);
					// Screen of the premultiplied source value ll over the destination value,
					// which lg holds unchanged.
					_l = (byte)(ll + lg - ((ll * lg + 0xFF) >> 8));
					topOffset[scopeSession + _i] = (_l);
				}
			}
		}

		/// <summary>
		/// Solid single-channel source: the low byte of opStatus is the value (ln) and bits 8–15
		/// are the alpha (t1), the reverse of the roles in the overload above. Both are
		/// re-extracted per pixel because mask scaling overwrites them.
		/// </summary>
		internal override void JoinDeployment(byte[] topOffset, int scopeSession, int workloadIndex, int opStatus, byte[] tag, int cachePtr)
		{
			byte sa = 0xFF;
			byte _l;
			byte t1;
			byte ll;
			byte lg;
			byte ln = (byte)(opStatus & 0xFF);
			int _i;
			for (_i = 0; _i < workloadIndex; _i++)
			{
				if (tag[cachePtr + _i] != 0)
				{
					t1 = (byte)((opStatus >> 8) & 0xFF);
					ln = (byte)(opStatus & 0xFF);
					if (tag[cachePtr + _i] < 0xFF)
					{
						ln = (byte)((ln * tag[cachePtr + _i] + 0xFF) >> 8);
						t1 = (byte)((t1 * tag[cachePtr + _i] + 0xFF) >> 8);
					}
					// t1 holds the alpha here, so zero means the pixel is skipped.
					if (t1 == 0x00) continue;
					ll = (byte)((ln * t1 + 0xFF) >> 8);
					_l = topOffset[scopeSession + _i];
					lg = (byte)((_l * sa + 0xFF) >> 8);
					_l = (byte)(ll + lg - ((ll * lg + 0xFF) >> 8));
					topOffset[scopeSession + _i] = (_l);
				}
			}
		}
	}
}
