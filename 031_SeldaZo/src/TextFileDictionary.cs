/*
 * Blends source pixels into destination pixels in place, one channel at a time. It covers the same
 * layouts as DeploymentResolver: packed ints, four bytes with alpha last, three bytes over an
 * opaque destination and one gray byte. It also handles two bytes of gray plus alpha. Coverage
 * bytes work the same way: 0 skips a pixel, and a value under 255 scales the source alpha, or in
 * one overload all four source bytes. For each channel, when Sc*Da + Dc*Sa is at most Sa*Da the
 * result is (Sc*(255-Da) + Dc*(255-Sa)) >> 8. Otherwise Sa times the excess over Sa*Da, divided by
 * Sc, plus 255 is added before the shift. Destination alpha, where present, becomes Sa + Da -
 * (Sa*Da + 255) >> 8.
 */
namespace SeldaZo
{
	/// <summary>
	/// The methods keep nothing between calls; each reads its arguments and writes only the
	/// destination array.
	/// </summary>
	internal class TextFileDictionary : SolutionSettings
	{
		public TextFileDictionary()
		{
		}

		/// <summary>
		/// Packed-int destination and source arrays with alpha in the top byte, plus one coverage
		/// byte per pixel in parentFilter from colorHandle.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				// Zero coverage skips the pixel with no write.
				if (parentFilter[colorHandle + counter] != 0)
				{
					search = (byte)((currentLog[firstId + counter] >> 24) & 0xFF);
					file = (byte)((currentLog[firstId + counter] >> 16) & 0xFF);
					name = (byte)((currentLog[firstId + counter] >> 8) & 0xFF);
					stringValue = (byte)(currentLog[firstId + counter] & 0xFF);

					// Partial coverage scales only the source alpha, adding 255 before the shift.
					// For example, alpha 255 at coverage 64 gives (16320 + 255) >> 8 = 64.
					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					// A zero source alpha leaves the destination pixel unchanged.
					if (search != 0)
					{
						buttonHandler = (byte)((valuesEnabled[optionsCollection + counter] >> 24) & 0xFF);
						pin = (byte)((valuesEnabled[optionsCollection + counter] >> 16) & 0xFF);
						inner = (byte)((valuesEnabled[optionsCollection + counter] >> 8) & 0xFF);
						check = (byte)(valuesEnabled[optionsCollection + counter] & 0xFF);

						// parent is 255 - Da and item is 255 - Sa, the weights of the two cross
						// terms.
						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						// state, root and lockValue are Dc*Sa for each channel.
						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						// error, count and length are Sc*Da. The roles of these names differ from
						// DeploymentResolver, where repeat held Sc*Da.
						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						// repeat is Sa*Da, the threshold each channel's Sc*Da + Dc*Sa sum is
						// compared against.
						int repeat = search * buttonHandler;

						// A zero source channel takes the first branch, which avoids dividing by
						// file. Example with Sa = Da = 255: Sc 100 and Dc 100 sum to 51000, not
						// above 65025, so the channel is 0. Sc 200 and Dc 100 give 255*(76500 -
						// 65025)/200 = 14630, plus 255 is 14885, and >> 8 gives 58. Math.Min caps
						// the sum at 0xffff so the shifted result fits in a byte.
						pin = (byte)((file == 0 || error + state <= repeat ? file * parent + pin * item : System.Math.Min(search * (error + state - repeat) / file + file * parent + pin * item + 255, 0xffff)) >> 8);
						inner = (byte)((name == 0 || count + root <= repeat ? name * parent + inner * item : System.Math.Min(search * (count + root - repeat) / name + name * parent + inner * item + 255, 0xffff)) >> 8);
						check = (byte)((stringValue == 0 || length + lockValue <= repeat ? stringValue * parent + check * item : System.Math.Min(search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255, 0xffff)) >> 8);
						// Output alpha: Sa + Da minus the product shifted by 8 with 255 added. For
						// example, Sa 128 over Da 128 gives 192.
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						// Each packed field is at most 255, so the additions cannot carry between
						// fields.
						valuesEnabled[optionsCollection + counter] = (buttonHandler << 24) + (pin << 16) + (inner << 8) + check;
					}
				}
			}
		}

		/// <summary>
		/// One packed color for every pixel, with firstId as the coverage array and parentFilter
		/// its offset.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler, pin, inner, check, search;

			// The three color bytes are never changed inside the loop, so they are unpacked once
			// here.
			byte file = (byte)((currentLog >> 16) & 0xFF);
			byte name = (byte)((currentLog >> 8) & 0xFF);
			byte stringValue = (byte)(currentLog & 0xFF);

			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					// search is read again for each pixel because coverage scaling overwrites it.
					search = (byte)((currentLog >> 24) & 0xFF);
					if (firstId[parentFilter + counter] < 255)
					{
						search = (byte)(((search * firstId[parentFilter + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						buttonHandler = (byte)((valuesEnabled[optionsCollection + counter] >> 24) & 0xFF);
						pin = (byte)((valuesEnabled[optionsCollection + counter] >> 16) & 0xFF);
						inner = (byte)((valuesEnabled[optionsCollection + counter] >> 8) & 0xFF);
						check = (byte)(valuesEnabled[optionsCollection + counter] & 0xFF);

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						int repeat = search * buttonHandler;

						pin = (byte)((file == 0 || error + state <= repeat ? file * parent + pin * item : System.Math.Min(search * (error + state - repeat) / file + file * parent + pin * item + 255, 0xffff)) >> 8);
						inner = (byte)((name == 0 || count + root <= repeat ? name * parent + inner * item : System.Math.Min(search * (count + root - repeat) / name + name * parent + inner * item + 255, 0xffff)) >> 8);
						check = (byte)((stringValue == 0 || length + lockValue <= repeat ? stringValue * parent + check * item : System.Math.Min(search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255, 0xffff)) >> 8);
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						valuesEnabled[optionsCollection + counter] = (buttonHandler << 24) + (pin << 16) + (inner << 8) + check;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in both arrays, channels at indexes 0 to 2 and alpha at index 3;
		/// coverage is one byte per pixel.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					file = currentLog[firstId + (4 * counter)];
					name = currentLog[firstId + (4 * counter) + 1];
					stringValue = currentLog[firstId + (4 * counter) + 2];
					search = currentLog[firstId + (4 * counter) + 3];

					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + (4 * counter)];
						inner = valuesEnabled[optionsCollection + (4 * counter) + 1];
						check = valuesEnabled[optionsCollection + (4 * counter) + 2];
						buttonHandler = valuesEnabled[optionsCollection + (4 * counter) + 3];

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						int repeat = search * buttonHandler;

						pin = (byte)((file == 0 || error + state <= repeat ? file * parent + pin * item : System.Math.Min(search * (error + state - repeat) / file + file * parent + pin * item + 255, 0xffff)) >> 8);
						inner = (byte)((name == 0 || count + root <= repeat ? name * parent + inner * item : System.Math.Min(search * (count + root - repeat) / name + name * parent + inner * item + 255, 0xffff)) >> 8);
						check = (byte)((stringValue == 0 || length + lockValue <= repeat ? stringValue * parent + check * item : System.Math.Min(search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255, 0xffff)) >> 8);
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						// Written back in channel order with the combined alpha last.
						valuesEnabled[optionsCollection + (4 * counter)] = pin;
						valuesEnabled[optionsCollection + (4 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (4 * counter) + 2] = check;
						valuesEnabled[optionsCollection + (4 * counter) + 3] = buttonHandler;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with one packed color. The int's bits 16-23, 8-15 and 0-7 map to
		/// destination indexes 0, 1 and 2, and its top byte is the alpha.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler, pin, inner, check, search;

			byte file = (byte)((currentLog >> 16) & 0xFF);
			byte name = (byte)((currentLog >> 8) & 0xFF);
			byte stringValue = (byte)(currentLog & 0xFF);

			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					search = (byte)((currentLog >> 24) & 0xFF);
					if (firstId[parentFilter + counter] < 255)
					{
						search = (byte)(((search * firstId[parentFilter + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + (4 * counter)];
						inner = valuesEnabled[optionsCollection + (4 * counter) + 1];
						check = valuesEnabled[optionsCollection + (4 * counter) + 2];
						buttonHandler = valuesEnabled[optionsCollection + (4 * counter) + 3];

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						int repeat = search * buttonHandler;

						pin = (byte)((file == 0 || error + state <= repeat ? file * parent + pin * item : System.Math.Min(search * (error + state - repeat) / file + file * parent + pin * item + 255, 0xffff)) >> 8);
						inner = (byte)((name == 0 || count + root <= repeat ? name * parent + inner * item : System.Math.Min(search * (count + root - repeat) / name + name * parent + inner * item + 255, 0xffff)) >> 8);
						check = (byte)((stringValue == 0 || length + lockValue <= repeat ? stringValue * parent + check * item : System.Math.Min(search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255, 0xffff)) >> 8);
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						valuesEnabled[optionsCollection + (4 * counter)] = pin;
						valuesEnabled[optionsCollection + (4 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (4 * counter) + 2] = check;
						valuesEnabled[optionsCollection + (4 * counter) + 3] = buttonHandler;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination that counts as opaque because buttonHandler stays 255; no alpha
		/// is read or written. This branch has no zero test or 0xffff cap. With Da fixed at 255, a
		/// zero source channel makes the test Dc*Sa &lt;= Sa*255, which always holds because Dc is
		/// at most 255, so the division is never reached with a zero divisor.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					byte pin, inner, check, search;
					int file = currentLog[firstId + (4 * counter)];
					int name = currentLog[firstId + (4 * counter) + 1];
					int stringValue = currentLog[firstId + (4 * counter) + 2];
					search = currentLog[firstId + (4 * counter) + 3];

					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						// Destination pixels step by three bytes while source pixels step by four.
						pin = valuesEnabled[optionsCollection + (3 * counter)];
						inner = valuesEnabled[optionsCollection + (3 * counter) + 1];
						check = valuesEnabled[optionsCollection + (3 * counter) + 2];

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						int repeat = search * buttonHandler;

						// Example with Sa = 255: Sc 200 over Dc 100 gives 58, and Sc 100 over Dc
						// 100 gives 0, the same as the packed overloads.
						pin = (byte)((error + state <= repeat ? file * parent + pin * item : search * (error + state - repeat) / file + file * parent + pin * item + 255) >> 8);
						inner = (byte)((count + root <= repeat ? name * parent + inner * item : search * (count + root - repeat) / name + name * parent + inner * item + 255) >> 8);
						check = (byte)((length + lockValue <= repeat ? stringValue * parent + check * item : search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255) >> 8);

						valuesEnabled[optionsCollection + (3 * counter)] = pin;
						valuesEnabled[optionsCollection + (3 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (3 * counter) + 2] = check;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque destination with one packed color. In this overload, partial coverage
		/// scales all four source bytes rather than alpha alone.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler = 0xFF;
			byte pin, inner, check, search;

			byte file = (byte)((currentLog >> 16) & 0xFF);
			byte name = (byte)((currentLog >> 8) & 0xFF);
			byte stringValue = (byte)(currentLog & 0xFF);

			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					// The unscaled color is re-read for each pixel, since the previous pixel's
					// coverage may have scaled these bytes; the values set before the loop are
					// always replaced here first.
					file = (byte)((currentLog >> 16) & 0xFF);
					name = (byte)((currentLog >> 8) & 0xFF);
					stringValue = (byte)(currentLog & 0xFF);
					search = (byte)((currentLog >> 24) & 0xFF);
					if (firstId[parentFilter + counter] < 255)
					{
						// Each byte becomes (v * coverage + 255) >> 8. At coverage 128, a channel
						// of 200 becomes 100 and so does an alpha of 200.
						file = (byte)(((file * firstId[parentFilter + counter]) + 255) >> 8);
						name = (byte)(((name * firstId[parentFilter + counter]) + 255) >> 8);
						stringValue = (byte)(((stringValue * firstId[parentFilter + counter]) + 255) >> 8);
						search = (byte)(((search * firstId[parentFilter + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + (3 * counter)];
						inner = valuesEnabled[optionsCollection + (3 * counter) + 1];
						check = valuesEnabled[optionsCollection + (3 * counter) + 2];

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int error = file * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						int repeat = search * buttonHandler;

						// A channel scaled to 0 still takes the first branch, for the same reason
						// as the array overload, so file, name and stringValue are never zero
						// divisors.
						pin = (byte)((error + state <= repeat ? file * parent + pin * item : search * (error + state - repeat) / file + file * parent + pin * item + 255) >> 8);
						inner = (byte)((count + root <= repeat ? name * parent + inner * item : search * (count + root - repeat) / name + name * parent + inner * item + 255) >> 8);
						check = (byte)((length + lockValue <= repeat ? stringValue * parent + check * item : search * (length + lockValue - repeat) / stringValue + stringValue * parent + check * item + 255) >> 8);

						valuesEnabled[optionsCollection + (3 * counter)] = pin;
						valuesEnabled[optionsCollection + (3 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (3 * counter) + 2] = check;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination, one byte per pixel and counted as opaque, with a two-byte
		/// source of value then alpha.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					byte pin, search;
					int inner = currentLog[firstId + (2 * counter)];
					search = currentLog[firstId + (2 * counter) + 1];

					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + counter];

						byte check = (byte)(255 - buttonHandler);
						byte stringValue = (byte)(255 - search);

						int file = pin * search;
						int name = inner * buttonHandler;

						int state = search * buttonHandler;

						// Example with Sa = 255: a source value of 200 over a destination of 100
						// gives 58, while 100 over 100 gives 0. A zero source value always meets
						// the first test here because Da is 255.
						pin = (byte)((name + file <= state ? inner * check + pin * stringValue : search * (name + file - state) / inner + inner * check + pin * stringValue + 255) >> 8);

						valuesEnabled[optionsCollection + counter] = pin;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination with one packed value. Bits 8-15 are the alpha and the low
		/// byte is the value; stringValue is read once, and check is re-read for each pixel because
		/// coverage scaling overwrites it.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler = 0xFF;
			byte pin;

			byte check = (byte)((currentLog >> 8) & 0xFF);
			byte stringValue = (byte)(currentLog & 0xFF);

			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					check = (byte)((currentLog >> 8) & 0xFF);
					if (firstId[parentFilter + counter] < 255)
					{
						check = (byte)(((check * firstId[parentFilter + counter]) + 255) >> 8);
					}
					if (check != 0)
					{
						pin = valuesEnabled[optionsCollection + counter];

						byte file = (byte)(255 - buttonHandler);
						byte name = (byte)(255 - check);

						int state = pin * check;
						int root = stringValue * buttonHandler;
						int lockValue = check * buttonHandler;

						pin = (byte)((root + state <= lockValue ? stringValue * file + pin * name : check * (root + state - lockValue) / stringValue + stringValue * file + pin * name + 255) >> 8);

						valuesEnabled[optionsCollection + counter] = pin;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination of value then alpha, blended with a two-byte source of the same
		/// layout, and one coverage byte per pixel. In this overload buttonHandler is the
		/// destination value and pin its alpha.
		/// </summary>
		internal override void SearchTextFile(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					byte buttonHandler, pin, search, file;
					int name = currentLog[firstId + (2 * counter)];
					search = currentLog[firstId + (2 * counter) + 1];

					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						buttonHandler = valuesEnabled[optionsCollection + (2 * counter)];
						pin = valuesEnabled[optionsCollection + (2 * counter) + 1];

						byte stringValue = (byte)(255 - pin);
						byte check = (byte)(255 - search);

						int state = buttonHandler * search;
						int root = name * pin;
						int lockValue = search * pin;

						// Same channel rule with Da = pin. A zero source value takes the first
						// branch, so name is never a zero divisor, and the sum is capped at 0xffff
						// before the shift.
						buttonHandler = (byte)((name == 0 || root + state <= lockValue ? name * stringValue + buttonHandler * check : System.Math.Min(search * (root + state - lockValue) / name + name * stringValue + buttonHandler * check + 255, 0xffff)) >> 8);

						// Combined alpha: Sa 255 over Da 0 gives 255 + 0 - 0 = 255, and Sa 128
						// over Da 128 gives 192.
						file = (byte)(search + pin - ((search * pin + 255) >> 8));

						valuesEnabled[optionsCollection + (2 * counter)] = buttonHandler;
						valuesEnabled[optionsCollection + (2 * counter) + 1] = file;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination with one packed value: bits 8-15 are the alpha and the low byte is
		/// the value. buttonHandler's starting 255 is replaced by each pixel's destination alpha
		/// before it is used. Here pin is the destination value and buttonHandler its alpha, the
		/// reverse of the array overload.
		/// </summary>
		internal override void SearchTextFile(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler = 0xFF;
			byte pin;

			byte search = (byte)((currentLog >> 8) & 0xFF);
			byte name = (byte)(currentLog & 0xFF);

			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					// search is re-read for each pixel because coverage scaling overwrites it;
					// name never changes and is read once before the loop.
					search = (byte)((currentLog >> 8) & 0xFF);
					if (firstId[parentFilter + counter] < 255)
					{
						search = (byte)(((search * firstId[parentFilter + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + (2 * counter)];
						buttonHandler = valuesEnabled[optionsCollection + (2 * counter) + 1];

						byte stringValue = (byte)(255 - buttonHandler);
						byte check = (byte)(255 - search);

						int state = pin * search;
						int root = name * buttonHandler;
						int lockValue = search * buttonHandler;

						pin = (byte)((name == 0 || root + state <= lockValue ? name * stringValue + pin * check : System.Math.Min(search * (root + state - lockValue) / name + name * stringValue + pin * check + 255, 0xffff)) >> 8);
						// Alpha combines as in the other overloads: Sa + Da minus their product
						// shifted by 8 with 255 added.
						buttonHandler = (byte)(search + buttonHandler - ((search * buttonHandler + 255) >> 8));

						valuesEnabled[optionsCollection + (2 * counter)] = pin;
						valuesEnabled[optionsCollection + (2 * counter) + 1] = buttonHandler;
					}
				}
			}
		}
	}
}
