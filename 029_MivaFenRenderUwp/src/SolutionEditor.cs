/*
 * Blends a run of source pixels into a destination run using one coverage byte per pixel. Each
 * colour channel follows the color-dodge formula, and alpha becomes the union of both alphas. Each
 * of the eight overrides walks currentUrl pixels of parentLine from childLock, scales the source
 * alpha by that pixel's coverage and rewrites the destination in place. Pixels with zero coverage
 * or zero scaled alpha are left untouched. The overloads differ only in pixel layout (packed ARGB
 * ints, four-byte RGBA, three-byte RGB treated as opaque, or one-byte grey) and in whether the
 * source is a per-pixel array or one packed fill.
 */
namespace MivaFen.Render.Uwp
{
	internal class SolutionEditor : RegistryLayout
	{
		/// <summary>
		/// Packed-int destination and packed-int source, one int per pixel each, with alpha in bits
		/// 24..31 and then red, green and blue. The source starts at filterSet[nextName], coverage
		/// at nextReason[optionsCache] and the destination at parentLine[childLock], and all three
		/// advance one element per pixel. A currentUrl of zero or less writes nothing.
		/// </summary>
		internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				// Zero coverage skips the pixel entirely, so the destination keeps both its colour
				// and its alpha.
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet[nextName + i] >> 24) & 0xff);
					byte fillR = (byte)((filterSet[nextName + i] >> 16) & 0xff);
					byte fillG = (byte)((filterSet[nextName + i] >> 8) & 0xff);
					byte fillB = (byte)(filterSet[nextName + i] & 0xff);

					// Only alpha is scaled by coverage here, and the colour bytes stay as read.
					// (a*m+255)>>8 approximates a*m/255: alpha 200 at coverage 128 gives
					// (25600+255)>>8 = 100. Full coverage skips the step, so alpha stays exact.
					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					// A transparent scaled source cannot change the pixel, and skipping it also
					// keeps fillA out of the divisors below.
					if (fillA != 0)
					{
						dstA = (byte)((parentLine[childLock + i] >> 24) & 0xff);
						dstR = (byte)((parentLine[childLock + i] >> 16) & 0xff);
						dstG = (byte)((parentLine[childLock + i] >> 8) & 0xff);
						dstB = (byte)(parentLine[childLock + i] & 0xff);

						// The 255-based complements weight source colour where the destination is
						// transparent (iA) and destination colour where the source is transparent
						// (iFill).
						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						// These products are on a 255*255 scale, so each result is brought back to
						// a byte by adding 255 and shifting right by 8. The dodge quotient is the
						// exception, because its divisor already removes one factor of 255.
						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						// The test fillR*dstA + dstR*fillA < fillA*dstA picks the dodge branch,
						// which divides the destination by one minus the source-to-alpha ratio on
						// a 256 scale. With both alphas 255, fillR 50 and dstR 100, 38250 < 65025,
						// so 25500 / (255 - 12800/255 = 205) = 124. Both complement terms are 0,
						// so the result is 124.
						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							// Otherwise the channel saturates. With both alphas 255, fillR 200 and
							// dstR 100 give 76500 >= 65025, so (65025 + 0 + 0 + 255) >> 8 = 255.
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						// Green and blue repeat the red computation with their own products, still
						// reading the old dstA.
						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}

						// Result alpha is the union fillA + dstA - fillA*dstA/255, so 128 and 128
						// give 256 - (16639>>8 = 64) = 192. It must come after the channels, which
						// need the old dstA.
						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						// Repacks in the same ARGB layout that was read. An alpha of 128 or more
						// makes the int negative, which reading tolerates because each shifted
						// byte is masked with 0xff.
						parentLine[childLock + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
					}
				}
			}
		}

		/// <summary>
		/// Same packed-int blend with one fill colour for the whole run: filterSet is the packed
		/// ARGB fill, nextName the coverage array and nextReason its start index. Only the coverage
		/// varies per pixel.
		/// </summary>
		internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA, dstR, dstG, dstB;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					// The fill is unpacked afresh for each covered pixel because the coverage step
					// below overwrites fillA, and reusing one scaled value would compound the
					// scaling across pixels.
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstA = (byte)((parentLine[childLock + i] >> 24) & 0xff);
						dstR = (byte)((parentLine[childLock + i] >> 16) & 0xff);
						dstG = (byte)((parentLine[childLock + i] >> 8) & 0xff);
						dstB = (byte)(parentLine[childLock + i] & 0xff);

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}

						// Same union alpha as the per-pixel overload; the three channels above
						// have already used the pre-union dstA.
						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination and source, stored R, G, B, A. Pixel i sits at offset i&lt;&lt;2
		/// from childLock and from nextName, while its coverage byte sits at optionsCache + i, one
		/// byte per pixel.
		/// </summary>
		internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					// The byte order here is R, G, B, A, unlike the packed ints, where alpha is
					// the high byte.
					byte fillR = filterSet[nextName + (i << 2)];
					byte fillG = filterSet[nextName + (i << 2) + 1];
					byte fillB = filterSet[nextName + (i << 2) + 2];
					byte fillA = filterSet[nextName + (i << 2) + 3];

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstR = parentLine[childLock + (i << 2)];
						dstG = parentLine[childLock + (i << 2) + 1];
						dstB = parentLine[childLock + (i << 2) + 2];
						// The destination alpha is read from the fourth byte, so destination
						// transparency takes part in the blend.
						dstA = parentLine[childLock + (i << 2) + 3];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}

						// Alpha is computed after the three channels, which all read the old dstA,
						// and the four bytes go back in the same R, G, B, A order.
						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + (i << 2)] = dstR;
						parentLine[childLock + (i << 2) + 1] = dstG;
						parentLine[childLock + (i << 2) + 2] = dstB;
						parentLine[childLock + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte RGBA destination with one packed ARGB fill whose top byte is alpha; coverage
		/// is read from nextName starting at nextReason.
		/// </summary>
		internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					// The fill is unpacked from the int's ARGB order, while the destination below
					// is addressed in R, G, B, A byte order.
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstR = parentLine[childLock + (i << 2)];
						dstG = parentLine[childLock + (i << 2) + 1];
						dstB = parentLine[childLock + (i << 2) + 2];
						dstA = parentLine[childLock + (i << 2) + 3];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}

						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + (i << 2)] = dstR;
						parentLine[childLock + (i << 2) + 1] = dstG;
						parentLine[childLock + (i << 2) + 2] = dstB;
						parentLine[childLock + (i << 2) + 3] = dstA;
					}
				}
			}
		}


		/// <summary>
		/// Three-byte RGB destination with a four-byte RGBA source. The destination has no alpha,
		/// so it is treated as opaque and no alpha is written back.
		/// </summary>
		internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			// With dstA fixed at 255, iA is 0 and the fillR*iA term drops out, leaving the dodge
			// term plus dstR weighted by the source's complement.
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					byte fillR = filterSet[nextName + (i << 2)];
					byte fillG = filterSet[nextName + (i << 2) + 1];
					byte fillB = filterSet[nextName + (i << 2) + 2];
					byte fillA = filterSet[nextName + (i << 2) + 3];

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						// Destination pixels are three bytes apart (i*3) while source pixels are
						// four apart (i<<2), so the two runs advance at different strides.
						byte dstR = parentLine[childLock + (i * 3)];
						byte dstG = parentLine[childLock + (i * 3) + 1];
						byte dstB = parentLine[childLock + (i * 3) + 2];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}


						// Only the three colour bytes are stored, so the destination stays
						// implicitly opaque.
						parentLine[childLock + (i * 3)] = dstR;
						parentLine[childLock + (i * 3) + 1] = dstG;
						parentLine[childLock + (i * 3) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// RGB destination with one packed ARGB fill, with coverage read from nextName at
		/// nextReason onward.
		/// </summary>
		internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						// Coverage scales only the fill alpha; the colour bytes stay as unpacked.
						fillA = (byte)((fillA * mask + 255) >> 8); 
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + (i * 3)];
						byte dstG = parentLine[childLock + (i * 3) + 1];
						byte dstB = parentLine[childLock + (i * 3) + 2];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;
						int target2 = dstG * fillA;
						int target3 = dstB * fillA;

						int compA = fillR * dstA;
						int compG = fillG * dstA;
						int compB = fillB * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						if (compG + target2 < dstF)
						{
							dstG = (byte)(target2 / (255 - ((fillG << 8) / fillA)) + ((fillG * iA + dstG * iFill + 255) >> 8));
						}
						else
						{
							dstG = (byte)((dstF + fillG * iA + dstG * iFill + 255) >> 8);
						}

						if (compB + target3 < dstF)
						{
							dstB = (byte)(target3 / (255 - ((fillB << 8) / fillA)) + ((fillB * iA + dstB * iFill + 255) >> 8));
						}
						else
						{
							dstB = (byte)((dstF + fillB * iA + dstB * iFill + 255) >> 8);
						}


						parentLine[childLock + (i * 3)] = dstR;
						parentLine[childLock + (i * 3) + 1] = dstG;
						parentLine[childLock + (i * 3) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// One-byte grey destination with a two-byte source, grey then alpha. Only one channel is
		/// blended, and the destination is taken as opaque.
		/// </summary>
		internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					// Source pixel i occupies bytes nextName + 2i (grey) and nextName + 2i + 1
					// (alpha); the destination is one byte per pixel at childLock + i.
					byte fillR = filterSet[nextName + (i << 1)];
					byte fillA = filterSet[nextName + (i << 1) + 1];

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + i];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;

						int compA = fillR * dstA;

						int dstF = fillA * dstA;

						// The same dodge test and saturating branch as the colour overloads,
						// applied to the grey channel alone.
						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						parentLine[childLock + i] = dstR;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination with one fill: alpha in bits 8..15 and grey in bits 0..7, with higher
		/// bits ignored by the masks. Coverage scales only the alpha.
		/// </summary>
		internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet >> 8) & 0xff);
					byte fillR = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + i];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						int target1 = dstR * fillA;

						int compA = fillR * dstA;

						int dstF = fillA * dstA;

						if (compA + target1 < dstF)
						{
							dstR = (byte)(target1 / (255 - ((fillR << 8) / fillA)) + ((fillR * iA + dstR * iFill + 255) >> 8));
						}
						else
						{
							dstR = (byte)((dstF + fillR * iA + dstR * iFill + 255) >> 8);
						}

						// Only the grey byte is written; a grey destination keeps no alpha.
						parentLine[childLock + i] = dstR;
					}
				}
			}
		}
	}
}
