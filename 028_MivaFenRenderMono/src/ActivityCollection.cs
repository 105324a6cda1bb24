/*
 * Blends source pixels onto destination pixels under a per-pixel 8-bit coverage mask, using a
 * three-case soft-light style formula for each colour channel and an alpha union for the result
 * alpha. Four CloseConnection overloads cover packed-int ARGB and byte RGBA destinations, each
 * taking either per-pixel source data or one solid colour. ProcessDrive writes RGBA source onto an
 * opaque 3-byte RGB destination. Every overload follows the same path: scale source channels and
 * alpha by mask/255, skip pixels whose mask or scaled alpha is zero, normalise the destination to
 * 0..1, choose a branch per channel, then round back to bytes and store in place.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides the pixel-combining hooks of ProcessCollection; the class has no fields, so each
	/// call works only on the arrays it is passed.
	/// </summary>
	internal class ActivityCollection : ProcessCollection
	{
		/// <summary>
		/// Processes count pixels of packed ARGB ints (alpha in bits 24-31, then red, green, blue).
		/// Pixel i reads source[sourceOffset+i] and mask[maskOffset+i] and overwrites
		/// destination[destinationOffset+i]. Pixels with mask 0 or zero scaled source alpha are
		/// left untouched, and all three arrays must hold count entries from their offsets or the
		/// indexing throws.
		/// </summary>
		internal override void CloseConnection(int[] destination,
			int		  destinationOffset,
			int		  count,
			int[]		  source,
			int		  sourceOffset,
			byte[]		  mask,
			int		  maskOffset)
		{
			// If the mask is empty, this method is a no-op.
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != (byte)0)
				{
					// The source alpha is kept as a byte because it is rescaled by the mask again
					// below for the result alpha.
					byte als = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					byte rs = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					byte gs = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					byte bs = (byte)(source[sourceOffset + i] & 0xff);

					// Dividing by 65025 (255*255) turns channel and mask into one 0..1 factor: red
					// 200 under mask 128 gives 200*128/65025 ≈ 0.394. The colour channels are
					// weighted by mask coverage but not by source alpha.
					double rSrc = rs * mask[maskOffset + i]/65025.0;
					double gSrc = gs * mask[maskOffset + i]/65025.0;
					double bSrc = bs * mask[maskOffset + i]/65025.0;
					double aSrc  = als* mask[maskOffset + i]/65025.0;
					{
						// A pixel whose scaled source alpha is 0 would contribute nothing, so it
						// is skipped and the destination pixel stays as it is.
						if (aSrc > 0)
						{
							byte ald = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
							byte rd  = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
							byte gd  = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
							byte bd  = (byte)(destination[destinationOffset + i] & 0xFF);

							double rDst = rd/255.0;
							double gDst = gd/255.0;
							double bDst = bd/255.0;
							// A zero destination alpha is treated as 1/255 rather than 0, so the
							// rDst/aDst, gDst/aDst and bDst/aDst divisions below never divide by
							// zero.
							double aDst = (ald == 0 ? 1.0 : ald)/255.0;
							// Calc resulting destinantion alpha
							if (mask[maskOffset + i] < 255)
							{
								// Scales the source alpha byte by the mask with a rounding shift:
								// alpha 200 under mask 128 gives (25600 + 255) >> 8 = 100. At mask
								// 255 this step is skipped.
								als = (byte)((als*mask[maskOffset + i] + 255) >> 8);
							}

							// General blend of channels

							if ((2*rSrc) < aSrc)
							{
								// First case, taken when 2*rSrc < aSrc. For example, rSrc 0.2,
								// aSrc 0.8, rDst 0.5 and aDst 1 give 0.5*(0.8 + 0.5*(0.4 - 0.8)) +
								// 0.2*0 + 0.5*0.2 = 0.4, which is stored as 102. The trailing
								// rSrc*(1 - aDst) + rDst*(1 - aSrc) terms, shared by all three
								// cases, add the parts covered by only one side.
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else if ((8*rDst) <= aDst)
							{
								// Second case, reached when 2*rSrc >= aSrc and the destination is
								// dark (8*rDst <= aDst). The extra (3 - 8*rDst/aDst) factor runs
								// from 3 at rDst 0 down to 2 at the threshold.
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)*(3 - 8*rDst/aDst)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else
							{
								// Remaining case: a light source over a destination above the dark
								// threshold. The sqrt(rDst/aDst)*aDst - rDst lift is zero when
								// rDst equals aDst.
								rDst = (rDst*aSrc + (Math.Sqrt(rDst/aDst)*aDst - rDst)*(2*rSrc - aSrc) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							// Green and blue repeat the same three cases independently, so one
							// pixel's channels can take different branches.
							if ((2*gSrc) < aSrc)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else if ((8*gDst) <= aDst)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)*(3 - 8*gDst/aDst)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else
							{
								gDst = (gDst*aSrc + (Math.Sqrt(gDst/aDst)*aDst - gDst)*(2*gSrc - aSrc) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							if ((2*bSrc) < aSrc)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else if ((8*bDst) <= aDst)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)*(3 - 8*bDst/aDst)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else
							{
								bDst = (bDst*aSrc + (Math.Sqrt(bDst/aDst)*aDst - bDst)*(2*bSrc - aSrc) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}

							// Converts back to bytes with +0.5 so the cast rounds to nearest
							// rather than truncating.
							rd = (byte)((rDst)*255.0 + 0.5);
							gd = (byte)((gDst)*255.0 + 0.5);
							bd = (byte)((bDst)*255.0 + 0.5);
							// The result alpha is the union s + d - s*d in byte form: s 100 and d
							// 200 give 300 - ((20000 + 255) >> 8) = 300 - 79 = 221. It uses the
							// raw destination alpha byte, not the substituted 1/255 used for
							// division above.
							ald = (byte)(als + ald - ((als*ald + 255) >> 8));

							// Repacks the pixel in the same ARGB bit layout it was read from.
							destination[destinationOffset + i] = (ald << 24) + (rd << 16) + (gd << 8) + bd;

						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the per-pixel packed-int overload, but every pixel uses the one ARGB
		/// color, so only the mask varies across the span.
		/// </summary>
		internal override void CloseConnection(int[] destination,
			int		  destinationOffset,
			int		  count,
			int		  color,
			byte[]		  mask,
			int		  maskOffset)
		{
			// If the mask is empty, this method is a no-op.

			byte als = (byte)((color >> 24) & 0xff);
			// The colour channels are unpacked once, outside the loop, because they never change
			// between pixels.
			byte rs = (byte)((color >> 16) & 0xff);
			byte gs = (byte)((color >> 8) & 0xff);
			byte bs = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != (byte)0)
				{
					// Alpha is reloaded for each pixel because the mask scaling further down
					// overwrites als. Without this reset, each partially masked pixel would shrink
					// the alpha seen by the next one.
					als = (byte)((color >> 24) & 0xff);
					double rSrc = rs * mask[maskOffset + i]/65025.0;
					double gSrc = gs * mask[maskOffset + i]/65025.0;
					double bSrc = bs * mask[maskOffset + i]/65025.0;
					double aSrc  = als* mask[maskOffset + i]/65025.0;

					if (aSrc > 0)
					{
						byte ald = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						byte rd  = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						byte gd  = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						byte bd  = (byte)(destination[destinationOffset + i] & 0xFF);

						double rDst = rd/255.0;
						double gDst = gd/255.0;
						double bDst = bd/255.0;
						double aDst = (ald == 0 ? 1.0 : ald)/255.0;

						// Calc resulting destinantion alpha
						if (mask[maskOffset + i] < 255)
						{
							als = (byte)((als*mask[maskOffset + i] + 255) >> 8);
						}

						// General blend of channels

						if ((2*rSrc) < aSrc)
						{
							rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						else if ((8*rDst) <= aDst)
						{
							rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)*(3 - 8*rDst/aDst)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						else
						{
							rDst = (rDst*aSrc + (Math.Sqrt(rDst/aDst)*aDst - rDst)*(2*rSrc - aSrc) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						if ((2*gSrc) < aSrc)
						{
							gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						else if ((8*gDst) <= aDst)
						{
							gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)*(3 - 8*gDst/aDst)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						else
						{
							gDst = (gDst*aSrc + (Math.Sqrt(gDst/aDst)*aDst - gDst)*(2*gSrc - aSrc) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						if ((2*bSrc) < aSrc)
						{
							bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}
						else if ((8*bDst) <= aDst)
						{
							bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)*(3 - 8*bDst/aDst)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}
						else
						{
							bDst = (bDst*aSrc + (Math.Sqrt(bDst/aDst)*aDst - bDst)*(2*bSrc - aSrc) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}

						rd = (byte)((rDst)*255.0 + 0.5);
						gd = (byte)((gDst)*255.0 + 0.5);
						bd = (byte)((bDst)*255.0 + 0.5);
						// The same alpha union as in the per-pixel overload, using als as already
						// scaled by this pixel's mask.
						ald = (byte)(als + ald - ((als*ald + 255) >> 8));

						destination[destinationOffset + i] = (ald << 24) + (rd << 16) + (gd << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form of the per-pixel blend. Pixels are 4 bytes in R, G, B, A order at offset
		/// + 4*i in both source and destination, while the mask still advances one byte per pixel.
		/// </summary>
		internal override void CloseConnection(byte[] destination,
			int		destinationOffset,
			int		count,
			byte[]		source,
			int		sourceOffset,
			byte[]		mask,
			int		maskOffset)
		{
			// If the mask is empty, this method is a no-op.
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is the fourth byte of each source pixel; the colour comes from the
					// first three.
					byte als = source[sourceOffset + 4 * i + 3];
					byte rs = source[sourceOffset + 4 * i + 0];
					byte gs = source[sourceOffset + 4 * i + 1];
					byte bs = source[sourceOffset + 4 * i + 2];

					double rSrc = rs*mask[maskOffset + i]/65025.0;
					double gSrc = gs*mask[maskOffset + i]/65025.0;
					double bSrc = bs*mask[maskOffset + i]/65025.0;
					double aSrc = als*mask[maskOffset + i]/65025.0;
					{
						if (aSrc > 0)
						{
							byte rd = destination[destinationOffset + 4 * i];
							byte gd = destination[destinationOffset + 4 * i + 1];
							byte bd = destination[destinationOffset + 4 * i + 2];
							byte ald = destination[destinationOffset + 4 * i + 3];

							double rDst = rd/255.0;
							double gDst = gd/255.0;
							double bDst = bd/255.0;
							double aDst = (ald == 0 ? 1.0 : ald)/255.0;

							// Calc resulting destinantion alpha
							if (mask[maskOffset + i] < 255)
							{
								als = (byte)((als*mask[maskOffset + i] + 255) >> 8);
							}

							// General blend of channels

							if ((2*rSrc) < aSrc)
							{
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else if ((8*rDst) <= aDst)
							{
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)*(3 - 8*rDst/aDst)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else
							{
								rDst = (rDst*aSrc + (Math.Sqrt(rDst/aDst)*aDst - rDst)*(2*rSrc - aSrc) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							if ((2*gSrc) < aSrc)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else if ((8*gDst) <= aDst)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)*(3 - 8*gDst/aDst)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else
							{
								gDst = (gDst*aSrc + (Math.Sqrt(gDst/aDst)*aDst - gDst)*(2*gSrc - aSrc) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							if ((2*bSrc) < aSrc)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else if ((8*bDst) <= aDst)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)*(3 - 8*bDst/aDst)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else
							{
								bDst = (bDst*aSrc + (Math.Sqrt(bDst/aDst)*aDst - bDst)*(2*bSrc - aSrc) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}

							rd = (byte)((rDst)*255.0 + 0.5);
							gd = (byte)((gDst)*255.0 + 0.5);
							bd = (byte)((bDst)*255.0 + 0.5);
							ald = (byte)(als + ald - ((als*ald + 255) >> 8));

							// Writes the pixel back in the same R, G, B, A order it was read in.
							destination[destinationOffset + 4*i]	  = rd;
							destination[destinationOffset + 4*i + 1] = gd;
							destination[destinationOffset + 4*i + 2] = bd;
							destination[destinationOffset + 4*i + 3] = ald;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form for 4-byte RGBA destinations. The color itself is still a packed ARGB
		/// int, so its channels are unpacked by shifting rather than by index.
		/// </summary>
		internal override void CloseConnection(byte[] destination,
			int		  destinationOffset,
			int		  count,
			int		  color,
			byte[]		  mask,
			int		  maskOffset)
		{
			// If the mask is empty, this method is a no-op.

			byte als = (byte)((color >> 24) & 0xff);
			byte rs = (byte)((color >> 16) & 0xff);
			byte gs = (byte)((color >> 8) & 0xff);
			byte bs = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Reset for the same reason as in the packed-int solid-colour overload: als is
					// overwritten by the mask scaling below.
					als = (byte)((color >> 24) & 0xff);
					double rSrc = rs*mask[maskOffset + i]/65025.0;
					double gSrc = gs*mask[maskOffset + i]/65025.0;
					double bSrc = bs*mask[maskOffset + i]/65025.0;
					double aSrc  = als*mask[maskOffset + i]/65025.0;

					if (aSrc > 0)
					{
						byte rd = destination[destinationOffset + 4 * i];
						byte gd = destination[destinationOffset + 4 * i + 1];
						byte bd = destination[destinationOffset + 4 * i + 2];
						byte ald = destination[destinationOffset + 4 * i + 3];

						double rDst = rd/255.0;
						double gDst = gd/255.0;
						double bDst = bd/255.0;
						double aDst = (ald == 0 ? 1.0 : ald)/255.0;

						// Calc resulting destinantion alpha
						if (mask[maskOffset + i] < 255)
						{
							als = (byte)((als*mask[maskOffset + i] + 255) >> 8);
						}

						// General blend of channels

						if ((2*rSrc) < aSrc)
						{
							rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						else if ((8*rDst) <= aDst)
						{
							rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)*(3 - 8*rDst/aDst)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						else
						{
							rDst = (rDst*aSrc + (Math.Sqrt(rDst/aDst)*aDst - rDst)*(2*rSrc - aSrc) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
						}
						if ((2*gSrc) < aSrc)
						{
							gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						else if ((8*gDst) <= aDst)
						{
							gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)*(3 - 8*gDst/aDst)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						else
						{
							gDst = (gDst*aSrc + (Math.Sqrt(gDst/aDst)*aDst - gDst)*(2*gSrc - aSrc) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
						}
						if ((2*bSrc) < aSrc)
						{
							bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}
						else if ((8*bDst) <= aDst)
						{
							bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)*(3 - 8*bDst/aDst)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}
						else
						{
							bDst = (bDst*aSrc + (Math.Sqrt(bDst/aDst)*aDst - bDst)*(2*bSrc - aSrc) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
						}

						rd = (byte)((rDst)*255.0 + 0.5);
						gd = (byte)((gDst)*255.0 + 0.5);
						bd = (byte)((bDst)*255.0 + 0.5);
						ald = (byte)(als + ald - ((als*ald + 255) >> 8));

						destination[destinationOffset + 4 * i]	  = rd;
						destination[destinationOffset + 4 * i + 1] = gd;
						destination[destinationOffset + 4 * i + 2] = bd;
						destination[destinationOffset + 4 * i + 3] = ald;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination (stride 3*i) that has no
		/// alpha channel, so the destination is treated as fully opaque.
		/// </summary>
		internal override void ProcessDrive(
			byte[]		  destination,
			int		  destinationOffset,
			int		  count,
			byte[]		  source,
			int		  sourceOffset,
			byte[]		  mask,
			int		  maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte als = source[sourceOffset + 4 * i + 3];
					byte rs = source[sourceOffset + 4 * i + 0];
					byte gs = source[sourceOffset + 4 * i + 1];
					byte bs = source[sourceOffset + 4 * i + 2];

					double rSrc = rs*mask[maskOffset + i]/65025.0;
					double gSrc = gs*mask[maskOffset + i]/65025.0;
					double bSrc = bs*mask[maskOffset + i]/65025.0;
					double aSrc = als*mask[maskOffset + i]/65025.0;
					{
						if (aSrc > 0)
						{
							byte rd = destination[destinationOffset + 3 * i];
							byte gd = destination[destinationOffset + 3 * i + 1];
							byte bd = destination[destinationOffset + 3 * i + 2];
							// With destination alpha fixed at 255, aDst is 1.0. The rSrc*(1 -
							// aDst) terms therefore vanish and the division by aDst leaves values
							// unchanged.
							byte ald = (byte)255;

							double rDst = rd/255.0;
							double gDst = gd/255.0;
							double bDst = bd/255.0;
							double aDst = (ald == 0 ? 1.0 : ald)/255.0;

							// Calc resulting destinantion alpha
							if (mask[maskOffset + i] < 255)
							{
								als = (byte)((als*mask[maskOffset + i] + 255) >> 8);
							}

							// General blend of channels

							if ((2*rSrc) < aSrc)
							{
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else if ((8*rDst) <= aDst)
							{
								rDst = (rDst*(aSrc + (1 - rDst/aDst)*(2*rSrc - aSrc)*(3 - 8*rDst/aDst)) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							else
							{
								rDst = (rDst*aSrc + (Math.Sqrt(rDst/aDst)*aDst - rDst)*(2*rSrc - aSrc) + rSrc*(1 - aDst) + rDst*(1 - aSrc));
							}
							if ((2*gSrc) < aSrc)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else if ((8*gDst) <= aDst)
							{
								gDst = (gDst*(aSrc + (1 - gDst/aDst)*(2*gSrc - aSrc)*(3 - 8*gDst/aDst)) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							else
							{
								gDst = (gDst*aSrc + (Math.Sqrt(gDst/aDst)*aDst - gDst)*(2*gSrc - aSrc) + gSrc*(1 - aDst) + gDst*(1 - aSrc));
							}
							if ((2*bSrc) < aSrc)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else if ((8*bDst) <= aDst)
							{
								bDst = (bDst*(aSrc + (1 - bDst/aDst)*(2*bSrc - aSrc)*(3 - 8*bDst/aDst)) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}
							else
							{
								bDst = (bDst*aSrc + (Math.Sqrt(bDst/aDst)*aDst - bDst)*(2*bSrc - aSrc) + bSrc*(1 - aDst) + bDst*(1 - aSrc));
							}

							// Only the three colour bytes are stored, since the destination has no
							// alpha byte.
							rd = (byte)((rDst)*255.0 + 0.5);
							gd = (byte)((gDst)*255.0 + 0.5);
							bd = (byte)((bDst)*255.0 + 0.5);

							destination[destinationOffset + 3*i]	  = rd;
							destination[destinationOffset + 3*i + 1] = gd;
							destination[destinationOffset + 3*i + 2] = bd;
						}
					}
				}
			}
		}
	}
}
