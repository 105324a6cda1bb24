/*
 * Blends one row of pixels into a destination row in place with a multiply blend, gated by a
 * per-pixel 8-bit mask. Each overload pairs one destination layout (packed 32-bit ARGB ints,
 * 4-byte RGBA, 3-byte RGB, 1-byte gray or 2-byte gray+alpha) with either a source row or a single
 * colour. Every method walks width pixels from the given start indices. It leaves a pixel
 * untouched when its mask is 0 or its mask-scaled source alpha is 0, and keeps no state between
 * calls. Products of two 0–255 values are divided by 255 approximately as (a*b+255)>>8, which
 * keeps 0 at 0 and 255*255 at 255.
 */
namespace MivaFen.Render.Uwp
{
	class BitmapLoader : NodeDesigner
	{
		public BitmapLoader()
		{


		}
		/// <summary>
		/// Both rows are packed ARGB ints, with alpha in bits 24–31 and blue in the low byte.
		/// Colours are premultiplied for the blend and divided back by the result alpha before
		/// being stored, so both buffers hold straight colour.
		/// </summary>
		internal override void JoinTemplate(int[] destinationBuffer, int destinationStartIndex, int width, int[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			for (var i = 0; i < width; i++)
			{
				// A zero mask leaves the destination pixel as it was. Mask, source and destination
				// all advance by i, so the mask needs width entries from maskStartIndex.
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceBuffer[sourceStartIndex + i] >> 24) & 0xFF);
					sourceRed = (byte)((sourceBuffer[sourceStartIndex + i] >> 16) & 0xFF);
					sourceGreen = (byte)((sourceBuffer[sourceStartIndex + i] >> 8) & 0xFF);
					sourceBlue = (byte)((sourceBuffer[sourceStartIndex + i]) & 0xFF);

					// A full mask of 255 keeps the alpha unchanged and anything lower scales it.
					// For example, alpha 255 under mask 128 gives (255*128+255)>>8 = 128.
					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					// There is nothing to add once the scaled alpha is zero. Skipping here also
					// guarantees a non-zero alpha for the divisions further down.
					if (sourceAlpha == 0)
					{
						continue;
					}

					// The source colour is premultiplied by its alpha. For example, red 200 at
					// alpha 128 becomes (25600+255)>>8 = 100.
					temp1 = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					temp2 = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					temp3 = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					destinationAlpha = (byte)((destinationBuffer[destinationStartIndex + i] >> 24) & 0xFF);
					destinationRed = (byte)((destinationBuffer[destinationStartIndex + i] >> 16) & 0xFF);
					destinationGreen = (byte)((destinationBuffer[destinationStartIndex + i] >> 8) & 0xFF);
					destinationBlue = (byte)((destinationBuffer[destinationStartIndex + i]) & 0xFF);

					// Over a fully transparent destination the blend would come out close to the
					// source anyway, so the source is copied straight instead of being
					// premultiplied and divided back.
					if (destinationAlpha != 0)
					{
						temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						// This is multiply in premultiplied form: source times destination, plus
						// source where the destination is transparent, plus destination where the
						// source is transparent. With both opaque, red 200 over red 100 gives
						// (20000+0+0+255)>>8 = 79, close to 200*100/255.
						destinationRed = (byte)((temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha + 255) >> 8);
						// This is the union of the two coverages, a + b − a*b/255; alpha 128 over
						// 128 gives 256 − 64 = 192. The result is never below sourceAlpha, so it
						// is non-zero here and the divisions below are defined.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						// Divides the premultiplied result back by the new alpha so that straight
						// colour is stored; Min caps rounding overshoot at 255.
						destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);
					}
					else
					{
						// Stores the straight source colour with the mask-scaled alpha; the
						// premultiplied temp1–temp3 are not used on this path.
						destinationRed = sourceRed;
						destinationGreen = sourceGreen;
						destinationBlue = sourceBlue;
						destinationAlpha = sourceAlpha;
					}

					// Repacks as ARGB. An alpha of 128 or more lands in the sign bit, so such
					// pixels are stored as negative ints.
					destinationBuffer[destinationStartIndex + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
				}
			}
		}

		/// <summary>
		/// Applies the same multiply blend with one packed ARGB colour for every pixel. Its RGB is
		/// unpacked once before the loop, and only alpha varies per pixel, through the mask.
		/// </summary>
		internal override void JoinTemplate(int[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			byte sourceRed = (byte)((sourceColor >> 16) & 0xFF);
			byte sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
			byte sourceBlue = (byte)((sourceColor) & 0xFF);

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					// Alpha is re-read on every pixel because the mask scaling below overwrites
					// sourceAlpha, and the next pixel must start from the colour's own alpha.
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);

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

					if (destinationAlpha != 0)
					{
						temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						destinationRed = (byte)((temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha + 255) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);
					}
					else
					{
						destinationRed = sourceRed;
						destinationGreen = sourceGreen;
						destinationBlue = sourceBlue;
						destinationAlpha = sourceAlpha;
					}

					destinationBuffer[destinationStartIndex + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
				}
			}
		}




		/// <summary>
		/// This is the byte-array form of the multiply blend. Both rows hold 4 bytes per pixel in
		/// R, G, B, A order, so pixel i starts at startIndex + i*4, while the mask is still indexed
		/// by i.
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

					// The destination uses the same R, G, B, A byte layout as the source.
					destinationRed = destinationBuffer[destinationStartIndex + (i * 4)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 4 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 4 + 2)];
					destinationAlpha = destinationBuffer[destinationStartIndex + (i * 4 + 3)];

					if (destinationAlpha != 0)
					{
						temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						destinationRed = (byte)((temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha + 255) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);
					}
					else
					{
						destinationRed = sourceRed;
						destinationGreen = sourceGreen;
						destinationBlue = sourceBlue;
						destinationAlpha = sourceAlpha;
					}

					destinationBuffer[destinationStartIndex + (i * 4)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 4 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 4 + 2)] = destinationBlue;
					destinationBuffer[destinationStartIndex + (i * 4 + 3)] = destinationAlpha;
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour onto a 4-byte RGBA row. The colour is unpacked by ARGB bit
		/// position but written back in R, G, B, A byte order.
		/// </summary>
		internal override void JoinTemplate(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha;
			byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;
			byte temp4, temp5, temp6;

			byte sourceRed = (byte)((sourceColor >> 16) & 0xFF);
			byte sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
			byte sourceBlue = (byte)((sourceColor) & 0xFF);

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);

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

					if (destinationAlpha != 0)
					{
						temp4 = (byte)((destinationRed * destinationAlpha + 255) >> 8);
						temp5 = (byte)((destinationGreen * destinationAlpha + 255) >> 8);
						temp6 = (byte)((destinationBlue * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						destinationRed = (byte)((temp1 * temp4 + temp1 * negativeDestinationAlpha + temp4 * negativeSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((temp2 * temp5 + temp2 * negativeDestinationAlpha + temp5 * negativeSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((temp3 * temp6 + temp3 * negativeDestinationAlpha + temp6 * negativeSourceAlpha + 255) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destinationRed = (byte)System.Math.Min(255, destinationRed * 255 / destinationAlpha);
						destinationGreen = (byte)System.Math.Min(255, destinationGreen * 255 / destinationAlpha);
						destinationBlue = (byte)System.Math.Min(255, destinationBlue * 255 / destinationAlpha);
					}
					else
					{
						destinationRed = sourceRed;
						destinationGreen = sourceGreen;
						destinationBlue = sourceBlue;
						destinationAlpha = sourceAlpha;
					}

					destinationBuffer[destinationStartIndex + (i * 4)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 4 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 4 + 2)] = destinationBlue;
					destinationBuffer[destinationStartIndex + (i * 4 + 3)] = destinationAlpha;
				}
			}
		}












		/// <summary>
		/// Multiply-blends an RGBA row onto a 3-byte RGB row that has no alpha of its own and is
		/// treated as opaque. Only the three colour bytes are written, and no division back by
		/// alpha is needed.
		/// </summary>
		internal override void DisconnectProject(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			// The destination alpha is fixed at full, so negativeSolidAlpha below is 0 and the
			// source-over-transparent term of the formula drops out.
			byte solidAlpha = 255;

			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;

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

					// Premultiplying in place works here because the source channels are read
					// afresh from the buffer for each pixel.
					sourceRed = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					sourceGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					sourceBlue = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					// Pixel i of the RGB destination starts at i*3, while the source advances by 4
					// bytes per pixel.
					destinationRed = destinationBuffer[destinationStartIndex + (i * 3)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 3 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 3 + 2)];

					temp1 = destinationRed;
					temp2 = destinationGreen;
					temp3 = destinationBlue;

					var negativeSourceAlpha = 255 - sourceAlpha;
					var negativeSolidAlpha = 255 - solidAlpha;


					// With an opaque destination this reduces to (source*dest +
					// dest*(255−sourceAlpha) + 255)>>8. For example, red 200 at alpha 128
					// premultiplies to 100; over dest 100 that gives (10000 + 0 + 12700 + 255)>>8
					// = 89.
					destinationRed = (byte)((sourceRed * temp1 + sourceRed * negativeSolidAlpha + temp1 * negativeSourceAlpha + 255) >> 8);
					destinationGreen = (byte)((sourceGreen * temp2 + sourceGreen * negativeSolidAlpha + temp2 * negativeSourceAlpha + 255) >> 8);
					destinationBlue = (byte)((sourceBlue * temp3 + sourceBlue * negativeSolidAlpha + temp3 * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i * 3)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 3 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 3 + 2)] = destinationBlue;
				}
			}
		}

		/// <summary>
		/// Applies the same opaque-RGB multiply blend, with one packed ARGB colour in place of a
		/// source row.
		/// </summary>
		internal override void DisconnectProject(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceColor, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte premultipliedRed, premultipliedGreen, premultipliedBlue;
			byte destinationRed, destinationGreen, destinationBlue;
			byte temp1, temp2, temp3;

			sourceRed = (byte)((sourceColor >> 16) & 0xFF);
			sourceGreen = (byte)((sourceColor >> 8) & 0xFF);
			sourceBlue = (byte)((sourceColor) & 0xFF);

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceColor >> 24) & 0xFF);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// The premultiplied values are kept apart from sourceRed and its siblings,
					// which must keep the colour's straight values for every later pixel.
					premultipliedRed = (byte)((sourceRed * sourceAlpha + 255) >> 8);
					premultipliedGreen = (byte)((sourceGreen * sourceAlpha + 255) >> 8);
					premultipliedBlue = (byte)((sourceBlue * sourceAlpha + 255) >> 8);

					destinationRed = destinationBuffer[destinationStartIndex + (i * 3)];
					destinationGreen = destinationBuffer[destinationStartIndex + (i * 3 + 1)];
					destinationBlue = destinationBuffer[destinationStartIndex + (i * 3 + 2)];

					temp1 = destinationRed;
					temp2 = destinationGreen;
					temp3 = destinationBlue;

					var negativeSourceAlpha = 255 - sourceAlpha;
					var negativeSolidAlpha = 255 - solidAlpha;


					destinationRed = (byte)((premultipliedRed * temp1 + premultipliedRed * negativeSolidAlpha + temp1 * negativeSourceAlpha + 255) >> 8);
					destinationGreen = (byte)((premultipliedGreen * temp2 + premultipliedGreen * negativeSolidAlpha + temp2 * negativeSourceAlpha + 255) >> 8);
					destinationBlue = (byte)((premultipliedBlue * temp3 + premultipliedBlue * negativeSolidAlpha + temp3 * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i * 3)] = destinationRed;
					destinationBuffer[destinationStartIndex + (i * 3 + 1)] = destinationGreen;
					destinationBuffer[destinationStartIndex + (i * 3 + 2)] = destinationBlue;
				}
			}
		}










		/// <summary>
		/// Multiply-blends a gray+alpha source (2 bytes per pixel, gray first) onto an opaque
		/// 1-byte gray row. It uses the same arithmetic as the RGB form, on a single channel.
		/// </summary>
		internal override void LoadDrive(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceGray8;
			byte destinationGray;
			byte temp1;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceGray8 = sourceBuffer[sourceStartIndex + (i * 2)];
					sourceAlpha = sourceBuffer[sourceStartIndex + (i * 2 + 1)];

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// Premultiplies in place; the next pixel re-reads its own gray from the
					// buffer.
					sourceGray8 = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					destinationGray = destinationBuffer[destinationStartIndex + (i)];

					temp1 = destinationGray;

					var negativeSourceAlpha = 255 - sourceAlpha;
					var negativeSolidAlpha = 255 - solidAlpha;

					// Gray 200 at alpha 255 over gray 100 gives (20000 + 0 + 0 + 255)>>8 = 79.
					destinationGray = (byte)((sourceGray8 * temp1 + sourceGray8 * negativeSolidAlpha + temp1 * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i)] = destinationGray;
				}
			}
		}

		/// <summary>
		/// The single gray colour is packed in an int, with gray in the low byte and alpha in bits
		/// 8–15.
		/// </summary>
		internal override void LoadDrive(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceGray, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte solidAlpha = 255;

			byte sourceAlpha, sourceGray8, premultipliedGray;
			byte destinationGray;
			byte temp1;

			sourceGray8 = (byte)((sourceGray) & 0xFF);

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceGray >> 8) & 0xFF);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// A separate variable is used because sourceGray8 must keep the straight gray
					// for every pixel of the loop.
					premultipliedGray = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					destinationGray = destinationBuffer[destinationStartIndex + (i)];

					temp1 = destinationGray;

					var negativeSourceAlpha = 255 - sourceAlpha;
					var negativeSolidAlpha = 255 - solidAlpha;

					destinationGray = (byte)((premultipliedGray * temp1 + premultipliedGray * negativeSolidAlpha + temp1 * negativeSourceAlpha + 255) >> 8);

					destinationBuffer[destinationStartIndex + (i)] = destinationGray;
				}
			}
		}










		/// <summary>
		/// Gray+alpha source onto a gray+alpha destination, both 2 bytes per pixel. A fully
		/// transparent destination takes the source as it is.
		/// </summary>
		internal override void IncreaseFunction(byte[] destinationBuffer, int destinationStartIndex, int width, byte[] sourceBuffer, int sourceStartIndex, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceGray8;
			byte destinationAlpha, destinationGray;
			byte temp1;

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceGray8 = sourceBuffer[sourceStartIndex + (i * 2)];
					sourceAlpha = sourceBuffer[sourceStartIndex + (i * 2 + 1)];

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					// Premultiplies in place, which is why the transparent-destination path below
					// goes back to the buffer for the straight gray.
					sourceGray8 = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					destinationGray = destinationBuffer[destinationStartIndex + (i * 2)];
					destinationAlpha = destinationBuffer[destinationStartIndex + (i * 2 + 1)];


					if (destinationAlpha != 0)
					{
						// The destination gray is premultiplied by its own alpha before the
						// multiply formula.
						temp1 = (byte)((destinationGray * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						destinationGray = (byte)((sourceGray8 * temp1 + sourceGray8 * negativeDestinationAlpha + temp1 * negativeSourceAlpha + 255) >> 8);
						// The union alpha is never below sourceAlpha, so the division that follows
						// cannot be by zero. For example, 128 and 128 give 192.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						// Converts back to straight gray. For example, a premultiplied 96 at alpha
						// 192 becomes 96*255/192 = 127.
						destinationGray = (byte)System.Math.Min(255, destinationGray * 255 / destinationAlpha);
					}
					else
					{
						// Takes the gray from the buffer rather than sourceGray8, because that
						// variable already holds the premultiplied value.
						destinationGray = sourceBuffer[sourceStartIndex + (i * 2)];
						destinationAlpha = sourceAlpha;
					}


					destinationBuffer[destinationStartIndex + (i * 2)] = destinationGray;
					destinationBuffer[destinationStartIndex + (i * 2 + 1)] = destinationAlpha;
				}
			}
		}

		/// <summary>
		/// Blends a constant gray+alpha colour (gray in the low byte, alpha in bits 8–15) onto a
		/// 2-byte gray+alpha row.
		/// </summary>
		internal override void IncreaseFunction(byte[] destinationBuffer, int destinationStartIndex, int width, int sourceGray, byte[] maskPixelBuffer, int maskStartIndex)
		{
			byte sourceAlpha, sourceGray8, premultipliedGray;
			byte destinationAlpha, destinationGray;
			byte temp1;

			sourceGray8 = (byte)((sourceGray) & 0xFF);

			for (var i = 0; i < width; i++)
			{
				if (maskPixelBuffer[maskStartIndex + i] != 0)
				{
					sourceAlpha = (byte)((sourceGray >> 8) & 0xFF);

					if (maskPixelBuffer[maskStartIndex + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * maskPixelBuffer[maskStartIndex + i] + 255) >> 8);
					}

					if (sourceAlpha == 0)
					{
						continue;
					}

					premultipliedGray = (byte)((sourceGray8 * sourceAlpha + 255) >> 8);

					destinationGray = destinationBuffer[destinationStartIndex + (i * 2)];
					destinationAlpha = destinationBuffer[destinationStartIndex + (i * 2 + 1)];


					if (destinationAlpha != 0)
					{
						temp1 = (byte)((destinationGray * destinationAlpha + 255) >> 8);

						var negativeSourceAlpha = 255 - sourceAlpha;
						var negativeDestinationAlpha = 255 - destinationAlpha;

						destinationGray = (byte)((premultipliedGray * temp1 + premultipliedGray * negativeDestinationAlpha + temp1 * negativeSourceAlpha + 255) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destinationGray = (byte)System.Math.Min(255, destinationGray * 255 / destinationAlpha);
					}
					else
					{
						// sourceGray8 is never overwritten in this overload, so it is still the
						// straight gray.
						destinationGray = sourceGray8;
						destinationAlpha = sourceAlpha;
					}


					destinationBuffer[destinationStartIndex + (i * 2)] = destinationGray;
					destinationBuffer[destinationStartIndex + (i * 2 + 1)] = destinationAlpha;
				}
			}
		}
	}
}
