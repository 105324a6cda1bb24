/*
 * Applies hard light to pixel runs. A source channel below half its alpha multiplies the
 * destination by twice its value; otherwise a screen-style term lightens it, and four-channel
 * targets take source-over alpha. QuoteAction handles packed ARGB int and RGBA byte destinations,
 * CopyAddin handles three-byte RGB destinations, and SearchEditor handles one-byte destinations
 * fed by two-byte value-and-alpha sources. Each takes either a per-pixel source array or one
 * packed colour, plus a coverage array. CopyAddin and SearchEditor treat the destination as
 * opaque, so the terms weighted by inverse destination alpha drop out.
 */
namespace SeldaZo
{
	/// <include file='SeldaZo.xml' path='docs/class[@name="ColorManipulationPdfCanvasSurface"]/*'/>
	internal class DockingPaneCollection : PackageStream
	{
		public DockingPaneCollection()
		{
		}
		/// <summary>
		/// Int destination, int source and byte coverage each start at their own offset and step
		/// one element per pixel for pathHeader pixels. The destination is overwritten in place.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					fA = (byte)((firstWindow[lockMap + i] >> 24) & 0xFF); //a
					fR = (byte)((firstWindow[lockMap + i] >> 16) & 0xFF); //r
					fG = (byte)((firstWindow[lockMap + i] >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow[lockMap + i] & 0xFF);         //b

					// Coverage scales the colour channels as well as alpha here, so the colour
					// stays within the alpha the formula below expects.
					if (generatorDisposed[nextPath + i] < 255)
					{
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						// Inverse alphas weight the part of each colour that shows where the other
						// pixel is transparent; both branches below use them.
						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						// Product of both alphas, the base the lighter branch subtracts from.
						var AT = fA * a;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (a - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						// Each channel line tests whether the source channel is below half its
						// alpha. With both alphas 255, red 64 over 100 takes the first branch:
						// 2*64*100 = 12800, >>8 = 50. Red 200 over 100 takes the second: 65025 −
						// 2*155*55 + 255 = 48230, >>8 = 188.
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (a - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (a - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);
						// Source-over alpha fA + a − fA*a/255, as in the other blends.
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						// The shifted fields don't overlap, so the sum equals a bitwise OR of the
						// four channels.
						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Constant-colour form: firstWindow is one packed ARGB source for every pixel, and
		/// lockMap[generatorDisposed + i] is that pixel's coverage.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					// Unpacked per pixel because the coverage step below overwrites these with
					// scaled copies.
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					// Coverage 128 turns an alpha of 255 into (32640+255)>>8 = 128 and scales the
					// colour bytes the same way; coverage 255 leaves them as read.
					if (lockMap[generatorDisposed + i] < 255)
					{
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						var AT = fA * a;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (a - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (a - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (a - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Byte storage, four bytes per pixel in R, G, B, A order for source and destination;
		/// coverage advances one byte per pixel.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					fR = firstWindow[lockMap + (4 * i)];     //r
					fG = firstWindow[lockMap + (4 * i) + 1]; //g
					fB = firstWindow[lockMap + (4 * i) + 2]; //b
					fA = firstWindow[lockMap + (4 * i) + 3]; //a

					if (generatorDisposed[nextPath + i] < 255)
					{
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					// Only a source whose alpha byte was already 0 reaches zero here, since any
					// alpha of at least 1 scaled by a coverage of at least 1 stays at least
					// (1+255)>>8 = 1.
					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						var AT = fA * a;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (a - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (a - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (a - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + (4 * i)] = r;
						logPosition[managerInitialized + (4 * i) + 1] = g;
						logPosition[managerInitialized + (4 * i) + 2] = b;
						logPosition[managerInitialized + (4 * i) + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Byte destination with one packed ARGB source colour; its fields are read from bit
		/// positions but written back as R, G, B, A bytes.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					if (lockMap[generatorDisposed + i] < 255)
					{
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						var AT = fA * a;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (a - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (a - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (a - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + (4 * i)] = r;
						logPosition[managerInitialized + (4 * i) + 1] = g;
						logPosition[managerInitialized + (4 * i) + 2] = b;
						logPosition[managerInitialized + (4 * i) + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Hard light onto a three-byte RGB destination with no alpha channel. Destination pixel i
		/// starts at managerInitialized + 3*i, while the source still uses four bytes per pixel at
		/// lockMap + 4*i and coverage one byte per pixel.
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			// fA is reassigned from the source before every use inside the coverage branch, so
			// this starting value is never read by the blend.
			byte fA = 0xFF;
			byte r, g, b;
			byte fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					fR = firstWindow[lockMap + (4 * i)];     //r
					fG = firstWindow[lockMap + (4 * i) + 1]; //g
					fB = firstWindow[lockMap + (4 * i) + 2]; //b
					fA = firstWindow[lockMap + (4 * i) + 3]; //a

					if (generatorDisposed[nextPath + i] < 255)
					{
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						r = logPosition[managerInitialized + (3 * i)];     //r
						g = logPosition[managerInitialized + (3 * i) + 1]; //g
						b = logPosition[managerInitialized + (3 * i) + 2]; //b

						// Destination alpha is taken as 255, so invsA is 0 and the fR*invsA terms
						// add nothing. 0xFF stands in for a in AT and in the (0xFF − r) factors.
						var invsA = (byte)(0xFF - 0xFF);
						var invsfA = (byte)(0xFF - fA);

						// With an opaque destination this is fA*255, which is 65025 for an opaque
						// source.
						var AT = (int)fA * 0xFF;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (0xFF - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						// Same branch rule as the four-channel blend: with fA 255, red 64 over 100
						// gives 12800>>8 = 50, and red 200 over 100 gives (65025 − 17050 + 255)>>8
						// = 188.
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (0xFF - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (0xFF - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);

						// Only the three colour bytes are stored, so source alpha affects the
						// result only through the invsfA and AT weights.
						logPosition[managerInitialized + (3 * i)] = r;
						logPosition[managerInitialized + (3 * i) + 1] = g;
						logPosition[managerInitialized + (3 * i) + 2] = b;
					}
				}
			}
		}
		/// <summary>
		/// Three-byte RGB destination with one packed ARGB colour as source; coverage comes from
		/// lockMap[generatorDisposed + i].
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte fA = 0xFF;
			byte r, g, b;
			byte fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					// Unpacked per pixel since the scaling step below overwrites these four
					// values.
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					if (lockMap[generatorDisposed + i] < 255)
					{
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						r = logPosition[managerInitialized + (3 * i)];     //r
						g = logPosition[managerInitialized + (3 * i) + 1]; //g
						b = logPosition[managerInitialized + (3 * i) + 2]; //b

						var invsA = (byte)(0xFF - 0xFF);
						var invsfA = (byte)(0xFF - fA);

						var AT = (int)fA * 0xFF;
						//Hard light
						r = (byte)((2 * fR < fA ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (0xFF - r) * (fA - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);
						g = (byte)((2 * fG < fA ? 2 * fG * g + fG * invsA + g * invsfA : (AT - 2 * (0xFF - g) * (fA - fG) + fG * invsA + g * invsfA + 0xFF)) >> 0x08);
						b = (byte)((2 * fB < fA ? 2 * fB * b + fB * invsA + b * invsfA : (AT - 2 * (0xFF - b) * (fA - fB) + fB * invsA + b * invsfA + 0xFF)) >> 0x08);

						logPosition[managerInitialized + (3 * i)] = r;
						logPosition[managerInitialized + (3 * i) + 1] = g;
						logPosition[managerInitialized + (3 * i) + 2] = b;
					}
				}
			}
		}
		/// <summary>
		/// One byte per destination pixel, blended with a source of two bytes per pixel at lockMap
		/// + 2*i. The first byte is the value and the second, held in fG, acts as its alpha. The
		/// destination is treated as opaque, as in CopyAddin.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			byte r;
			byte fR, fG;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					fR = firstWindow[lockMap + (2 * i)];     //r
					fG = firstWindow[lockMap + (2 * i) + 1]; //a

					if (generatorDisposed[nextPath + i] < 255)
					{
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					// fG is the source alpha here, so this skips source pixels whose alpha byte
					// was 0.
					if (fG != 0)
					{
						r = logPosition[managerInitialized + i];

						var invsA = (byte)(0xFF - 0xFF);
						var invsfA = (byte)(0xFF - fG);

						// The half-alpha test uses fG. With fG 255, invsfA is 0: value 64 over 100
						// gives 2*64*100 >> 8 = 50, and 200 over 100 gives (65025 − 2*155*55 +
						// 255) >> 8 = 188.
						var AT = fG * 0xFF;
						//Hard light
						r = (byte)((2 * fR < fG ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (0xFF - r) * (fG - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);

						// No alpha is stored for the destination; only this byte changes.
						logPosition[managerInitialized + i] = r;
					}
				}
			}

		}
		/// <summary>
		/// Constant-source form: one packed int supplies the value and its alpha, coverage comes
		/// from lockMap[generatorDisposed + i], and the destination is one byte per pixel.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte r;
			byte fR, fG;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					// Bits 8–15 become the alpha (fG) and bits 0–7 the value (fR); bits 16–31 are
					// not read.
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fR = (byte)(firstWindow & 0xFF);         //b

					// Coverage scales the grey and alpha bytes.
					if (lockMap[generatorDisposed + i] < 255)
					{
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}
					if (fG != 0)
					{
						r = logPosition[managerInitialized + i];     //r
						var invsA = (byte)(0xFF - 0xFF);
						var invsfA = (byte)(0xFF - fG);

						// Same blend as the array form: an opaque destination zeroes invsA, and
						// when fG is 255 invsfA is also 0, leaving only the branch's main term.
						var AT = fG * 0xFF;
						//Hard light
						r = (byte)((2 * fR < fG ? 2 * fR * r + fR * invsA + r * invsfA : (AT - 2 * (0xFF - r) * (fG - fR) + fR * invsA + r * invsfA + 0xFF)) >> 0x08);

						logPosition[managerInitialized + i] = r;
					}
				}
			}
		}
	}
}
