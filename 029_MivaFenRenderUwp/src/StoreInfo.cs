/*
 * Blends a source into a destination pixel span in place with a darken formula. For each channel
 * it keeps the smaller of Cs*Ad and Cd*As and adds each side's colour where the other is
 * transparent. The overloads match DiskLayout's buffer layouts and parameter roles: packed ARGB
 * ints, 4-byte R,G,B,A, opaque 3-byte R,G,B and opaque 1-byte grey, each with either a per-pixel
 * source array or one packed colour. Every pixel runs the same steps: skip on a 0 mask, scale the
 * source by the mask, skip on zero alpha, then blend and write back.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Has no fields; each override touches only the spans passed to it.
	/// </summary>
	internal class StoreInfo : ProjectToken
	{

		public StoreInfo() : base()
		{
		}

		/// <summary>
		/// Packed ARGB ints for destination and source, one element per pixel, with the mask
		/// filterSet read from lineInstance. Alpha sits in the top byte and blue in the low byte,
		/// on both read and write.
		/// </summary>
		internal override void EditTreeNode(int[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, int[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			Byte alpha1, red1, green1, blue1;

			Byte alpha2, red2, green2, blue2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (filterSet[lineInstance + i] != 0)
				{
					alpha2 = (Byte)((firstLine[keywordsHeader + i] >> 24) & 255);
					red2 = (Byte)((firstLine[keywordsHeader + i] >> 16) & 255);
					green2 = (Byte)((firstLine[keywordsHeader + i] >> 8) & 255);
					blue2 = (Byte)((firstLine[keywordsHeader + i]) & 255);
					
					// Alpha is scaled last here, but each channel uses only the original mask
					// value and its own value, so the order does not change the result.
					if (filterSet[lineInstance + i] < 255)
					{
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					// Scaled alpha is 0 only when the source alpha was 0, since (a*m + 255) >> 8
					// is at least 1 for any a and m of 1 or more.
					if (alpha2 != 0)
					{
						alpha1 = (Byte)((dataHeader[wrapperSet + i] >> 24) & 255);
						red1 = (Byte)((dataHeader[wrapperSet + i] >> 16) & 255);
						green1 = (Byte)((dataHeader[wrapperSet + i] >> 8) & 255);
						blue1 = (Byte)((dataHeader[wrapperSet + i]) & 255);
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						// Takes the smaller of Cs*Ad and Cd*As, adds Cs*(255-Ad) and Cd*(255-As),
						// then rounds with +255 before >> 8. Example: Ad = 255, Cd = 200, As =
						// 128, Cs = 64 gives min(16320, 25600) + 0 + 25400 + 255 = 41975, and >> 8
						// gives 163. With both alphas 255 it reduces to the smaller channel: Cs =
						// 100, Cd = 200 gives (25500 + 255) >> 8 = 100.
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
						
						//result alpha
						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));
						
						// alpha1 now holds the combined alpha, so any line that needs the
						// destination's own alpha has to stay above the alpha update.
						dataHeader[wrapperSet + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour for the whole span, with keywordsHeader as the mask and filterSet
		/// its offset. The colour is unpacked afresh for each pixel because scaling overwrites the
		/// local channels.
		/// </summary>
		internal override void EditTreeNode(int[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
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
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						alpha1 = (Byte)((dataHeader[wrapperSet + i] >> 24) & 255);
						red1 = (Byte)((dataHeader[wrapperSet + i] >> 16) & 255);
						green1 = (Byte)((dataHeader[wrapperSet + i] >> 8) & 255);
						blue1 = (Byte)((dataHeader[wrapperSet + i]) & 255);
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
						
						//result alpha
						alpha1 = (Byte)((alpha2) + alpha1 - ((alpha2 * alpha1 + 255) >> 8));
						
						dataHeader[wrapperSet + i] = (alpha1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order at offset + (i &lt;&lt; 2), for both
		/// destination and source; the mask advances one byte per pixel.
		/// </summary>
		internal override void EditTreeNode(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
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
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
					}

					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i << 2)];
						green1 = dataHeader[wrapperSet + (i << 2) + 1];
						blue1 = dataHeader[wrapperSet + (i << 2) + 2];
						alpha1 = dataHeader[wrapperSet + (i << 2) + 3];
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
						// Alpha is updated only after all three channels, which still read the
						// destination alpha from alpha1.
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
		/// Solid packed ARGB colour into the four-byte R, G, B, A destination; keywordsHeader is
		/// the mask and filterSet its offset.
		/// </summary>
		internal override void EditTreeNode(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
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
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i << 2)];
						green1 = dataHeader[wrapperSet + (i << 2) + 1];
						blue1 = dataHeader[wrapperSet + (i << 2) + 2];
						alpha1 = dataHeader[wrapperSet + (i << 2) + 3];
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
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
		/// Three-byte R, G, B destination with no alpha byte, treated as opaque, while the source
		/// stays four bytes per pixel with its own alpha.
		/// </summary>
		internal override void EditActivator(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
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
						red2 = (Byte)(((red2 * filterSet[lineInstance + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * filterSet[lineInstance + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * filterSet[lineInstance + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i * 3)];
						green1 = dataHeader[wrapperSet + (i * 3) + 1];
						blue1 = dataHeader[wrapperSet + (i * 3) + 2];
						// Fixed at 255 for each pixel, so Cs*(255-Ad) is 0 and each channel
						// becomes min(Cs*255, Cd*As) + Cd*(255-As), rounded.
						alpha1 = 255;
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						// Example: an opaque source Cs = 100 over Cd = 50 gives min(25500, 12750)
						// + 255 = 13005, and >> 8 gives 50, so the darker destination is kept.
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
						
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
						red2 = (Byte)(((red2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						green2 = (Byte)(((green2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						blue2 = (Byte)(((blue2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						red1 = dataHeader[wrapperSet + (i * 3)];
						green1 = dataHeader[wrapperSet + (i * 3) + 1];
						blue1 = dataHeader[wrapperSet + (i * 3) + 2];
						alpha1 = 255;
						
						Byte one_minus_alpha1 = (Byte)(255 - alpha1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						red1 = (Byte)((Math.Min(red2 * alpha1, red1 * alpha2) + (red2 * one_minus_alpha1) + (red1 * one_minus_alpha2) + 255) >> 8);
						green1 = (Byte)((Math.Min(green2 * alpha1, green1 * alpha2) + (green2 * one_minus_alpha1) + (green1 * one_minus_alpha2) + 255) >> 8);
						blue1 = (Byte)((Math.Min(blue2 * alpha1, blue1 * alpha2) + (blue2 * one_minus_alpha1) + (blue1 * one_minus_alpha2) + 255) >> 8);
						
						dataHeader[wrapperSet + (i * 3)] = red1;
						dataHeader[wrapperSet + (i * 3) + 1] = green1;
						dataHeader[wrapperSet + (i * 3) + 2] = blue1;
					}
				}
			}
		}

		/// <summary>
		/// Opaque grey destination, one byte per pixel; the source is two bytes per pixel, grey
		/// then alpha, at offset + (i &lt;&lt; 1).
		/// </summary>
		internal override void ProcessPage(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, Byte[] firstLine, System.Int32 keywordsHeader, Byte[] filterSet, System.Int32 lineInstance)
		{
			const byte a1 = 255;

			Byte gray1;

			Byte alpha2, gray2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (filterSet[lineInstance + i] != 0)
				{
					gray2 = firstLine[keywordsHeader + (i << 1)];
					alpha2 = firstLine[keywordsHeader + (i << 1) + 1];
					
					// Grey and alpha are scaled by coverage here, as in the colour paths, which
					// scale every channel.
					if (filterSet[lineInstance + i] < 255)
					{
						gray2 = (Byte)(((gray2 * filterSet[lineInstance + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * filterSet[lineInstance + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						gray1 = dataHeader[wrapperSet + i];
						
						Byte one_minus_alpha1 = (Byte)(255 - a1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);

						// With a1 = 255 this is min(Gs*255, Gd*As) + Gd*(255-As) + 255, shifted by
						// 8. Example: As = 128, Gs = 40, Gd = 150 gives min(10200, 19200) + 19050
						// + 255 = 29505, and >> 8 gives 115.
						gray1 = (Byte)((Math.Min(gray2 * a1, gray1 * alpha2) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2) + 255) >> 8);

						dataHeader[wrapperSet + i] = gray1;
					}
				}
			}
		}

		/// <summary>
		/// Solid grey source: firstLine holds alpha in bits 8-15 and grey in bits 0-7;
		/// keywordsHeader is the mask and filterSet its offset.
		/// </summary>
		internal override void ProcessPage(Byte[] dataHeader, System.Int32 wrapperSet, System.Int32 variableHandle, System.Int32 firstLine, Byte[] keywordsHeader, System.Int32 filterSet)
		{
			const byte a1 = 255;

			Byte gray1;

			Byte alpha2, gray2;

			for (int i = 0; i < variableHandle; i++)
			{
				if (keywordsHeader[filterSet + i] != 0)
				{
					alpha2 = (Byte)((firstLine >> 8) & 255);
					gray2 = (Byte)((firstLine) & 255);
					
					if (keywordsHeader[filterSet + i] < 255)
					{
						gray2 = (Byte)(((gray2 * keywordsHeader[filterSet + i]) + 255) >> 8);
						alpha2 = (Byte)(((alpha2 * keywordsHeader[filterSet + i]) + 255) >> 8);
					}
				
					if (alpha2 != 0)
					{
						gray1 = dataHeader[wrapperSet + i];
						
						Byte one_minus_alpha1 = (Byte)(255 - a1);
						Byte one_minus_alpha2 = (Byte)(255 - alpha2);
						
						gray1 = (Byte)((Math.Min(gray2 * a1, gray1 * alpha2) + (gray2 * one_minus_alpha1) + (gray1 * one_minus_alpha2) + 255) >> 8);

						// Only the grey byte is stored; the destination has no alpha to update.
						dataHeader[wrapperSet + i] = gray1;
					}
				}
			}
		}
	}
}
