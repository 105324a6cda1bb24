/*
 * Composites source pixels onto destination pixels in place with an exclusion blend, Sc + Dc −
 * 2·Sc·Dc, under source-over alpha. Each RemoveGroup overload walks nodeSet pixels, skips those
 * whose mask byte is zero and scales all four source channels by the mask. It then combines the
 * values as stored, with no premultiply or divide-back, so both sides behave as premultiplied
 * colour. Two overloads work on packed ARGB ints and two on RGBA bytes, each taking a per-pixel
 * source array or one packed colour. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class QueueAttribute : DomainConverter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public QueueAttribute()
			: base()
		{
		}


		/// <summary>
		/// Works on a packed ARGB destination at variableHandle, per-pixel packed sources at
		/// idHeader and mask bytes at nodeCount. All three need nodeSet entries past their offsets.
		/// </summary>
		internal override void RemoveGroup(int[] optionsToken, int variableHandle, int nodeSet, int[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			byte rval, gval, bval, aval;

			byte asrc, rsrc, gsrc, bsrc;

			for (int i = 0; i < nodeSet; i++)
			{
				if (managerCollection[nodeCount + i] != 0)
				{
					asrc = (byte)(((reasonPosition[idHeader + i]) >> (24)) & 0xff);
					rsrc = (byte)(((reasonPosition[idHeader + i]) >> (16)) & 0xff);
					gsrc = (byte)(((reasonPosition[idHeader + i]) >> (8)) & 0xff);
					bsrc = (byte)(((reasonPosition[idHeader + i])) & 0xff);

					// Colour is scaled along with alpha, which keeps the source premultiplied:
					// (c·m + 255) >> 8, so 255 under mask 128 becomes 128.
					if (managerCollection[nodeCount + i] < 255)
					{
						rsrc = (byte)((rsrc * managerCollection[nodeCount + i] + 0xff) >> 8);
						gsrc = (byte)((gsrc * managerCollection[nodeCount + i] + 0xff) >> 8);
						bsrc = (byte)((bsrc * managerCollection[nodeCount + i] + 0xff) >> 8);
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					// A masked alpha of zero leaves the destination pixel as it was.
					if (asrc != 0)
					{
						aval = (byte)((optionsToken[variableHandle + i] >> 24) & 0xFF);
						rval = (byte)((optionsToken[variableHandle + i] >> 16) & 0xFF);
						gval = (byte)((optionsToken[variableHandle + i] >> 8) & 0xFF);
						bval = (byte)((optionsToken[variableHandle + i]) & 0xFF);

						byte notAdest = (byte)(255 - aval);
						byte notAsrc = (byte)(255 - asrc);

						// Sc·Da + Sc·(1 − Da) reduces to Sc and the Dc terms reduce to Dc, giving
						// Sc + Dc − 2·Sc·Dc. White on white gives (65025 + 65025 − 130050 + 255)
						// >> 8 = 0, and white on black gives (65025 + 255) >> 8 = 255.
						rval = (byte)((rsrc * aval + rval * asrc - (2 * rsrc * rval) + rsrc * notAdest + rval * notAsrc + 0xFF) >> 8);
						gval = (byte)((gsrc * aval + gval * asrc - (2 * gsrc * gval) + gsrc * notAdest + gval * notAsrc + 0xFF) >> 8);
						bval = (byte)((bsrc * aval + bval * asrc - (2 * bsrc * bval) + bsrc * notAdest + bval * notAsrc + 0xFF) >> 8);
						// The result alpha is Sa + Da − Sa·Da, as in the multiply blend.
						aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));

						// Repacks as ARGB; an alpha above 127 sets the sign bit.
						optionsToken[variableHandle + i] = ((aval) << 24) + ((rval) << 16) + ((gval) << 8) + bval;
					}
				}
			}
		}



		/// <summary>
		/// Uses one packed ARGB colour for every pixel, with the mask in idHeader from
		/// managerCollection. All four channels are unpacked for each pixel because the mask step
		/// overwrites them.
		/// </summary>
		internal override void RemoveGroup(int[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte rval, gval, bval, aval;

			byte asrc, rsrc, gsrc, bsrc;

			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					asrc = (byte)(((reasonPosition) >> (24)) & 0xff);
					rsrc = (byte)(((reasonPosition) >> (16)) & 0xff);
					gsrc = (byte)(((reasonPosition) >> (8)) & 0xff);
					bsrc = (byte)(((reasonPosition)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						rsrc = (byte)((rsrc * idHeader[managerCollection + i] + 0xff) >> 8);
						gsrc = (byte)((gsrc * idHeader[managerCollection + i] + 0xff) >> 8);
						bsrc = (byte)((bsrc * idHeader[managerCollection + i] + 0xff) >> 8);
						asrc = (byte)((asrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						aval = (byte)((optionsToken[variableHandle + i] >> 24) & 0xFF);
						rval = (byte)((optionsToken[variableHandle + i] >> 16) & 0xFF);
						gval = (byte)((optionsToken[variableHandle + i] >> 8) & 0xFF);
						bval = (byte)((optionsToken[variableHandle + i]) & 0xFF);

						byte notAdest = (byte)(255 - aval);
						byte notAsrc = (byte)(255 - asrc);

						rval = (byte)((rsrc * aval + rval * asrc - (2 * rsrc * rval) + rsrc * notAdest + rval * notAsrc + 0xFF) >> 8);
						gval = (byte)((gsrc * aval + gval * asrc - (2 * gsrc * gval) + gsrc * notAdest + gval * notAsrc + 0xFF) >> 8);
						bval = (byte)((bsrc * aval + bval * asrc - (2 * bsrc * bval) + bsrc * notAdest + bval * notAsrc + 0xFF) >> 8);
						aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));

						optionsToken[variableHandle + i] = ((aval) << 24) + ((rval) << 16) + ((gval) << 8) + bval;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte layout, four bytes per pixel in R, G, B, A order at offset + 4·i. The mask
		/// still has one byte per pixel.
		/// </summary>
		internal override void RemoveGroup(byte[] optionsToken, int variableHandle, int nodeSet, byte[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			byte rval, gval, bval, aval;

			byte asrc, red, green, blue;

			for (int i = 0; i < nodeSet; i++)
			{
				if (managerCollection[nodeCount + i] != 0)
				{
					red = reasonPosition[idHeader + 4 * i];
					green = reasonPosition[idHeader + 4 * i + 1];
					blue = reasonPosition[idHeader + 4 * i + 2];
					asrc = reasonPosition[idHeader + 4 * i + 3];

					if (managerCollection[nodeCount + i] < 255)
					{
						red = (byte)((red * managerCollection[nodeCount + i] + 0xff) >> 8);
						green = (byte)((green * managerCollection[nodeCount + i] + 0xff) >> 8);
						blue = (byte)((blue * managerCollection[nodeCount + i] + 0xff) >> 8);
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						rval = optionsToken[variableHandle + 4 * i];
						gval = optionsToken[variableHandle + 4 * i + 1];
						bval = optionsToken[variableHandle + 4 * i + 2];
						aval = optionsToken[variableHandle + 4 * i + 3];

						byte notAdest = (byte)(255 - aval);
						byte notAsrc = (byte)(255 - asrc);

						rval = (byte)((red * aval + rval * asrc - (2 * red * rval) + red * notAdest + rval * notAsrc + 0xFF) >> 8);
						gval = (byte)((green * aval + gval * asrc - (2 * green * gval) + green * notAdest + gval * notAsrc + 0xFF) >> 8);
						bval = (byte)((blue * aval + bval * asrc - (2 * blue * bval) + blue * notAdest + bval * notAsrc + 0xFF) >> 8);
						aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));

						optionsToken[variableHandle + 4 * i] = rval;
						optionsToken[variableHandle + 4 * i + 1] = gval;
						optionsToken[variableHandle + 4 * i + 2] = bval;
						optionsToken[variableHandle + 4 * i + 3] = aval;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into RGBA byte pixels, with the mask in idHeader from
		/// managerCollection.
		/// </summary>
		internal override void RemoveGroup(byte[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte rval, gval, bval, aval;

			byte aSrc, red, green, blue;

			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					aSrc = (byte)(((reasonPosition) >> (24)) & 0xff);
					red = (byte)(((reasonPosition) >> (16)) & 0xff);
					green = (byte)(((reasonPosition) >> (8)) & 0xff);
					blue = (byte)(((reasonPosition)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						red = (byte)((red * idHeader[managerCollection + i] + 0xff) >> 8);
						green = (byte)((green * idHeader[managerCollection + i] + 0xff) >> 8);
						blue = (byte)((blue * idHeader[managerCollection + i] + 0xff) >> 8);
						aSrc = (byte)((aSrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (aSrc != 0)
					{
						rval = optionsToken[variableHandle + 4 * i];
						gval = optionsToken[variableHandle + 4 * i + 1];
						bval = optionsToken[variableHandle + 4 * i + 2];
						aval = optionsToken[variableHandle + 4 * i + 3];

						byte notAdest = (byte)(255 - aval);
						byte notAsrc = (byte)(255 - aSrc);

						rval = (byte)((red * aval + rval * aSrc - (2 * red * rval) + red * notAdest + rval * notAsrc + 0xFF) >> 8);
						gval = (byte)((green * aval + gval * aSrc - (2 * green * gval) + green * notAdest + gval * notAsrc + 0xFF) >> 8);
						bval = (byte)((blue * aval + bval * aSrc - (2 * blue * bval) + blue * notAdest + bval * notAsrc + 0xFF) >> 8);
						aval = (byte)((aSrc + aval) - ((aSrc * aval + 0xFF) >> 8));

						optionsToken[variableHandle + 4 * i] = rval;
						optionsToken[variableHandle + 4 * i + 1] = gval;
						optionsToken[variableHandle + 4 * i + 2] = bval;
						optionsToken[variableHandle + 4 * i + 3] = aval;
					}
				}
			}
		}
	}
}
