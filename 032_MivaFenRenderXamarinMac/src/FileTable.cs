/*
 * Blends a source color into a span of destination pixels. For each color channel it keeps the
 * smaller of the alpha-weighted source and destination values, then adds the share that each layer
 * leaves uncovered. The four destination layouts are packed 32-bit ints with alpha high, four
 * bytes with alpha last, three opaque bytes, and one gray byte. Each comes with a source-span
 * overload and a single-color overload. Every method skips zero-coverage pixels and scales the
 * whole source color, not just its alpha, by partial coverage before blending. Layouts that store
 * alpha also get a source-over alpha update.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Gradients;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Stateless override of the BuilderTable blend hooks that works only on the arrays and offsets
	/// it is given.
	/// </summary>
	internal class FileTable: BuilderTable
	{
		public FileTable ()
		{
		}

		/// <summary>
		/// Packed source span into a packed destination span. nextOptions, captionList and
		/// currentCaption are the first indexes read in the destination, source and coverage
		/// arrays.
		/// </summary>
		internal override void SearchFunction (int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0) continue;
                    
				byte Q = (byte)((sessionCollection[captionList + i] >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection[captionList + i] >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection[captionList + i] >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection[captionList + i]) & 0xFF);

				// Coverage scales all four source bytes with the same rounding, so a partly
				// covered pixel contributes smaller color values as well as a lower alpha. For
				// example, fd=200 at coverage 128 becomes (25600+255)>>8 = 100.
				if (currentUrl[currentCaption + i] < 255)
				{
					fd = (byte)(((fd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				// Scaling maps any nonzero Q to at least 1, so only a zero source alpha is skipped
				// here, and that pixel keeps its value.
				if (Q == 0) continue;

				byte col = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
				byte r = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
				byte g = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
				byte b = (byte)((optionsDisposed[nextOptions + i]) & 0xFF);

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				// Each channel is (min(fd·col, r·Q) + fd·(255−col) + r·(255−Q) + 255)>>8, so the
				// overlapped part keeps the lower weighted value. With fd=200, r=100, Q=col=255
				// the complements are 0 and the result is (25500+255)>>8 = 100.
				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);
				// Source-over alpha, Q + col − Q·col/255. Q=100, col=200 gives 300 −
				// (20000+255)>>8 = 300 − 79 = 221.
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				optionsDisposed[nextOptions + i] = (col << 24) + (r << 16) + (g << 8) + b;
			}
		}
		/// <summary>
		/// One packed source color for the whole span, with only coverage varying per pixel.
		/// </summary>
		internal override void SearchFunction (int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0) continue;

				// Unpacked afresh for each pixel because the coverage step overwrites all four
				// values.
				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					fd = (byte)(((fd * captionList[currentUrl + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * captionList[currentUrl + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * captionList[currentUrl + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte col = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
				byte r = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
				byte g = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
				byte b = (byte)((optionsDisposed[nextOptions + i]) & 0xFF);

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				optionsDisposed[nextOptions + i] = (col << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Four-byte layout (red, green, blue, alpha) at 4*i in both source and destination, with
		/// coverage at one byte per pixel.
		/// </summary>
		internal override void SearchFunction (byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0) continue;
                    
				byte fd = sessionCollection[captionList + 4 * i];
				byte gd = sessionCollection[captionList + 4 * i + 1];
				byte hd = sessionCollection[captionList + 4 * i + 2];
				byte Q = sessionCollection[captionList + 4 * i + 3];

				if (currentUrl[currentCaption + i] < 255)
				{
					fd = (byte)(((fd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 4 * i];
				byte g = optionsDisposed[nextOptions + 4 * i + 1];
				byte b = optionsDisposed[nextOptions + 4 * i + 2];
				byte col = optionsDisposed[nextOptions + 4 * i + 3];

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				// Written back in the same order they were read.
				optionsDisposed[nextOptions + 4 * i] = r;
				optionsDisposed[nextOptions + 4 * i + 1] = g;
				optionsDisposed[nextOptions + 4 * i + 2] = b;
				optionsDisposed[nextOptions + 4 * i + 3] = col;
			}
		}
		/// <summary>
		/// Packed source color, read alpha-high, into a four-byte destination that is read and
		/// written red-first.
		/// </summary>
		internal override void SearchFunction (byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0) continue;

				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					fd = (byte)(((fd * captionList[currentUrl + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * captionList[currentUrl + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * captionList[currentUrl + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 4 * i];
				byte g = optionsDisposed[nextOptions + 4 * i + 1];
				byte b = optionsDisposed[nextOptions + 4 * i + 2];
				byte col = optionsDisposed[nextOptions + 4 * i + 3];

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);
				col = (byte)(Q + col - ((Q * col + 0xFF) >> 8));

				optionsDisposed[nextOptions + 4 * i] = r;
				optionsDisposed[nextOptions + 4 * i + 1] = g;
				optionsDisposed[nextOptions + 4 * i + 2] = b;
				optionsDisposed[nextOptions + 4 * i + 3] = col;
			}
		}

		/// <summary>
		/// Three-byte destination with no alpha, stepping 3*i, while the source still steps four
		/// bytes per pixel.
		/// </summary>
		internal override void PrintStore (byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			for (int i = 0; i < pathMap; i++)
			{
				if (currentUrl[currentCaption + i] == 0) continue;
                    
				byte fd = sessionCollection[captionList + 4 * i];
				byte gd = sessionCollection[captionList + 4 * i + 1];
				byte hd = sessionCollection[captionList + 4 * i + 2];
				byte Q = sessionCollection[captionList + 4 * i + 3];

				if (currentUrl[currentCaption + i] < 255)
				{
					fd = (byte)(((fd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 3 * i];
				byte g = optionsDisposed[nextOptions + 3 * i + 1];
				byte b = optionsDisposed[nextOptions + 3 * i + 2];

				// The destination is taken as fully opaque. notCol is therefore 0, the minimum
				// compares fd·255 with r·Q, and the source's uncovered term drops out.
				byte col = 255;

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);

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
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0) continue;
                    
				// Re-read for each pixel because the coverage step overwrites these values.
				byte Q = (byte)((sessionCollection >> 24) & 0xFF);
				byte fd = (byte)((sessionCollection >> 16) & 0xFF);
				byte gd = (byte)((sessionCollection >> 8) & 0xFF);
				byte hd = (byte)((sessionCollection) & 0xFF);

				if (captionList[currentUrl + i] < 255)
				{
					fd = (byte)(((fd * captionList[currentUrl + i]) + 0xFF) >> 8);
					gd = (byte)(((gd * captionList[currentUrl + i]) + 0xFF) >> 8);
					hd = (byte)(((hd * captionList[currentUrl + i]) + 0xFF) >> 8);
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (Q == 0) continue;

				byte r = optionsDisposed[nextOptions + 3 * i];
				byte g = optionsDisposed[nextOptions + 3 * i + 1];
				byte b = optionsDisposed[nextOptions + 3 * i + 2];

				byte col = 255;

				byte notCol = (byte)(0xFF - col);
				byte notSA = (byte)(0xFF - Q);

				r = (byte)((Math.Min(fd * col, r * Q) + fd * notCol + r * notSA + 0xFF) >> 8);
				g = (byte)((Math.Min(gd * col, g * Q) + gd * notCol + g * notSA + 0xFF) >> 8);
				b = (byte)((Math.Min(hd * col, b * Q) + hd * notCol + b * notSA + 0xFF) >> 8);
                    
				optionsDisposed[nextOptions + 3 * i] = r;
				optionsDisposed[nextOptions + 3 * i + 1] = g;
				optionsDisposed[nextOptions + 3 * i + 2] = b;
			}
		}

		/// <summary>
		/// One gray byte per destination pixel from a two-byte source. Q is the first byte, blended
		/// as the value, and fd is the second, used as alpha.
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
					// The gray value and the source alpha are both scaled by coverage here.
					Q = (byte)(((Q * currentUrl[currentCaption + i]) + 0xFF) >> 8);
					fd = (byte)(((fd * currentUrl[currentCaption + i]) + 0xFF) >> 8);
				}

				// A zero alpha would add nothing, so the pixel is left as it is.
				if (fd == 0)
					continue;

				byte col = optionsDisposed[nextOptions + i];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - fd);

				// With SA=255, notSA is 0 and this reduces to (min(Q·255, col·fd) + col·(255−fd) +
				// 255)>>8. For Q=50, fd=128, col=200 that is 12750 + 25400 + 255 = 38405, and
				// 38405>>8 = 150.
				col = (byte)((Math.Min(Q * SA, col * fd) + Q * notSA + col * notQ + 0xFF) >> 8);

				optionsDisposed[nextOptions + i] = col;
			}
		}

		/// <summary>
		/// Gray destination from one packed source: the low byte is the value Q, the next byte is
		/// alpha fd, and the higher bytes are not read.
		/// </summary>
		internal override void InsertToolbox (byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte SA = 255;
			for (int i = 0; i < pathMap; i++)
			{
				if (captionList[currentUrl + i] == 0)
					continue;
                    
				// Unpacked inside the loop so that coverage scaling of one pixel does not carry
				// into the next.
				byte Q = (byte)((sessionCollection) & 0xFF);
				byte fd = (byte)((sessionCollection >> 8) & 0xFF);
					
				if (captionList[currentUrl + i] < 255)
				{
					Q = (byte)(((Q * captionList[currentUrl + i]) + 0xFF) >> 8);
					fd = (byte)(((fd * captionList[currentUrl + i]) + 0xFF) >> 8);
				}

				if (fd == 0)
					continue;

				byte col = optionsDisposed[nextOptions + i];

				byte notSA = (byte)(0xFF - SA);
				byte notQ = (byte)(0xFF - fd);

				// The same one-channel minimum rule as the array overload.
				col = (byte)((Math.Min(Q * SA, col * fd) + Q * notSA + col * notQ + 0xFF) >> 8);
					
				optionsDisposed[nextOptions + i] = col;
			}
		}
	}
}
