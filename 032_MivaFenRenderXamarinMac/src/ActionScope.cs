using System;
using Foundation;
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Hard light blend mode implementation.
	/// </summary>
	internal class ActionScope : QueueQueue
	{
		/// <summary>
		/// Hard light blend mode combined with source-over compositing.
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
			Int32 preMultipliedSourceAlpha;

			// Hard light handles each pixel on its own; a zero mask leaves the backdrop untouched.
			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					sourceAlpha = (Byte)((source[sourcePosition + i] >> 24) & 0xFF);

					if (sourceAlpha > 0)
					{
						// Source channels are taken as premultiplied values.
						sourceR = (Byte)((source[sourcePosition + i] >> 16) & 0xFF);
						sourceG = (Byte)((source[sourcePosition + i] >> 8) & 0xFF);
						sourceB = (Byte)(source[sourcePosition + i] & 0xFF);

			            //if parameter alpha is smaller than 255 then source alpha has to be multiplied
						if (mask[maskPosition + i] < 255)
						{
							//alpha has to be multiplied
							sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
							sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
							sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
							sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
						}

						// Masking can round alpha down to zero, which would make the blend a
						// no-op, so the pixel is skipped.
						if (sourceAlpha > 0)
						{
							backdropAlpha = (Byte)((backdrop[backdropPosition + i] >> 24) & 0xFF);
							backdropR = (Byte)((backdrop[backdropPosition + i] >> 16) & 0xFF);
							backdropG = (Byte)((backdrop[backdropPosition + i] >> 8) & 0xFF);
							backdropB = (Byte)(backdrop[backdropPosition + i] & 0xFF);

							oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
							oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

							// This is the product of the two alphas, used by the screen branch of
							// hard light.
							preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

							//red 
							backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

							//green 
							backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

							//blue 
							backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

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
		/// Hard light blend mode combined with source-over compositing.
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
			Int32 preMultipliedSourceAlpha;

			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// One colour is unpacked per pixel because only the mask changes along the
					// run.
					sourceAlpha = (Byte)((sourceParameter >> 24) & 0xFF);
					sourceR = (Byte)((sourceParameter >> 16) & 0xFF);
					sourceG = (Byte)((sourceParameter >> 8) & 0xFF);
					sourceB = (Byte)(sourceParameter & 0xFF);

					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						backdropAlpha = (Byte)((backdrop[backdropPosition + i] >> 24) & 0xFF);
						backdropR = (Byte)((backdrop[backdropPosition + i] >> 16) & 0xFF);
						backdropG = (Byte)((backdrop[backdropPosition + i] >> 8) & 0xFF);
						backdropB = (Byte)(backdrop[backdropPosition + i] & 0xFF);

						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						// Both alphas are bytes, so this product is at most 65025 and fits easily
						// in Int32.
						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

						//green 
						backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

						//blue 
						backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

						//final alpha
						backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

						//store resultant pixel
						backdrop[backdropPosition + i] = (Int32)((backdropAlpha << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode combined with source-over compositing.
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
			Int32 preMultipliedSourceAlpha;


			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// Source bytes are R, G, B, A per pixel, at position + 4*i.
					sourceR = source[sourcePosition + (4 * i)];
					sourceG = source[sourcePosition + (4 * i) + 1];
					sourceB = source[sourcePosition + (4 * i) + 2];

					sourceAlpha = source[sourcePosition + (4 * i) + 3];

					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
					}

					// Both a zero source alpha and one that rounded to zero after masking land
					// here, and the pixel is skipped.
					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + (4 * i)];
						backdropG = backdrop[backdropPosition + (4 * i) + 1];
						backdropB = backdrop[backdropPosition + (4 * i) + 2];
						backdropAlpha = backdrop[backdropPosition + (4 * i) + 3];

						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						// This is the product of the two alphas, used by the screen branch.
						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

						//green 
						backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

						//blue 
						backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

						//final alpha
						backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

						//store resultant pixel
						backdrop[backdropPosition + (4 * i)] = backdropR;
						backdrop[backdropPosition + (4 * i) + 1] = backdropG;
						backdrop[backdropPosition + (4 * i) + 2] = backdropB;
						// The stored alpha is the coverage union computed just above.
						backdrop[backdropPosition + (4 * i) + 3] = backdropAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode combined with source-over compositing.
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
			Int32 preMultipliedSourceAlpha;


			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// The packed ARGB parameter is unpacked into locals, and the backdrop is
					// written back as RGBA bytes.
					sourceAlpha = (Byte)((sourceParameter >> 24) & 0xFF);
					sourceR = (Byte)((sourceParameter >> 16) & 0xFF);
					sourceG = (Byte)((sourceParameter >> 8) & 0xFF);
					sourceB = (Byte)(sourceParameter & 0xFF);

					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + (4 * i)];
						backdropG = backdrop[backdropPosition + (4 * i) + 1];
						backdropB = backdrop[backdropPosition + (4 * i) + 2];
						backdropAlpha = backdrop[backdropPosition + (4 * i) + 3];

						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						// Together with the byte alphas, this keeps each term within Int32.
						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

						//green 
						backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

						//blue 
						backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

						//final alpha
						backdropAlpha = (Byte)(sourceAlpha + backdropAlpha - (((sourceAlpha * backdropAlpha) + 255) >> 8));

						//store resultant pixel
						backdrop[backdropPosition + (4 * i)] = backdropR;
						backdrop[backdropPosition + (4 * i) + 1] = backdropG;
						backdrop[backdropPosition + (4 * i) + 2] = backdropB;
						backdrop[backdropPosition + (4 * i) + 3] = backdropAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode onto an opaque RGB backdrop.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="source">Array containing the color of the source pixel.</param>
		/// <param name="sourcePosition">Position of the color of the source pixel in the source array.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixels.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void TestCommand(Byte[] backdrop, Int32 backdropPosition, Int32 count, Byte[] source, Int32 sourcePosition, Byte[] mask, Int32 maskPosition)
		{
			// The backdrop is treated as fully opaque, so this alpha stays fixed at 255 and no
			// alpha is ever stored.
			Byte backdropAlpha = 0xFF;

			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha;
			Byte oneMinusSourceAlpha;
			Int32 preMultipliedSourceAlpha;


			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// Source is RGBA at four bytes per pixel, while the backdrop is RGB at three
					// bytes per pixel.
					sourceR = source[sourcePosition + (4 * i)];
					sourceG = source[sourcePosition + (4 * i) + 1];
					sourceB = source[sourcePosition + (4 * i) + 2];

					sourceAlpha = source[sourcePosition + (4 * i) + 3];

					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						// Backdrop pixel i starts at position + 3*i, since there is no alpha byte.
						backdropR = backdrop[backdropPosition + (3 * i)];
						backdropG = backdrop[backdropPosition + (3 * i) + 1];
						backdropB = backdrop[backdropPosition + (3 * i) + 2];

						// With the backdrop alpha fixed at 255 this is always 0, so the
						// source-only terms drop out of each channel.
						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						// With an opaque backdrop this equals sourceAlpha * 255.
						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

						//green 
						backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

						//blue 
						backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

						// Only colour is written; the backdrop stays opaque.
						backdrop[backdropPosition + (3 * i)] = backdropR;
						backdrop[backdropPosition + (3 * i) + 1] = backdropG;
						backdrop[backdropPosition + (3 * i) + 2] = backdropB;
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode onto an opaque RGB backdrop.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="sourceParameter">Value of the source pixel.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixel.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void TestCommand(Byte[] backdrop, Int32 backdropPosition, Int32 count, Int32 sourceParameter, Byte[] mask, Int32 maskPosition)
		{
			// The opaque backdrop gives a fixed alpha of 255, as in the array overload.
			Byte backdropAlpha = 0xFF;

			Byte sourceAlpha;
			Byte sourceR;
			Byte sourceG;
			Byte sourceB;

			Byte backdropR;
			Byte backdropG;
			Byte backdropB;
			Byte oneMinusBackdropAlpha;
			Byte oneMinusSourceAlpha;
			Int32 preMultipliedSourceAlpha;

			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// The parameter is unpacked in ARGB order; its channels are then masked per pixel.
					sourceAlpha = (Byte)((sourceParameter >> 24) & 0xFF);
					sourceR = (Byte)((sourceParameter >> 16) & 0xFF);
					sourceG = (Byte)((sourceParameter >> 8) & 0xFF);
					sourceB = (Byte)(sourceParameter & 0xFF);
					
					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
						sourceG = (Byte)(((sourceG * mask[maskPosition + i]) + 255) >> 8);
						sourceB = (Byte)(((sourceB * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + (3 * i)];
						backdropG = backdrop[backdropPosition + (3 * i) + 1];
						backdropB = backdrop[backdropPosition + (3 * i) + 2];

						// This is always 0 because the backdrop alpha never changes from 255.
						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)(((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8));

						//green 
						backdropG = (Byte)(((((2 * sourceG) < sourceAlpha) ? ((2 * sourceG) * backdropG) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropG) * (sourceAlpha - sourceG)) + (sourceG * oneMinusBackdropAlpha) + (backdropG * oneMinusSourceAlpha) + 255)) >> 8));

						//blue 
						backdropB = (Byte)(((((2 * sourceB) < sourceAlpha) ? ((2 * sourceB) * backdropB) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropB) * (sourceAlpha - sourceB)) + (sourceB * oneMinusBackdropAlpha) + (backdropB * oneMinusSourceAlpha) + 255)) >> 8));

						// Three bytes are written per pixel, and there is no alpha to update.
						backdrop[backdropPosition + (3 * i)] = backdropR;
						backdrop[backdropPosition + (3 * i) + 1] = backdropG;
						backdrop[backdropPosition + (3 * i) + 2] = backdropB;
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode onto an opaque gray backdrop.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="source">Array containing the color of the source pixel.</param>
		/// <param name="sourcePosition">Position of the color of the source pixel in the source array.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixels.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void ExtractTreeNode(Byte[] backdrop, Int32 backdropPosition, Int32 count, Byte[] source, Int32 sourcePosition, Byte[] mask, Int32 maskPosition)
		{
			// The gray backdrop is opaque, so its alpha is a fixed 255.
			Byte backdropAlpha = 0xFF;

			Byte backdropR;
			Byte oneMinusBackdropAlpha;
			Byte oneMinusSourceAlpha;

			Byte sourceAlpha;
			Byte sourceR;
			Int32 preMultipliedSourceAlpha;

			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// Gray source pixels are two bytes each, gray value then alpha, at position +
					// 2*i.
					sourceR = source[sourcePosition + (2 * i)];
					sourceAlpha = source[sourcePosition + (2 * i) + 1];
					
					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						// The gray backdrop has one byte per pixel at position + i.
						backdropR = backdrop[backdropPosition + i];

						// This is always 0 because the backdrop alpha is fixed at 255.
						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8);

						backdrop[backdropPosition + i] = backdropR;
					}
				}
			}
		}

		/// <summary>
		/// Hard light blend mode onto an opaque gray backdrop.
		/// </summary>
		/// <param name="backdrop">Array containing the color of the backdrop pixel.</param>
		/// <param name="backdropPosition">Position of the color of the backdrop pixel in the backdrop array.</param>
		/// <param name="count">Number of pixels to blend.</param>
		/// <param name="sourceParameter">Value of the source pixel.</param>
		/// <param name="mask">Array containing the alpha mask applied to the source pixel.</param>
		/// <param name="maskPosition">Position of the first mask value in the mask array.</param>
		internal override void ExtractTreeNode(Byte[] backdrop, Int32 backdropPosition, Int32 count, Int32 sourceParameter, Byte[] mask, Int32 maskPosition)
		{
			// The opaque gray backdrop gives a fixed alpha of 255.
			Byte backdropAlpha = 0xFF;

			Byte backdropR;
			Byte oneMinusBackdropAlpha;
			Byte oneMinusSourceAlpha;
			Byte sourceAlpha;
			Byte sourceR;
			Int32 preMultipliedSourceAlpha;

			for (Int32 i = 0; i < count; i += 1)
			{
				//source alpha
				if (mask[maskPosition + i] > 0)
				{
					// For gray, the parameter keeps alpha in bits 8..15 and the gray value in the
					// low byte, not the ARGB layout.
					sourceAlpha = (Byte)((sourceParameter >> 8) & 0xFF);
					sourceR = (Byte)(sourceParameter & 0xFF);
					
					//if parameter alpha is smaller than 255 then source alpha has to be multiplied
					if (mask[maskPosition + i] < 255)
					{
						//alpha has to be multiplied
						sourceAlpha = (Byte)(((sourceAlpha * mask[maskPosition + i]) + 255) >> 8);
						sourceR = (Byte)(((sourceR * mask[maskPosition + i]) + 255) >> 8);
					}

					if (sourceAlpha > 0)
					{
						backdropR = backdrop[backdropPosition + i];

						// The backdrop alpha is always 255, so this stays 0.
						oneMinusBackdropAlpha = (Byte)(0XFF - backdropAlpha);
						oneMinusSourceAlpha = (Byte)(0XFF - sourceAlpha);

						preMultipliedSourceAlpha = sourceAlpha * backdropAlpha;

						//red 
						backdropR = (Byte)((((2 * sourceR) < sourceAlpha) ? ((2 * sourceR) * backdropR) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) : (preMultipliedSourceAlpha - (2 * (backdropAlpha - backdropR) * (sourceAlpha - sourceR)) + (sourceR * oneMinusBackdropAlpha) + (backdropR * oneMinusSourceAlpha) + 255)) >> 8);

						backdrop[backdropPosition + i] = backdropR;
					}
				}
			}
		}
	}
}
