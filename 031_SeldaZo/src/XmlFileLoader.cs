/*
 * Blends source coverage into destination pixels with a lighten rule in 8-bit integer arithmetic.
 * Each colour becomes max(Sc*Da, Dc*Sa) + Sc*(1-Da) + Dc*(1-Sa), and alpha, where stored, becomes
 * Sa + Da - Sa*Da. The UpdateStub overrides handle packed ARGB ints or 4 bytes per pixel;
 * ShowSymbol handles 3-byte opaque pixels; JoinBuilder handles one byte per pixel against a
 * value-plus-alpha source; SaveClient handles value-plus-alpha pairs on both sides. Each has a
 * per-pixel-source form and a single packed-colour form, and all scale source alpha by an 8-bit
 * mask, skip pixels whose mask or scaled alpha is zero, and write results in place.
 */
using System;

namespace SeldaZo
{
	/// <summary>
	/// Holds no fields; every method reads only its arguments and changes only the destination
	/// array.
	/// </summary>
	internal class XmlFileLoader : ActivatorResolver
	{
		public XmlFileLoader() { }

		/// <summary>
		/// Packed-int form with a per-pixel source: fontToken from nextNode is the destination,
		/// parentId from syncObjectCache the source, and propStoreInstance from categoryHeader the
		/// mask, with currentData pixels. All three arrays are indexed by the same j.
		/// </summary>
		internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte b, g, r, a, src_b, src_g, src_r, src_a, pre_src_r, pre_src_g, pre_src_b, prod_g, prod_r, prod_b;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					src_a = (byte)((parentId[syncObjectCache + j] >> 24) & 0xFF);
					src_r = (byte)((parentId[syncObjectCache + j] >> 16) & 0xFF);
					src_g = (byte)((parentId[syncObjectCache + j] >> 8) & 0xFF);
					src_b = (byte)((parentId[syncObjectCache + j]) & 0xFF);

					// (x*m+255)>>8 approximates x*m/255: alpha 200 at mask 128 becomes 100. A full
					// mask of 255 skips the step, which would leave 200 unchanged anyway
					// ((51000+255)>>8 = 200).
					if (propStoreInstance[categoryHeader + j] < 255)
					{
						src_a = (byte)((src_a * propStoreInstance[categoryHeader + j] + 255) >> 8);
					}

					// A source alpha that reaches zero after masking leaves the pixel unchanged.
					if (src_a != 0)
					{
						// Premultiplies the source by its masked alpha. The destination is
						// premultiplied by its own alpha into prod_r, prod_g and prod_b below.
						pre_src_r = (byte)((src_r * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b * src_a + 255) >> 8);

						a = (byte)((fontToken[nextNode + j] >> 24) & 0xFF);
						r = (byte)((fontToken[nextNode + j] >> 16) & 0xFF);
						g = (byte)((fontToken[nextNode + j] >> 8) & 0xFF);
						b = (byte)((fontToken[nextNode + j]) & 0xFF);

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						// The alpha complements weight the part of each colour that the other
						// layer does not cover.
						int DestColorAlpha = 255 - (int)a;
						int SourceColorAlpha = 255 - (int)src_a;

						// Takes the larger of the two cross-weighted products, adds each colour
						// over the other's uncovered area, then adds 255 and shifts by 8. Example
						// with both alphas 255, source red 200 and destination red 100: pre_src_r
						// is 200, prod_r is 100 and both complements are 0, so (max(51000, 25500)
						// + 255) >> 8 = 200.
						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * DestColorAlpha + prod_r * SourceColorAlpha + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * DestColorAlpha + prod_g * SourceColorAlpha + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * DestColorAlpha + prod_b * SourceColorAlpha + 255) >> 8);
						// Alpha union, computed after the colours because they still need the old
						// a; 128 over 128 gives 192.
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + j] = ((((int)a << 24) + ((int)r << 16)) + ((int)g << 8) + ((int)b));
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form: parentId is one packed ARGB colour, syncObjectCache the mask and
		/// propStoreInstance its offset. The colour channels are unpacked once, while src_a is
		/// re-read each pixel because masking changes it.
		/// </summary>
		internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte b, g, r, a, pre_src_b, pre_src_g, pre_src_r, prod_g, prod_r, prod_b;

			byte src_r_fix = (byte)((parentId >> 16) & 0xFF);
			byte src_g_fix = (byte)((parentId >> 8) & 0xFF);
			byte src_b_fix = (byte)((parentId) & 0xFF);

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					byte src_a = (byte)((parentId >> 24) & 0xFF);
					if (syncObjectCache[propStoreInstance + j] < 255)
					{
						src_a = (byte)((src_a * syncObjectCache[propStoreInstance + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_r = (byte)((src_r_fix * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g_fix * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b_fix * src_a + 255) >> 8);

						a = (byte)((fontToken[nextNode + j] >> 24) & 0xFF);
						r = (byte)((fontToken[nextNode + j] >> 16) & 0xFF);
						g = (byte)((fontToken[nextNode + j] >> 8) & 0xFF);
						b = (byte)((fontToken[nextNode + j]) & 0xFF);

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * dca + prod_r * sca + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * dca + prod_g * sca + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * dca + prod_b * sca + 255) >> 8);
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + j] = ((((int)a << 24) + ((int)r << 16)) + ((int)g << 8) + ((int)b));
					}
				}
			}
		}

		/// <summary>
		/// 4 bytes per pixel in the order r, g, b, a on both source and destination, written back
		/// at the offsets they were read from.
		/// </summary>
		internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte b, g, r, a, src_b, src_g, src_r, src_a, pre_src_r, pre_src_g, pre_src_b, prod_g, prod_r, prod_b;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					src_r = parentId[syncObjectCache + 4 * j];
					src_g = parentId[syncObjectCache + 4 * j + 1];
					src_b = parentId[syncObjectCache + 4 * j + 2];
					src_a = parentId[syncObjectCache + 4 * j + 3];

					if (propStoreInstance[categoryHeader + j] < 255)
					{
						src_a = (byte)((src_a * propStoreInstance[categoryHeader + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_r = (byte)((src_r * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b * src_a + 255) >> 8);

						r = fontToken[nextNode + 4 * j];
						g = fontToken[nextNode + 4 * j + 1];
						b = fontToken[nextNode + 4 * j + 2];
						a = fontToken[nextNode + 4 * j + 3];

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * dca + prod_r * sca + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * dca + prod_g * sca + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * dca + prod_b * sca + 255) >> 8);
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + 4 * j] = r;
						fontToken[nextNode + 4 * j + 1] = g;
						fontToken[nextNode + 4 * j + 2] = b;
						fontToken[nextNode + 4 * j + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour into 4-byte pixels: bits 16–23 go to byte 0, bits 8–15 to byte 1, bits 0–7
		/// to byte 2, and the blended alpha to byte 3.
		/// </summary>
		internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte b, g, r, a, pre_src_b, pre_src_g, pre_src_r, prod_g, prod_r, prod_b;

			byte src_r_fix = (byte)((parentId >> 16) & 0xFF);
			byte src_g_fix = (byte)((parentId >> 8) & 0xFF);
			byte src_b_fix = (byte)((parentId) & 0xFF);

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					byte src_a = (byte)((parentId >> 24) & 0xFF);
					if (syncObjectCache[propStoreInstance + j] < 255)
					{
						src_a = (byte)((src_a * syncObjectCache[propStoreInstance + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_r = (byte)((src_r_fix * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g_fix * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b_fix * src_a + 255) >> 8);

						r = fontToken[nextNode + 4 * j];
						g = fontToken[nextNode + 4 * j + 1];
						b = fontToken[nextNode + 4 * j + 2];
						a = fontToken[nextNode + 4 * j + 3];

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * dca + prod_r * sca + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * dca + prod_g * sca + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * dca + prod_b * sca + 255) >> 8);
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + 4 * j] = r;
						fontToken[nextNode + 4 * j + 1] = g;
						fontToken[nextNode + 4 * j + 2] = b;
						fontToken[nextNode + 4 * j + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// 3 bytes per destination pixel with no alpha stored: a is fixed at 255, so dca is 0 and
		/// prod_r equals r. (r*255+255)&gt;&gt;8 returns r for every byte value; for example, 100
		/// gives 25755&gt;&gt;8 = 100. The source still has 4 bytes per pixel with alpha last.
		/// </summary>
		internal override void ShowSymbol(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte a = 255;

			byte b, g, r, src_b, src_g, src_r, src_a, pre_src_r, pre_src_g, pre_src_b, prod_g, prod_r, prod_b;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					src_r = parentId[syncObjectCache + 4 * j];
					src_g = parentId[syncObjectCache + 4 * j + 1];
					src_b = parentId[syncObjectCache + 4 * j + 2];
					src_a = parentId[syncObjectCache + 4 * j + 3];

					if (propStoreInstance[categoryHeader + j] < 255)
					{
						src_a = (byte)((src_a * propStoreInstance[categoryHeader + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_r = (byte)((src_r * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b * src_a + 255) >> 8);

						// The destination steps by 3 bytes per pixel while the source steps by 4.
						r = fontToken[nextNode + 3 * j];
						g = fontToken[nextNode + 3 * j + 1];
						b = fontToken[nextNode + 3 * j + 2];

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						// With dca 0, the rule reduces to max(pre_src_r*255, r*src_a) +
						// r*(255-src_a), so no alpha is written back.
						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * dca + prod_r * sca + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * dca + prod_g * sca + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * dca + prod_b * sca + 255) >> 8);

						fontToken[nextNode + 3 * j] = r;
						fontToken[nextNode + 3 * j + 1] = g;
						fontToken[nextNode + 3 * j + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour into 3-byte opaque pixels: bits 16–23 go to byte 0, bits 8–15 to byte 1 and
		/// bits 0–7 to byte 2, with the top byte as source alpha.
		/// </summary>
		internal override void ShowSymbol(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte a = 255;
			byte b, g, r, pre_src_b, pre_src_g, pre_src_r, src_a, prod_g, prod_r, prod_b;

			byte src_r_fix = (byte)((parentId >> 16) & 0xFF);
			byte src_g_fix = (byte)((parentId >> 8) & 0xFF);
			byte src_b_fix = (byte)((parentId) & 0xFF);

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					src_a = (byte)((parentId >> 24) & 0xFF);
					if (syncObjectCache[propStoreInstance + j] < 255)
					{
						src_a = (byte)((src_a * syncObjectCache[propStoreInstance + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_r = (byte)((src_r_fix * src_a + 255) >> 8);
						pre_src_g = (byte)((src_g_fix * src_a + 255) >> 8);
						pre_src_b = (byte)((src_b_fix * src_a + 255) >> 8);

						r = fontToken[nextNode + 3 * j];
						g = fontToken[nextNode + 3 * j + 1];
						b = fontToken[nextNode + 3 * j + 2];

						prod_r = (byte)((r * a + 255) >> 8);
						prod_g = (byte)((g * a + 255) >> 8);
						prod_b = (byte)((b * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						r = (byte)((System.Math.Max(pre_src_r * a, prod_r * src_a) + pre_src_r * dca + prod_r * sca + 255) >> 8);
						g = (byte)((System.Math.Max(pre_src_g * a, prod_g * src_a) + pre_src_g * dca + prod_g * sca + 255) >> 8);
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * dca + prod_b * sca + 255) >> 8);

						fontToken[nextNode + 3 * j] = r;
						fontToken[nextNode + 3 * j + 1] = g;
						fontToken[nextNode + 3 * j + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// One destination byte per pixel, treated as opaque with a fixed at 255, against a 2-byte
		/// source of value then alpha. The source index steps by 2 while the destination steps by
		/// 1.
		/// </summary>
		internal override void JoinBuilder(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte a = 255;
			byte r, prod_r, src_r, src_a, prod_a;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					src_r = parentId[syncObjectCache + 2 * j];
					src_a = parentId[syncObjectCache + 2 * j + 1];

					if (propStoreInstance[categoryHeader + j] < 255)
					{
						src_a = (byte)((src_a * propStoreInstance[categoryHeader + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						// prod_r holds the source value premultiplied by its masked alpha. prod_a
						// holds the destination value, which the multiply by 255 leaves unchanged.
						prod_r = (byte)((src_r * src_a + 255) >> 8);
						r = fontToken[nextNode + j];
						prod_a = (byte)((r * a + 255) >> 8);

						int DestColorAlpha = 255 - (int)a;
						int SourceColorAlpha = 255 - (int)src_a;

						// Lighten with dca 0: max(prod_r*255, prod_a*src_a) + prod_a*(255-src_a),
						// rounded by the +255 and shift.
						r = (byte)((System.Math.Max(prod_r * a, prod_a * src_a) + prod_r * DestColorAlpha + prod_a * SourceColorAlpha + 255) >> 8);

						fontToken[nextNode + j] = r;
					}
				}
			}
		}

		/// <summary>
		/// Solid form: the low byte of parentId is the value and bits 8–15 are its alpha. Higher
		/// bits are not read.
		/// </summary>
		internal override void JoinBuilder(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte a = 255;
			byte r, prod_r;
			byte src_r_fix = (byte)((parentId) & 0xFF);

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					byte src_a = (byte)((parentId >> 8) & 0xFF);
					if (syncObjectCache[propStoreInstance + j] < 255)
					{
						src_a = (byte)((src_a * syncObjectCache[propStoreInstance + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						prod_r = (byte)((src_r_fix * src_a + 255) >> 8);

						r = fontToken[nextNode + j];
						byte prod_a = (byte)((r * a + 255) >> 8);

						int dca = 255 - a;
						int sca = 255 - src_a;

						r = (byte)((System.Math.Max(prod_r * a, prod_a * src_a) + prod_r * dca + prod_a * sca + 255) >> 8);

						fontToken[nextNode + j] = r;
					}
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel on both sides, value then alpha. Here the destination alpha is read,
		/// weights the blend, and is updated with the union rule.
		/// </summary>
		internal override void SaveClient(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte b, a, prod_b, src_b, src_a, pre_src_b;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					src_b = parentId[syncObjectCache + 2 * j];
					src_a = parentId[syncObjectCache + 2 * j + 1];

					if (propStoreInstance[categoryHeader + j] < 255)
					{
						src_a = (byte)((src_a * propStoreInstance[categoryHeader + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_b = (byte)((src_b * src_a + 255) >> 8);

						b = fontToken[nextNode + 2 * j];
						a = fontToken[nextNode + 2 * j + 1];

						prod_b = (byte)((b * a + 255) >> 8);

						int DestColorAlpha = 255 - a;
						int SourceColorAlpha = 255 - src_a;

						// Both alphas at 255 give max(pre_src_b*255, prod_b*255) + 255 >> 8, so
						// the lighter of the two values wins.
						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * DestColorAlpha + prod_b * SourceColorAlpha + 255) >> 8);
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + 2 * j] = b;
						fontToken[nextNode + 2 * j + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid form of the two-byte blend: the low byte of parentId is the value and bits 8–15
		/// the alpha, applied to every pixel under its own mask.
		/// </summary>
		internal override void SaveClient(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte b, a, prod_b, pre_src_b;
			byte src_b_fix = (byte)((parentId) & 0xFF);

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					byte src_a = (byte)((parentId >> 8) & 0xFF);

					if (syncObjectCache[propStoreInstance + j] < 255)
					{
						src_a = (byte)((src_a * syncObjectCache[propStoreInstance + j] + 255) >> 8);
					}

					if (src_a != 0)
					{
						pre_src_b = (byte)((src_b_fix * src_a + 255) >> 8);

						b = fontToken[nextNode + 2 * j];
						a = fontToken[nextNode + 2 * j + 1];

						prod_b = (byte)((b * a + 255) >> 8);

						int DestColorAlpha = 255 - a;
						int SourceColorAlpha = 255 - src_a;

						b = (byte)((System.Math.Max(pre_src_b * a, prod_b * src_a) + pre_src_b * DestColorAlpha + prod_b * SourceColorAlpha + 255) >> 8);
						// The union alpha never falls below either input; 255 on either side
						// yields 255.
						a = (byte)(src_a + a - ((src_a * a + 255) >> 8));

						fontToken[nextNode + 2 * j] = b;
						fontToken[nextNode + 2 * j + 1] = a;
					}
				}
			}
		}
	}
}
