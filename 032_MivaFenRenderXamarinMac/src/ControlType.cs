/*
 * Blends spans of pixels into a destination with the multiply formula on premultiplied values,
 * each channel becoming Sp·Dp + Sp·(255−Da) + Dp·(255−Sa) scaled by 1/256. Sp and Dp are the
 * source and destination channels multiplied by their own alphas. A per-pixel mask byte scales
 * only the source alpha, and pixels with mask 0 or a resulting source alpha of 0 are left
 * untouched. The overload families differ by destination layout: ViewWindow takes ARGB ints or
 * RGBA bytes, OpenDomain three-byte RGB, FreePage one-byte gray, and UncheckAction two-byte gray
 * plus alpha, each with a per-pixel source and a single-color variant. RGB and gray-only
 * destinations are treated as fully opaque and get no alpha written.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ControlType : ViewQueue
	{
		public ControlType()
		{
		}

		/// <summary>
		/// Packed ARGB int overload: source, destination and mask each hold one element per pixel
		/// at their offset + i, with alpha in bits 24–31.
		/// </summary>
		internal override void ViewWindow(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstPremulBlue;
				byte srcPremulBlue;
				byte srcPremulGreen;
				byte srcPremulRed;
				byte srcBlue;
				byte srcGreen;
				byte srcRed;
				byte srcAlpha;
				byte dstPremulGreen;
				byte dstPremulRed;
				byte dstBlue;
				byte dstGreen;
				byte dstRed;
				byte dstAlpha;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
						srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
						srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
						srcBlue = (byte)(source[sourceOffset + i] & 255);
						// Only alpha is scaled by the mask, via (a·m + 255) >> 8 ≈ a·m/255; the
						// color channels stay as read and are weighted later through
						// premultiplication. A mask of 255 would return a unchanged, so that case
						// is skipped.
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						// Masked alpha is 0 only when the stored source alpha was 0, so such
						// pixels are dropped before the destination is even read.
						if (srcAlpha != 0)
						{
							// Source channels are premultiplied by the masked alpha with the same
							// rounding; S=255 at Sa=128 gives (32640 + 255) >> 8 = 128.
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
							dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
							dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
							dstBlue = (byte)(destination[destinationOffset + i] & 255);
							// With Da=0 the formula reduces to Sp, because Dp is 0 and the inverse
							// destination alpha is 255. This branch instead copies the
							// unpremultiplied source channels and the masked alpha directly.
							if (dstAlpha != 0)
							{
								// Destination channels are multiplied by their own alpha to obtain
								// Dp before entering the formula.
								dstPremulRed = (byte)((((int)dstRed * (int)dstAlpha) + 255) >> 8);
								dstPremulGreen = (byte)((((int)dstGreen * (int)dstAlpha) + 255) >> 8);
								dstPremulBlue = (byte)((((int)dstBlue * (int)dstAlpha) + 255) >> 8);
								byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
								byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
								// Worked case: opaque white over opaque D=100 gives Sp=255, Dp=100
								// and both inverse alphas 0, so (25500 + 255) >> 8 = 100 and white
								// leaves the destination as it was. Opaque black gives Sp=0 and a
								// result of 0.
								dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
								dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
								dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
								// Alpha is the union Sa + Da minus the rounded product Sa·Da/255;
								// the result is never below either input alpha.
								dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							}
							else
							{
								dstRed = srcRed;
								dstGreen = srcGreen;
								dstBlue = srcBlue;
								dstAlpha = srcAlpha;
							}
							destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (byte)dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color variant: red, green and blue are extracted once before the loop because
		/// they never change. Alpha is re-read for each masked pixel since the mask scaling
		/// rewrites it.
		/// </summary>
		internal override void ViewWindow(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte srcAlpha;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			{
				byte srcPremulRed;
				byte srcPremulGreen;
				byte srcPremulBlue;
				byte dstAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Reset from the color on every pixel so one pixel's mask scaling does not
						// carry into the next.
						srcAlpha = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
							dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
							dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
							dstBlue = (byte)(destination[destinationOffset + i] & 255);
							if (dstAlpha != 0)
							{
								byte dstPremulRed = (byte)((((int)dstRed * (int)dstAlpha) + 255) >> 8);
								byte dstPremulGreen = (byte)((((int)dstGreen * (int)dstAlpha) + 255) >> 8);
								byte dstPremulBlue = (byte)((((int)dstBlue * (int)dstAlpha) + 255) >> 8);
								byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
								byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
								dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
								dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
								dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
								dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							}
							else
							{
								dstRed = srcRed;
								dstGreen = srcGreen;
								dstBlue = srcBlue;
								dstAlpha = srcAlpha;
							}
							destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (byte)dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte overload: pixel i occupies bytes offset + 4·i through offset + 4·i + 3 in R,
		/// G, B, A order in both arrays; the mask stays at one byte per pixel.
		/// </summary>
		internal override void ViewWindow(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstPremulBlue;
				byte srcPremulBlue;
				byte srcPremulGreen;
				byte srcPremulRed;
				byte srcBlue;
				byte srcGreen;
				byte srcRed;
				byte srcAlpha;
				byte dstPremulGreen;
				byte dstPremulRed;
				byte dstAlpha;
				byte dstBlue;
				byte dstGreen;
				byte dstRed;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = source[sourceOffset + 4 * i];
						srcGreen = source[sourceOffset + 4 * i + 1];
						srcBlue = source[sourceOffset + 4 * i + 2];
						srcAlpha = source[sourceOffset + 4 * i + 3];
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							dstRed = destination[destinationOffset + 4 * i];
							dstGreen = destination[destinationOffset + 4 * i + 1];
							dstBlue = destination[destinationOffset + 4 * i + 2];
							dstAlpha = destination[destinationOffset + 4 * i + 3];
							// Same transparent-destination shortcut as the int overloads: the
							// source channels and masked alpha are copied rather than blended.
							if (dstAlpha != 0)
							{
								dstPremulRed = (byte)((((int)dstRed * (int)dstAlpha) + 255) >> 8);
								dstPremulGreen = (byte)((((int)dstGreen * (int)dstAlpha) + 255) >> 8);
								dstPremulBlue = (byte)((((int)dstBlue * (int)dstAlpha) + 255) >> 8);
								byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
								byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
								dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
								dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
								dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
								dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							}
							else
							{
								dstRed = srcRed;
								dstGreen = srcGreen;
								dstBlue = srcBlue;
								dstAlpha = srcAlpha;
							}
							destination[destinationOffset + 4 * i] = dstRed;
							destination[destinationOffset + 4 * i + 1] = dstGreen;
							destination[destinationOffset + 4 * i + 2] = dstBlue;
							destination[destinationOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte RGBA destination with one packed ARGB color; components are taken from the int's A,
		/// R, G, B positions and written in the destination's R, G, B, A byte order.
		/// </summary>
		internal override void ViewWindow(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte srcAlpha;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			{
				byte srcPremulRed;
				byte srcPremulGreen;
				byte srcPremulBlue;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte dstAlpha;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							dstRed = (byte)destination[destinationOffset + 4 * i];
							dstGreen = (byte)destination[destinationOffset + 4 * i + 1];
							dstBlue = (byte)destination[destinationOffset + 4 * i + 2];
							dstAlpha = (byte)destination[destinationOffset + 4 * i + 3];
							if (dstAlpha != 0)
							{
								byte dstPremulRed = (byte)((((int)dstRed * (int)dstAlpha) + 255) >> 8);
								byte dstPremulGreen = (byte)((((int)dstGreen * (int)dstAlpha) + 255) >> 8);
								byte dstPremulBlue = (byte)((((int)dstBlue * (int)dstAlpha) + 255) >> 8);
								byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
								byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
								dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
								dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
								dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
								dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							}
							else
							{
								dstRed = srcRed;
								dstGreen = srcGreen;
								dstBlue = srcBlue;
								dstAlpha = srcAlpha;
							}
							destination[destinationOffset + 4 * i] = (byte)dstRed;
							destination[destinationOffset + 4 * i + 1] = (byte)dstGreen;
							destination[destinationOffset + 4 * i + 2] = (byte)dstBlue;
							destination[destinationOffset + 4 * i + 3] = (byte)dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination with no alpha channel: pixel i starts at destinationOffset +
		/// 3·i, while the source is still four-byte RGBA at sourceOffset + 4·i.
		/// </summary>
		internal override void OpenDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The destination is treated as opaque, which fixes its inverse alpha at 0 and lets
			// its raw channels serve as premultiplied values.
			byte dstAlpha = byte.MaxValue;
			{
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte dstPremulRed;
				byte dstPremulGreen;
				byte dstPremulBlue;
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte srcPremulRed;
				byte srcPremulGreen;
				byte srcPremulBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = source[sourceOffset + 4 * i];
						srcGreen = source[sourceOffset + 4 * i + 1];
						srcBlue = source[sourceOffset + 4 * i + 2];
						srcAlpha = source[sourceOffset + 4 * i + 3];
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							// No alpha byte is read here, and there is no transparent-destination
							// branch, since the destination alpha is fixed at 255.
							dstRed = destination[destinationOffset + 3 * i];
							dstGreen = destination[destinationOffset + 3 * i + 1];
							dstBlue = destination[destinationOffset + 3 * i + 2];
							dstPremulRed = dstRed;
							dstPremulGreen = dstGreen;
							dstPremulBlue = dstBlue;
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							// With invDstAlpha 0 the middle term drops out, leaving (Sp·D +
							// D·(255−Sa) + 255) >> 8; white at Sa=128 over D=200 gives (25600 +
							// 25400 + 255) >> 8 = 200.
							dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
							// Only the three color bytes are written; there is no alpha byte to
							// update.
							destination[destinationOffset + 3 * i] = dstRed;
							destination[destinationOffset + 3 * i + 1] = dstGreen;
							destination[destinationOffset + 3 * i + 2] = dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color form of the RGB blend: the color's channels are hoisted out of the loop,
		/// and its alpha from bits 24–31 is re-read per pixel for mask scaling.
		/// </summary>
		internal override void OpenDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			{
				byte srcPremulRed;
				byte srcPremulGreen;
				byte srcPremulBlue;
				byte dstRed;
				byte srcAlpha;
				byte dstGreen;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Reset from the color on every pixel because the mask scaling below
						// overwrites it.
						srcAlpha = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((((int)srcRed * (int)srcAlpha) + 255) >> 8);
							srcPremulGreen = (byte)((((int)srcGreen * (int)srcAlpha) + 255) >> 8);
							srcPremulBlue = (byte)((((int)srcBlue * (int)srcAlpha) + 255) >> 8);
							dstRed = (byte)destination[destinationOffset + 3 * i];
							dstGreen = (byte)destination[destinationOffset + 3 * i + 1];
							dstBlue = (byte)destination[destinationOffset + 3 * i + 2];
							byte dstPremulRed = dstRed;
							byte dstPremulGreen = dstGreen;
							byte dstPremulBlue = dstBlue;
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							dstRed = (byte)((((int)srcPremulRed * (int)dstPremulRed) + ((int)srcPremulRed * (int)invDstAlpha) + ((int)dstPremulRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcPremulGreen * (int)dstPremulGreen) + ((int)srcPremulGreen * (int)invDstAlpha) + ((int)dstPremulGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcPremulBlue * (int)dstPremulBlue) + ((int)srcPremulBlue * (int)invDstAlpha) + ((int)dstPremulBlue * (int)invSrcAlpha) + 255) >> 8);
							destination[destinationOffset + 3 * i] = (byte)dstRed;
							destination[destinationOffset + 3 * i + 1] = (byte)dstGreen;
							destination[destinationOffset + 3 * i + 2] = (byte)dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel, treated as opaque; the source has two bytes per
		/// pixel, gray then alpha, at sourceOffset + 2·i.
		/// </summary>
		internal override void FreePage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			{
				byte dstGray;
				byte srcAlpha;
				byte srcGray;
				byte dstPremulGray;
				byte srcPremulGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcGray = source[sourceOffset + 2 * i];
						srcAlpha = source[sourceOffset + 2 * i + 1];
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((((int)srcGray * (int)srcAlpha) + 255) >> 8);
							// Only the source is premultiplied; the destination gray is used as
							// is, since its alpha is taken to be 255.
							dstGray = destination[destinationOffset + i];
							dstPremulGray = dstGray;
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							// As in the RGB case, invDstAlpha is 0, so only Sp·D and D·(255−Sa)
							// contribute; an opaque source with gray 0 therefore writes 0.
							dstGray = (byte)((((int)srcPremulGray * (int)dstPremulGray) + ((int)srcPremulGray * (int)invDstAlpha) + ((int)dstPremulGray * (int)invSrcAlpha) + 255) >> 8);
							destination[destinationOffset + i] = dstGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color gray form: the packed color carries gray in bits 0–7 and alpha in bits
		/// 8–15, unlike the ARGB layout read by the ViewWindow and OpenDomain color overloads.
		/// </summary>
		internal override void FreePage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			byte srcAlpha;
			byte srcGray = (byte)(color & 255);
			{
				byte srcPremulGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Alpha is reloaded per pixel because mask scaling overwrites it, while
						// the gray value is read once before the loop.
						srcAlpha = (byte)(color >> 8 & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((((int)srcGray * (int)srcAlpha) + 255) >> 8);
							byte dstGray = destination[destinationOffset + i];
							byte dstPremulGray = dstGray;
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							dstGray = (byte)((((int)srcPremulGray * (int)dstPremulGray) + ((int)srcPremulGray * (int)invDstAlpha) + ((int)dstPremulGray * (int)invSrcAlpha) + 255) >> 8);
							destination[destinationOffset + i] = dstGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha destination: two bytes per pixel, gray then alpha, matching the source
		/// layout, so both are indexed at offset + 2·i. Unlike the opaque gray forms, the
		/// destination alpha is read, used in the blend and rewritten.
		/// </summary>
		internal override void UncheckAction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstGray;
				byte dstAlpha;
				byte dstPremulGray;
				byte srcAlpha;
				byte srcGray;
				byte srcPremulGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcGray = source[sourceOffset + 2 * i];
						srcAlpha = source[sourceOffset + 2 * i + 1];
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((((int)srcGray * (int)srcAlpha) + 255) >> 8);
							dstGray = destination[destinationOffset + 2 * i];
							dstAlpha = destination[destinationOffset + 2 * i + 1];
							// The destination gray is scaled by its own alpha before going into the
							// formula, as in the RGBA overloads.
							dstPremulGray = (byte)((((int)dstGray * (int)dstAlpha) + 255) >> 8);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							// This path has no zero-destination-alpha branch. With Da=0 the
							// premultiplied D is 0 and the result is Sp.
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							dstGray = (byte)((((int)srcPremulGray * (int)dstPremulGray) + ((int)srcPremulGray * (int)invDstAlpha) + ((int)dstPremulGray * (int)invSrcAlpha) + 255) >> 8);
							// Alpha union as in the RGBA overloads; both the gray and alpha bytes
							// are then written back.
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							destination[destinationOffset + 2 * i] = dstGray;
							destination[destinationOffset + 2 * i + 1] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color gray-plus-alpha form, reading gray from bits 0–7 and alpha from bits 8–15
		/// of color; the gray is hoisted out of the loop since it is the same for every pixel.
		/// </summary>
		internal override void UncheckAction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte dstAlpha;
			byte dstPremulGray;
			byte srcAlpha;
			byte srcGray = (byte)(color & 255);
			{
				byte srcPremulGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(color >> 8 & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((((int)srcGray * (int)srcAlpha) + 255) >> 8);
							dstGray = destination[destinationOffset + 2 * i];
							dstAlpha = destination[destinationOffset + 2 * i + 1];
							// Matches the per-pixel gray-plus-alpha overload step for step,
							// including having no separate path for a transparent destination.
							dstPremulGray = (byte)((((int)dstGray * (int)dstAlpha) + 255) >> 8);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							dstGray = (byte)((((int)srcPremulGray * (int)dstPremulGray) + ((int)srcPremulGray * (int)invDstAlpha) + ((int)dstPremulGray * (int)invSrcAlpha) + 255) >> 8);
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							destination[destinationOffset + 2 * i] = dstGray;
							destination[destinationOffset + 2 * i + 1] = dstAlpha;
						}
					}
				}
			}
		}
	}
}
