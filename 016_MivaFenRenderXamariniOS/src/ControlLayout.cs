/*
 * Composites a source colour onto destination pixels in place with a multiply blend under
 * source-over alpha, with one overload per pixel layout. Each method walks nodeSet pixels and
 * skips those whose mask byte is zero. For the rest it scales the source alpha by the mask,
 * premultiplies both sides and applies Sc·Dc + Sc·(1−Da) + Dc·(1−Sa). Where the destination
 * carries alpha, it then divides back to unpremultiplied storage. RemoveGroup handles packed ARGB
 * ints and RGBA bytes, GenerateRegistry handles two-byte value-plus-alpha pixels, and
 * CloseBookmark and ChangeDomain handle opaque RGB and one-byte destinations, where the alpha
 * terms drop out. Each takes a per-pixel source array or one packed colour, and no state is kept
 * between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlLayout : DomainConverter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ControlLayout()
			: base()
		{
		}


		/// <summary>
		/// Blends packed ARGB sources from reasonPosition, starting at idHeader, into packed ARGB
		/// pixels of optionsToken starting at variableHandle, with one mask byte per pixel in
		/// managerCollection from nodeCount. All three ranges need nodeSet entries past their
		/// offsets or indexing throws. A nodeSet of zero or less changes nothing.
		/// </summary>
		internal override void RemoveGroup(int[] optionsToken, int variableHandle, int nodeSet, int[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			byte aval, rval, gval, bval, rdest, gdest, bdest;

			byte asrc, red, green, blue, rsrc, gsrc, bsrc;

			for (int i = 0; i < nodeSet; i++)
			{
				// A zero mask byte leaves that pixel untouched; its destination is neither read
				// nor written.
				if (managerCollection[nodeCount + i] != 0)
				{
					// Alpha sits in bits 24–31, followed by red, green and blue in descending
					// bytes.
					asrc = (byte)(((reasonPosition[idHeader + i]) >> (24)) & 0xff);
					red = (byte)(((reasonPosition[idHeader + i]) >> (16)) & 0xff);
					green = (byte)(((reasonPosition[idHeader + i]) >> (8)) & 0xff);
					blue = (byte)(((reasonPosition[idHeader + i])) & 0xff);

					// A full mask of 255 keeps the source alpha as it is. Smaller masks scale it
					// by about mask/255 using (a·m + 255) >> 8, so alpha 200 under mask 128 gives
					// (25600 + 255) >> 8 = 100.
					if (managerCollection[nodeCount + i] < 255)
					{
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					// If the masked alpha rounds to zero, the destination keeps its old value.
					if (asrc != 0)
					{
						// Premultiplies the source colour by the masked alpha with the same
						// rounding shift; red 255 at alpha 128 becomes (32640 + 255) >> 8 = 128.
						rsrc = (byte)((red * asrc + 0xFF) >> 8);
						gsrc = (byte)((green * asrc + 0xFF) >> 8);
						bsrc = (byte)((blue * asrc + 0xFF) >> 8);

						aval = (byte)((optionsToken[variableHandle + i] >> 24) & 0xFF);
						rval = (byte)((optionsToken[variableHandle + i] >> 16) & 0xFF);
						gval = (byte)((optionsToken[variableHandle + i] >> 8) & 0xFF);
						bval = (byte)((optionsToken[variableHandle + i]) & 0xFF);

						// An empty destination takes the unpremultiplied source colour with its
						// masked alpha, which matches what the blend gives when every destination
						// term is zero.
						if (aval != 0)
						{
							rdest = (byte)((rval * aval + 0xFF) >> 8);
							gdest = (byte)((gval * aval + 0xFF) >> 8);
							bdest = (byte)((bval * aval + 0xFF) >> 8);

							byte notAsrc = (byte)(255 - asrc);
							byte notAdest = (byte)(255 - aval);

							// Multiply blend on premultiplied values: Sc·Dc where both overlap,
							// plus the source alone where the destination is uncovered and the
							// destination alone where the source is. Opaque red 255 over opaque
							// 128 gives (255·128 + 255) >> 8 = 128.
							rval = (byte)((rsrc * rdest + rsrc * notAdest + rdest * notAsrc + 0xFF) >> 8);
							gval = (byte)((gsrc * gdest + gsrc * notAdest + gdest * notAsrc + 0xFF) >> 8);
							bval = (byte)((bsrc * bdest + bsrc * notAdest + bdest * notAsrc + 0xFF) >> 8);
							// The result alpha is the union Sa + Da − Sa·Da. It cannot be zero
							// here because asrc is nonzero, which keeps the divisions below
							// defined. Two alphas of 128 give 256 − 64 = 192.
							aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));
							// Undoes the premultiply by dividing by the new alpha with rounding,
							// clamped to 255: 64 at alpha 128 becomes (16320 + 64) / 128 = 128.
							rval = (byte)System.Math.Min(0xFF, (rval * 0xFF + aval / 2) / aval);
							gval = (byte)System.Math.Min(0xFF, (gval * 0xFF + aval / 2) / aval);
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							rval = red;
							gval = green;
							bval = blue;
							aval = asrc;
						}

						// The result is stored unpremultiplied in both branches.
						optionsToken[variableHandle + i] = ((aval) << 24) + ((rval) << 16) + ((gval) << 8) + bval;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour in reasonPosition for every pixel. Here idHeader
		/// is the mask array and managerCollection its offset. The colour channels are unpacked
		/// once, before the loop.
		/// </summary>
		internal override void RemoveGroup(int[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte aval, rval, gval, bval, rdest, gdest, bdest;

			byte red = (byte)(((reasonPosition) >> (16)) & 0xff);
			byte green = (byte)(((reasonPosition) >> (8)) & 0xff);
			byte blue = (byte)(((reasonPosition)) & 0xff);

			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					// Alpha is reread for every pixel because the mask step below overwrites it.
					byte asrc = (byte)(((reasonPosition) >> (24)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						asrc = (byte)((asrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						byte rsrc = (byte)((red * asrc + 0xFF) >> 8);
						byte gsrc = (byte)((green * asrc + 0xFF) >> 8);
						byte bsrc = (byte)((blue * asrc + 0xFF) >> 8);

						aval = (byte)((optionsToken[variableHandle + i] >> 24) & 0xFF);
						rval = (byte)((optionsToken[variableHandle + i] >> 16) & 0xFF);
						gval = (byte)((optionsToken[variableHandle + i] >> 8) & 0xFF);
						bval = (byte)((optionsToken[variableHandle + i]) & 0xFF);

						if (aval != 0)
						{
							rdest = (byte)((rval * aval + 0xFF) >> 8);
							gdest = (byte)((gval * aval + 0xFF) >> 8);
							bdest = (byte)((bval * aval + 0xFF) >> 8);

							byte notAsrc = (byte)(255 - asrc);
							byte notAdest = (byte)(255 - aval);

							rval = (byte)((rsrc * rdest + rsrc * notAdest + rdest * notAsrc + 0xFF) >> 8);
							gval = (byte)((gsrc * gdest + gsrc * notAdest + gdest * notAsrc + 0xFF) >> 8);
							bval = (byte)((bsrc * bdest + bsrc * notAdest + bdest * notAsrc + 0xFF) >> 8);
							aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));
							rval = (byte)System.Math.Min(0xFF, (rval * 0xFF + aval / 2) / aval);
							gval = (byte)System.Math.Min(0xFF, (gval * 0xFF + aval / 2) / aval);
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							rval = red;
							gval = green;
							bval = blue;
							aval = asrc;
						}

						// Repacks as ARGB. An alpha of 128 or more lands in the sign bit, giving a
						// negative int with the intended bit pattern.
						optionsToken[variableHandle + i] = ((aval) << 24) + ((rval) << 16) + ((gval) << 8) + bval;
					}
				}
			}
		}

		/// <summary>
		/// Byte-layout variant: source and destination pixels are four bytes each in R, G, B, A
		/// order, so pixel i starts at offset + 4·i. The mask still has one byte per pixel.
		/// </summary>
		internal override void RemoveGroup(byte[] optionsToken, int variableHandle, int nodeSet, byte[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			byte aval, rval, gval, bval, rdest, gdest, bdest;

			byte asrc, red, green, blue, rsrc, gsrc, bsrc;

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
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						rsrc = (byte)((red * asrc + 0xFF) >> 8);
						gsrc = (byte)((green * asrc + 0xFF) >> 8);
						bsrc = (byte)((blue * asrc + 0xFF) >> 8);

						rval = optionsToken[variableHandle + 4 * i];
						gval = optionsToken[variableHandle + 4 * i + 1];
						bval = optionsToken[variableHandle + 4 * i + 2];
						aval = optionsToken[variableHandle + 4 * i + 3];

						if (aval != 0)
						{
							rdest = (byte)((rval * aval + 0xFF) >> 8);
							gdest = (byte)((gval * aval + 0xFF) >> 8);
							bdest = (byte)((bval * aval + 0xFF) >> 8);

							byte notAsrc = (byte)(255 - asrc);
							byte notAdest = (byte)(255 - aval);

							rval = (byte)((rsrc * rdest + rsrc * notAdest + rdest * notAsrc + 0xFF) >> 8);
							gval = (byte)((gsrc * gdest + gsrc * notAdest + gdest * notAsrc + 0xFF) >> 8);
							bval = (byte)((bsrc * bdest + bsrc * notAdest + bdest * notAsrc + 0xFF) >> 8);
							aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));
							rval = (byte)System.Math.Min(0xFF, (rval * 0xFF + aval / 2) / aval);
							gval = (byte)System.Math.Min(0xFF, (gval * 0xFF + aval / 2) / aval);
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							rval = red;
							gval = green;
							bval = blue;
							aval = asrc;
						}

						// Channels are written back in the same R, G, B, A order they were read.
						optionsToken[variableHandle + 4 * i] = rval;
						optionsToken[variableHandle + 4 * i + 1] = gval;
						optionsToken[variableHandle + 4 * i + 2] = bval;
						optionsToken[variableHandle + 4 * i + 3] = aval;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into RGBA byte pixels, with the mask bytes in idHeader
		/// from managerCollection on.
		/// </summary>
		internal override void RemoveGroup(byte[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte aval, rval, gval, bval, rdest, gdest, bdest;

			byte red = (byte)(((reasonPosition) >> (16)) & 0xff);
			byte green = (byte)(((reasonPosition) >> (8)) & 0xff);
			byte blue = (byte)(((reasonPosition)) & 0xff);

			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					byte aSrc = (byte)(((reasonPosition) >> (24)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						aSrc = (byte)((aSrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (aSrc != 0)
					{
						byte rsrc = (byte)((red * aSrc + 0xFF) >> 8);
						byte gsrc = (byte)((green * aSrc + 0xFF) >> 8);
						byte bsrc = (byte)((blue * aSrc + 0xFF) >> 8);

						rval = optionsToken[variableHandle + 4 * i];
						gval = optionsToken[variableHandle + 4 * i + 1];
						bval = optionsToken[variableHandle + 4 * i + 2];
						aval = optionsToken[variableHandle + 4 * i + 3];

						if (aval != 0)
						{
							rdest = (byte)((rval * aval + 0xFF) >> 8);
							gdest = (byte)((gval * aval + 0xFF) >> 8);
							bdest = (byte)((bval * aval + 0xFF) >> 8);

							byte notAsrc = (byte)(255 - aSrc);
							byte notAdest = (byte)(255 - aval);

							rval = (byte)((rsrc * rdest + rsrc * notAdest + rdest * notAsrc + 0xFF) >> 8);
							gval = (byte)((gsrc * gdest + gsrc * notAdest + gdest * notAsrc + 0xFF) >> 8);
							bval = (byte)((bsrc * bdest + bsrc * notAdest + bdest * notAsrc + 0xFF) >> 8);
							aval = (byte)((aSrc + aval) - ((aSrc * aval + 0xFF) >> 8));
							rval = (byte)System.Math.Min(0xFF, (rval * 0xFF + aval / 2) / aval);
							gval = (byte)System.Math.Min(0xFF, (gval * 0xFF + aval / 2) / aval);
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							rval = red;
							gval = green;
							bval = blue;
							aval = aSrc;
						}

						optionsToken[variableHandle + 4 * i] = rval;
						optionsToken[variableHandle + 4 * i + 1] = gval;
						optionsToken[variableHandle + 4 * i + 2] = bval;
						optionsToken[variableHandle + 4 * i + 3] = aval;
					}
				}
			}
		}

		/// <summary>
		/// Blends RGBA source bytes into a destination of three bytes per pixel (R, G, B, no
		/// alpha), indexed at variableHandle + 3·i. The mask works as in RemoveGroup.
		/// </summary>
		internal override void CloseBookmark(byte[] optionsToken, int variableHandle, int nodeSet, byte[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			// The destination is treated as fully opaque, so Imagecolorelements below is always
			// zero and the source-only term vanishes. No alpha is written back.
			byte aval = 255;

			for (int i = 0; i < nodeSet; i++)
			{
				if (managerCollection[nodeCount + i] != 0)
				{
					byte red = reasonPosition[idHeader + 4 * i];
					byte green = reasonPosition[idHeader + 4 * i + 1];
					byte blue = reasonPosition[idHeader + 4 * i + 2];
					byte fsrc = reasonPosition[idHeader + 4 * i + 3];

					if (managerCollection[nodeCount + i] < 255)
					{
						fsrc = (byte)((fsrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					if (fsrc != 0)
					{
						// colorElements, fdest and gdest hold the source red, green and blue
						// premultiplied by the masked alpha.
						byte colorElements = (byte)((red * fsrc + 0xFF) >> 8);
						byte fdest = (byte)((green * fsrc + 0xFF) >> 8);
						byte gdest = (byte)((blue * fsrc + 0xFF) >> 8);

						byte rval = optionsToken[variableHandle + 3 * i];
						byte gval = optionsToken[variableHandle + 3 * i + 1];
						byte bval = optionsToken[variableHandle + 3 * i + 2];

						// Opaque destination values need no premultiply, so they are used
						// directly.
						byte rdest = rval;
						byte gdest2 = gval;
						byte bdest = bval;

						byte notAsrc = (byte)(255 - fsrc);
						byte Imagecolorelements = (byte)(255 - aval);

						// With the zero term this is Sc·Dc + Dc·(255 − Sa). White at alpha 128
						// (premultiplied to 128) over 200 gives (128·200 + 200·127 + 255) >> 8 =
						// 200, so multiplying by white leaves the destination as it was.
						rval = (byte)((colorElements * rdest + colorElements * Imagecolorelements + rdest * notAsrc + 0xFF) >> 8);
						gval = (byte)((fdest * gdest2 + fdest * Imagecolorelements + gdest2 * notAsrc + 0xFF) >> 8);
						bval = (byte)((gdest * bdest + gdest * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);

						optionsToken[variableHandle + 3 * i] = rval;
						optionsToken[variableHandle + 3 * i + 1] = gval;
						optionsToken[variableHandle + 3 * i + 2] = bval;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB colour version for the three-byte destination, with the mask in
		/// idHeader from managerCollection.
		/// </summary>
		internal override void CloseBookmark(byte[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte aval = 255;

			byte red = (byte)(((reasonPosition) >> (16)) & 0xff);
			byte green = (byte)(((reasonPosition) >> (8)) & 0xff);
			byte blue = (byte)(((reasonPosition)) & 0xff);

			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					byte fsrc = (byte)(((reasonPosition) >> (24)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						fsrc = (byte)((fsrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (fsrc != 0)
					{
						byte colorElements = (byte)((red * fsrc + 0xFF) >> 8);
						byte fdest = (byte)((green * fsrc + 0xFF) >> 8);
						byte gdest = (byte)((blue * fsrc + 0xFF) >> 8);

						byte rval = optionsToken[variableHandle + 3 * i];
						byte gval = optionsToken[variableHandle + 3 * i + 1];
						byte bval = optionsToken[variableHandle + 3 * i + 2];

						byte rdest = rval;
						byte gdest2 = gval;
						byte bdest = bval;

						byte notAsrc = (byte)(255 - fsrc);
						byte Imagecolorelements = (byte)(255 - aval);

						rval = (byte)((colorElements * rdest + colorElements * Imagecolorelements + rdest * notAsrc + 0xFF) >> 8);
						gval = (byte)((fdest * gdest2 + fdest * Imagecolorelements + gdest2 * notAsrc + 0xFF) >> 8);
						bval = (byte)((gdest * bdest + gdest * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);

						optionsToken[variableHandle + 3 * i] = rval;
						optionsToken[variableHandle + 3 * i + 1] = gval;
						optionsToken[variableHandle + 3 * i + 2] = bval;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel variant: the destination is one opaque byte per pixel, and the source has
		/// two bytes per pixel, value then alpha.
		/// </summary>
		internal override void ChangeDomain(byte[] optionsToken, int variableHandle, int nodeSet, byte[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			byte aval = 255;

			for (int i = 0; i < nodeSet; i++)
			{
				if (managerCollection[nodeCount + i] != 0)
				{
					byte blue = reasonPosition[idHeader + 2 * i];
					byte asrc = reasonPosition[idHeader + 2 * i + 1];

					if (managerCollection[nodeCount + i] < 255)
					{
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						byte bsrc = (byte)((blue * asrc + 0xFF) >> 8);
						byte bval = optionsToken[variableHandle + i];


						byte bdest = bval;


						byte notAsrc = (byte)(255 - asrc);
						byte Imagecolorelements = (byte)(255 - aval);

						// Imagecolorelements is zero because aval is fixed at 255, which leaves
						// Sc·Dc + Dc·(255 − Sa).
						bval = (byte)((bsrc * bdest + bsrc * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);


						optionsToken[variableHandle + i] = bval;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form: the value is the low byte of reasonPosition and alpha the next byte.
		/// Higher bits are ignored.
		/// </summary>
		internal override void ChangeDomain(byte[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte aval = 255;

			byte blue = (byte)(((reasonPosition)) & 0xff);
			byte asrc;


			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					asrc = (byte)(((reasonPosition) >> (8)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						asrc = (byte)((asrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						byte bsrc = (byte)((blue * asrc + 0xFF) >> 8);
						byte bval = optionsToken[variableHandle + i];


						byte bdest = bval;

						byte notAsrc = (byte)(255 - asrc);
						byte Imagecolorelements = (byte)(255 - aval);

						bval = (byte)((bsrc * bdest + bsrc * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);

						optionsToken[variableHandle + i] = bval;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte source pixels into two-byte destination pixels, each value then alpha.
		/// Unlike ChangeDomain, this keeps the destination alpha and unpremultiplies the result.
		/// </summary>
		internal override void GenerateRegistry(byte[] optionsToken, int variableHandle, int nodeSet, byte[] reasonPosition, int idHeader, byte[] managerCollection, int nodeCount)
		{
			for (int i = 0; i < nodeSet; i++)
			{
				if (managerCollection[nodeCount + i] != 0)
				{
					byte blue = reasonPosition[idHeader + 2 * i];
					byte asrc = reasonPosition[idHeader + 2 * i + 1];

					if (managerCollection[nodeCount + i] < 255)
					{
						asrc = (byte)((asrc * managerCollection[nodeCount + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						byte bsrc = (byte)((blue * asrc + 0xFF) >> 8);
						byte bval = optionsToken[variableHandle + 2 * i];
						byte aval = optionsToken[variableHandle + 2 * i + 1];

						// As in the packed and RGBA overloads, the destination value is premultiplied
						// by its alpha, and an empty destination takes the source as it is.
						if (aval != 0)
						{
							byte bdest = (byte)((bval * aval + 0xFF) >> 8);


							byte notAsrc = (byte)(255 - asrc);
							byte Imagecolorelements = (byte)(255 - aval);

							bval = (byte)((bsrc * bdest + bsrc * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);

							// Takes the alpha union and then divides back, as in RemoveGroup; asrc
							// is nonzero, so the division is defined.
							aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							bval = blue;
							aval = asrc;
						}

						optionsToken[variableHandle + 2 * i] = bval;
						optionsToken[variableHandle + 2 * i + 1] = aval;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the two-byte blend, with the value in the low byte of
		/// reasonPosition and alpha in bits 8–15.
		/// </summary>
		internal override void GenerateRegistry(byte[] optionsToken, int variableHandle, int nodeSet, int reasonPosition, byte[] idHeader, int managerCollection)
		{
			byte blue = (byte)(((reasonPosition)) & 0xff);
			byte asrc;
			byte bsrc;


			for (int i = 0; i < nodeSet; i++)
			{
				if (idHeader[managerCollection + i] != 0)
				{
					asrc = (byte)(((reasonPosition) >> (8)) & 0xff);

					if (idHeader[managerCollection + i] < 255)
					{
						asrc = (byte)((asrc * idHeader[managerCollection + i] + 0xff) >> 8);
					}

					if (asrc != 0)
					{
						bsrc = (byte)((blue * asrc + 0xFF) >> 8);
						byte bval = optionsToken[variableHandle + 2 * i];
						byte aval = optionsToken[variableHandle + 2 * i + 1];

						if (aval != 0)
						{
							byte bdest = (byte)((bval * aval + 0xFF) >> 8);

							byte notAsrc = (byte)(255 - asrc);
							byte Imagecolorelements = (byte)(255 - aval);

							bval = (byte)((bsrc * bdest + bsrc * Imagecolorelements + bdest * notAsrc + 0xFF) >> 8);
							aval = (byte)((asrc + aval) - ((asrc * aval + 0xFF) >> 8));
							bval = (byte)System.Math.Min(0xFF, (bval * 0xFF + aval / 2) / aval);
						}
						else
						{
							bval = blue;
							aval = asrc;
						}

						optionsToken[variableHandle + 2 * i] = bval;
						optionsToken[variableHandle + 2 * i + 1] = aval;
					}
				}
			}
		}
	}
}
