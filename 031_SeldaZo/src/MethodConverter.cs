/*
 * Blends a masked source into a destination pixel span in place, one pixel at a time. Each color
 * channel goes through a three-branch soft-light style formula, and alpha is combined as a
 * source-over union. The four EditStore overloads differ only in memory layout: packed ARGB ints
 * or four bytes per pixel in R, G, B, A order, fed from either a per-pixel source array or one
 * solid color given as a packed ARGB int. DeleteBookmark takes a four-byte source but writes a
 * three-byte RGB destination that it treats as opaque. Every method reads one mask byte per pixel,
 * skips pixels the mask or source alpha leaves untouched, and writes the result back at the same
 * pixel index.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	/// <summary>
	/// Overrides the blend entry points of DomainTable and keeps no state between calls; every
	/// input arrives through parameters.
	/// </summary>
	internal class MethodConverter : DomainTable
	{
		
		public MethodConverter()
		{
		}

		
		/// <summary>
		/// Per-pixel source over packed ints. activeCancel is the destination, read and overwritten
		/// from optionsHandle; dataCount is the source from managerDisposed; currentGenerator is
		/// the mask from rootKeywords; handlerToken is the pixel count. All three spans advance by
		/// one entry per pixel, so each must hold at least handlerToken entries past its offset.
		/// </summary>
		internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			byte r;
			byte g;
			byte b;
			byte sa;
			byte currSA;
			// Backdrop channels become fractions of 255. The formulas below divide them by
			// currSADouble, so stored color is treated as already multiplied by its alpha.
			double currR;
			double currG;
			double currB;
			double currSADouble;

			double outSR;
			double outSG;
			double outSB;

			for (int pixIx = 0; pixIx < handlerToken; pixIx++)
			{
				// A zero mask byte leaves the destination pixel exactly as it was.
				byte maskVal = currentGenerator[rootKeywords + pixIx];
				if (maskVal == 0)
					continue;

				// Alpha sits in the top byte of the packed int, then red, green and blue. The &
				// 0xFF drops the sign bits that the arithmetic shift brings in when alpha is 128
				// or more.
				sa = (byte)((dataCount[managerDisposed + pixIx] >> 24) & 0xFF);
				r = (byte)((dataCount[managerDisposed + pixIx] >> 16) & 0xFF);
				g = (byte)((dataCount[managerDisposed + pixIx] >> 8) & 0xFF);
				b = (byte)(dataCount[managerDisposed + pixIx] & 0xFF);

				// Dividing by 65025, which is 255 * 255, scales each source channel by the mask
				// and maps it to 0..1 in one step. For r = 255 and mask = 128, sR = 32640 / 65025
				// ≈ 0.502.
				double sR = (double)r * maskVal / 65025.0;
				double sG = (double)g * maskVal / 65025.0;
				double sB = (double)b * maskVal / 65025.0;
				double sA = (double)sa * maskVal / 65025.0;

				// The mask is already known to be non-zero here, so only a zero source alpha byte
				// reaches this skip, leaving the pixel unchanged.
				if (sA <= 0.0)
					continue;

				// The destination is read only after both skip tests, from the same packed ARGB
				// layout as the source.
				currSA = (byte)((activeCancel[optionsHandle + pixIx] >> 24) & 0xFF);
				r = (byte)((activeCancel[optionsHandle + pixIx] >> 16) & 0xFF);
				g = (byte)((activeCancel[optionsHandle + pixIx] >> 8) & 0xFF);
				b = (byte)(activeCancel[optionsHandle + pixIx] & 0xFF);

				currR = (double)r / 255.0;
				currG = (double)g / 255.0;
				currB = (double)b / 255.0;
                    
				// A zero backdrop alpha becomes 1/255 rather than zero, so the currR /
				// currSADouble divisions below never divide by zero. For any non-zero alpha,
				// currSADouble is simply currSA / 255.
				currSADouble = (double)((currSA == 0) ? 1 : currSA) / 255.0;

				// The byte alpha is scaled by the mask only now, after sA has used the unscaled
				// value; scaling it earlier would apply the mask twice. For sa = 255 and mask =
				// 128: (32640 + 255) >> 8 = 128. At mask 255 the step is skipped, so full alpha
				// stays 255.
				if (maskVal < 255)
					sa = (byte)((sa * maskVal + 255) >> 8);

				// --------------------------------------
				if (2.0 * sR < sA)
					outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA)) + sR * (1 - currSADouble) + currR * (1 - sA);
				else if (8.0 * currR <= currSADouble)
					outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA) * (3 - 8 * currR / currSADouble)) + sR * (1 - currSADouble) + currR * (1 - sA);
				else
					outSR = currR * sA + (Math.Sqrt(currR / currSADouble) * currSADouble - currR) * (2.0 * sR - sA) + sR * (1 - currSADouble) + currR * (1 - sA);


				// Green follows red exactly. The first branch applies when the source channel is
				// below half its alpha. The second applies when the backdrop is at most one eighth
				// of its alpha and uses the (3 - 8 * d) polynomial. The third uses the square root
				// of the unpremultiplied backdrop. The trailing sG * (1 - currSADouble) + currG *
				// (1 - sA) terms carry each side through where the other is transparent.
				if (2.0 * sG < sA)
					outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA)) + sG * (1 - currSADouble) + currG * (1 - sA);
				else if (8.0 * currG <= currSADouble)
					outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA) * (3 - 8 * currG / currSADouble)) + sG * (1 - currSADouble) + currG * (1 - sA);
				else
					outSG = currG * sA + (Math.Sqrt(currG / currSADouble) * currSADouble - currG) * (2.0 * sG - sA) + sG * (1 - currSADouble) + currG * (1 - sA);

				// Blue uses the same three-way choice; no intermediate value is shared between
				// channels, so each is computed independently.
				if (2.0 * sB < sA)
					outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA)) + sB * (1 - currSADouble) + currB * (1 - sA);
				else if (8.0 * currB <= currSADouble)
					outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA) * (3 - 8 * currB / currSADouble)) + sB * (1 - currSADouble) + currB * (1 - sA);
				else
					outSB = currB * sA + (Math.Sqrt(currB / currSADouble) * currSADouble - currB) * (2.0 * sB - sA) + sB * (1 - currSADouble) + currB * (1 - sA);
				// -------------------------------------------

				r = (byte)(outSR * 255.0 + 0.5);
				// Adding 0.5 before the byte cast rounds to nearest: an output of 0.5 gives 0.5 *
				// 255 + 0.5 = 128.
				g = (byte)(outSG * 255.0 + 0.5);
				b = (byte)(outSB * 255.0 + 0.5);
				// Alpha is the union sa + currSA - sa * currSA / 255 in integer math. For sa = 128
				// and currSA = 128 it is 128 + 128 - ((16384 + 255) >> 8) = 192. It uses the
				// stored currSA byte, not the 1/255 substitute made for division.
				currSA = (byte)(sa + currSA - ((sa * currSA + 255) >> 8));

				// Repacks as ARGB; shifting an alpha of 128 or more into bit 31 yields a negative
				// int, which is the intended bit pattern.
				activeCancel[optionsHandle + pixIx] = (currSA << 24) | r << 16 | g << 8 | b;
            }
		}

		
		/// <summary>
		/// Solid-color variant for packed ints. dataCount is one ARGB color applied to every pixel,
		/// managerDisposed is the mask array read from currentGenerator, and handlerToken is the
		/// pixel count.
		/// </summary>
		internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
            byte r;
            byte g;
            byte b;
            byte currSA;
            double currR;
            double currG;
            double currB;
            double currSADouble;
            // The color is unpacked once before the loop because it is the same for every pixel.
            byte sa = (byte)((dataCount >> 24) & 0xFF);
            byte sr = (byte)((dataCount >> 16) & 0xFF);
            byte sg = (byte)((dataCount >> 8) & 0xFF);
            byte sb = (byte)(dataCount & 0xFF);

            double outSR;
            double outSG;
            double outSB;

            for (int pixIx = 0; pixIx < handlerToken; pixIx++)
            {
                byte maskVal = managerDisposed[currentGenerator + pixIx];
                if (maskVal == 0)
                    continue;

                // The mask scaling matches the per-pixel version and is recomputed each pixel
                // because only the mask varies.
                double sR = (double)sr * maskVal / 65025.0;
                double sG = (double)sg * maskVal / 65025.0;
                double sB = (double)sb * maskVal / 65025.0;
                double srA = (double)sa * maskVal / 65025.0;

                // Since the color is fixed, this skip fires for every masked pixel exactly when
                // the color's alpha byte is zero.
                if (srA <= 0.0)
                    continue;

                // Destination channels are read from the packed int that the result later
                // replaces.
                currSA = (byte)((activeCancel[optionsHandle + pixIx] >> 24) & 0xFF);
                r = (byte)((activeCancel[optionsHandle + pixIx] >> 16) & 0xFF);
                g = (byte)((activeCancel[optionsHandle + pixIx] >> 8) & 0xFF);
                b = (byte)(activeCancel[optionsHandle + pixIx] & 0xFF);

                currR = (double)r / 255.0;
                currG = (double)g / 255.0;
                currB = (double)b / 255.0;

                // The zero-alpha substitute keeps the later divisions defined, as in the per-pixel
                // version.
                currSADouble = (double)((currSA == 0) ? 1 : currSA) / 255.0;

                // A per-pixel copy is scaled so that the shared sa keeps its full value for the
                // next pixel; scaling sa itself would compound the mask across pixels.
                byte pixSA = sa;
                if (maskVal < 255)
                    pixSA = (byte)((pixSA * maskVal + 255) >> 8);

                // --------------------------------------

                if (2.0 * sR < srA)
                    outSR = currR * (srA + (1 - currR / currSADouble) * (2.0 * sR - srA)) + sR * (1 - currSADouble) + currR * (1 - srA);
                else if (8.0 * currR <= currSADouble)
                    outSR = currR * (srA + (1 - currR / currSADouble) * (2.0 * sR - srA) * (3 - 8 * currR / currSADouble)) + sR * (1 - currSADouble) + currR * (1 - srA);
                else
                    outSR = currR * srA + (Math.Sqrt(currR / currSADouble) * currSADouble - currR) * (2.0 * sR - srA) + sR * (1 - currSADouble) + currR * (1 - srA);


                // Green and blue use the same three-branch formula as red, with srA in place of
                // sA.
                if (2.0 * sG < srA)
                    outSG = currG * (srA + (1 - currG / currSADouble) * (2.0 * sG - srA)) + sG * (1 - currSADouble) + currG * (1 - srA);
                else if (8.0 * currG <= currSADouble)
                    outSG = currG * (srA + (1 - currG / currSADouble) * (2.0 * sG - srA) * (3 - 8 * currG / currSADouble)) + sG * (1 - currSADouble) + currG * (1 - srA);
                else
                    outSG = currG * srA + (Math.Sqrt(currG / currSADouble) * currSADouble - currG) * (2.0 * sG - srA) + sG * (1 - currSADouble) + currG * (1 - srA);

                if (2.0 * sB < srA)
                    outSB = currB * (srA + (1 - currB / currSADouble) * (2.0 * sB - srA)) + sB * (1 - currSADouble) + currB * (1 - srA);
                else if (8.0 * currB <= currSADouble)
                    outSB = currB * (srA + (1 - currB / currSADouble) * (2.0 * sB - srA) * (3 - 8 * currB / currSADouble)) + sB * (1 - currSADouble) + currB * (1 - srA);
                else
                    outSB = currB * srA + (Math.Sqrt(currB / currSADouble) * currSADouble - currB) * (2.0 * sB - srA) + sB * (1 - currSADouble) + currB * (1 - srA);
                // -------------------------------------------

                r = (byte)(outSR * 255.0 + 0.5);
                // Round-to-nearest conversion back to bytes, as in the per-pixel version.
                g = (byte)(outSG * 255.0 + 0.5);
                b = (byte)(outSB * 255.0 + 0.5);
                // The alpha union uses the mask-scaled pixSA, not the full sa.
                currSA = (byte)(pixSA + currSA - ((pixSA * currSA + 255) >> 8));

                // Repacks alpha, red, green and blue into the destination int.
                activeCancel[optionsHandle + pixIx] = (currSA << 24) | r << 16 | g << 8 | b;
            }
		}

		
		/// <summary>
		/// Byte-array variant with a per-pixel source. Source and destination both hold four bytes
		/// per pixel in R, G, B, A order, so pixel i starts at offset + i * 4, while the mask still
		/// advances one byte per pixel.
		/// </summary>
		internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
            byte r;
            byte g;
            byte b;
            byte sa;
            byte currSA;
            double currR;
            double currG;
            double currB;
            double currSADouble;

            double outSR;
            double outSG;
            double outSB;

            for (int pixIx = 0; pixIx < handlerToken; pixIx++)
            {
                byte maskVal = currentGenerator[rootKeywords + pixIx];
                if (maskVal == 0)
                    continue;

                // Alpha is the fourth byte here, unlike the top byte of the packed int layout.
                sa = dataCount[managerDisposed + (pixIx * 4) + 3];
                r = dataCount[managerDisposed + (pixIx * 4)];
                g = dataCount[managerDisposed + (pixIx * 4) + 1];
                b = dataCount[managerDisposed + (pixIx * 4) + 2];

                // Same mask scaling to 0..1 as the packed version: channel * mask / 65025.
                double sR = (double)r * maskVal / 65025.0;
                double sG = (double)g * maskVal / 65025.0;
                double sB = (double)b * maskVal / 65025.0;
                double sA = (double)sa * maskVal / 65025.0;

                // Skips pixels whose source alpha byte is zero.
                if (sA <= 0.0)
                    continue;

                // Destination channels come from the same four-byte slot the results are written
                // back to.
                r = activeCancel[optionsHandle + (pixIx * 4)];
                g = activeCancel[optionsHandle + (pixIx * 4) + 1];
                b = activeCancel[optionsHandle + (pixIx * 4) + 2];
                currSA = activeCancel[optionsHandle + (pixIx * 4) + 3];

                currR = (double)r / 255.0;
                currG = (double)g / 255.0;
                currB = (double)b / 255.0;

                // A zero backdrop alpha becomes 1/255 so the divisions below stay defined.
                currSADouble = (double)((currSA == 0) ? 1 : currSA) / 255.0;

                // Scaled after sA is computed, for the same reason as in the packed version.
                if (maskVal < 255)
                    sa = (byte)((sa * maskVal + 255) >> 8);

                // --------------------------------------

                if (2.0 * sR < sA)
                    outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA)) + sR * (1 - currSADouble) + currR * (1 - sA);
                else if (8.0 * currR <= currSADouble)
                    outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA) * (3 - 8 * currR / currSADouble)) + sR * (1 - currSADouble) + currR * (1 - sA);
                else
                    outSR = currR * sA + (Math.Sqrt(currR / currSADouble) * currSADouble - currR) * (2.0 * sR - sA) + sR * (1 - currSADouble) + currR * (1 - sA);


                // Green repeats red's formula and branch choice.
                if (2.0 * sG < sA)
                    outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA)) + sG * (1 - currSADouble) + currG * (1 - sA);
                else if (8.0 * currG <= currSADouble)
                    outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA) * (3 - 8 * currG / currSADouble)) + sG * (1 - currSADouble) + currG * (1 - sA);
                else
                    outSG = currG * sA + (Math.Sqrt(currG / currSADouble) * currSADouble - currG) * (2.0 * sG - sA) + sG * (1 - currSADouble) + currG * (1 - sA);

                // Blue repeats red's formula and branch choice.
                if (2.0 * sB < sA)
                    outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA)) + sB * (1 - currSADouble) + currB * (1 - sA);
                else if (8.0 * currB <= currSADouble)
                    outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA) * (3 - 8 * currB / currSADouble)) + sB * (1 - currSADouble) + currB * (1 - sA);
                else
                    outSB = currB * sA + (Math.Sqrt(currB / currSADouble) * currSADouble - currB) * (2.0 * sB - sA) + sB * (1 - currSADouble) + currB * (1 - sA);
                // -------------------------------------------

                r = (byte)(outSR * 255.0 + 0.5);
                // Round to nearest before the byte cast.
                g = (byte)(outSG * 255.0 + 0.5);
                b = (byte)(outSB * 255.0 + 0.5);
                // Integer source-over union of the mask-scaled source alpha with the stored
                // backdrop alpha.
                currSA = (byte)(sa + currSA - ((sa * currSA + 255) >> 8));

                // Writes the four bytes back in R, G, B, A order, matching how they were read.
                activeCancel[optionsHandle + (pixIx * 4)] = r;
                activeCancel[optionsHandle + (pixIx * 4) + 1] = g;
                activeCancel[optionsHandle + (pixIx * 4) + 2] = b;
                activeCancel[optionsHandle + (pixIx * 4) + 3] = currSA;
            }
		}

		
		/// <summary>
		/// Solid-color variant for four-byte RGBA destinations. dataCount is still a packed ARGB
		/// int, so its channels are taken by shifting, while the destination is addressed byte by
		/// byte at optionsHandle + i * 4.
		/// </summary>
		internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
            byte r;
            byte g;
            byte b;
            byte currSA;
            double currR;
            double currG;
            double currB;
            double currSADouble;
            // Unpacked once, since the color does not change across pixels.
            byte sa = (byte)((dataCount >> 24) & 0xFF);
            byte sr = (byte)((dataCount >> 16) & 0xFF);
            byte sg = (byte)((dataCount >> 8) & 0xFF);
            byte sb = (byte)(dataCount & 0xFF);

            double outSR;
            double outSG;
            double outSB;

            for (int pixIx = 0; pixIx < handlerToken; pixIx++)
            {
                byte maskVal = managerDisposed[currentGenerator + pixIx];
                if (maskVal == 0)
                    continue;

                double sR = (double)sr * maskVal / 65025.0;
                double sG = (double)sg * maskVal / 65025.0;
                double sB = (double)sb * maskVal / 65025.0;
                double srA = (double)sa * maskVal / 65025.0;

                // Fires for every masked pixel when the color's alpha byte is zero.
                if (srA <= 0.0)
                    continue;

                // Reads the destination's R, G, B, A bytes for this pixel.
                r = activeCancel[optionsHandle + (pixIx * 4)];
                g = activeCancel[optionsHandle + (pixIx * 4) + 1];
                b = activeCancel[optionsHandle + (pixIx * 4) + 2];
                currSA = activeCancel[optionsHandle + (pixIx * 4) + 3];

                currR = (double)r / 255.0;
                currG = (double)g / 255.0;
                currB = (double)b / 255.0;

                currSADouble = (double)((currSA == 0) ? 1 : currSA) / 255.0;

                // A copy is scaled so the shared sa stays unscaled for later pixels.
                byte pixSA = sa;
                if (maskVal < 255)
                    pixSA = (byte)((pixSA * maskVal + 255) >> 8);

                // --------------------------------------

                if (2.0 * sR < srA)
                    outSR = currR * (srA + (1 - currR / currSADouble) * (2.0 * sR - srA)) + sR * (1 - currSADouble) + currR * (1 - srA);
                else if (8.0 * currR <= currSADouble)
                    outSR = currR * (srA + (1 - currR / currSADouble) * (2.0 * sR - srA) * (3 - 8 * currR / currSADouble)) + sR * (1 - currSADouble) + currR * (1 - srA);
                else
                    outSR = currR * srA + (Math.Sqrt(currR / currSADouble) * currSADouble - currR) * (2.0 * sR - srA) + sR * (1 - currSADouble) + currR * (1 - srA);


                // Green and blue mirror red, with srA as the source alpha.
                if (2.0 * sG < srA)
                    outSG = currG * (srA + (1 - currG / currSADouble) * (2.0 * sG - srA)) + sG * (1 - currSADouble) + currG * (1 - srA);
                else if (8.0 * currG <= currSADouble)
                    outSG = currG * (srA + (1 - currG / currSADouble) * (2.0 * sG - srA) * (3 - 8 * currG / currSADouble)) + sG * (1 - currSADouble) + currG * (1 - srA);
                else
                    outSG = currG * srA + (Math.Sqrt(currG / currSADouble) * currSADouble - currG) * (2.0 * sG - srA) + sG * (1 - currSADouble) + currG * (1 - srA);

                // Blue follows the same three branches.
                if (2.0 * sB < srA)
                    outSB = currB * (srA + (1 - currB / currSADouble) * (2.0 * sB - srA)) + sB * (1 - currSADouble) + currB * (1 - srA);
                else if (8.0 * currB <= currSADouble)
                    outSB = currB * (srA + (1 - currB / currSADouble) * (2.0 * sB - srA) * (3 - 8 * currB / currSADouble)) + sB * (1 - currSADouble) + currB * (1 - srA);
                else
                    outSB = currB * srA + (Math.Sqrt(currB / currSADouble) * currSADouble - currB) * (2.0 * sB - srA) + sB * (1 - currSADouble) + currB * (1 - srA);
                // -------------------------------------------

                r = (byte)(outSR * 255.0 + 0.5);
                // Round to nearest before the byte cast.
                g = (byte)(outSG * 255.0 + 0.5);
                b = (byte)(outSB * 255.0 + 0.5);
                // The union uses the per-pixel pixSA.
                currSA = (byte)(pixSA + currSA - ((pixSA * currSA + 255) >> 8));


                // Stores the result in R, G, B, A order.
                activeCancel[optionsHandle + (pixIx * 4)] = r;
                activeCancel[optionsHandle + (pixIx * 4) + 1] = g;
                activeCancel[optionsHandle + (pixIx * 4) + 2] = b;
                activeCancel[optionsHandle + (pixIx * 4) + 3] = currSA;
            }
		}

		
		/// <summary>
		/// Blends a four-byte RGBA source onto a three-byte RGB destination with no alpha.
		/// Destination pixel i starts at optionsHandle + i * 3, source pixel i at managerDisposed +
		/// i * 4, and mask byte i at rootKeywords + i.
		/// </summary>
		internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			byte r;
			byte g;
			byte b;
			byte sa;
			byte currSA;
			double currR;
			double currG;
			double currB;
			double currSADouble;

			double outSR;
			double outSG;
			double outSB;

			for (int pixIx = 0; pixIx < handlerToken; pixIx++)
			{
				byte maskVal = currentGenerator[rootKeywords + pixIx];
				if (maskVal == 0)
					continue;

				// The source alpha is the fourth byte of each four-byte pixel.
				sa = dataCount[managerDisposed + (pixIx * 4) + 3];
				r = dataCount[managerDisposed + (pixIx * 4)];
				g = dataCount[managerDisposed + (pixIx * 4) + 1];
				b = dataCount[managerDisposed + (pixIx * 4) + 2];

				// Source channels are scaled by the mask into 0..1, as in the other methods.
				double sR = (double)r * maskVal / 65025.0;
				double sG = (double)g * maskVal / 65025.0;
				double sB = (double)b * maskVal / 65025.0;
				double sA = (double)sa * maskVal / 65025.0;

				if (sA <= 0.0)
					continue;

				// Destination offsets step by 3, not 4.
				r = activeCancel[optionsHandle + (pixIx * 3)];
				g = activeCancel[optionsHandle + (pixIx * 3) + 1];
				b = activeCancel[optionsHandle + (pixIx * 3) + 2];
				// The backdrop is treated as fully opaque. That makes currSADouble exactly 1, so
				// the sR * (1 - currSADouble) terms below vanish and each result is the blend
				// weighted by sA plus currR * (1 - sA).
				currSA = 255;

				currR = (double)r / 255.0;
				currG = (double)g / 255.0;
				currB = (double)b / 255.0;
				
				// The zero test cannot fire here because currSA is fixed at 255.
				currSADouble = (double)((currSA == 0) ? 1 : currSA) / 255.0;

				// --------------------------------------
				if (2.0 * sR < sA)
					outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA)) + sR * (1 - currSADouble) + currR * (1 - sA);
				else if (8.0 * currR <= currSADouble)
					outSR = currR * (sA + (1 - currR / currSADouble) * (2.0 * sR - sA) * (3 - 8 * currR / currSADouble)) + sR * (1 - currSADouble) + currR * (1 - sA);
				else
					outSR = currR * sA + (Math.Sqrt(currR / currSADouble) * currSADouble - currR) * (2.0 * sR - sA) + sR * (1 - currSADouble) + currR * (1 - sA);


				// Green uses the same three branches with the opaque backdrop.
				if (2.0 * sG < sA)
					outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA)) + sG * (1 - currSADouble) + currG * (1 - sA);
				else if (8.0 * currG <= currSADouble)
					outSG = currG * (sA + (1 - currG / currSADouble) * (2.0 * sG - sA) * (3 - 8 * currG / currSADouble)) + sG * (1 - currSADouble) + currG * (1 - sA);
				else
					outSG = currG * sA + (Math.Sqrt(currG / currSADouble) * currSADouble - currG) * (2.0 * sG - sA) + sG * (1 - currSADouble) + currG * (1 - sA);

				// Blue uses the same three branches with the opaque backdrop.
				if (2.0 * sB < sA)
					outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA)) + sB * (1 - currSADouble) + currB * (1 - sA);
				else if (8.0 * currB <= currSADouble)
					outSB = currB * (sA + (1 - currB / currSADouble) * (2.0 * sB - sA) * (3 - 8 * currB / currSADouble)) + sB * (1 - currSADouble) + currB * (1 - sA);
				else
					outSB = currB * sA + (Math.Sqrt(currB / currSADouble) * currSADouble - currB) * (2.0 * sB - sA) + sB * (1 - currSADouble) + currB * (1 - sA);
				// -------------------------------------------

				r = (byte)(outSR * 255.0 + 0.5);
				// Round to nearest before the byte cast.
				g = (byte)(outSG * 255.0 + 0.5);
				b = (byte)(outSB * 255.0 + 0.5);

				// Only color is written back, since the destination has no alpha byte to update.
				activeCancel[optionsHandle + (pixIx * 3)] = r;
				activeCancel[optionsHandle + (pixIx * 3) + 1] = g;
				activeCancel[optionsHandle + (pixIx * 3) + 2] = b;
            }
		}
	}
}
