using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Exclusion blend mode implementation.
	/// </summary>
	internal class PaneContext : QueueQueue
	{
		/// <summary>
		/// Exclusion blend mode combined with source-over compositing.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="source">Array containing the color of the source pixel.</param>
		/// <param name="sourcePosition">Position of the color of the source pixel in the source array.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixels.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void UpdateView(Int32[] backdrop, Int32 backdropPosition, Int32 count, Int32[] source, Int32 sourcePosition, Byte[] mask, Int32 maskPosition)
		{
			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			Byte backdropAlpha;
			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha = 0;
			Byte oneMinusSourceAlpha;

			// Each pixel is handled on its own; a zero mask value skips the pixel and leaves the
			// backdrop value exactly as it was.
			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// Packed layout is ARGB with alpha in the top byte, so alpha is read first to
					// skip fully transparent source pixels before any other work.
					sourceAlpha = (Byte)((source[sourcePosition + i] >> 24) & 0xFF);

					if (sourceAlpha > 0)
					{
						// Source channels are taken to be premultiplied by source alpha, because
						// the blend below scales them by the mask in the same way as alpha.
						sourceR = (Byte)((source[sourcePosition + i] >> 16) & 0xFF);
						sourceG = (Byte)((source[sourcePosition + i] >> 8) & 0xFF);
						sourceB = (Byte)(source[sourcePosition + i] & 0xFF);

			            //if parameter alpha is smaller than 255 then parameter colors have to be multiplied
						if (mask[maskPosition + i] < 255)
						{
							//colors have to be multiplied
							sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
							// The mask scales all four channels so that they stay premultiplied.
							// For example, with channel 200 and mask 128: (200*128+255)>>8 =
							// 25855>>8 = 100. A mask of 255 skips this step, so a full mask never
							// loses precision.
							sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
							sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
							sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						}

						// Rechecked after masking, because a small alpha times a small mask can
						// round down to zero. For example, alpha 1 and mask 1 give (1+255)>>8 = 1,
						// but the check still guards the zero case.
						if (sourceAlpha > 0)
						{
							// Backdrop uses the same packed ARGB layout as the source.
							backdropAlpha = (Byte)((backdrop[backdropPosition + i] >> 24) & 0xFF);
							backdropR = (Byte)((backdrop[backdropPosition + i] >> 16) & 0xFF);
							backdropG = (Byte)((backdrop[backdropPosition + i] >> 8) & 0xFF);
							backdropB = (Byte)(backdrop[backdropPosition + i] & 0xFF);

							// Each complement is kept within 0..255 because both alphas are bytes.
							oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
							// This is the source complement used to keep the backdrop's share of
							// the result.
							oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

							//red 
							backdropR = (Byte)(((sourceR * backdropAlpha) + (backdropR * sourceAlpha) - (2 * sourceR * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255) >> 8);

							//green 
							backdropG = (Byte)(((sourceG * backdropAlpha) + (backdropG * sourceAlpha) - (2 * sourceG * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255) >> 8);

							//blue 
							backdropB = (Byte)(((sourceB * backdropAlpha) + (backdropB * sourceAlpha) - (2 * sourceB * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255) >> 8);

							//final alpha
							backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

							//store resultant pixel
							backdrop[backdropPosition + i] = (Int32)((backdropAlpha << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
						}
					}
				}
			}
		}

		/// <summary>
		/// Exclusion blend mode combined with source-over compositing.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="sourceParameter">Value containing the color of the source pixel.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixel.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void UpdateView(Int32[] backdrop, Int32 backdropPosition, Int32 count, Int32 sourceParameter, Byte[] mask, Int32 maskPosition)
		{
			Byte backdropAlpha;
			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha = 0;
			Byte oneMinusSourceAlpha;

			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			// Same as the array overload, but one colour is used for every pixel and only the mask
			// varies along the run.
			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// The colour is unpacked inside the loop because the masking below overwrites
					// the local channels on each pixel.
					sourceAlpha = (Byte)((sourceParameter >> 24) & 0xFF);

					if (sourceAlpha > 0)
					{
						sourceR = (Byte)((sourceParameter >> 16) & 0xFF);
						sourceG = (Byte)((sourceParameter >> 8) & 0xFF);
						sourceB = (Byte)(sourceParameter & 0xFF);

			            //if parameter alpha is smaller than 255 then parameter colors have to be multiplied
						if (mask[maskPosition + i] < 255)
						{
							//colors have to be multiplied
							sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
							// Masking keeps the channels premultiplied, just as in the per-pixel
							// source overload.
							sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
							sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
							sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						}

						// A nonzero alpha can still round to zero after masking, so the check is
						// repeated.
						if (sourceAlpha > 0)
						{
							backdropAlpha = (Byte)((backdrop[backdropPosition + i] >> 24) & 0xFF);
							backdropR = (Byte)((backdrop[backdropPosition + i] >> 16) & 0xFF);
							backdropG = (Byte)((backdrop[backdropPosition + i] >> 8) & 0xFF);
							backdropB = (Byte)(backdrop[backdropPosition + i] & 0xFF);

							oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
							oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

							//red 
							backdropR = (Byte)(((sourceR * backdropAlpha) + (backdropR * sourceAlpha) - (2 * sourceR * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255) >> 8);

							//green 
							backdropG = (Byte)(((sourceG * backdropAlpha) + (backdropG * sourceAlpha) - (2 * sourceG * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255) >> 8);

							//blue 
							backdropB = (Byte)(((sourceB * backdropAlpha) + (backdropB * sourceAlpha) - (2 * sourceB * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255) >> 8);

							//final alpha
							backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

							//store resultant pixel
							backdrop[backdropPosition + i] = (Int32)((backdropAlpha << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
						}
					}
				}
			}
		}

		/// <summary>
		/// Exclusion blend mode combined with source-over compositing.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="source">Array containing the color of the source pixel.</param>
		/// <param name="sourcePosition">Position of the color of the source pixel in the source array.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixels.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void UpdateView(Byte[] backdrop, Int32 backdropPosition, Int32 count, Byte[] source, Int32 sourcePosition, Byte[] mask, Int32 maskPosition)
		{
			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			Byte backdropAlpha;
			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha = 0;
			Byte oneMinusSourceAlpha;

			// Byte buffers hold four bytes per pixel in R, G, B, A order, so pixel i starts at
			// position + 4*i in both source and backdrop.
			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					sourceR = source[sourcePosition + (4 * i)];
					sourceG = source[sourcePosition + (4 * i) + 1];
					sourceB = source[sourcePosition + (4 * i) + 2];

					// Alpha is the fourth byte of each pixel, unlike the packed layout where it is
					// the top byte.
					sourceAlpha = source[sourcePosition + (4 * i) + 3];

					//if parameter alpha is smaller than 255 then parameter colors have to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//colors have to be multiplied
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						// The mask multiplies the colour channels together with alpha so that
						// premultiplied values stay consistent.
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
					}

					// This is the only alpha check in this overload; the unmasked source alpha is
					// not tested on its own, so a zero alpha gets here and is then skipped.
					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + (4 * i)];
						backdropG = backdrop[backdropPosition + (4 * i) + 1];
						backdropB = backdrop[backdropPosition + (4 * i) + 2];

						backdropAlpha = backdrop[backdropPosition + (4 * i) + 3];

						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						//red 
						backdropR = (Byte)(((sourceR * backdropAlpha) + (backdropR * sourceAlpha) - (2 * sourceR * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255) >> 8);

						//green 
						backdropG = (Byte)(((sourceG * backdropAlpha) + (backdropG * sourceAlpha) - (2 * sourceG * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255) >> 8);

						//blue 
						backdropB = (Byte)(((sourceB * backdropAlpha) + (backdropB * sourceAlpha) - (2 * sourceB * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255) >> 8);

						//final alpha
						backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

						//store resultant pixel
						backdrop[backdropPosition + (4 * i)] = backdropR;
						// The channels are written back in the same R, G, B, A byte order they
						// were read from.
						backdrop[backdropPosition + (4 * i) + 1] = backdropG;
						backdrop[backdropPosition + (4 * i) + 2] = backdropB;
						backdrop[backdropPosition + (4 * i) + 3] = backdropAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Exclusion blend mode combined with source-over compositing.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="sourceParameter">Value containing the color of the source pixel.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixel.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void UpdateView(Byte[] backdrop, Int32 backdropPosition, Int32 count, Int32 sourceParameter, Byte[] mask, Int32 maskPosition)
		{
			Byte backdropAlpha;
			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha = 0;
			Byte oneMinusSourceAlpha;

			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// The packed parameter is ARGB, but it is written out to the backdrop as RGBA
					// bytes.
					sourceAlpha = (Byte)((sourceParameter >> 24) & 0xFF);
					sourceR = (Byte)((sourceParameter >> 16) & 0xFF);
					sourceG = (Byte)((sourceParameter >> 8) & 0xFF);
					sourceB = (Byte)(sourceParameter & 0xFF);

					//if parameter alpha is smaller than 255 then parameter colors have to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//colors have to be multiplied
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						// Each channel is scaled by the mask so the colour stays premultiplied by
						// the masked alpha.
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + (4 * i)];
						backdropG = backdrop[backdropPosition + (4 * i) + 1];
						backdropB = backdrop[backdropPosition + (4 * i) + 2];
						backdropAlpha = backdrop[backdropPosition + (4 * i) + 3];

						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						//red 
						backdropR = (Byte)(((sourceR * backdropAlpha) + (backdropR * sourceAlpha) - (2 * sourceR * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255) >> 8);

						//green 
						backdropG = (Byte)(((sourceG * backdropAlpha) + (backdropG * sourceAlpha) - (2 * sourceG * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255) >> 8);

						//blue 
						backdropB = (Byte)(((sourceB * backdropAlpha) + (backdropB * sourceAlpha) - (2 * sourceB * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255) >> 8);

						//final alpha
						backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

						//store resultant pixel
						backdrop[backdropPosition + (4 * i)] = backdropR;
						backdrop[backdropPosition + (4 * i) + 1] = backdropG;
						backdrop[backdropPosition + (4 * i) + 2] = backdropB;
						// Alpha goes into the fourth byte of the pixel.
						backdrop[backdropPosition + (4 * i) + 3] = backdropAlpha;
					}
				}
			}
		}
	}
}
