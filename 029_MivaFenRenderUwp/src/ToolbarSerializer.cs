/*
 * Composites a source onto a destination span in place with a lighten blend, which keeps per
 * channel the larger of the two premultiplied colours where both are present. The destination
 * layouts are packed Int32 and four-byte pixels, which get a new alpha, and three-byte and
 * one-byte pixels, which are blended as opaque. Two-byte value-plus-alpha pixels also get a new
 * alpha. Each pixel is gated by a coverage byte that scales only the source alpha, and the source
 * colour is premultiplied by that scaled alpha afterwards. Only the four-byte overloads divide the
 * result by the new alpha before storing it.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds no fields; every method reads its inputs and overwrites the destination span in place.
	/// </summary>
	internal class ToolbarSerializer : TemplateDictionary
	{
		public ToolbarSerializer()
		{
		}
		
		/// <summary>
		/// Packed Int32 lighten blend with alpha in the top byte of both words. As the unpacking
		/// shows, the top source byte lands in sr, while sg, sb and sa hold red, green and blue.
		/// Only sr is scaled by coverage, and the three colours are then premultiplied by it.
		/// </summary>
		internal override void RebuildCondition(Int32[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte sa, da, sr, sg, sb, dr, dg, db, rr, rg, rb, rsr, rsg, rsb;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = (Byte)((firstLine[namesList + i] >> 24) & 0xff);
						sg = (Byte)((firstLine[namesList + i] >> 16) & 0xff);
						sb = (Byte)((firstLine[namesList + i] >> 8) & 0xff);
						sa = (Byte)((firstLine[namesList + i]) & 0xff);

						if (addressCache[handlerMap + i] < 255)
						{
							sr = (Byte)((sr * addressCache[handlerMap + i] + 0xff) >> 8);
						}
						
						// A pixel whose scaled alpha is zero is left as it was.
						if (sr != 0)
						{
							// Premultiplies the source colour by the scaled alpha; for example,
							// colour 200 with sr = 128 gives (25600+255)>>8 = 100.
							rsr = (Byte)(((sg * sr) + 0xff) >> 8);
							rsg = (Byte)(((sb * sr) + 0xff) >> 8);
							rsb = (Byte)(((sa * sr) + 0xff) >> 8);

							da = (Byte)((parentMessage[firstMessage + i] >> 24) & 0xff);
							dr = (Byte)((parentMessage[firstMessage + i] >> 16) & 0xff);
							dg = (Byte)((parentMessage[firstMessage + i] >> 8) & 0xff);
							db = (Byte)((parentMessage[firstMessage + i]) & 0xff);

							// Premultiplies the destination colour by its own alpha so that both
							// sides of the Max are on the same scale; with da = 0 all three become
							// 0.
							rr = (Byte)((dr * da + 0xff) >> 8);
							rg = (Byte)((dg * da + 0xff) >> 8);
							rb = (Byte)((db * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sr = (Byte)(0xff - sr);

							// Math.Max(srcPremul*da, dstPremul*sa) is the lighten term, and the
							// other two terms carry each side where the other is transparent. The
							// colours are divided by the new alpha before they are written back.
							dr = (Byte)((Math.Max(rsr * da, rr * sr) + (rsr * inv_da) + (rr * inv_sr) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * sr) + (rsg * inv_da) + (rg * inv_sr) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * sr) + (rsb * inv_da) + (rb * inv_sr) + 0xff) >> 8);

							// The new alpha is the same union as elsewhere. The colour bytes
							// packed beside it are stored exactly as blended above, still
							// multiplied by alpha, with no division by the new alpha.
							da = (Byte)(sr + da - ((sr * da + 0xff) >> 8));
							parentMessage[firstMessage + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Single-colour packed blend. The three colour bytes never change, so they are unpacked
		/// once before the loop. Only the top-byte alpha is re-read and scaled by each coverage
		/// byte.
		/// </summary>
		internal override void RebuildCondition(Int32[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			Byte da, dr, dg, db, rr, rg, rb, rsr, rsg, rsb;
			Byte ssr = (Byte)((firstLine >> 16) & 0xff);
			Byte ssg = (Byte)((firstLine >> 8) & 0xff);
			Byte ssb = (Byte)((firstLine) & 0xff);

			unchecked
			{
				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sr = (Byte)((firstLine >> 24) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sr = (Byte)((sr * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sr != 0)
						{
							rsr = (Byte)(((ssr * sr) + 0xff) >> 8);
							rsg = (Byte)(((ssg * sr) + 0xff) >> 8);
							rsb = (Byte)(((ssb * sr) + 0xff) >> 8);

							da = (Byte)((parentMessage[firstMessage + i] >> 24) & 0xff);
							dr = (Byte)((parentMessage[firstMessage + i] >> 16) & 0xff);
							dg = (Byte)((parentMessage[firstMessage + i] >> 8) & 0xff);
							db = (Byte)((parentMessage[firstMessage + i]) & 0xff);

							rr = (Byte)((dr * da + 0xff) >> 8);
							rg = (Byte)((dg * da + 0xff) >> 8);
							rb = (Byte)((db * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sr = (Byte)(0xff - sr);

							dr = (Byte)((Math.Max(rsr * da, rr * sr) + (rsr * inv_da) + (rr * inv_sr) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * sr) + (rsg * inv_da) + (rg * inv_sr) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * sr) + (rsb * inv_da) + (rb * inv_sr) + 0xff) >> 8);

							da = (Byte)(sr + da - ((sr * da + 0xff) >> 8));
							parentMessage[firstMessage + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte red, green, blue, alpha pixels. Both sides are blended in premultiplied
		/// form, and the colours are then divided by the new alpha, so the buffer keeps colours
		/// that are not multiplied by alpha.
		/// </summary>
		internal override void RebuildCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte da, sr, sg, sb, dr, dg, db, rr, rg, rb, ssa;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = firstLine[namesList + 4 * i];
						sg = firstLine[namesList + 4 * i + 1];
						sb = firstLine[namesList + 4 * i + 2];
						ssa = firstLine[namesList + 4 * i + 3];

						if (addressCache[handlerMap + i] < 255)
						{
							// Only the alpha is scaled by coverage; the colour bytes reach the
							// blend through rsr, rsg and rsb, which are already multiplied by this
							// scaled alpha.
							ssa = (Byte)((ssa * addressCache[handlerMap + i] + 0xff) >> 8);
						}

						if (ssa != 0)
						{
							Byte rsr = (Byte)(((sr * ssa) + 0xff) >> 8);
							Byte rsg = (Byte)(((sg * ssa) + 0xff) >> 8);
							Byte rsb = (Byte)(((sb * ssa) + 0xff) >> 8);

							dr = parentMessage[firstMessage + 4 * i];
							dg = parentMessage[firstMessage + 4 * i + 1];
							db = parentMessage[firstMessage + 4 * i + 2];
							da = parentMessage[firstMessage + 4 * i + 3];

							rr = (Byte)((dr * da + 0xff) >> 8);
							rg = (Byte)((dg * da + 0xff) >> 8);
							rb = (Byte)((db * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - ssa);

							dr = (Byte)((Math.Max(rsr * da, rr * ssa) + (rsr * inv_da) + (rr * inv_sa) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * ssa) + (rsg * inv_da) + (rg * inv_sa) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * ssa) + (rsb * inv_da) + (rb * inv_sa) + 0xff) >> 8);

							// ssa is at least 1 here, and the union never falls below the larger
							// of ssa and da, so the divisions below never divide by zero. Example:
							// colour 200 at ssa = 128 over a transparent pixel gives rsr = 100 and
							// a blended value of 100. The new alpha is 128, and 100*255/128 = 199.
							da = (Byte)(ssa + da - ((ssa * da + 0xff) >> 8));
							// Min caps each quotient at 255 before the byte cast.
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
							parentMessage[firstMessage + 4 * i] = dr;
							parentMessage[firstMessage + 4 * i + 1] = dg;
							parentMessage[firstMessage + 4 * i + 2] = db;
							parentMessage[firstMessage + 4 * i + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single colour onto four-byte pixels. The colour bytes from bits 16-23, 8-15 and 0-7 are
		/// fixed before the loop, and the alpha from the top byte is scaled for each pixel.
		/// </summary>
		internal override void RebuildCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			Byte da, dr, dg, db, rr, rg, rb;
			Byte ssr = (Byte)((firstLine >> 16) & 0xff);
			Byte ssg = (Byte)((firstLine >> 8) & 0xff);
			Byte ssb = (Byte)((firstLine) & 0xff);
			unchecked
			{
				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte ssa = (Byte)((firstLine >> 24) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							ssa = (Byte)((ssa * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (ssa != 0)
						{
							Byte rsr = (Byte)(((ssr * ssa) + 0xff) >> 8);
							Byte rsg = (Byte)(((ssg * ssa) + 0xff) >> 8);
							Byte rsb = (Byte)(((ssb * ssa) + 0xff) >> 8);

							dr = parentMessage[firstMessage + 4 * i];
							dg = parentMessage[firstMessage + 4 * i + 1];
							db = parentMessage[firstMessage + 4 * i + 2];
							da = parentMessage[firstMessage + 4 * i + 3];

							rr = (Byte)((dr * da + 0xff) >> 8);
							rg = (Byte)((dg * da + 0xff) >> 8);
							rb = (Byte)((db * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - ssa);

							dr = (Byte)((Math.Max(rsr * da, rr * ssa) + (rsr * inv_da) + (rr * inv_sa) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * ssa) + (rsg * inv_da) + (rg * inv_sa) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * ssa) + (rsb * inv_da) + (rb * inv_sa) + 0xff) >> 8);

							da = (Byte)(ssa + da - ((ssa * da + 0xff) >> 8));
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
							parentMessage[firstMessage + 4 * i] = dr;
							parentMessage[firstMessage + 4 * i + 1] = dg;
							parentMessage[firstMessage + 4 * i + 2] = db;
							parentMessage[firstMessage + 4 * i + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// The three-byte destination is treated as opaque. da is 255, so inv_da is 0, and
		/// (r*255+255)&gt;&gt;8 returns r for every byte value, which makes the destination
		/// premultiply change nothing. No alpha is stored.
		/// </summary>
		internal override void OpenDatabase(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte da = 0xff, r, g, b, sa, sr, sg, sb, dr, dg, db, rr, rg, rb, rsr, rsg, rsb;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = firstLine[namesList + 4 * i];
						sg = firstLine[namesList + 4 * i + 1];
						sb = firstLine[namesList + 4 * i + 2];
						sa = firstLine[namesList + 4 * i + 3];

						if (addressCache[handlerMap + i] < 255)
						{
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							rsr = (Byte)(((sr * sa) + 0xff) >> 8);
							rsg = (Byte)(((sg * sa) + 0xff) >> 8);
							rsb = (Byte)(((sb * sa) + 0xff) >> 8);

							r = parentMessage[firstMessage + 3 * i];
							g = parentMessage[firstMessage + 3 * i + 1];
							b = parentMessage[firstMessage + 3 * i + 2];

							rr = (Byte)((r * da + 0xff) >> 8);
							rg = (Byte)((g * da + 0xff) >> 8);
							rb = (Byte)((b * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);


							// With an opaque destination the Max compares rsr*255 against rr*sa,
							// and rr*inv_sa carries the destination where the source is partly
							// transparent. Example: rsr = 100, sa = 128, r = 50 gives max(25500,
							// 6400) + 0 + 6350 + 255 = 32105, and >>8 gives 125.
							dr = (Byte)((Math.Max(rsr * da, rr * sa) + (rsr * inv_da) + (rr * inv_sa) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * sa) + (rsg * inv_da) + (rg * inv_sa) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * sa) + (rsb * inv_da) + (rb * inv_sa) + 0xff) >> 8);

							parentMessage[firstMessage + 3 * i] = dr;
							parentMessage[firstMessage + 3 * i + 1] = dg;
							parentMessage[firstMessage + 3 * i + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour three-byte form. Red, green and blue come from bits 16-23, 8-15 and 0-7 of
		/// firstLine, and the alpha comes from the top byte and is scaled for each pixel.
		/// </summary>
		internal override void OpenDatabase(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			Byte da = 0xff, r, g, b, dr, dg, db, rr, rg, rb;
			Byte sr = (Byte)((firstLine >> 16) & 0xff);
			Byte sg = (Byte)((firstLine >> 8) & 0xff);
			Byte sb = (Byte)((firstLine) & 0xff);

			unchecked
			{
				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sa = (Byte)((firstLine >> 24) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							Byte rsr = (Byte)(((sr * sa) + 0xff) >> 8);
							Byte rsg = (Byte)(((sg * sa) + 0xff) >> 8);
							Byte rsb = (Byte)(((sb * sa) + 0xff) >> 8);

							r = parentMessage[firstMessage + 3 * i];
							g = parentMessage[firstMessage + 3 * i + 1];
							b = parentMessage[firstMessage + 3 * i + 2];

							rr = (Byte)((r * da + 0xff) >> 8);
							rg = (Byte)((g * da + 0xff) >> 8);
							rb = (Byte)((b * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);


							dr = (Byte)((Math.Max(rsr * da, rr * sa) + (rsr * inv_da) + (rr * inv_sa) + 0xff) >> 8);
							dg = (Byte)((Math.Max(rsg * da, rg * sa) + (rsg * inv_da) + (rg * inv_sa) + 0xff) >> 8);
							db = (Byte)((Math.Max(rsb * da, rb * sa) + (rsb * inv_da) + (rb * inv_sa) + 0xff) >> 8);

							parentMessage[firstMessage + 3 * i] = dr;
							parentMessage[firstMessage + 3 * i + 1] = dg;
							parentMessage[firstMessage + 3 * i + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends onto a one-byte destination treated as opaque, from a two-byte source per pixel
		/// holding the value then the alpha. Only the alpha is scaled by coverage.
		/// </summary>
		internal override void DeployCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte da = 0xff, sa, sr, dr, rr;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = firstLine[namesList + 2 * i];
						sa = firstLine[namesList + 2 * i + 1];

						if (addressCache[handlerMap + i] < 255)
						{
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
						}
						
						if (sa != 0)
						{
							rr = (Byte)((sr * sa + 0xff) >> 8);

							dr = parentMessage[firstMessage + i];
							// With da fixed at 255 this premultiply returns dr unchanged, as in
							// the three-byte overloads.
							Byte dr_mult = (Byte)((dr * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							dr = (Byte)((Math.Max(rr * da, dr_mult * sa) + (rr * inv_da) + (dr_mult * inv_sa) + 0xff) >> 8);
							parentMessage[firstMessage + i] = dr;
						}
					}
				}
			}
		}

		/// <summary>
		/// The value is the low byte of firstLine and the alpha the next byte up; only the alpha is
		/// rescaled for each pixel.
		/// </summary>
		internal override void DeployCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			Byte da = 0xff, dr, rr;
			Byte sr = (Byte)((firstLine) & 0xff);

			unchecked
			{
				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sa = (Byte)((firstLine >> 8) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							rr = (Byte)((sr * sa + 0xff) >> 8);

							dr = parentMessage[firstMessage + i];
							Byte dr_mult = (Byte)((dr * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							dr = (Byte)((Math.Max(rr * da, dr_mult * sa) + (rr * inv_da) + (dr_mult * inv_sa) + 0xff) >> 8);
							parentMessage[firstMessage + i] = dr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte value-plus-alpha pixels on both sides, with the value at 2*i and the
		/// alpha at 2*i+1. The destination value is premultiplied by its own alpha before the
		/// lighten. The union alpha is stored beside the blended value without dividing the value
		/// by it.
		/// </summary>
		internal override void AllocateControl(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte sa, da, sr, dr;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = firstLine[namesList + 2 * i];
						sa = firstLine[namesList + 2 * i + 1];

						if (addressCache[handlerMap + i] < 255)
						{
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
						}
						
						if (sa != 0)
						{
							Byte rr = (Byte)((sr * sa + 0xff) >> 8);

							dr = parentMessage[firstMessage + 2 * i];
							da = parentMessage[firstMessage + 2 * i + 1];
							Byte dr_mult = (Byte)((dr * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							dr = (Byte)((Math.Max(rr * da, dr_mult * sa) + (rr * inv_da) + (dr_mult * inv_sa) + 0xff) >> 8);

							// The alpha is updated only after the blend, because the Max and
							// inv_da above need the old destination alpha; updating it first would
							// change every term that uses da.
							da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
							parentMessage[firstMessage + 2 * i] = dr;
							parentMessage[firstMessage + 2 * i + 1] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form. The value comes from the low byte of firstLine, and the alpha comes
		/// from bits 8-15, re-read as sa1 and scaled for each pixel.
		/// </summary>
		internal override void AllocateControl(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			Byte da, dr;
			Byte sr = (Byte)((firstLine) & 0xff);
			unchecked
			{
				for (Int32 i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sa1 = (Byte)((firstLine >> 8) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sa1 = (Byte)((sa1 * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sa1 != 0)
						{
							Byte rr = (Byte)((sr * sa1 + 0xff) >> 8);

							dr = parentMessage[firstMessage + 2 * i];
							da = parentMessage[firstMessage + 2 * i + 1];
							Byte dr_mult = (Byte)((dr * da + 0xff) >> 8);

							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa1);

							dr = (Byte)((Math.Max(rr * da, dr_mult * sa1) + (rr * inv_da) + (dr_mult * inv_sa) + 0xff) >> 8);

							// The same union alpha as the buffer overload; sa1 = 128 over da = 0
							// stores 128.
							da = (Byte)(sa1 + da - ((sa1 * da + 0xff) >> 8));
							parentMessage[firstMessage + 2 * i] = dr;
							parentMessage[firstMessage + 2 * i + 1] = da;
						}
					}
				}
			}
		}
	}
}
