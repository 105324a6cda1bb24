/*
 * Blends source pixels into a destination run with the exclusion rule, whose colour terms reduce
 * to source + destination − 2·source·destination/255 per channel, with source-over alpha. Four
 * QuoteAction overloads cover packed ARGB int and RGBA byte destinations, each fed either a
 * per-pixel source array or one ARGB colour. Per pixel, zero coverage or zero source alpha leaves
 * the destination as it was. Otherwise the coverage-scaled source is blended and written back in
 * place.
 */
namespace SeldaZo
{
	/// <include file='SeldaZo.xml' path='docs/class[@name="ColorManipulationPdfCanvasSurface"]/*'/>
	internal class DatabaseQueue : PackageStream
	{
		public DatabaseQueue()
		{
		}
		/// <summary>
		/// Int destination and int source, both packed ARGB with alpha in the top byte and blue in
		/// the lowest, start at their own offsets. Coverage comes from generatorDisposed[nextPath +
		/// i]. pathHeader is the pixel count, and 0 or less makes no changes.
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

					if (generatorDisposed[nextPath + i] < 255)
					{
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						// 255 minus each alpha weights the part of one colour that shows where the
						// other pixel has no alpha.
						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						// Since fR*a + fR*invsA = 255*fR and likewise for r, the sum is 255*fR +
						// 255*r − 2*fR*r + 255. Red 255 over 255 gives (65025+65025−130050+255)>>8
						// = 0, 255 over 0 gives 65280>>8 = 255, and 128 over 128 gives
						// (32640+32640−32768+255)>>8 = 127.
						r = (byte)((fR * a + r * fA - 2 * fR * r + fR * invsA + r * invsfA + 0xFF) >> 0x08);
						g = (byte)((fG * a + g * fA - 2 * fG * g + fG * invsA + g * invsfA + 0xFF) >> 0x08);
						b = (byte)((fB * a + b * fA - 2 * fB * b + fB * invsA + b * invsfA + 0xFF) >> 0x08);
						// Source-over alpha union, so two alphas of 128 end at 192 and two of 255
						// stay 255.
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Same exclusion with one packed ARGB colour, firstWindow, as the source for every pixel
		/// and coverage read from lockMap[generatorDisposed + i].
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					// Unpacked inside the loop because the coverage step replaces these with
					// scaled values that must not carry over to the next pixel.
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					if (lockMap[generatorDisposed + i] < 255)
					{
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						r = (byte)((fR * a + r * fA - 2 * fR * r + fR * invsA + r * invsfA + 0xFF) >> 0x08);
						g = (byte)((fG * a + g * fA - 2 * fG * g + fG * invsA + g * invsfA + 0xFF) >> 0x08);
						b = (byte)((fB * a + b * fA - 2 * fB * b + fB * invsA + b * invsfA + 0xFF) >> 0x08);
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Byte storage: source and destination hold four bytes per pixel in R, G, B, A order, so
		/// pixel i is at offset + 4*i; coverage stays one byte per pixel.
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

					// Coverage 255 skips this scaling; lower values scale all four channels with
					// (x*c+255)>>8, so 200 at coverage 128 becomes (25600+255)>>8 = 100.
					if (generatorDisposed[nextPath + i] < 255)
					{
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}

					// Coverage is at least 1 here, so alpha reaches 0 only if the source alpha
					// byte was already 0.
					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						r = (byte)((fR * a + r * fA - 2 * fR * r + fR * invsA + r * invsfA + 0xFF) >> 0x08);
						g = (byte)((fG * a + g * fA - 2 * fG * g + fG * invsA + g * invsfA + 0xFF) >> 0x08);
						b = (byte)((fB * a + b * fA - 2 * fB * b + fB * invsA + b * invsfA + 0xFF) >> 0x08);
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
		/// Byte destination with one packed ARGB colour as source; the colour comes from int bit
		/// fields but the result is stored as R, G, B, A bytes.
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
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						var invsA = (byte)(0xFF - a);
						var invsfA = (byte)(0xFF - fA);

						r = (byte)((fR * a + r * fA - 2 * fR * r + fR * invsA + r * invsfA + 0xFF) >> 0x08);
						g = (byte)((fG * a + g * fA - 2 * fG * g + fG * invsA + g * invsfA + 0xFF) >> 0x08);
						b = (byte)((fB * a + b * fA - 2 * fB * b + fB * invsA + b * invsfA + 0xFF) >> 0x08);
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + (4 * i)] = r;
						logPosition[managerInitialized + (4 * i) + 1] = g;
						logPosition[managerInitialized + (4 * i) + 2] = b;
						logPosition[managerInitialized + (4 * i) + 3] = a;
					}
				}
			}
		}
	}
}
