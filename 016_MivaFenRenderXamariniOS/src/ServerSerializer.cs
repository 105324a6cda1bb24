/*
 * Blends source pixels into destination buffers in place with the premultiplied hard-light
 * formula. For each channel it takes a multiply branch when twice the source channel is below the
 * source alpha, and a screen branch otherwise. Each method name has an overload that reads a run
 * of source pixels at an offset and one that uses a single packed color, and both weight each
 * pixel by a coverage byte array read at its own offset. Coverage below 255 scales every source
 * channel, alpha included, so the source stays premultiplied; pixels with zero coverage or zero
 * scaled alpha are left untouched. CheckClient also updates destination alpha, while OrderPage and
 * AttachDevice treat the destination as opaque, with alpha fixed at 255.
 */
using System;
using MivaFen;
using MivaFen.Graphics.DeviceIndependent;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The class holds no state: the constructor does nothing and the overrides work only on their
	/// arguments.
	/// </summary>
	class ServerSerializer : TreeNodeSerializer
	{
		public ServerSerializer()
		{ }

		/// <summary>
		/// Applies hard light from urlCount packed ARGB source pixels in rootQuery, starting at
		/// address, into wrapperHeader, starting at syncObjectCollection. childPath[firstId + i] is
		/// the coverage of pixel i.
		/// </summary>
		internal override void CheckClient(Int32[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Byte alpha, red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					// The & 0xFF masks strip the sign extension that >> brings in on a negative
					// Int32 when alpha is 128 or more.
					hostOpacity = ((Byte)((rootQuery[address+iterator] >> 24) & 0xFF));
					hostRed = ((Byte)((rootQuery[address+iterator] >> 16) & 0xFF));
					hostGreen = ((Byte)((rootQuery[address+iterator] >> 8) & 0xFF));
					hostBlue = ((Byte)(rootQuery[address+iterator] & 0xFF));

					// Full coverage (255) skips the scaling, so opaque pixels are used unchanged.
					// Otherwise every channel is scaled alike: alpha 200 at coverage 128 gives
					// (25600 + 255) >> 8 = 100.
					if (childPath[firstId + iterator] < 255)
					{
						hostOpacity = ((Byte)((hostOpacity * childPath[firstId + iterator] + 0x00FF) >> 8));
						hostRed = ((Byte)((hostRed * childPath[firstId + iterator] + 0x00FF) >> 8));
						hostGreen = ((Byte)((hostGreen * childPath[firstId + iterator] + 0x00FF) >> 8));
						hostBlue = ((Byte)((hostBlue * childPath[firstId + iterator] + 0x00FF) >> 8));
					}

					// A source whose scaled alpha is zero leaves the destination pixel as it is.
					if (hostOpacity != 0)
						{
						alpha = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 24) & 0xFF));
						red = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 16) & 0xFF));
						green = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 8) & 0xFF));
						blue = ((Byte)(wrapperHeader[syncObjectCollection+iterator] & 0xFF));

						// These inverse alphas weight the terms for areas where only one of the
						// two layers covers the pixel.
						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						// temp1 is the product of source alpha and destination alpha, used only by
						// the screen branch.
						Int32 temp1 = (Int32)(hostOpacity * alpha);

						// The multiply branch is 2*Sc*Dc + Sc*(255-Da) + Dc*(255-Sa): with opaque
						// layers, Sc 100 and Dc 200 give 40000 >> 8 = 156. The screen branch is
						// Sa*Da - 2*(Da-Dc)*(Sa-Sc), plus the same terms, plus 255: Sc 200 and Dc
						// 100 give 48230 >> 8 = 188.
						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));
						// The result alpha is Sa + Da - Sa*Da/255 in integer form. Sa 128 over Da
						// 255 gives 383 - (32895 >> 8) = 255, so an opaque destination stays
						// opaque.
						alpha = ((Byte)(hostOpacity + alpha - ((hostOpacity * alpha + 0xFF) >> 8)));

						// This repacks as ARGB; an alpha of 128 or more sets the sign bit of the
						// stored Int32.
						wrapperHeader[syncObjectCollection+iterator] = (((Int32)alpha << 24) + ((Int32)red << 16) + ((Int32)green << 8) + blue);
					}
				}
			}
		}

		/// <summary>
		/// This works like the array overload but uses one packed ARGB color for every pixel. The
		/// color is unpacked inside the loop because coverage scaling overwrites the host channels
		/// for each pixel.
		/// </summary>
		internal override void CheckClient(Int32[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte alpha, red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					hostOpacity = ((Byte)((rootQuery >> 24) & 0xFF));
					hostRed = ((Byte)((rootQuery >> 16) & 0xFF));
					hostGreen = ((Byte)((rootQuery >> 8) & 0xFF));
					hostBlue = ((Byte)(rootQuery & 0xFF));

					if (address[childPath + iterator] < 255)
					{
						hostOpacity = ((Byte)((hostOpacity * address[childPath + iterator] + 0x00FF) >> 8));
						hostRed = ((Byte)((hostRed * address[childPath + iterator] + 0x00FF) >> 8));
						hostGreen = ((Byte)((hostGreen * address[childPath + iterator] + 0x00FF) >> 8));
						hostBlue = ((Byte)((hostBlue * address[childPath + iterator] + 0x00FF) >> 8));
					}

					if (hostOpacity != 0)
						{
						alpha = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 24) & 0xFF));
						red = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 16) & 0xFF));
						green = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 8) & 0xFF));
						blue = ((Byte)(wrapperHeader[syncObjectCollection+iterator] & 0xFF));

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));
						alpha = ((Byte)(hostOpacity + alpha - ((hostOpacity * alpha + 0xFF) >> 8)));

						wrapperHeader[syncObjectCollection+iterator] = (((Int32)alpha << 24) + ((Int32)red << 16) + ((Int32)green << 8) + blue);
					}
				}
			}
		}

		/// <summary>
		/// In this byte-buffer variant, source and destination both hold 4 bytes per pixel in R, G,
		/// B, A order, so pixel i begins at offset + 4 * i.
		/// </summary>
		internal override void CheckClient(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Int32 iterator;

			Byte alpha, red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					hostRed = rootQuery[address + 4 * iterator];
					hostGreen = rootQuery[address + 4 * iterator + 1];
					hostBlue = rootQuery[address + 4 * iterator + 2];
					hostOpacity = rootQuery[address + 4 * iterator + 3];
					if (childPath[firstId+iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostGreen = (Byte)((hostGreen * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostBlue = (Byte)((hostBlue * childPath[firstId + iterator] + 0x00FF) >> 8);
					}
					if (hostOpacity != 0)
					{
						red = wrapperHeader[syncObjectCollection + 4 * iterator];
						green = wrapperHeader[syncObjectCollection + 4 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 4 * iterator + 2];
						alpha = wrapperHeader[syncObjectCollection + 4 * iterator + 3];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));
						alpha = ((Byte)(hostOpacity + alpha - ((hostOpacity * alpha + 0xFF) >> 8)));

						// The blended channels and the combined alpha are stored back in R, G, B,
						// A order.
						wrapperHeader[syncObjectCollection + 4 * iterator] = red;
						wrapperHeader[syncObjectCollection + 4 * iterator+1] = green;
						wrapperHeader[syncObjectCollection + 4 * iterator+2] = blue;
						wrapperHeader[syncObjectCollection + 4 * iterator+3] = alpha;
					}
				}

			}
		}

		/// <summary>
		/// Blends one packed ARGB color into 4-byte R, G, B, A destination pixels. The color is
		/// re-read for each pixel because coverage scaling overwrites the host channels.
		/// </summary>
		internal override void CheckClient(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Int32 iterator;

			Byte alpha, red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					hostOpacity = ((Byte)((rootQuery >> 24) & 0xFF));
					hostRed = ((Byte)((rootQuery >> 16) & 0xFF));
					hostGreen = ((Byte)((rootQuery >> 8) & 0xFF));
					hostBlue = ((Byte)(rootQuery & 0xFF));

					if (address[childPath + iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * address[childPath + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * address[childPath + iterator] + 0x00FF) >> 8);
						hostGreen = (Byte)((hostGreen * address[childPath + iterator] + 0x00FF) >> 8);
						hostBlue = (Byte)((hostBlue * address[childPath + iterator] + 0x00FF) >> 8);
					}
					if (hostOpacity != 0)
					{

						red = wrapperHeader[syncObjectCollection + 4 * iterator];
						green = wrapperHeader[syncObjectCollection + 4 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 4 * iterator + 2];
						alpha = wrapperHeader[syncObjectCollection + 4 * iterator + 3];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));
						alpha = ((Byte)(hostOpacity + alpha - ((hostOpacity * alpha + 0xFF) >> 8)));

						wrapperHeader[syncObjectCollection + 4 * iterator] = red;
						wrapperHeader[syncObjectCollection + 4 * iterator+1] = green;
						wrapperHeader[syncObjectCollection + 4 * iterator+2] = blue;
						wrapperHeader[syncObjectCollection + 4 * iterator+3] = alpha;
					}


				}

			}
		}

		/// <summary>
		/// Applies hard light from 4-byte R, G, B, A source pixels into a 3-byte R, G, B
		/// destination, so source pixel i is at 4 * i and destination pixel i at 3 * i.
		/// </summary>
		internal override void OrderPage(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			// The destination has no alpha channel, so it is treated as opaque. With alpha at 255,
			// alpha1 is 0, the terms it weights vanish, and temp1 becomes 255 * Sa.
			Byte alpha = 0xFF;
			Byte red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					hostRed = rootQuery[address + 4 * iterator];
					hostGreen = rootQuery[address + 4 * iterator + 1];
					hostBlue = rootQuery[address + 4 * iterator + 2];
					hostOpacity = rootQuery[address + 4 * iterator + 3];

					if (childPath[firstId + iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostGreen = (Byte)((hostGreen * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostBlue = (Byte)((hostBlue * childPath[firstId + iterator] + 0x00FF) >> 8);
					}

					// No alpha is written back, since this destination stores only color.
					if (hostOpacity != 0)
					{
						red = wrapperHeader[syncObjectCollection + 3 * iterator];
						green = wrapperHeader[syncObjectCollection + 3 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * iterator + 2];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));

						wrapperHeader[syncObjectCollection + 3 * iterator] = red;
						wrapperHeader[syncObjectCollection + 3 * iterator + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * iterator + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color into 3-byte RGB pixels under the same opaque-destination
		/// rule as the array overload.
		/// </summary>
		internal override void OrderPage(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte alpha = 0xFF;
			Byte red, green, blue;
			Byte hostOpacity, hostRed, hostGreen, hostBlue;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					hostOpacity = ((Byte)((rootQuery >> 24) & 0xFF));
					hostRed = ((Byte)((rootQuery >> 16) & 0xFF));
					hostGreen = ((Byte)((rootQuery >> 8) & 0xFF));
					hostBlue = ((Byte)(rootQuery & 0xFF));

					if (address[childPath + iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * address[childPath + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * address[childPath + iterator] + 0x00FF) >> 8);
						hostGreen = (Byte)((hostGreen * address[childPath + iterator] + 0x00FF) >> 8);
						hostBlue = (Byte)((hostBlue * address[childPath + iterator] + 0x00FF) >> 8);
					}
					if (hostOpacity != 0)
					{

						red = wrapperHeader[syncObjectCollection + 3 * iterator];
						green = wrapperHeader[syncObjectCollection + 3 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * iterator + 2];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));
						green = ((Byte)(((2 * hostGreen < hostOpacity) ? 2 * hostGreen * green + hostGreen * alpha1 + green * host_alpha1 : temp1 - 2 * (alpha - green) * (hostOpacity - hostGreen) + hostGreen * alpha1 + green * host_alpha1 + 255) >> 8));
						blue = ((Byte)(((2 * hostBlue < hostOpacity) ? 2 * hostBlue * blue + hostBlue * alpha1 + blue * host_alpha1 : temp1 - 2 * (alpha - blue) * (hostOpacity - hostBlue) + hostBlue * alpha1 + blue * host_alpha1 + 255) >> 8));

						wrapperHeader[syncObjectCollection + 3 * iterator] = red;
						wrapperHeader[syncObjectCollection + 3 * iterator + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * iterator + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Applies hard light to one-byte destination pixels from a source with two bytes per
		/// pixel, value first and alpha second. The destination is treated as opaque, so only its
		/// value byte is read and written.
		/// </summary>
		internal override void AttachDevice(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Byte alpha = 0xFF;
			Byte red;
			Byte hostOpacity, hostRed;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					hostRed = rootQuery[address + 2 * iterator];
					hostOpacity = rootQuery[address + 2 * iterator + 1];

					if (childPath[firstId + iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * childPath[firstId + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * childPath[firstId + iterator] + 0x00FF) >> 8);
					}

					if (hostOpacity != 0)
					{
						// The local named red holds the destination's single value byte.
						red = wrapperHeader[syncObjectCollection + iterator];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						// This is the same per-channel hard-light formula as the colour overloads,
						// applied to the one value channel with the destination alpha fixed at
						// 255.
						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));

						wrapperHeader[syncObjectCollection + iterator] = red;
					}
				}
			}
		}

		/// <summary>
		/// In this single-color form, the value sits in the low byte of rootQuery and its alpha in
		/// bits 8 to 15.
		/// </summary>
		internal override void AttachDevice(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte alpha = 0xFF;
			Byte red;
			Byte hostOpacity;
			Byte hostRed;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					// Both locals are re-read for each pixel because the coverage scaling just
					// below overwrites them.
					hostOpacity = ((Byte)((rootQuery >> 8) & 0xFF));
					hostRed = ((Byte)(rootQuery & 0xFF));

					if (address[childPath + iterator] < 255)
					{
						hostOpacity = (Byte)((hostOpacity * address[childPath + iterator] + 0x00FF) >> 8);
						hostRed = (Byte)((hostRed * address[childPath + iterator] + 0x00FF) >> 8);
					}
					if (hostOpacity != 0)
					{
						red = wrapperHeader[syncObjectCollection + iterator];

						Byte alpha1 = (Byte)(0xFF - alpha);
						Byte host_alpha1 = (Byte)(0xFF - hostOpacity);

						Int32 temp1 = (Int32)(hostOpacity * alpha);

						red = ((Byte)(((2 * hostRed < hostOpacity) ? 2 * hostRed * red + hostRed * alpha1 + red * host_alpha1 : temp1 - 2 * (alpha - red) * (hostOpacity - hostRed) + hostRed * alpha1 + red * host_alpha1 + 255) >> 8));

						wrapperHeader[syncObjectCollection + iterator] = red;
					}
				}
			}
		}
	}
}
