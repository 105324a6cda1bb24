/*
 * Blends a source into a destination pixel span in place using the hard light formula, pixel by
 * pixel, with an 8-bit coverage mask weighting each source pixel. Each overload pairs a
 * destination layout with a source kind. The layouts are packed 32-bit ARGB ints, 4-byte R,G,B,A
 * runs, 3-byte R,G,B runs whose alpha is fixed at 255, and 1-byte grey. The source is either a
 * per-pixel array or one packed colour used for the whole span. For each pixel, a method skips on
 * a 0 mask, scales the source by the mask, skips on zero scaled alpha, then reads, blends and
 * writes back the same destination slot. No state is kept between calls; offsets and a pixel count
 * locate the spans inside the caller's arrays.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Overrides the ProjectToken members once for each buffer layout; it has no fields, so calls
	/// never affect one another.
	/// </summary>
	internal class DiskLayout : ProjectToken
	{

		public DiskLayout() : base()
		{
		}

		/// <summary>
		/// Packed ARGB form: dataHeader from wrapperSet is the destination, firstLine from
		/// keywordsHeader the source, filterSet from lineInstance the mask, and variableHandle the
		/// pixel count. Each int holds alpha in bits 24-31, then red and green, with blue in bits
		/// 0-7, and all three arrays advance one element per pixel.
		/// </summary>
		internal override void EditTreeNode(int[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, int[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			//Hard light blend mode
			Byte alpha1, red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				// A mask of 0 leaves the destination pixel exactly as it was, without reading the
				// source or destination.
				if (filterSet[lineInstance + i] != 0)
				{
					alpha2 = (Byte)((firstLine[keywordsHeader + i] >> 24) & 255);
					red2 = (Byte)((firstLine[keywordsHeader + i] >> 16) & 255);
					green2 = (Byte)((firstLine[keywordsHeader + i] >> 8) & 255);
					blue2 = (Byte)((firstLine[keywordsHeader + i]) & 255);
					
					// The source alpha and colour channels are scaled by coverage alike, before
					// the 2*Cs < As test and the products are computed.
					if (filterSet[lineInstance + i] < 255)
					{
						// Scaling is (x*m + 255) >> 8, so x = 255 and m = 128 give (32640 + 255)
						// >> 8 = 128. A nonzero x and m sum to at least 256 before the shift, so a
						// scaled value drops to 0 only if the source value was already 0.
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					// Given the scaling above, this skips only pixels whose source alpha was 0;
					// such a pixel leaves the destination untouched.
					if (alpha2 != 0)
					{
						alpha1 = (Byte)((dataHeader[wrapperSet + i] >> 24) & 255);
						red1 = (Byte)((dataHeader[wrapperSet + i] >> 16) & 255);
						green1 = (Byte)((dataHeader[wrapperSet + i] >> 8) & 255);
						blue1 = (Byte)((dataHeader[wrapperSet + i]) & 255);
						
						// The complements 255 - alpha carry each side's colour through where the
						// other side is transparent.
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						// As*Ad on the 255*255 scale, the starting term of the screen branch.
						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);
						
						// Channels are compared against their own alpha, so they are read as
						// premultiplied. If 2*Cs < As, the multiply branch gives 2*Cs*Cd;
						// otherwise the screen branch gives As*Ad - 2*(Ad-Cd)*(As-Cs). Both add
						// Cs*(255-Ad) + Cd*(255-As) and shift by 8, but only the screen branch
						// adds 255 first. With both alphas 255: Cs = 50, Cd = 200 gives 20000 >> 8
						// = 78; Cs = 200, Cd = 100 gives 65025 - 17050 + 255 = 48230, >> 8 = 188.
						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						// Green and blue repeat the red formula with their own branch test, so one
						// channel can take multiply while another takes screen.
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);
						
						// As + Ad - As*Ad/255, rounded: As = Ad = 128 gives 256 - ((16384 + 255)
						// >> 8) = 256 - 64 = 192. This must follow the colour lines, which still
						// need the destination alpha held in alpha1.
						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));
						
						// Repacks in the layout it was read from; an alpha of 128 or more sets the
						// int's sign bit, which the shift and 255 mask on the next read strip off
						// again.
						dataHeader[wrapperSet + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour firstLine for every pixel; here keywordsHeader is the mask array
		/// and filterSet its offset. The colour is unpacked again for each pixel because mask
		/// scaling overwrites the local channels.
		/// </summary>
		internal override void EditTreeNode(int[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
			//Hard light blend mode
			Byte alpha1, red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (keywordsHeader[filterSet + i] != 0)
				{
					alpha2 = (Byte)((firstLine >> 24) & 255);
					red2 = (Byte)((firstLine >> 16) & 255);
					green2 = (Byte)((firstLine >> 8) & 255);
					blue2 = (Byte)((firstLine) & 255);
					
					// Each pixel's coverage scales the original colour afresh, so pixels with
					// different mask values get independently scaled copies.
					if (keywordsHeader[filterSet + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						alpha1 = (Byte)((dataHeader[wrapperSet + i] >> 24) & 255);
						red1 = (Byte)((dataHeader[wrapperSet + i] >> 16) & 255);
						green1 = (Byte)((dataHeader[wrapperSet + i] >> 8) & 255);
						blue1 = (Byte)((dataHeader[wrapperSet + i]) & 255);

						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);

						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);

						//result alpha
						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));
						
						dataHeader[wrapperSet + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// Byte form: each pixel is four bytes in R, G, B, A order, so pixel i starts at offset +
		/// (i &lt;&lt; 2) in both dataHeader and firstLine. The mask still advances one byte per
		/// pixel.
		/// </summary>
		internal override void EditTreeNode(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			//Hard light blend mode
			Byte alpha1, red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (filterSet[lineInstance + i] != 0)
				{
					red2 = firstLine[keywordsHeader + (i << 2)];
					green2 = firstLine[keywordsHeader + (i << 2) + 1];
					blue2 = firstLine[keywordsHeader + (i << 2) + 2];
					alpha2 = firstLine[keywordsHeader + (i << 2) + 3];

					if (filterSet[lineInstance + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
					}

					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i << 2)];
						green1 = dataHeader[wrapperSet + (i << 2) + 1];
						blue1 = dataHeader[wrapperSet + (i << 2) + 2];
						// Alpha is the fourth byte here, not the top bits as in the int overloads.
						alpha1 = dataHeader[wrapperSet + (i << 2) + 3];
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);

						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);

						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));

						// The four results go back to the same four bytes the destination was read
						// from.
						dataHeader[wrapperSet + (i << 2)] = red1;
						dataHeader[wrapperSet + (i << 2) + 1] = green1;
						dataHeader[wrapperSet + (i << 2) + 2] = blue1;
						dataHeader[wrapperSet + (i << 2) + 3] = alpha1;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour into the four-byte R, G, B, A destination: firstLine is a packed ARGB int,
		/// keywordsHeader the mask and filterSet its offset.
		/// </summary>
		internal override void EditTreeNode(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
			//Hard light blend mode
			Byte alpha1, red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (keywordsHeader[filterSet + i] != 0)
				{
					alpha2 = (Byte)((firstLine >> 24) & 255);
					red2 = (Byte)((firstLine >> 16) & 255);
					green2 = (Byte)((firstLine >> 8) & 255);
					blue2 = (Byte)((firstLine) & 255);
					
					if (keywordsHeader[filterSet + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i << 2)];
						green1 = dataHeader[wrapperSet + (i << 2) + 1];
						blue1 = dataHeader[wrapperSet + (i << 2) + 2];
						alpha1 = dataHeader[wrapperSet + (i << 2) + 3];
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);

						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);

						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));
						
						dataHeader[wrapperSet + (i << 2)] = red1;
						dataHeader[wrapperSet + (i << 2) + 1] = green1;
						dataHeader[wrapperSet + (i << 2) + 2] = blue1;
						dataHeader[wrapperSet + (i << 2) + 3] = alpha1;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination: pixels are R, G, B at offset + i*3 with no alpha byte, so the
		/// destination is taken as opaque through alpha1 = 255. The source is still four bytes per
		/// pixel with its own alpha.
		/// </summary>
		internal override void EditActivator(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			//Hard light blend mode
			const byte alpha1 = 255;

			Byte red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (filterSet[lineInstance + i] != 0)
				{
					red2 = firstLine[keywordsHeader + (i << 2)];
					green2 = firstLine[keywordsHeader + (i << 2) + 1];
					blue2 = firstLine[keywordsHeader + (i << 2) + 2];
					alpha2 = firstLine[keywordsHeader + (i << 2) + 3];
					
					if (filterSet[lineInstance + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i * 3)];
						green1 = dataHeader[wrapperSet + (i * 3) + 1];
						blue1 = dataHeader[wrapperSet + (i * 3) + 2];
						
						// With alpha1 = 255 this complement is 0, so the Cs*(255-Ad) term drops
						// out and sum_alpha becomes 255*As.
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);

						// Example: As = 128, Cs = 40, Cd = 100. Since 80 < 128 the multiply branch
						// applies: 8000 + 0 + 100*127 = 20700, and >> 8 gives 80.
						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);

						
						// No alpha is written. With Ad = 255 the combined alpha would come out 255
						// for every nonzero As, because (As*255 + 255) >> 8 equals As.
						dataHeader[wrapperSet + (i * 3)] = red1;
						dataHeader[wrapperSet + (i * 3) + 1] = green1;
						dataHeader[wrapperSet + (i * 3) + 2] = blue1;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour into the opaque three-byte destination; the mask is
		/// keywordsHeader at offset filterSet.
		/// </summary>
		internal override void EditActivator(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
			//Hard light blend mode
			const byte alpha1 = 255;

			Byte red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (keywordsHeader[filterSet + i] != 0)
				{
					alpha2 = (Byte)((firstLine >> 24) & 255);
					red2 = (Byte)((firstLine >> 16) & 255);
					green2 = (Byte)((firstLine >> 8) & 255);
					blue2 = (Byte)((firstLine) & 255);
					
					if (keywordsHeader[filterSet + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i * 3)];
						green1 = dataHeader[wrapperSet + (i * 3) + 1];
						blue1 = dataHeader[wrapperSet + (i * 3) + 2];
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(alpha1 * alpha2);

						red1 = (Byte)(((2 * red2 < alpha2 ? ((2 * red2 * red1) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - red1) * (alpha2 - red2)) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255))) >> 8);
						green1 = (Byte)(((2 * green2 < alpha2 ? ((2 * green2 * green1) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - green1) * (alpha2 - green2)) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255))) >> 8);
						blue1 = (Byte)(((2 * blue2 < alpha2 ? ((2 * blue2 * blue1) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2)) : (sum_alpha - (2 * (alpha1 - blue1) * (alpha2 - blue2)) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255))) >> 8);

						dataHeader[wrapperSet + (i * 3)] = red1;
						dataHeader[wrapperSet + (i * 3) + 1] = green1;
						dataHeader[wrapperSet + (i * 3) + 2] = blue1;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination, one byte per pixel, taken as opaque through a1 = 255. The source is
		/// two bytes per pixel, grey then alpha, at offset + (i &lt;&lt; 1).
		/// </summary>
		internal override void ProcessPage(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			const byte a1 = 255;
			Byte gray1;

			Byte gray2, alpha2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (filterSet[lineInstance + i] != 0)
				{
					gray2 = firstLine[keywordsHeader + (i << 1)];
					alpha2 = firstLine[keywordsHeader + (i << 1) + 1];
					
					// Alpha and grey take the coverage alike, before the branch test and the
					// formula.
					if (filterSet[lineInstance + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
						gray2 = (Byte)(((gray2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						gray1 = dataHeader[wrapperSet + i];
						
						// This complement is 0, so only the destination-weighted term Gd*(255-As)
						// survives beside the branch term.
						Byte one_minus_alpha1 = (Byte)(255 - a1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(a1 * alpha2);


						// Example: source grey 100 at alpha 255 over grey 60. Since 200 < 255 the
						// multiply branch applies: 2*100*60 = 12000, and >> 8 gives 46.
						gray1 = (Byte)(((2 * gray2 < alpha2 ? ((2 * gray2 * gray1) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2)) : (sum_alpha - (2 * (a1 - gray1) * (alpha2 - gray2)) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2) + 255))) >> 8);
						
						
						// Only the grey byte is stored; the destination has no alpha to update.
						dataHeader[wrapperSet + i] = gray1;
					}
				}
			}
		}

		/// <summary>
		/// Solid grey source: firstLine holds alpha in bits 8-15 and grey in bits 0-7, unlike the
		/// ARGB layout the colour overloads unpack. keywordsHeader is the mask and filterSet its
		/// offset.
		/// </summary>
		internal override void ProcessPage(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
			const byte a1 = 255;
			Byte gray1;

			Byte gray2, alpha2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (keywordsHeader[filterSet + i] != 0)
				{
					alpha2 = (Byte)((firstLine >> 8) & 255);
					gray2 = (Byte)((firstLine) & 255);
					
					if (keywordsHeader[filterSet + i] < 255)
					{
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						gray2 = (Byte)(((gray2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						gray1 = dataHeader[wrapperSet + i];
						
						Byte one_minus_alpha1 = (Byte)(255 - a1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						UInt32 sum_alpha = (UInt32)(a1 * alpha2);

						gray1 = (Byte)(((2 * gray2 < alpha2 ? ((2 * gray2 * gray1) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2)) : (sum_alpha - (2 * (a1 - gray1) * (alpha2 - gray2)) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2) + 255))) >> 8);

						dataHeader[wrapperSet + i] = gray1;
					}
				}
			}
		}
	}
}
