/*
 * Draws source pixels, or one repeated color, onto a destination span at half the source's
 * opacity, using straight-alpha source-over blending computed in doubles. Every overload halves
 * the source alpha and combines it with the per-pixel mask byte to get a source weight. Where the
 * destination has an alpha below 255, it raises that alpha by source-over and divides the weight
 * by the new alpha, so color is split by each layer's share. Channels are then mixed as dest*(1-w)
 * + source*w and truncated to bytes. Layouts covered are packed ARGB Int32, R,G,B,A bytes, opaque
 * R,G,B bytes, gray bytes, and gray,alpha byte pairs.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no fields; each override depends only on its arguments and rewrites the destination
	/// span in place.
	/// </summary>
	internal class PathToken : RegistryTree
	{
		public PathToken()
		{
		}

		/// <summary>
		/// Int32 ARGB form in which the mask is folded into the source alpha as (A*m + 255)
		/// &gt;&gt; 8 before halving; for example, alpha 200 with mask 255 gives 51255 &gt;&gt; 8 =
		/// 200, then 100. There is no separate mask test: a zero mask makes the masked alpha 255
		/// &gt;&gt; 8 = 0, which the sourceAlpha check then skips.
		/// </summary>
		internal override void PublishDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				Byte maskedAlpha = (Byte)((source[sourceOffset + index] >> 24 & 255) * mask[maskOffset + index] + 255 >> 8);
				Byte sourceAlpha = (Byte)(maskedAlpha / 2);
				if (sourceAlpha != 0)
				{
					if (sourceAlpha == 255)
					{
						destination[destinationOffset + index] = source[sourceOffset + index];
					}
					else
					{
						Byte sourceRed = (Byte)(source[sourceOffset + index] >> 16 & 255);
						Byte sourceGreen = (Byte)(source[sourceOffset + index] >> 8 & 255);
						Byte sourceBlue = (Byte)(source[sourceOffset + index] & 255);
						Byte destAlpha = (Byte)(destination[destinationOffset + index] >> 24 & 255);
						Byte destRed = (Byte)(destination[destinationOffset + index] >> 16 & 255);
						Byte destGreen = (Byte)(destination[destinationOffset + index] >> 8 & 255);
						Byte destBlue = (Byte)(destination[destinationOffset + index] & 255);
						// Straight-alpha weight of the source in 0..1, used unchanged over an
						// opaque destination. For example, weight 100/255 ≈ 0.392 mixes dest red
						// 50 and source red 200 into 30.39 + 78.43 = 108.82, which truncates to
						// 108.
						Double sourceWeight = sourceAlpha / 255d;
						// For a non-opaque destination the result alpha is Da + Sw - Da*Sw, and
						// the weight is divided by it so the source share is measured against the
						// new coverage. Da=128 (0.502) with Sw=0.392 gives 0.697, stored as 177,
						// and a weight of about 0.562. With Da=0 the weight becomes exactly 1 and
						// the source color replaces the old one.
						if (destAlpha != 255)
						{
							Double resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (Byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						// Because the new alpha is at least Sw, the weight stays at most 1. The
						// two weights sum to 1, so each mixed channel lies between its inputs and
						// fits a Byte, and the cast truncates rather than rounds.
						Double destWeight = 1d - sourceWeight;
						destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color whose channels are unpacked once before the loop, since only
		/// the masked alpha changes per pixel.
		/// </summary>
		internal override void PublishDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte colorAlpha = (Byte)(color >> 24 & 255);
			Byte sourceRed = (Byte)(color >> 16 & 255);
			Byte sourceGreen = (Byte)(color >> 8 & 255);
			Byte sourceBlue = (Byte)(color & 255);
			for (Int32 index = 0; index < count; index++)
			{
				// Integer mask scaling followed by halving, as in the array form above.
				Byte maskedAlpha = (Byte)(colorAlpha * mask[maskOffset + index] + 255 >> 8);
				Byte sourceAlpha = (Byte)(maskedAlpha / 2);
				if (sourceAlpha != 0)
				{
					if (sourceAlpha == 255)
					{
						destination[destinationOffset + index] = color;
					}
					else
					{
						Byte destAlpha = (Byte)(destination[destinationOffset + index] >> 24 & 255);
						Byte destRed = (Byte)(destination[destinationOffset + index] >> 16 & 255);
						Byte destGreen = (Byte)(destination[destinationOffset + index] >> 8 & 255);
						Byte destBlue = (Byte)(destination[destinationOffset + index] & 255);
						Double sourceWeight = sourceAlpha / 255d;
						if (destAlpha != 255)
						{
							Double resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (Byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						Double destWeight = 1d - sourceWeight;
						destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// R,G,B,A byte form that halves the source alpha first and applies the mask in floating
		/// point as Sw = m*Sa/255/255. Mask 255 with halved alpha 100 gives about 0.392. Pixels
		/// step 4 bytes, and zero mask bytes are skipped up front.
		/// </summary>
		internal override void PublishDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Alpha is the fourth byte of each source pixel, and halving rounds odd values
					// down, so 255 becomes 127.
					Byte sourceAlpha = (Byte)(source[sourceOffset + 4 * index + 3] / 2);
					if (sourceAlpha != 0)
					{
						Byte sourceRed = source[sourceOffset + 4 * index];
						Byte sourceGreen = source[sourceOffset + 4 * index + 1];
						Byte sourceBlue = source[sourceOffset + 4 * index + 2];
						Byte destRed = destination[destinationOffset + 4 * index];
						Byte destGreen = destination[destinationOffset + 4 * index + 1];
						Byte destBlue = destination[destinationOffset + 4 * index + 2];
						Byte destAlpha = destination[destinationOffset + 4 * index + 3];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						if (destAlpha != 255)
						{
							Double resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (Byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						Double destWeight = 1d - sourceWeight;
						destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + 4 * index] = destRed;
						destination[destinationOffset + 4 * index + 1] = destGreen;
						destination[destinationOffset + 4 * index + 2] = destBlue;
						destination[destinationOffset + 4 * index + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Single color onto R,G,B,A bytes. The halved color alpha is tested before the mask is
		/// folded in with integer rounding as (half*m + 255) &gt;&gt; 8; for example, half 100 with
		/// mask 128 gives 13055 &gt;&gt; 8 = 50.
		/// </summary>
		internal override void PublishDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte colorAlpha = (Byte)(color >> 24 & 255);
			Byte sourceRed = (Byte)(color >> 16 & 255);
			Byte sourceGreen = (Byte)(color >> 8 & 255);
			Byte sourceBlue = (Byte)(color & 255);
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte halfAlpha = (Byte)(colorAlpha / 2);
					if (halfAlpha != 0)
					{
						Byte sourceAlpha = (Byte)(halfAlpha * mask[maskOffset + index] + 255 >> 8);
						if (sourceAlpha == 255)
						{
							destination[destinationOffset + 4 * index] = sourceRed;
							destination[destinationOffset + 4 * index + 1] = sourceGreen;
							destination[destinationOffset + 4 * index + 2] = sourceBlue;
							destination[destinationOffset + 4 * index + 3] = sourceAlpha;
						}
						else
						{
							Byte destRed = destination[destinationOffset + 4 * index];
							Byte destGreen = destination[destinationOffset + 4 * index + 1];
							Byte destBlue = destination[destinationOffset + 4 * index + 2];
							Byte destAlpha = destination[destinationOffset + 4 * index + 3];
							Double sourceWeight = sourceAlpha / 255d;
							if (destAlpha != 255)
							{
								Double resultAlpha = destAlpha / 255d;
								resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
								destAlpha = (Byte)(resultAlpha * 255d);
								sourceWeight /= resultAlpha;
							}
							Double destWeight = 1d - sourceWeight;
							destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
							destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
							destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
							destination[destinationOffset + 4 * index] = destRed;
							destination[destinationOffset + 4 * index + 1] = destGreen;
							destination[destinationOffset + 4 * index + 2] = destBlue;
							destination[destinationOffset + 4 * index + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray,alpha pairs onto one-byte gray. The destination has no alpha, so the weight is used
		/// without normalization; it is at most 255*127/65025 ≈ 0.498, so the source never
		/// contributes half or more.
		/// </summary>
		internal override void ListMethod(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(source[sourceOffset + 2 * index + 1] / 2);
					if (sourceAlpha != 0)
					{
						Byte sourceGray = source[sourceOffset + 2 * index];
						Byte destGray = destination[destinationOffset + index];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						Double destWeight = 1d - sourceWeight;
						destGray = (Byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + index] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Color form for gray targets: alpha sits in bits 8–15 and gray in bits 0–7, and the
		/// higher bits are ignored.
		/// </summary>
		internal override void ListMethod(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte colorAlpha = (Byte)(color >> 8 & 255);
			Byte sourceGray = (Byte)(color & 255);
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(colorAlpha / 2);
					if (sourceAlpha != 0)
					{
						Byte destGray = destination[destinationOffset + index];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						Double destWeight = 1d - sourceWeight;
						destGray = (Byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + index] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray,alpha pairs onto gray,alpha pairs, two bytes per pixel on both sides. It uses the
		/// same source-over alpha update and weight normalization as the color overloads.
		/// </summary>
		internal override void UpdateWindow(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(source[sourceOffset + 2 * index + 1] / 2);
					if (sourceAlpha != 0)
					{
						Byte sourceGray = source[sourceOffset + 2 * index];
						Byte destGray = destination[destinationOffset + 2 * index];
						Byte destAlpha = destination[destinationOffset + 2 * index + 1];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						if (destAlpha != 255)
						{
							Double resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (Byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						Double destWeight = 1d - sourceWeight;
						destGray = (Byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + 2 * index] = destGray;
						destination[destinationOffset + 2 * index + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Single gray color onto gray,alpha pairs, with the color read once before the loop and
		/// its halved alpha recomputed each pixel.
		/// </summary>
		internal override void UpdateWindow(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte colorAlpha = (Byte)(color >> 8 & 255);
			Byte sourceGray = (Byte)(color & 255);
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(colorAlpha / 2);
					if (sourceAlpha != 0)
					{
						Byte destGray = destination[destinationOffset + 2 * index];
						Byte destAlpha = destination[destinationOffset + 2 * index + 1];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						if (destAlpha != 255)
						{
							Double resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (Byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						Double destWeight = 1d - sourceWeight;
						destGray = (Byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + 2 * index] = destGray;
						destination[destinationOffset + 2 * index + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// R,G,B,A source onto an opaque three-byte R,G,B destination. No destination alpha is read
		/// or written, so the weight needs no normalization; the source steps 4 bytes and the
		/// destination 3.
		/// </summary>
		internal override void FreeBitmap(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(source[sourceOffset + 4 * index + 3] / 2);
					if (sourceAlpha != 0)
					{
						Byte sourceRed = source[sourceOffset + 4 * index];
						Byte sourceGreen = source[sourceOffset + 4 * index + 1];
						Byte sourceBlue = source[sourceOffset + 4 * index + 2];
						Byte destRed = destination[destinationOffset + 3 * index];
						Byte destGreen = destination[destinationOffset + 3 * index + 1];
						Byte destBlue = destination[destinationOffset + 3 * index + 2];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						Double destWeight = 1d - sourceWeight;
						destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + 3 * index] = destRed;
						destination[destinationOffset + 3 * index + 1] = destGreen;
						destination[destinationOffset + 3 * index + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color onto three-byte R,G,B pixels. The destination holds R,G,B in
		/// that byte order, even though the color packs A,R,G,B.
		/// </summary>
		internal override void FreeBitmap(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte colorAlpha = (Byte)(color >> 24 & 255);
			Byte sourceRed = (Byte)(color >> 16 & 255);
			Byte sourceGreen = (Byte)(color >> 8 & 255);
			Byte sourceBlue = (Byte)(color & 255);
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(colorAlpha / 2);
					if (sourceAlpha != 0)
					{
						Byte destRed = destination[destinationOffset + 3 * index];
						Byte destGreen = destination[destinationOffset + 3 * index + 1];
						Byte destBlue = destination[destinationOffset + 3 * index + 2];
						Double sourceWeight = mask[maskOffset + index] * sourceAlpha / 255d / 255d;
						Double destWeight = 1d - sourceWeight;
						destBlue = (Byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (Byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (Byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + 3 * index] = destRed;
						destination[destinationOffset + 3 * index + 1] = destGreen;
						destination[destinationOffset + 3 * index + 2] = destBlue;
					}
				}
			}
		}
	}
}
