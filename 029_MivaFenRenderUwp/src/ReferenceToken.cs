/*
 * Blends source pixels onto a destination buffer with a screen formula in 8-bit integer math, one
 * pixel per loop step, skipping any pixel whose mask byte is zero. Each routine scales the source
 * by its mask byte, premultiplies both sides by alpha, combines each channel as s + d − s·d/255
 * and writes the result back in place. The overloads differ only in source kind, a pixel buffer or
 * one packed color, and in destination layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB, or one
 * byte per pixel. Only the destination array is written, and the class keeps no state between
 * calls.
 */
namespace MivaFen.Render.Uwp
{
	internal class ReferenceToken : DialogManager
	{
		public ReferenceToken()
		{ }

		/// <summary>
		/// Packed ARGB source buffer (pathMap from handlerList) onto a packed ARGB destination
		/// (nameMap from currentHandler) for containerInstance pixels, one mask byte each from
		/// timerList at currentOutput. Every index is offset + i, so each run must fit inside its
		/// array. The stored color is un-premultiplied again, so the destination keeps straight
		/// color with the combined alpha in the top byte.
		/// </summary>
		internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			// longitude, height and index carry the premultiplied source red, green and blue;
			// length, width and psi carry the premultiplied destination.
			byte sa = 0, sr = 0, sg = 0, sb = 0, la = 0, lr = 0, lg = 0, lb = 0, longitude = 0, height = 0, index = 0, length = 0, width = 0, psi = 0;

			for(var i = 0; i < containerInstance; i++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					// Shifts take alpha from bits 24–31 and red, green, blue from the lower bytes;
					// the & 0xff also removes the sign bits that >> copies in when the int is
					// negative.
					sa = (byte) ((pathMap[handlerList + i] >> 24) & 0xff);
					sr = (byte) ((pathMap[handlerList + i] >> 16) & 0xff);
					sg = (byte) ((pathMap[handlerList + i] >> 8) & 0xff);
					sb = (byte) (pathMap[handlerList + i] & 0xff);

					// Mask scaling, skipped at full coverage where it would change nothing. (x·m +
					// 255) >> 8 approximates x·m/255: for sr = 200 and m = 128 it gives 25855 >> 8
					// = 100.
					if(timerList[currentOutput + i] < 255)
					{
						sr = (byte) (((sr * timerList[currentOutput + i]) + 255) >> 8);
						sg = (byte) (((sg * timerList[currentOutput + i]) + 255) >> 8);
						sb = (byte) (((sb * timerList[currentOutput + i]) + 255) >> 8);
						sa = (byte) (((sa * timerList[currentOutput + i]) + 255) >> 8);
					}

					// A source that is fully transparent, by its own alpha or after the mask, adds
					// nothing and is skipped; this also keeps the union alpha below nonzero.
					if(sa == 0)
					{ }
					else
					{
						// Source premultiplied by its alpha with the same rounding: a channel of
						// 255 at alpha 128 gives (32640 + 255) >> 8 = 128.
						longitude = (byte) (((sr * sa) + 255) >> 8);
						height = (byte) (((sg * sa) + 255) >> 8);
						index = (byte) (((sb * sa) + 255) >> 8);

						// The destination is read from the same index it is written back to, then
						// premultiplied by its own alpha.
						la = (byte) ((nameMap[currentHandler + i] >> 24) & 0xff);
						lr = (byte) ((nameMap[currentHandler + i] >> 16) & 0xff);
						lg = (byte) ((nameMap[currentHandler + i] >> 8) & 0xff);
						lb = (byte) (nameMap[currentHandler + i] & 0xff);
						length = (byte) (((lr * la) + 255) >> 8);
						width = (byte) (((lg * la) + 255) >> 8);
						psi = (byte) (((lb * la) + 255) >> 8);

						// Screen per channel, never darker than either input: with both at 100,
						// 200 − ((10000 + 255) >> 8) = 200 − 40 = 160.
						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));
						// Alpha union. The rounded product never exceeds la, so the result is at
						// least sa and thus at least 1, which keeps the three divisions below from
						// dividing by zero.
						la = (byte) (sa + la - (((sa * la) + 255) >> 8));
						// Un-premultiply by the new alpha, clamped at 255: lr = 160 with la = 200
						// gives 40800 / 200 = 204.
						lr = (byte) System.Math.Min(255, lr * 255 / la);
						lg = (byte) System.Math.Min(255, lg * 255 / la);
						lb = (byte) System.Math.Min(255, lb * 255 / la);

						// The screened channels, divided back by la, are packed with alpha in the
						// top byte. la is at most 255, so the shifted sum fits in an int.
						nameMap[currentHandler + i] = (la << 24) + (lr << 16) + (lg << 8) + lb;
					}
				}
			}
		}

		/// <summary>
		/// Same screen blend with one packed ARGB color in pathMap applied to every pixel, mask
		/// bytes from handlerList at offset timerList, and a packed ARGB destination.
		/// </summary>
		internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a, red, green, blue, la, lr, lg, lb, longitude, height, index, length, width, psi;

			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					// The constant color is unpacked again on each pixel because the mask scaling
					// below overwrites these locals; unpacking it once would compound the scaling
					// across pixels.
					a = (byte) ((pathMap >> 24) & 0xff);
					red = (byte) ((pathMap >> 16) & 0xff);
					green = (byte) ((pathMap >> 8) & 0xff);
					blue = (byte) (pathMap & 0xff);

					if(handlerList[timerList + i] < 255)
					{
						red = (byte) (((red * handlerList[timerList + i]) + 255) >> 8);
						green = (byte) (((green * handlerList[timerList + i]) + 255) >> 8);
						blue = (byte) (((blue * handlerList[timerList + i]) + 255) >> 8);
						a = (byte) (((a * handlerList[timerList + i]) + 255) >> 8);
					}

					// Skips when the color's alpha, or its mask-scaled alpha, is zero, which also
					// rules out a zero divisor further down.
					if(a == 0)
					{ }
					else
					{
						longitude = (byte) (((red * a) + 255) >> 8);
						height = (byte) (((green * a) + 255) >> 8);
						index = (byte) (((blue * a) + 255) >> 8);

						la = (byte) ((nameMap[currentHandler + i] >> 24) & 0xff);
						lr = (byte) ((nameMap[currentHandler + i] >> 16) & 0xff);
						lg = (byte) ((nameMap[currentHandler + i] >> 8) & 0xff);
						lb = (byte) (nameMap[currentHandler + i] & 0xff);
						length = (byte) (((lr * la) + 255) >> 8);
						width = (byte) (((lg * la) + 255) >> 8);
						psi = (byte) (((lb * la) + 255) >> 8);

						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));
						la = (byte) (a + la - (((a * la) + 255) >> 8));
						lr = (byte) System.Math.Min(255, lr * 255 / la);
						lg = (byte) System.Math.Min(255, lg * 255 / la);
						lb = (byte) System.Math.Min(255, lb * 255 / la);

						// Same layout as the input color: alpha in the top byte, then red, green,
						// blue.
						nameMap[currentHandler + i] = (la << 24) + (lr << 16) + (lg << 8) + lb;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination use 4 bytes per pixel in R, G, B, A order, so
		/// pixel i starts at offset + 4·i, while the mask stays at one byte per pixel.
		/// </summary>
		internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			byte sa = 0, sr = 0, sg = 0, sb = 0, la = 0, lr = 0, lg = 0, lb = 0, longitude = 0, height = 0, index = 0, length = 0, width = 0, psi = 0;

			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					// Alpha is the fourth byte here, not the top byte as in the packed form.
					sr = pathMap[handlerList + (4 * i) + 0];
					sg = pathMap[handlerList + (4 * i) + 1];
					sb = pathMap[handlerList + (4 * i) + 2];
					sa = pathMap[handlerList + (4 * i) + 3];

					if(timerList[currentOutput + i] < 255)
					{
						sr = (byte) (((sr * timerList[currentOutput + i]) + 255) >> 8);
						sg = (byte) (((sg * timerList[currentOutput + i]) + 255) >> 8);
						sb = (byte) (((sb * timerList[currentOutput + i]) + 255) >> 8);
						sa = (byte) (((sa * timerList[currentOutput + i]) + 255) >> 8);
					}

					if(sa == 0)
					{ }
					else
					{
						longitude = (byte) (((sr * sa) + 255) >> 8);
						height = (byte) (((sg * sa) + 255) >> 8);
						index = (byte) (((sb * sa) + 255) >> 8);

						lr = nameMap[currentHandler + (4 * i) + 0];
						lg = nameMap[currentHandler + (4 * i) + 1];
						lb = nameMap[currentHandler + (4 * i) + 2];
						la = nameMap[currentHandler + (4 * i) + 3];
						length = (byte) (((lr * la) + 255) >> 8);
						width = (byte) (((lg * la) + 255) >> 8);
						psi = (byte) (((lb * la) + 255) >> 8);

						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));
						la = (byte) (sa + la - (((sa * la) + 255) >> 8));
						lr = (byte) System.Math.Min(255, lr * 255 / la);
						lg = (byte) System.Math.Min(255, lg * 255 / la);
						lb = (byte) System.Math.Min(255, lb * 255 / la);

						nameMap[currentHandler + (4 * i) + 0] = lr;
						nameMap[currentHandler + (4 * i) + 1] = lg;
						nameMap[currentHandler + (4 * i) + 2] = lb;
						nameMap[currentHandler + (4 * i) + 3] = la;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color blended onto a 4-byte R, G, B, A destination, with mask bytes from
		/// handlerList at offset timerList.
		/// </summary>
		internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a2, red, green, blue, la, lr, lg, lb, longitude, height, index, length, width, psi;

			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					a2 = (byte) ((pathMap >> 24) & 0xff);
					red = (byte) ((pathMap >> 16) & 0xff);
					green = (byte) ((pathMap >> 8) & 0xff);
					blue = (byte) (pathMap & 0xff);

					if(handlerList[timerList + i] < 255)
					{
						red = (byte) (((red * handlerList[timerList + i]) + 255) >> 8);
						green = (byte) (((green * handlerList[timerList + i]) + 255) >> 8);
						blue = (byte) (((blue * handlerList[timerList + i]) + 255) >> 8);
						a2 = (byte) (((a2 * handlerList[timerList + i]) + 255) >> 8);
					}

					if(a2 == 0)
					{ }
					else
					{
						longitude = (byte) (((red * a2) + 255) >> 8);
						height = (byte) (((green * a2) + 255) >> 8);
						index = (byte) (((blue * a2) + 255) >> 8);

						lr = nameMap[currentHandler + (4 * i) + 0];
						lg = nameMap[currentHandler + (4 * i) + 1];
						lb = nameMap[currentHandler + (4 * i) + 2];
						la = nameMap[currentHandler + (4 * i) + 3];
						length = (byte) (((lr * la) + 255) >> 8);
						width = (byte) (((lg * la) + 255) >> 8);
						psi = (byte) (((lb * la) + 255) >> 8);

						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));
						la = (byte) (a2 + la - (((a2 * la) + 255) >> 8));
						lr = (byte) System.Math.Min(255, lr * 255 / la);
						lg = (byte) System.Math.Min(255, lg * 255 / la);
						lb = (byte) System.Math.Min(255, lb * 255 / la);

						nameMap[currentHandler + (4 * i) + 0] = lr;
						nameMap[currentHandler + (4 * i) + 1] = lg;
						nameMap[currentHandler + (4 * i) + 2] = lb;
						nameMap[currentHandler + (4 * i) + 3] = la;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha
		/// channel. The destination counts as opaque, so there is no alpha union and no division,
		/// and only the three color bytes are rewritten.
		/// </summary>
		internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			// a is the fixed alpha of the opaque destination.
			byte sa = 0, sr = 0, sg = 0, sb = 0, a=255, lr = 0, lg = 0, lb = 0, longitude = 0, height = 0, index = 0, length = 0, width = 0, psi = 0;

			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					sr = pathMap[handlerList + (4 * i) + 0];
					sg = pathMap[handlerList + (4 * i) + 1];
					sb = pathMap[handlerList + (4 * i) + 2];
					sa = pathMap[handlerList + (4 * i) + 3];

					if(timerList[currentOutput + i] < 255)
					{
						sr = (byte) (((sr * timerList[currentOutput + i]) + 255) >> 8);
						sg = (byte) (((sg * timerList[currentOutput + i]) + 255) >> 8);
						sb = (byte) (((sb * timerList[currentOutput + i]) + 255) >> 8);
						sa = (byte) (((sa * timerList[currentOutput + i]) + 255) >> 8);
					}

					if(sa == 0)
					{ }
					else
					{
						longitude = (byte) (((sr * sa) + 255) >> 8);
						height = (byte) (((sg * sa) + 255) >> 8);
						index = (byte) (((sb * sa) + 255) >> 8);

						// Destination stride is 3 and source stride is 4, so the two offsets
						// advance at different rates.
						lr = nameMap[currentHandler + (3 * i) + 0];
						lg = nameMap[currentHandler + (3 * i) + 1];
						lb = nameMap[currentHandler + (3 * i) + 2];
						// Premultiplying by a = 255 leaves each byte unchanged: (100·255 + 255) >>
						// 8 = 25755 >> 8 = 100, and the same holds for every value from 0 to 255.
						length = (byte) (((lr * a) + 255) >> 8);
						width = (byte) (((lg * a) + 255) >> 8);
						psi = (byte) (((lb * a) + 255) >> 8);

						// Screened values are stored directly; over an opaque destination the
						// union alpha would be 255, and dividing by it would change nothing.
						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));

						nameMap[currentHandler + (3 * i) + 0] = lr;
						nameMap[currentHandler + (3 * i) + 1] = lg;
						nameMap[currentHandler + (3 * i) + 2] = lb;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color onto the 3-byte RGB destination, handled as opaque as in the
		/// buffer overload above.
		/// </summary>
		internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a = 255, a2, red, green, blue, lr, lg, lb, longitude, height, index, length, width, psi;

			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					a2 = (byte) ((pathMap >> 24) & 0xff);
					red = (byte) ((pathMap >> 16) & 0xff);
					green = (byte) ((pathMap >> 8) & 0xff);
					blue = (byte) (pathMap & 0xff);

					if(handlerList[timerList + i] < 255)
					{
						red = (byte) (((red * handlerList[timerList + i]) + 255) >> 8);
						green = (byte) (((green * handlerList[timerList + i]) + 255) >> 8);
						blue = (byte) (((blue * handlerList[timerList + i]) + 255) >> 8);
						a2 = (byte) (((a2 * handlerList[timerList + i]) + 255) >> 8);
					}

					if(a2 == 0)
					{ }
					else
					{
						longitude = (byte) (((red * a2) + 255) >> 8);
						height = (byte) (((green * a2) + 255) >> 8);
						index = (byte) (((blue * a2) + 255) >> 8);

						lr = nameMap[currentHandler + (3 * i) + 0];
						lg = nameMap[currentHandler + (3 * i) + 1];
						lb = nameMap[currentHandler + (3 * i) + 2];
						length = (byte) (((lr * a) + 255) >> 8);
						width = (byte) (((lg * a) + 255) >> 8);
						psi = (byte) (((lb * a) + 255) >> 8);

						lr = (byte) (longitude + length - ((((longitude * length) + 255) >> 8)));
						lg = (byte) (height + width - ((((height * width) + 255) >> 8)));
						lb = (byte) (index + psi - ((((index * psi) + 255) >> 8)));

						nameMap[currentHandler + (3 * i) + 0] = lr;
						nameMap[currentHandler + (3 * i) + 1] = lg;
						nameMap[currentHandler + (3 * i) + 2] = lb;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: the source has 2 bytes per pixel, a value followed by its alpha,
		/// and the destination has one byte per pixel and is treated as opaque. The value is
		/// premultiplied, screened over the destination and stored without division.
		/// </summary>
		internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			byte sa = 0, sb = 0, a=255, la = 0, lb = 0, lc = 0;
			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					sa = pathMap[handlerList + (2 * i) + 0];
					sb = pathMap[handlerList + (2 * i) + 1];
					if(timerList[currentOutput + i] < 255)
					{
						sa = (byte) (((sa * timerList[currentOutput + i]) + 255) >> 8);
						sb = (byte) (((sb * timerList[currentOutput + i]) + 255) >> 8);
					}

					// The alpha byte gates the write: zero, before or after the mask, leaves the
					// destination as it was.
					if(sb == 0)
					{ }
					else
					{

						la = (byte) (((sa * sb) + 255) >> 8);

						lb = nameMap[currentHandler + i];
						// Multiplying by a = 255 returns lb unchanged, as in the 3-byte overloads.
						lc = (byte) (((lb * a) + 255) >> 8);

						// Screen of the premultiplied value over the destination byte: 100 over
						// 100 gives 160.
						lb = (byte) (la + lc - (((la * lc) + 255) >> 8));

						nameMap[currentHandler + i] = lb;
					}
				}
			}
		}

		/// <summary>
		/// One packed source for every pixel: bits 8–15 of pathMap act as alpha and the low byte as
		/// value; the upper 16 bits are not read.
		/// </summary>
		internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a, a2 = 255, sb, sa, la, lb;

			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					// Read again on each pixel because the mask scaling below overwrites sa and
					// sb.
					sb = (byte) ((pathMap >> 8) & 0xff);
					sa = (byte) (pathMap & 0xff);
					if(handlerList[timerList + i] < 255)
					{
						sa = (byte) (((sa * handlerList[timerList + i]) + 255) >> 8);
						sb = (byte) (((sb * handlerList[timerList + i]) + 255) >> 8);
					}

					if(sb == 0)
					{ }
					else
					{

						la = (byte) (((sa * sb) + 255) >> 8);

						lb = nameMap[currentHandler + i];
						// Here a holds the destination byte times a2 = 255, which returns it
						// unchanged.
						a = (byte) (((lb * a2) + 255) >> 8);

						lb = (byte) (la + a - (((la * a) + 255) >> 8));

						nameMap[currentHandler + i] = lb;
					}
				}
			}
		}
	}
}
