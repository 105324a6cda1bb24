/*
 * Blends one row of pixels into a destination row in place with an overlay blend, gated by a
 * per-pixel 8-bit mask. Overloads cover packed 32-bit ARGB ints, 4-byte RGBA, opaque 3-byte RGB
 * and opaque 1-byte gray destinations, each with either a source row or one colour. For each
 * channel the destination picks the formula: where twice its premultiplied value is below its
 * alpha the channels are multiplied, otherwise a screen-like form is used. Pixels with mask 0 or
 * mask-scaled alpha 0 are skipped, and nothing is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
	class ProcessService : NodeDesigner
	{
		public ProcessService()
		{


		}

		/// <summary>
		/// Overlays a packed ARGB row onto a packed ARGB row, with alpha in bits 24–31. There is no
		/// separate path for a transparent destination; the formulas below cover that case.
		/// </summary>
		internal override void JoinTemplate(int[] destinationBuffer, int destinationStartIndex, int width, int[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceBuffer[sourceStartIndex + i] >> 24) & 0xFF);
					sourceRed = (byte)((sourceBuffer[sourceStartIndex + i] >> 16) & 0xFF);
					sourceGreen = (byte)((sourceBuffer[sourceStartIndex + i] >> 8) & 0xFF);
					sourceBlue = (byte)((sourceBuffer[sourceStartIndex + i]) & 0xFF);

					// The mask scales alpha only, and the colour is then premultiplied by the
					// scaled alpha. For example, alpha 255 under mask 64 gives (16320+255)>>8 =
					// 64.
					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// The source colour is premultiplied by the mask-scaled alpha.
					temp1 = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					temp2 = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					temp3 = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)((destinationBuffer[destinationStartIndex + i] >> 24) & 0xFF);
					destinationRed = (byte)((destinationBuffer[destinationStartIndex + i] >> 16) & 0xFF);
					destinationGreen = (byte)((destinationBuffer[destinationStartIndex + i] >> 8) & 0xFF);
					destinationBlue = (byte)((destinationBuffer[destinationStartIndex + i]) & 0xFF);

					// Premultiplies the destination colour, which the branch tests below also use.
					temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
					temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
					temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

					var negativeDestinationAlpha = 255 - destinationAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;

					// Overlay per channel on premultiplied values. When 2*dest < destAlpha the
					// channels are multiplied and doubled. Otherwise the screen-like form
					// destAlpha*srcAlpha − 2(destAlpha−dest)(srcAlpha−src) plus the two
					// transparency terms is used, expanded here. The conditional binds looser than
					// +, so the trailing +255 belongs to the second branch only. Opaque examples:
					// dest 100 with src 100 gives 20000>>8 = 78, and dest 200 with src 100 gives
					// (65025 − 17050 + 255)>>8 = 188.
					destinationRed = (byte)((2 * temp4 < destinationAlpha
						? 2 * temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha
						: temp1 * (255 + destinationAlpha) + temp4 * (255 + sourceAlpha) - 2 * temp4 * temp1 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * temp5 < destinationAlpha
						? 2 * temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha
						: temp2 * (255 + destinationAlpha) + temp5 * (255 + sourceAlpha) - 2 * temp5 * temp2 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * temp6 < destinationAlpha
						? 2 * temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha
						: temp3 * (255 + destinationAlpha) + temp6 * (255 + sourceAlpha) - 2 * temp6 * temp3 - destinationAlpha * sourceAlpha + 255) >> 8);

					// The union alpha is at least sourceAlpha, so it is non-zero after the skip
					// above. Over a transparent destination it equals sourceAlpha, and the second
					// branch returns about the source colour: premultiplied red 200 gives
					// (200*255+255)>>8 = 200.
					destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
					// Divides back to straight colour for storage, capped at 255.
					destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
					destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
					destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);

					destinationBuffer[destinationStartIndex + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
				}
			}
		}

		/// <summary>
		/// Overlays one packed ARGB colour. All four channels are unpacked again for each pixel, so
		/// one pixel's mask scaling never carries into the next.
		/// </summary>
		internal override void JoinTemplate(int[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);
					sourceRed = (byte)((sourceColor >> 16) & 0xFF);
					sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
					sourceBlue = (byte)((sourceColor) & 0xFF);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					temp1 = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					temp2 = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					temp3 = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)((destinationBuffer[destinationStartIndex + i] >> 24) & 0xFF);
					destinationRed = (byte)((destinationBuffer[destinationStartIndex + i] >> 16) & 0xFF);
					destinationGreen = (byte)((destinationBuffer[destinationStartIndex + i] >> 8) & 0xFF);
					destinationBlue = (byte)((destinationBuffer[destinationStartIndex + i]) & 0xFF);

					temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
					temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
					temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

					var negativeDestinationAlpha = 255 - destinationAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;

					destinationRed = (byte)((2 * temp4 < destinationAlpha
						? 2 * temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha
						: temp1 * (255 + destinationAlpha) + temp4 * (255 + sourceAlpha) - 2 * temp4 * temp1 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * temp5 < destinationAlpha
						? 2 * temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha
						: temp2 * (255 + destinationAlpha) + temp5 * (255 + sourceAlpha) - 2 * temp5 * temp2 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * temp6 < destinationAlpha
						? 2 * temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha
						: temp3 * (255 + destinationAlpha) + temp6 * (255 + sourceAlpha) - 2 * temp6 * temp3 - destinationAlpha * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
					destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
					destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
					destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);

					destinationBuffer[destinationStartIndex + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
				}
			}
		}




		/// <summary>
		/// Handles RGBA byte rows (4 bytes per pixel in R, G, B, A order) with the same overlay
		/// arithmetic as the packed form.
		/// </summary>
		internal override void JoinTemplate(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceRed = sourceBuffer[sourceStartIndex + (i * 4)];
					sourceGreen = sourceBuffer[sourceStartIndex + (i * 4 + 1)];
					sourceBlue = sourceBuffer[sourceStartIndex + (i * 4 + 2)];

					sourceAlpha = sourceBuffer[sourceStartIndex + (i * 4 + 3)];

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					temp1 = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					temp2 = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					temp3 = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					// The destination is read in the same byte order as the source, and that order
					// is kept when writing back.
					destinationRed = destinationBuffer[destinationStartIndex + (i * 4)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 4 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 4 + 2)];
					destinationAlpha = destinationBuffer[destinationStartIndex + (i * 4 + 3)];

					temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
					temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
					temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

					var negativeDestinationAlpha = 255 - destinationAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;

					destinationRed = (byte)((2 * temp4 < destinationAlpha
						? 2 * temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha
						: temp1 * (255 + destinationAlpha) + temp4 * (255 + sourceAlpha) - 2 * temp4 * temp1 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * temp5 < destinationAlpha
						? 2 * temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha
						: temp2 * (255 + destinationAlpha) + temp5 * (255 + sourceAlpha) - 2 * temp5 * temp2 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * temp6 < destinationAlpha
						? 2 * temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha
						: temp3 * (255 + destinationAlpha) + temp6 * (255 + sourceAlpha) - 2 * temp6 * temp3 - destinationAlpha * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
					destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
					destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
					destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);

					destinationBuffer[destinationStartIndex + (i * 4)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 4 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 4 + 2)] = destinationBlue;
					destinationBuffer[destinationStartIndex + (i * 4 + 3)] = destinationAlpha;
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour onto a 4-byte RGBA row; it is unpacked by bit position and
		/// written by byte position.
		/// </summary>
		internal override void JoinTemplate(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);
					sourceRed = (byte)((sourceColor >> 16) & 0xFF);
					sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
					sourceBlue = (byte)((sourceColor) & 0xFF);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					temp1 = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					temp2 = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					temp3 = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					destinationRed = destinationBuffer[destinationStartIndex + (i * 4)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 4 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 4 + 2)];
					destinationAlpha = destinationBuffer[destinationStartIndex + (i * 4 + 3)];

					temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
					temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
					temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

					var negativeDestinationAlpha = 255 - destinationAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;

					destinationRed = (byte)((2 * temp4 < destinationAlpha
						? 2 * temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha
						: temp1 * (255 + destinationAlpha) + temp4 * (255 + sourceAlpha) - 2 * temp4 * temp1 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * temp5 < destinationAlpha
						? 2 * temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha
						: temp2 * (255 + destinationAlpha) + temp5 * (255 + sourceAlpha) - 2 * temp5 * temp2 - destinationAlpha * sourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * temp6 < destinationAlpha
						? 2 * temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha
						: temp3 * (255 + destinationAlpha) + temp6 * (255 + sourceAlpha) - 2 * temp6 * temp3 - destinationAlpha * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
					destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
					destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
					destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);

					destinationBuffer[destinationStartIndex + (i * 4)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 4 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 4 + 2)] = destinationBlue;
					destinationBuffer[destinationStartIndex + (i * 4 + 3)] = destinationAlpha;
				}
			}
		}












		/// <summary>
		/// RGBA row onto an opaque 3-byte RGB destination. The source colour is premultiplied by
		/// its alpha, and the mask scales every source channel as well as alpha.
		/// </summary>
		internal override void DisconnectProject(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			// The destination alpha is fixed at full, so negativeSolidAlpha is 0 and the branch
			// test compares the destination channel against 255 alone.
			byte solidAlpha = 255;

			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationRed, destinationGreen, destinationBlue;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceRed = sourceBuffer[sourceStartIndex + (i * 4)];
					sourceGreen = sourceBuffer[sourceStartIndex + (i * 4 + 1)];
					sourceBlue = sourceBuffer[sourceStartIndex + (i * 4 + 2)];
					sourceAlpha = sourceBuffer[sourceStartIndex + (i * 4 + 3)];
					// Colour is premultiplied before the mask is applied, so the mask then scales
					// colour and alpha alike and keeps them consistent. For example, red 200 at
					// alpha 255 under mask 128 ends at 100 with alpha 128.
					sourceRed = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					sourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					sourceBlue = (byte)((sourceBlue * sourceAlpha + 255) >> 8);


					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceRed = (byte)((sourceRed * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceGreen = (byte)((sourceGreen * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceBlue = (byte)((sourceBlue * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// The RGB destination advances 3 bytes per pixel, against the source's 4.
					destinationRed = destinationBuffer[destinationStartIndex + (i * 3)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 3 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 3 + 2)];

					var negativeSolidAlpha = 255 - solidAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;
					// With solidAlpha at 255, alphaProduct is sourceAlpha*255, the
					// srcAlpha*destAlpha term of the second branch.
					var alphaProduct = sourceAlpha * solidAlpha;

					// Overlay onto an opaque channel. Below half (2*dest < 255) it uses the
					// doubled product plus dest*(255−srcAlpha); otherwise it uses the screen-like
					// form built on alphaProduct. Opaque red 100 over 100 gives 20000>>8 = 78, and
					// over 200 gives (65025 − 2*55*155 + 0 + 0 + 255)>>8 = 188. As in the
					// four-channel form, only the second branch carries the +255 rounding.
					destinationRed = (byte)((2 * destinationRed < solidAlpha
						? 2 * sourceRed * destinationRed + sourceRed * negativeSolidAlpha + destinationRed * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationRed) * (sourceAlpha - sourceRed) + sourceRed * negativeSolidAlpha + destinationRed * negativeSourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * destinationGreen < solidAlpha
						? 2 * sourceGreen * destinationGreen + sourceGreen * negativeSolidAlpha + destinationGreen * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationGreen) * (sourceAlpha - sourceGreen) + sourceGreen * negativeSolidAlpha + destinationGreen * negativeSourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * destinationBlue < solidAlpha
						? 2 * sourceBlue * destinationBlue + sourceBlue * negativeSolidAlpha + destinationBlue * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationBlue) * (sourceAlpha - sourceBlue) + sourceBlue * negativeSolidAlpha + destinationBlue * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i * 3)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 3 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 3 + 2)] = destinationBlue;
				}
			}
		}

		/// <summary>
		/// Applies the same opaque-RGB overlay for one packed ARGB colour. The colour is unpacked
		/// and premultiplied afresh for each pixel because the mask rewrites the channel variables.
		/// </summary>
		internal override void DisconnectProject(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationRed, destinationGreen, destinationBlue;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);
					sourceRed = (byte)((sourceColor >> 16) & 0xFF);
					sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
					sourceBlue = (byte)((sourceColor) & 0xFF);
					sourceRed = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					sourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					sourceBlue = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceRed = (byte)((sourceRed * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceGreen = (byte)((sourceGreen * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceBlue = (byte)((sourceBlue * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					destinationRed = destinationBuffer[destinationStartIndex + (i * 3)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 3 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 3 + 2)];

					var negativeSolidAlpha = 255 - solidAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;
					var alphaProduct = sourceAlpha * solidAlpha;

					destinationRed = (byte)((2 * destinationRed < solidAlpha
						? 2 * sourceRed * destinationRed + sourceRed * negativeSolidAlpha + destinationRed * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationRed) * (sourceAlpha - sourceRed) + sourceRed * negativeSolidAlpha + destinationRed * negativeSourceAlpha + 255) >> 8);
					destinationGreen = (byte)((2 * destinationGreen < solidAlpha
						? 2 * sourceGreen * destinationGreen + sourceGreen * negativeSolidAlpha + destinationGreen * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationGreen) * (sourceAlpha - sourceGreen) + sourceGreen * negativeSolidAlpha + destinationGreen * negativeSourceAlpha + 255) >> 8);
					destinationBlue = (byte)((2 * destinationBlue < solidAlpha
						? 2 * sourceBlue * destinationBlue + sourceBlue * negativeSolidAlpha + destinationBlue * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationBlue) * (sourceAlpha - sourceBlue) + sourceBlue * negativeSolidAlpha + destinationBlue * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i * 3)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 3 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 3 + 2)] = destinationBlue;
				}
			}
		}










		/// <summary>
		/// Overlays a gray+alpha source (gray byte first, 2 bytes per pixel) onto an opaque 1-byte
		/// gray row.
		/// </summary>
		internal override void LoadDrive(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceGray8;
			byte destinationGray;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceGray8 = sourceBuffer[sourceStartIndex + (i * 2)];
					sourceAlpha = sourceBuffer[sourceStartIndex + (i * 2 + 1)];
					// Gray is premultiplied before masking, so the mask scales gray and alpha
					// together.
					sourceGray8 = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					// A partial mask scales both premultiplied gray and alpha. For example, gray
					// 200 at mask 128 becomes (25600+255)>>8 = 100.
					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceGray8 = (byte)((sourceGray8 * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					destinationGray = destinationBuffer[destinationStartIndex + (i)];

					var negativeSolidAlpha = 255 - solidAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;
					var alphaProduct = sourceAlpha * solidAlpha;

					// This is a single-channel overlay against an opaque destination. Gray 100 at
					// full alpha over gray 200 gives 188, and over gray 100 it gives 78.
					destinationGray = (byte)((2 * destinationGray < solidAlpha
						? 2 * sourceGray8 * destinationGray + sourceGray8 * negativeSolidAlpha + destinationGray * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationGray) * (sourceAlpha - sourceGray8) + sourceGray8 * negativeSolidAlpha + destinationGray * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i)] = destinationGray;
				}
			}
		}

		/// <summary>
		/// One gray+alpha colour is packed in an int, with gray in the low byte and alpha in bits
		/// 8–15. Both are re-read per pixel because the mask rewrites them.
		/// </summary>
		internal override void LoadDrive(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceGray, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceGray8;
			byte destinationGray;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceGray >> 8) & 0xFF);
					sourceGray8 = (byte)((sourceGray) & 0xFF);
					sourceGray8 = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceGray8 = (byte)((sourceGray8 * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					destinationGray = destinationBuffer[destinationStartIndex + (i)];

					var negativeSolidAlpha = 255 - solidAlpha;
					var negativeSourceAlpha = 255 - sourceAlpha;
					// alphaProduct is sourceAlpha times the full destination alpha of 255, used
					// only by the second branch.
					var alphaProduct = sourceAlpha * solidAlpha;

					destinationGray = (byte)((2 * destinationGray < solidAlpha
						? 2 * sourceGray8 * destinationGray + sourceGray8 * negativeSolidAlpha + destinationGray * negativeSourceAlpha
						: alphaProduct - 2 * (solidAlpha - destinationGray) * (sourceAlpha - sourceGray8) + sourceGray8 * negativeSolidAlpha + destinationGray * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i)] = destinationGray;
				}
			}
		}
	}
}
