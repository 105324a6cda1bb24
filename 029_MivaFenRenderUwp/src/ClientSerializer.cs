/*
 * Composites source pixels onto a destination with a lighten-style rule computed in integers. For
 * each colour channel, both colours are weighted by alpha, the larger of
 * source-times-destination-alpha and destination-times-source-alpha is kept, and each side's share
 * outside the other's coverage is added. Source alpha is first scaled by a per-pixel mask byte
 * when that byte is below 255, and a pixel is skipped when the mask or the resulting alpha is
 * zero. The overloads cover the same layouts as ActivityAttribute, each fed from a source array or
 * one packed colour, and layouts without destination alpha treat the destination as opaque.
 */
namespace MivaFen.Render.Uwp
{
	internal class ClientSerializer : NodeDesigner
	{
		public ClientSerializer() : base()
		{
		}

		/// <summary>
		/// Packed ARGB source and destination, alpha in bits 24-31. The arguments are the
		/// destination with its start index, the pixel count, the source with its start index, then
		/// the per-pixel mask with its start index.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, c, d, src, src2, src3, src4;

			byte ra, rr, rg, rb;

			for (int i = 0; i < manager; i++)
			{
				// A zero mask byte skips the pixel, leaving the destination untouched.
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = ((byte)((idToken[(int)(userDataToken + i)] >> 24) & (byte.MaxValue)));
					src2 = ((byte)((idToken[(int)(userDataToken + i)] >> 16) & (byte.MaxValue)));
					src3 = ((byte)((idToken[(int)(userDataToken + i)] >> 8) & (byte.MaxValue)));
					src4 = ((byte)(idToken[(int)(userDataToken + i)] & (byte.MaxValue)));
					// A full mask leaves the source alpha as it is; below 255 it is scaled, so
					// alpha 200 under mask 128 gives (25600+255)>>8 = 100.
					if (lastReason[(int)(captionMap + i)] < byte.MaxValue)
					{
						src = ((byte)((src * lastReason[(int)(captionMap + i)] + (byte.MaxValue)) >> 8));
					}

					// A zero source alpha stays zero after scaling, since 255>>8 = 0, and the
					// pixel is skipped.
					if (src != 0)
					{
						// Source channels are premultiplied by the effective alpha with the same
						// rounding, which keeps 0 at 0 and 255*255 at 255.
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						rg = ((byte)((src3 * src + (byte.MaxValue)) >> 8));
						rb = ((byte)((src4 * src + (byte.MaxValue)) >> 8));
						a = ((byte)((activeCategory[(int)(nextLine + i)] >> 24) & (byte.MaxValue)));
						b = ((byte)((activeCategory[(int)(nextLine + i)] >> 16) & (byte.MaxValue)));
						c = ((byte)((activeCategory[(int)(nextLine + i)] >> 8) & (byte.MaxValue)));
						d = ((byte)(activeCategory[(int)(nextLine + i)] & (byte.MaxValue)));
						// ra, dstPixelAlpha and aldst are the destination channels premultiplied
						// by destination alpha; iandstpixelalpha and ian3 are the uncovered
						// amounts 255 - a and 255 - src.
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						// Each channel is max(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa), rounded
						// and shifted back by 8. With both alphas 255, source 200 and destination
						// 100: rr = 200 and ra = 100, so max(51000, 25500) + 0 + 0 + 255 = 51255,
						// which shifts to 200 and the brighter channel wins.
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						// Result alpha is the union sa + da - sa*da: 128 and 128 give 128 + 128 -
						// 64 = 192, and 255 with any value stays 255, so the byte never overflows.
						a = ((byte)(src + a - ((src * a +
							(byte.MaxValue)) >> 8)));
						// The fields occupy separate bytes, so + packs them exactly as OR would.
						activeCategory[(int)(nextLine + i)] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour for every pixel; its colour channels are unpacked once, outside
		/// the loop.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b, c, d, src, rr, rg, rb;
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));

			byte ra;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// Alpha is reloaded for each pixel because the mask scaling below overwrites
					// src.
					src = ((byte)((idToken >> 24) & (byte.MaxValue)));
					if (userDataToken[(int)(lastReason + i)] < byte.MaxValue)
					{
						src = ((byte)((src * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
					}

					if (src != 0)
					{
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						rg = ((byte)((src3 * src + (byte.MaxValue)) >> 8));
						rb = ((byte)((src4 * src + (byte.MaxValue)) >> 8));
						a = ((byte)((activeCategory[(int)(nextLine + i)] >> 24) & (byte.MaxValue)));
						b = ((byte)((activeCategory[(int)(nextLine + i)] >> 16) & (byte.MaxValue)));
						c = ((byte)((activeCategory[(int)(nextLine + i)] >> 8) & (byte.MaxValue)));
						d = ((byte)(activeCategory[(int)(nextLine + i)] & (byte.MaxValue)));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						a = ((byte)(src + a - ((src * a +
							(byte.MaxValue)) >> 8)));
						activeCategory[(int)(nextLine + i)] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte pixels with channels at offsets 0-2 and alpha at offset 3. Here src, src2 and
		/// src3 are the channels and src4 the alpha, unlike the int overloads, where src is the
		/// alpha.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, c, d, src, src2, src3, src4;

			byte ra, rr, rg, rb;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = ((idToken[(int)(userDataToken + (4 * i))]));
					src2 = ((idToken[(int)(userDataToken + (4 * i) + 1)]));
					src3 = ((idToken[(int)(userDataToken + (4 * i) + 2)]));
					src4 = ((idToken[(int)(userDataToken + (4 * i) + 3)]));
					if (lastReason[(int)(captionMap + i)] < byte.MaxValue)
					{
						// The mask scales the alpha byte src4, not the first channel.
						src4 = ((byte)((src4 * lastReason[(int)(captionMap + i)] + (byte.MaxValue)) >> 8));
					}

					if (src4 != 0)
					{
						rr = ((byte)((src * src4 + (byte.MaxValue)) >> 8));
						rg = ((byte)((src2 * src4 + (byte.MaxValue)) >> 8));
						rb = ((byte)((src3 * src4 + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (4 * i))]));
						c = ((activeCategory[(int)(nextLine + (4 * i) + 1)]));
						d = ((activeCategory[(int)(nextLine + (4 * i) + 2)]));
						a = ((activeCategory[(int)(nextLine + (4 * i) + 3)]));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src4));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src4)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src4)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src4)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						a = ((byte)(src4 + a - ((src4 * a +
							(byte.MaxValue)) >> 8)));
						activeCategory[(int)(nextLine + (4 * i))] = b;
						activeCategory[(int)(nextLine + (4 * i) + 1)] = c;
						activeCategory[(int)(nextLine + (4 * i) + 2)] = d;
						activeCategory[(int)(nextLine + (4 * i) + 3)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Packed colour into four-byte pixels: bits 16-23 go to offset 0, 8-15 to 1, 0-7 to 2, and
		/// the blended alpha to 3.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b, c, d, src, rr, rg, rb;
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));

			byte ra;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					src = ((byte)((idToken >> 24) & (byte.MaxValue)));
					if (userDataToken[(int)(lastReason + i)] < byte.MaxValue)
					{
						src = ((byte)((src * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
					}

					if (src != 0)
					{
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						rg = ((byte)((src3 * src + (byte.MaxValue)) >> 8));
						rb = ((byte)((src4 * src + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (4 * i))]));
						c = ((activeCategory[(int)(nextLine + (4 * i) + 1)]));
						d = ((activeCategory[(int)(nextLine + (4 * i) + 2)]));
						a = ((activeCategory[(int)(nextLine + (4 * i) + 3)]));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						a = ((byte)(src + a - ((src * a +
							(byte.MaxValue)) >> 8)));
						activeCategory[(int)(nextLine + (4 * i))] = b;
						activeCategory[(int)(nextLine + (4 * i) + 1)] = c;
						activeCategory[(int)(nextLine + (4 * i) + 2)] = d;
						activeCategory[(int)(nextLine + (4 * i) + 3)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination without alpha, so a is fixed at 255 and the destination counts as
		/// opaque. ra and the other premultiplied values reduce to the plain channels, the
		/// Sc*(255-Da) terms vanish, and no alpha is written.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a = byte.MaxValue;

			byte b, c, d, src, src2, src3, src4;

			byte rr, rg, rb, ra;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = ((idToken[(int)(userDataToken + (4 * i))]));
					src2 = ((idToken[(int)(userDataToken + (4 * i) + 1)]));
					src3 = ((idToken[(int)(userDataToken + (4 * i) + 2)]));
					src4 = ((idToken[(int)(userDataToken + (4 * i) + 3)]));
					if (lastReason[(int)(captionMap + i)] < byte.MaxValue)
					{
						src4 = ((byte)((src4 * lastReason[(int)(captionMap + i)] + (byte.MaxValue)) >> 8));
					}

					if (src4 != 0)
					{
						rr = ((byte)((src * src4 + (byte.MaxValue)) >> 8));
						rg = ((byte)((src2 * src4 + (byte.MaxValue)) >> 8));
						rb = ((byte)((src3 * src4 + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (3 * i))]));
						c = ((activeCategory[(int)(nextLine + (3 * i) + 1)]));
						d = ((activeCategory[(int)(nextLine + (3 * i) + 2)]));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src4));
						// With Da = 255 a channel reduces to max(Sc*255, Dc*Sa) + Dc*(255-Sa). For
						// source alpha 128 and source channel 50 over destination 200, rr = 25,
						// giving max(6375, 25600) + 25400 + 255 = 51255, which shifts to 200, so a
						// darker source leaves the channel unchanged.
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src4)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src4)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src4)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						activeCategory[(int)(nextLine + (3 * i))] = b;
						activeCategory[(int)(nextLine + (3 * i) + 1)] = c;
						activeCategory[(int)(nextLine + (3 * i) + 2)] = d;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour version of the three-byte blend; bits 24-31 supply the alpha, and bits
		/// 16-23, 8-15 and 0-7 go to offsets 0, 1 and 2.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a = byte.MaxValue;

			byte b, c, d, src;
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));

			byte rr, rg, rb, ra;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// Reloaded for each pixel, since the mask scaling overwrites it.
					src = ((byte)((idToken >> 24) & (byte.MaxValue)));
					if (userDataToken[(int)(lastReason + i)] < byte.MaxValue)
					{
						src = ((byte)((src * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
					}

					if (src != 0)
					{
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						rg = ((byte)((src3 * src + (byte.MaxValue)) >> 8));
						rb = ((byte)((src4 * src + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (3 * i))]));
						c = ((activeCategory[(int)(nextLine + (3 * i) + 1)]));
						d = ((activeCategory[(int)(nextLine + (3 * i) + 2)]));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte dstPixelAlpha = ((byte)((c * a + (byte.MaxValue)) >> 8));
						byte aldst = ((byte)((d * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						c = ((byte)((System.Math.Max((rg * a), (dstPixelAlpha *
							src)) + (rg * iandstpixelalpha) + (dstPixelAlpha * ian3) + (byte.MaxValue)) >> 8));
						d = ((byte)((System.Math.Max((rb * a), (aldst * src)) + (rb * iandstpixelalpha) +
								(aldst * ian3) + (byte.MaxValue)) >> 8));
						activeCategory[(int)(nextLine + (3 * i))] = b;
						activeCategory[(int)(nextLine + (3 * i) + 1)] = c;
						activeCategory[(int)(nextLine + (3 * i) + 2)] = d;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination treated as opaque (a = 255), fed from two-byte source pixels with
		/// the value at offset 0 and its alpha at offset 1. Only the value is written back.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a = byte.MaxValue;

			byte src, src2, b, e;

			byte rr;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (i << 1))]);
					src2 = (idToken[(int)(userDataToken + (i << 1) + 1)]);
					if (lastReason[(int)(captionMap + i)] < byte.MaxValue)
					{
						src2 = ((byte)((src2 * lastReason[(int)(captionMap + i)] + (byte.MaxValue)) >> 8));
					}

					if (src2 != 0)
					{
						rr = ((byte)((src * src2 + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + i)]));
						// The destination value premultiplied by the fixed alpha of 255, which
						// leaves it unchanged.
						e = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue - a));
						byte ian3 = ((byte)(byte.MaxValue - src2));
						b = ((byte)((System.Math.Max((rr * a),
							(e * src2)) + (rr * iandstpixelalpha) + (e * ian3) +
							(byte.MaxValue)) >> 8));
						activeCategory[(int)(nextLine + i)] = b;
					}
				}
			}
		}

		/// <summary>
		/// Single-value blend with one colour: value in bits 0-7, alpha in bits 8-15.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a = byte.MaxValue;

			byte b, e;

			byte src;
			byte src2 = ((byte)(idToken & (byte.MaxValue)));
			byte rr;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// Reloaded for each pixel because the mask scaling below overwrites src.
					src = ((byte)((idToken >> 8) & (byte.MaxValue)));
					if (userDataToken[(int)(lastReason + i)] < byte.MaxValue)
					{
						src = ((byte)((src * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
					}

					if (src != 0)
					{
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + i)]));
						e = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue -
								a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						b = ((byte)((System.Math.Max((rr * a),
							(e * src)) + (rr * iandstpixelalpha) + (e * ian3) +
							(byte.MaxValue)) >> 8));
						activeCategory[(int)(nextLine + i)] = b;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte pixels on both sides, value then alpha. The value follows the lighten rule
		/// against the real destination alpha, and the alpha is combined by union.
		/// </summary>
		internal override void IncreaseFunction(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, src, src2;

			byte rr, ra;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (i << 1))]);
					src2 = (idToken[(int)(userDataToken + (i << 1) + 1)]);
					if (lastReason[(int)(captionMap + i)] < byte.MaxValue)
					{
						src2 = ((byte)((src2 * lastReason[(int)(captionMap + i)] + (byte.MaxValue)) >> 8));
					}

					if (src2 != 0)
					{
						rr = ((byte)((src * src2 + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (i << 1))]));
						a = ((activeCategory[(int)(nextLine + (i << 1) + 1)]));
						ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue - a));
						byte ian3 = ((byte)(byte.MaxValue - src2));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src2)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						// Union of coverages as in the four-channel form; an opaque destination
						// stays at 255.
						a = ((byte)(src2 + a - ((src2 * a +
							(byte.MaxValue)) >> 8)));
						activeCategory[(int)(nextLine + (i << 1))] = b;
						activeCategory[(int)(nextLine + (i << 1) + 1)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour variant of the two-byte blend, value from bits 0-7 and alpha from bits
		/// 8-15.
		/// </summary>
		internal override void IncreaseFunction(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a;
			byte b;
			byte src;
			byte src2 = ((byte)(idToken & (byte.MaxValue)));
			byte rr;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// Reloaded for each pixel because the mask scaling below overwrites src.
					src = ((byte)((idToken >> 8) & (byte.MaxValue)));
					if (userDataToken[(int)(lastReason + i)] < byte.MaxValue)
					{
						src = ((byte)((src * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
					}

					if (src != 0)
					{
						rr = ((byte)((src2 * src + (byte.MaxValue)) >> 8));
						b = ((activeCategory[(int)(nextLine + (i << 1))]));
						a = ((activeCategory[(int)(nextLine + (i << 1) + 1)]));
						byte ra = ((byte)((b * a + (byte.MaxValue)) >> 8));
						byte iandstpixelalpha = ((byte)(byte.MaxValue - a));
						byte ian3 = ((byte)(byte.MaxValue - src));
						b = ((byte)((System.Math.Max((rr * a),
							(ra * src)) + (rr * iandstpixelalpha) + (ra * ian3) +
							(byte.MaxValue)) >> 8));
						a = ((byte)(src + a - ((src * a +
							(byte.MaxValue)) >> 8)));
						activeCategory[(int)(nextLine + (i << 1))] = b;
						activeCategory[(int)(nextLine + (i << 1) + 1)] = a;
					}
				}
			}
		}
	}
}
