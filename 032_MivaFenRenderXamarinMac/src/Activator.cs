/*
 * Blends a source color into a span of destination pixels, one pixel at a time, for four
 * destination layouts: packed 32-bit ints with alpha in the top byte, four bytes per pixel with
 * alpha last, three bytes per pixel with no alpha, and one gray byte per pixel. Each layout has
 * two overloads. One reads a source span. The other applies a single packed source color to every
 * pixel. Both read a coverage byte span from its own start index. Every method skips zero-coverage
 * pixels, scales the source alpha by partial coverage, and mixes each channel with a comparison
 * that chooses between a saturating sum and a division branch. Layouts that store alpha also get a
 * source-over alpha update.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Gradients;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Overrides the BuilderTable blend hooks and keeps no fields, so every call works only on the
	/// arrays and offsets passed to it.
	/// </summary>
	internal class Activator: BuilderTable
	{
		public Activator ()
		{
		}

		/// <summary>
		/// Blends pathMap pixels from a packed-int source span into a packed-int destination, both
		/// laid out as alpha, red, green, blue from the high byte down. nextOptions, captionList
		/// and currentCaption are the first indexes read in the destination, source and coverage
		/// arrays, and each array needs pathMap entries past its start.
		/// </summary>
		internal override void SearchFunction (int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			for (int i = 0; i < pathMap; i++)
			{
				// Zero coverage leaves the destination pixel untouched, with no arithmetic or
				// write.
				if (currentUrl[currentCaption + i] == 0) continue;
                    
				// Unpacks the source pixel: Q is alpha and fd, gd, hd are red, green and blue.
				byte Q = (byte)((sessionCollection[captionList + i] >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection[captionList + i] >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection[captionList + i] >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection[captionList + i]) & 0xFF);

				if (currentUrl[currentCaption + i] < 255)
				{
					// Partial coverage scales alpha only. Adding 0xFF before the shift rounds
					// upward, so Q=200 at coverage 128 gives (25600+255)>>8 = 100. Full coverage
					// of 255 skips this step and keeps Q exact.
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				// The channel formulas divide by Q, so this check must stay ahead of them. Scaling
				// never turns a nonzero alpha into zero, because (1*1+255)>>8 is 1, so only a
				// source alpha of zero reaches this point.
				if (Q == 0) continue;

				// Destination pixel: col is its alpha and r, g, b are its channels, which the
				// blend overwrites.
				byte col = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
				byte r = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
				byte g = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
				byte b = (byte)((optionsDisposed[nextOptions + i]) & 0xFF);

				// Complements of destination and source alpha. They weight the share of each layer
				// that the other does not cover.
				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;

				int srcR = fd * col;
				int srcG = gd * col;
				int srcB = hd * col;

				int srcA = Q * col;

                // Each channel compares fd*col + r*Q with Q*col. When the sum reaches it, the
                // result is that product plus the uncovered shares: fd=200, r=100, Q=col=255 gives
                // (65025+255)>>8 = 255. Otherwise the destination term is divided by 255 −
                // (fd<<8)/Q: fd=64, r=50, Q=col=255 gives 12750/(255−64) = 66, plus an uncovered
                // part of 0.
                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notCol) + (r * notSA) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notCol + r * notSA + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notCol) + (g * notSA) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notCol + g * notSA + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notCol) + (b * notSA) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notCol + b * notSA + 0xFF) >> 8)));
                  
				// Source-over alpha, Q + col − Q·col/255 with rounding. Q=128, col=128 gives 256 −
				// (16384+255)>>8 = 192, and Q=255 gives 255 for any col.
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				// Repacks the pixel in the same alpha, red, green, blue order it was read in.
				optionsDisposed[nextOptions + i] = (col << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Same blend, but the single packed color sessionCollection covers the whole span, and
		/// only the coverage bytes, read from captionList at currentUrl, vary per pixel.
		/// </summary>
		internal override void SearchFunction (int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0) continue;

				// Unpacked inside the loop because the coverage step overwrites Q. If this moved
				// above the loop, the scaling would compound from pixel to pixel.
				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte col = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
				byte r = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
				byte g = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
				byte b = (byte)((optionsDisposed[nextOptions + i]) & 0xFF);

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;

				int srcR = fd * col;
				int srcG = gd * col;
				int srcB = hd * col;

				int srcA = Q * col;

                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notCol) + (r * notSA) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notCol + r * notSA + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notCol) + (g * notSA) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notCol + g * notSA + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notCol) + (b * notSA) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notCol + b * notSA + 0xFF) >> 8)));
                  
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				optionsDisposed[nextOptions + i] = (col << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Byte-array form: each pixel is four bytes (red, green, blue, alpha) at 4*i from its
		/// start index in both source and destination, while coverage stays one byte per pixel at
		/// currentCaption + i.
		/// </summary>
		internal override void SearchFunction (byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0) continue;
                    
				byte fd = sessionCollection[captionList + 4 * i];
				byte gd = sessionCollection[captionList + 4 * i + 1];
				byte hd = sessionCollection[captionList + 4 * i + 2];
				// Alpha is the fourth byte here, unlike the packed form, where it is the top byte.
				byte Q = sessionCollection[captionList + 4 * i + 3];

				if (currentUrl[currentCaption + i] < 255)
				{
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				// Reads the destination red-first, and the writes below reuse the same offsets.
				byte r = optionsDisposed[nextOptions + 4 * i];
				byte g = optionsDisposed[nextOptions + 4 * i + 1];
				byte b = optionsDisposed[nextOptions + 4 * i + 2];
				byte col = optionsDisposed[nextOptions + 4 * i + 3];

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;

				int srcR = fd * col;
				int srcG = gd * col;
				int srcB = hd * col;

				int srcA = Q * col;

                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notCol) + (r * notSA) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notCol + r * notSA + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notCol) + (g * notSA) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notCol + g * notSA + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notCol) + (b * notSA) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notCol + b * notSA + 0xFF) >> 8)));
                  
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				// Stores the four blended bytes back in the order they were read.
				optionsDisposed[nextOptions + 4 * i] = r;
				optionsDisposed[nextOptions + 4 * i + 1] = g;
				optionsDisposed[nextOptions + 4 * i + 2] = b;
				optionsDisposed[nextOptions + 4 * i + 3] = col;
			}
		}

		/// <summary>
		/// Applies one packed source color, read alpha-high from the int, to a four-byte
		/// destination that is read and written red-first.
		/// </summary>
		internal override void SearchFunction (byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0) continue;

				// Unpacked per pixel so that coverage scaling of one pixel does not carry into the
				// next.
				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 4 * i];
				byte g = optionsDisposed[nextOptions + 4 * i + 1];
				byte b = optionsDisposed[nextOptions + 4 * i + 2];
				byte col = optionsDisposed[nextOptions + 4 * i + 3];

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;

				int srcR = fd * col;
				int srcG = gd * col;
				int srcB = hd * col;

				int srcA = Q * col;

                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notCol) + (r * notSA) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notCol + r * notSA + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notCol) + (g * notSA) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notCol + g * notSA + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notCol) + (b * notSA) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notCol + b * notSA + 0xFF) >> 8)));
                  
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				optionsDisposed[nextOptions + 4 * i] = r;
				optionsDisposed[nextOptions + 4 * i + 1] = g;
				optionsDisposed[nextOptions + 4 * i + 2] = b;
				optionsDisposed[nextOptions + 4 * i + 3] = col;
			}
		}

		/// <summary>
		/// Blends into a destination with three bytes per pixel and no alpha, stepping 3*i, while
		/// the source still steps four bytes per pixel.
		/// </summary>
		internal override void PrintStore (byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			// SA stands in for destination alpha and is fixed at fully opaque. This makes notSA 0,
			// drops the fd*notSA term, and reduces srcA to Q*255.
			byte SA = 255;

			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0)
					continue;
                    
				byte fd = sessionCollection[captionList + 4 * i];
				byte gd = sessionCollection[captionList + 4 * i + 1];
				byte hd = sessionCollection[captionList + 4 * i + 2];
				byte Q = sessionCollection[captionList + 4 * i + 3];

				if (currentUrl[currentCaption + i] < 255)
				{
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 3 * i];
				byte g = optionsDisposed[nextOptions + 3 * i + 1];
				byte b = optionsDisposed[nextOptions + 3 * i + 2];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;
                    
				int srcR = fd * SA;
				int srcG = gd * SA;
				int srcB = hd * SA;

				int srcA = Q * SA;

                // With SA=255 the test becomes fd*255 + r*Q >= Q*255, and the first branch gives
                // (Q*255 + r*(255−Q) + 255)>>8.
                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notSA) + (r * notQ) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notSA + r * notQ + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notSA) + (g * notQ) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notSA + g * notQ + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notSA) + (b * notQ) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notSA + b * notQ + 0xFF) >> 8)));

				// Only the three color bytes are written, because the layout has no alpha.
				optionsDisposed[nextOptions + 3 * i] = r;
				optionsDisposed[nextOptions + 3 * i + 1] = g;
				optionsDisposed[nextOptions + 3 * i + 2] = b;
			}
		}

		/// <summary>
		/// Opaque three-byte destination with one packed source color for the whole span.
		/// </summary>
		internal override void PrintStore (byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte SA = 255;

			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0)
					continue;
                    
				// Re-read each pixel because coverage scaling overwrites Q.
				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 3 * i];
				byte g = optionsDisposed[nextOptions + 3 * i + 1];
				byte b = optionsDisposed[nextOptions + 3 * i + 2];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - Q);

				int tempR = r * Q;
				int tempG = g * Q;
				int tempB = b * Q;
                    
				int srcR = fd * SA;
				int srcG = gd * SA;
				int srcB = hd * SA;

				int srcA = Q * SA;

                r = (byte)(srcR + tempR >= srcA ? (srcA + (fd * notSA) + (r * notQ) + 0xFF) >> 8 : ((tempR / (0xFF - (fd << 8) / Q)) + ((fd * notSA + r * notQ + 0xFF) >> 8)));
                g = (byte)(srcG + tempG >= srcA ? (srcA + (gd * notSA) + (g * notQ) + 0xFF) >> 8 : ((tempG / (0xFF - (gd << 8) / Q)) + ((gd * notSA + g * notQ + 0xFF) >> 8)));
                b = (byte)(srcB + tempB >= srcA ? (srcA + (hd * notSA) + (b * notQ) + 0xFF) >> 8 : ((tempB / (0xFF - (hd << 8) / Q)) + ((hd * notSA + b * notQ + 0xFF) >> 8)));
                    
				optionsDisposed[nextOptions + 3 * i] = r;
				optionsDisposed[nextOptions + 3 * i + 1] = g;
				optionsDisposed[nextOptions + 3 * i + 2] = b;
			}
		}

		/// <summary>
		/// Blends into one gray byte per pixel from a two-byte source. Q is the first source byte,
		/// blended as the value, and fd is the second, used as alpha.
		/// </summary>
		internal override void InsertToolbox (byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte SA = 255;
			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0)
					continue;
                    
				byte Q = sessionCollection[captionList + 2 * i];
				byte fd = sessionCollection[captionList + 2 * i + 1];

				if (currentUrl[currentCaption + i] < 255)
				{
					// Coverage scales only fd, the alpha byte, and leaves the value byte Q as it
					// is.
					fd = (byte)(((fd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				// fd divides (Q<<8) below, so a zero alpha must be skipped first.
				if (fd == 0)
					continue;

				byte col = optionsDisposed[nextOptions + i];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - fd);

				int temp = col * fd;
				int src = Q * SA;
				int srcA = fd * SA;
				// The same two-branch rule on one channel. Q=200, fd=255, col=100 gives
				// 51000+25500 >= 65025, so the result is (65025+0+0+255)>>8 = 255.
				col = (byte)(src + temp >= srcA ? ((srcA + Q * notSA + col * notQ + 0xFF) >> 8) : (temp / (0xFF - (Q << 8) / fd) + ((Q * notSA + col * notQ + 0xFF) >> 8)));

				optionsDisposed[nextOptions + i] = col;
			}
		}
		/// <summary>
		/// Gray destination with one packed source: the low byte is the value Q, the next byte is
		/// alpha fd, and the upper two bytes are not read.
		/// </summary>
		internal override void InsertToolbox (byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte SA = 255;
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0)
					continue;
                    
				byte Q = (byte)((sessionCollection) & 0xFF);
				byte fd = (byte)((sessionCollection >> 8) & 0xFF);
					
				if (captionList[currentUrl + i] < 255)
				{
					fd = (byte)(((fd * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (fd == 0)
					continue;

				byte col = optionsDisposed[nextOptions + i];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - fd);

				int temp = col * fd;
				int src = Q * SA;
				int srcA = fd * SA;

				// Computes the blended gray by the same rule as the array overload.
				col = (byte)(src + temp >= srcA ? ((srcA + Q * notSA + col * notQ + 0xFF) >> 8) : (temp / (0xFF - (Q << 8) / fd) + ((Q * notSA + col * notQ + 0xFF) >> 8)));
					
				optionsDisposed[nextOptions + i] = col;
			}
		}
	}
}
