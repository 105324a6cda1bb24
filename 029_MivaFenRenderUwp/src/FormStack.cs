/*
 * Composites a source onto a destination span in place, one pixel at a time, using a hard-light
 * blend. Each overload pairs a destination layout with either a per-pixel source buffer or one
 * packed colour. The layouts are packed Int32 with alpha on top, four bytes per pixel, three bytes
 * per pixel, or one byte per pixel. A coverage byte per pixel decides whether the pixel is touched
 * and scales the source bytes before blending. Three-byte and one-byte destinations are blended as
 * if fully opaque, so only the four-channel destinations get a new alpha written back.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Overrides the TemplateDictionary hooks with the hard-light formula and adds no fields of its
	/// own.
	/// </summary>
	internal class FormStack : TemplateDictionary
	{
		public FormStack()
		{
		}

		/// <summary>
		/// Blends previousUrl pixels of packed source firstLine (from offset namesList) onto packed
		/// destination parentMessage (from offset firstMessage), with coverage bytes in
		/// addressCache from offset handlerMap. Both words keep alpha in the top byte. In the
		/// source that byte lands in sr, and sg, sb, sa then hold red, green and blue, so sr is the
		/// alpha throughout below. Every index is a start offset plus i, so each array must hold
		/// previousUrl entries past its offset.
		/// </summary>
		internal override void RebuildCondition(Int32[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			// unchecked lets the byte casts keep only the low eight bits of the intermediate
			// products instead of throwing under a checked build.
			unchecked
			{
				Byte sa, da, sr, sg, sb, dr, dg, db, rr, rg, rb;

				// previousUrl is the pixel count; zero or a negative value leaves the destination
				// untouched.
				for (int i = 0; i < (previousUrl); i++)
				{
					// A zero coverage byte leaves the destination pixel as it was, and its source
					// pixel is not read.
					if (addressCache[handlerMap + i] != 0)
					{
						sr = (Byte)((firstLine[namesList + i] >> 24) & 0xff);
						sg = (Byte)((firstLine[namesList + i] >> 16) & 0xff);
						sb = (Byte)((firstLine[namesList + i] >> 8) & 0xff);
						sa = (Byte)((firstLine[namesList + i]) & 0xff);

						// Coverage 255 skips scaling: (x*255+255)>>8 returns x for every byte
						// value, so the skip changes no result. Otherwise each byte becomes
						// (x*c+255)>>8; for example, x = 200 and c = 128 gives 25855>>8 = 100.
						if (addressCache[handlerMap + i] < 255)
						{
							sr = (Byte)((sr * addressCache[handlerMap + i] + 0xff) >> 8);
							sg = (Byte)((sg * addressCache[handlerMap + i] + 0xff) >> 8);
							sb = (Byte)((sb * addressCache[handlerMap + i] + 0xff) >> 8);
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
						}
						
						// The gate and the blend use sr, the top source byte, as the alpha; a
						// pixel whose scaled alpha is zero is left as it was.
						if (sr != 0)
						{
							da = (Byte)((parentMessage[firstMessage + i] >> 24) & 0xff);
							dr = (Byte)((parentMessage[firstMessage + i] >> 16) & 0xff);
							dg = (Byte)((parentMessage[firstMessage + i] >> 8) & 0xff);
							db = (Byte)((parentMessage[firstMessage + i]) & 0xff);
							// cross_blend is alpha times alpha, the starting term of the second
							// branch; inv_da and inv_sr weight each side where the other is
							// transparent.
							Int32 cross_blend = sr * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sr = (Byte)(0xff - sr);


							// For each channel the branch is chosen by comparing twice the source
							// colour with the source alpha. Example with opaque pixels (alphas
							// 255, inverse terms 0) and destination 100: source 64 takes the first
							// branch, where 2*64*100 = 12800 and >>8 gives 50. Source 200 takes
							// the second branch, where 65025 - 2*155*55 + 255 = 48230 and >>8
							// gives 188. Only the second branch adds 255 before the shift.
							rr = (Byte)((((2 * sg) < sr) ? ((2 * sg * dr) + (sg * inv_da) + (dr * inv_sr)) : (cross_blend - ((2 * (da - dr) * (sr - sg))) + (sg * inv_da) + (dr * inv_sr) + 0xff)) >> 8);
							rg = (Byte)((((2 * sb) < sr) ? ((2 * sb * dg) + (sb * inv_da) + (dg * inv_sr)) : (cross_blend - ((2 * (da - dg) * (sr - sb))) + (sb * inv_da) + (dg * inv_sr) + 0xff)) >> 8);
							rb = (Byte)((((2 * sa) < sr) ? ((2 * sa * db) + (sa * inv_da) + (db * inv_sr)) : (cross_blend - ((2 * (da - db) * (sr - sa))) + (sa * inv_da) + (db * inv_sr) + 0xff)) >> 8);

							// The new alpha is the union a + b - a*b/255 in integer form. For a =
							// 128 over b = 0 it gives 128; over b = 255 it gives 383 - 128 = 255.
							da = (Byte)(sr + da - ((sr * da + 0xff) >> 8));
							// Repacks as alpha, red, green, blue from the top byte down, the same
							// layout the destination was read in.
							parentMessage[firstMessage + i] = (da << 24) + (rr << 16) + (rg << 8) + rb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as the packed overload, but for a single colour. All four bytes are scaled by each
		/// mask entry, so they are re-read on every pixel before scaling.
		/// </summary>
		internal override void RebuildCondition(Int32[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			// The blend matches the packed overload, but here firstLine is one colour in the same
			// alpha-on-top layout. namesList is the coverage array and addressCache its start
			// offset, so these two parameter roles are swapped compared with the buffer overloads.
			unchecked
			{
				Byte da, dr, dg, db, rr, rg, rb;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sr = (Byte)((firstLine >> 24) & 0xff);
						Byte sg = (Byte)((firstLine >> 16) & 0xff);
						Byte sb = (Byte)((firstLine >> 8) & 0xff);
						Byte sa = (Byte)((firstLine) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sr = (Byte)((sr * namesList[addressCache + i] + 0xff) >> 8);
							sg = (Byte)((sg * namesList[addressCache + i] + 0xff) >> 8);
							sb = (Byte)((sb * namesList[addressCache + i] + 0xff) >> 8);
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sr != 0)
						{
							da = (Byte)((parentMessage[firstMessage + i] >> 24) & 0xff);
							dr = (Byte)((parentMessage[firstMessage + i] >> 16) & 0xff);
							dg = (Byte)((parentMessage[firstMessage + i] >> 8) & 0xff);
							db = (Byte)((parentMessage[firstMessage + i]) & 0xff);
							Int32 cross_blend = sr * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sr = (Byte)(0xff - sr);


							rr = (Byte)((((2 * sg) < sr) ? ((2 * sg * dr) + (sg * inv_da) + (dr * inv_sr)) : (cross_blend - ((2 * (da - dr) * (sr - sg))) + (sg * inv_da) + (dr * inv_sr) + 0xff)) >> 8);
							rg = (Byte)((((2 * sb) < sr) ? ((2 * sb * dg) + (sb * inv_da) + (dg * inv_sr)) : (cross_blend - ((2 * (da - dg) * (sr - sb))) + (sb * inv_da) + (dg * inv_sr) + 0xff)) >> 8);
							rb = (Byte)((((2 * sa) < sr) ? ((2 * sa * db) + (sa * inv_da) + (db * inv_sr)) : (cross_blend - ((2 * (da - db) * (sr - sa))) + (sa * inv_da) + (db * inv_sr) + 0xff)) >> 8);

							da = (Byte)(sr + da - ((sr * da + 0xff) >> 8));
							parentMessage[firstMessage + i] = (da << 24) + (rr << 16) + (rg << 8) + rb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form of the blend. Source and destination both use four bytes per pixel in
		/// the order red, green, blue, alpha, so pixel i starts at offset + 4*i. Here the variable
		/// names match their channels, and sa is the alpha.
		/// </summary>
		internal override void RebuildCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte sa, da, sr, sg, sb, dr, dg, db, rr, rg, rb;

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
							// The source alpha and colour channels are scaled by coverage.
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
							sr = (Byte)((sr * addressCache[handlerMap + i] + 0xff) >> 8);
							sg = (Byte)((sg * addressCache[handlerMap + i] + 0xff) >> 8);
							sb = (Byte)((sb * addressCache[handlerMap + i] + 0xff) >> 8);
						}

						// The gate here tests sa, the fourth source byte, since that is where this
						// layout stores alpha.
						if (sa != 0)
						{
							dr = parentMessage[firstMessage + 4 * i];
							dg = parentMessage[firstMessage + 4 * i + 1];
							db = parentMessage[firstMessage + 4 * i + 2];
							da = parentMessage[firstMessage + 4 * i + 3];
							Int32 cross_blend = sa * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);


							// Same hard-light branches as the packed overloads, with sa as the
							// alpha; each channel's own source byte is compared against it.
							rr = (Byte)((((2 * sr) < sa) ? ((2 * sr * dr) + (sr * inv_da) + (dr * inv_sa)) : (cross_blend - ((2 * (da - dr) * (sa - sr))) + (sr * inv_da) + (dr * inv_sa) + 0xff)) >> 8);
							rg = (Byte)((((2 * sg) < sa) ? ((2 * sg * dg) + (sg * inv_da) + (dg * inv_sa)) : (cross_blend - ((2 * (da - dg) * (sa - sg))) + (sg * inv_da) + (dg * inv_sa) + 0xff)) >> 8);
							rb = (Byte)((((2 * sb) < sa) ? ((2 * sb * db) + (sb * inv_da) + (db * inv_sa)) : (cross_blend - ((2 * (da - db) * (sa - sb))) + (sb * inv_da) + (db * inv_sa) + 0xff)) >> 8);

							da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
							parentMessage[firstMessage + 4 * i] = rr;
							parentMessage[firstMessage + 4 * i + 1] = rg;
							parentMessage[firstMessage + 4 * i + 2] = rb;
							parentMessage[firstMessage + 4 * i + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends one colour onto four-byte red, green, blue, alpha pixels. The colour is unpacked
		/// as in the Int32 overloads: the top byte goes into sr and serves as the alpha for the
		/// gate and the blend. sg, sb and sa then feed the red, green and blue destination bytes.
		/// </summary>
		internal override void RebuildCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			unchecked
			{
				Byte da, dr, dg, db, rr, rg, rb;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						Byte sr = (Byte)((firstLine >> 24) & 0xff);
						Byte sg = (Byte)((firstLine >> 16) & 0xff);
						Byte sb = (Byte)((firstLine >> 8) & 0xff);
						Byte sa = (Byte)((firstLine) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sr = (Byte)((sr * namesList[addressCache + i] + 0xff) >> 8);
							sg = (Byte)((sg * namesList[addressCache + i] + 0xff) >> 8);
							sb = (Byte)((sb * namesList[addressCache + i] + 0xff) >> 8);
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sr != 0)
						{
							// Destination bytes are read in memory order red, green, blue, alpha,
							// while the colour supplied its alpha through its top byte.
							dr = parentMessage[firstMessage + 4 * i];
							dg = parentMessage[firstMessage + 4 * i + 1];
							db = parentMessage[firstMessage + 4 * i + 2];
							da = parentMessage[firstMessage + 4 * i + 3];
							Int32 cross_blend = sr * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sr = (Byte)(0xff - sr);

							rr = (Byte)((((2 * sg) < sr) ? ((2 * sg * dr) + (sg * inv_da) + (dr * inv_sr)) : (cross_blend - ((2 * (da - dr) * (sr - sg))) + (sg * inv_da) + (dr * inv_sr) + 0xff)) >> 8);
							rg = (Byte)((((2 * sb) < sr) ? ((2 * sb * dg) + (sb * inv_da) + (dg * inv_sr)) : (cross_blend - ((2 * (da - dg) * (sr - sb))) + (sb * inv_da) + (dg * inv_sr) + 0xff)) >> 8);
							rb = (Byte)((((2 * sa) < sr) ? ((2 * sa * db) + (sa * inv_da) + (db * inv_sr)) : (cross_blend - ((2 * (da - db) * (sr - sa))) + (sa * inv_da) + (db * inv_sr) + 0xff)) >> 8);

							da = (Byte)(sr + da - ((sr * da + 0xff) >> 8));
							parentMessage[firstMessage + 4 * i] = rr;
							parentMessage[firstMessage + 4 * i + 1] = rg;
							parentMessage[firstMessage + 4 * i + 2] = rb;
							parentMessage[firstMessage + 4 * i + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, and is blended as if opaque. da
		/// is fixed at 255, so inv_da is 0 and every term weighted by it drops out. Source pixels
		/// are four bytes (red, green, blue, alpha), and no alpha is written back.
		/// </summary>
		internal override void OpenDatabase(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte da = 0xff, r, g, b, sa, sr, sg, sb;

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
							sr = (Byte)((sr * addressCache[handlerMap + i] + 0xff) >> 8);
							sg = (Byte)((sg * addressCache[handlerMap + i] + 0xff) >> 8);
							sb = (Byte)((sb * addressCache[handlerMap + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							r = parentMessage[firstMessage + 3 * i];
							g = parentMessage[firstMessage + 3 * i + 1];
							b = parentMessage[firstMessage + 3 * i + 2];
							// With da fixed at 255 this is sa*255; for sa = 255 it equals 65025,
							// the same start term an opaque destination gives in the four-channel
							// overloads.
							Int32 cross_blend = sa * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							// Because inv_da is 0, the source-times-inv_da term always adds
							// nothing here. With sa = 255 as well, inv_sa is 0 and only the
							// multiply term or the cross_blend term remains.
							r = (Byte)((((2 * sr) < sa) ? ((2 * sr * r) + (sr * inv_da) + (r * inv_sa)) : (cross_blend - ((2 * (da - r) * (sa - sr))) + (sr * inv_da) + (r * inv_sa) + 0xff)) >> 8);
							g = (Byte)((((2 * sg) < sa) ? ((2 * sg * g) + (sg * inv_da) + (g * inv_sa)) : (cross_blend - ((2 * (da - g) * (sa - sg))) + (sg * inv_da) + (g * inv_sa) + 0xff)) >> 8);
							b = (Byte)((((2 * sb) < sa) ? ((2 * sb * b) + (sb * inv_da) + (b * inv_sa)) : (cross_blend - ((2 * (da - b) * (sa - sb))) + (sb * inv_da) + (b * inv_sa) + 0xff)) >> 8);

							parentMessage[firstMessage + 3 * i] = r;
							parentMessage[firstMessage + 3 * i + 1] = g;
							parentMessage[firstMessage + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the three-byte blend. firstLine is unpacked with alpha in the top
		/// byte and red, green, blue below it, matching the sa, sr, sg, sb names here.
		/// </summary>
		internal override void OpenDatabase(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			unchecked
			{
				Byte da = 0xff, r, g, b, sa, sr, sg, sb;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						sa = (Byte)((firstLine >> 24) & 0xff);
						sr = (Byte)((firstLine >> 16) & 0xff);
						sg = (Byte)((firstLine >> 8) & 0xff);
						sb = (Byte)((firstLine) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
							sr = (Byte)((sr * namesList[addressCache + i] + 0xff) >> 8);
							sg = (Byte)((sg * namesList[addressCache + i] + 0xff) >> 8);
							sb = (Byte)((sb * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							r = parentMessage[firstMessage + 3 * i];
							g = parentMessage[firstMessage + 3 * i + 1];
							b = parentMessage[firstMessage + 3 * i + 2];
							Int32 cross_blend = sa * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							r = (Byte)((((2 * sr) < sa) ? ((2 * sr * r) + (sr * inv_da) + (r * inv_sa)) : (cross_blend - ((2 * (da - r) * (sa - sr))) + (sr * inv_da) + (r * inv_sa) + 0xff)) >> 8);
							g = (Byte)((((2 * sg) < sa) ? ((2 * sg * g) + (sg * inv_da) + (g * inv_sa)) : (cross_blend - ((2 * (da - g) * (sa - sg))) + (sg * inv_da) + (g * inv_sa) + 0xff)) >> 8);
							b = (Byte)((((2 * sb) < sa) ? ((2 * sb * b) + (sb * inv_da) + (b * inv_sa)) : (cross_blend - ((2 * (da - b) * (sa - sb))) + (sb * inv_da) + (b * inv_sa) + 0xff)) >> 8);

							parentMessage[firstMessage + 3 * i] = r;
							parentMessage[firstMessage + 3 * i + 1] = g;
							parentMessage[firstMessage + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends onto a one-byte destination, a single channel treated as opaque, from a two-byte
		/// source per pixel (value at 2*i, alpha at 2*i+1). The destination index is firstMessage +
		/// i because each destination pixel is one byte.
		/// </summary>
		internal override void DeployCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Byte[] firstLine, Int32 namesList, Byte[] addressCache, Int32 handlerMap)
		{
			unchecked
			{
				Byte da = 0xff, sa, sr, dr;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (addressCache[handlerMap + i] != 0)
					{
						sr = firstLine[namesList + 2 * i];
						sa = firstLine[namesList + 2 * i + 1];

						if (addressCache[handlerMap + i] < 255)
						{
							sa = (Byte)((sa * addressCache[handlerMap + i] + 0xff) >> 8);
							sr = (Byte)((sr * addressCache[handlerMap + i] + 0xff) >> 8);
						}
						
						if (sa != 0)
						{
							dr = parentMessage[firstMessage + i];
							Int32 cross_blend = sa * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							// Same branch rule on one channel. Example with sa = 255 over d = 100:
							// sr = 64 takes the first branch, and 2*64*100 >> 8 gives 50.
							dr = (Byte)((((2 * sr) < sa) ? ((2 * sr * dr) + (sr * inv_da) + (dr * inv_sa)) : (cross_blend - ((2 * (da - dr) * (sa - sr))) + (sr * inv_da) + (dr * inv_sa) + 0xff)) >> 8);
							parentMessage[firstMessage + i] = dr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour one-byte blend. The value is the low byte of firstLine and the alpha is
		/// the next byte up; bits above those sixteen are not read.
		/// </summary>
		internal override void DeployCondition(Byte[] parentMessage, Int32 firstMessage, Int32 previousUrl, Int32 firstLine, Byte[] namesList, Int32 addressCache)
		{
			unchecked
			{
				Byte da = 0xff, sa, sr, dr;

				for (int i = 0; i < (previousUrl); i++)
				{
					if (namesList[addressCache + i] != 0)
					{
						sa = (Byte)((firstLine >> 8) & 0xff);
						sr = (Byte)((firstLine) & 0xff);

						if (namesList[addressCache + i] < 255)
						{
							sa = (Byte)((sa * namesList[addressCache + i] + 0xff) >> 8);
							sr = (Byte)((sr * namesList[addressCache + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							dr = parentMessage[firstMessage + i];
							Int32 cross_blend = sa * da;
							Byte inv_da = (Byte)(0xff - da);
							Byte inv_sa = (Byte)(0xff - sa);

							dr = (Byte)((((2 * sr) < sa) ? ((2 * sr * dr) + (sr * inv_da) + (dr * inv_sa)) : (cross_blend - ((2 * (da - dr) * (sa - sr))) + (sr * inv_da) + (dr * inv_sa) + 0xff)) >> 8);
							parentMessage[firstMessage + i] = dr;
						}
					}
				}
			}
		}
	}
}
