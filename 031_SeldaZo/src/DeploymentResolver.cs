/*
 * Blends a run of source pixels into destination pixels in place, one channel at a time, under a
 * per-pixel coverage byte array. A coverage of 0 skips the pixel, and a coverage below 255 scales
 * the source alpha. Each layout has two overloads: one reads a source array with its own offset,
 * and the other applies one packed int color to every pixel. The layouts are packed ints with
 * alpha in the top byte, four bytes with alpha last, three bytes with no alpha, and one gray byte.
 * For each channel, when Sc*Da + Dc*Sa reaches Sa*Da the result is (Sa*Da + Sc*(255-Da) +
 * Dc*(255-Sa) + 255) >> 8. Otherwise it is Dc*Sa divided by 255 - Sc*256/Sa, plus the rounded
 * cross terms; where the destination has alpha it becomes Sa + Da - (Sa*Da + 255) >> 8.
 */
namespace SeldaZo
{
	/// <summary>
	/// The methods keep nothing between calls; everything they read or write comes from their
	/// arguments, and results land only in the destination array.
	/// </summary>
	internal class DeploymentResolver : SolutionSettings
	{
		public DeploymentResolver()
		{
		}

		/// <summary>
		/// Both the destination (from optionsCollection) and the source (from firstId) hold
		/// currentMessage pixels packed as alpha&lt;&lt;24 | c1&lt;&lt;16 | c2&lt;&lt;8 | c3.
		/// parentFilter from colorHandle holds one coverage byte per pixel, and all three arrays
		/// need currentMessage entries past their offsets.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			// search is the source alpha and file, name, stringValue its three channels;
			// buttonHandler is the destination alpha and pin, inner, check the matching
			// destination channels.
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				// Zero coverage leaves this destination pixel exactly as it was.
				if (parentFilter[colorHandle + counter] != 0)
				{
					search = (byte)((currentLog[firstId + counter] >> 24) & 0xFF);
					file = (byte)((currentLog[firstId + counter] >> 16) & 0xFF);
					name = (byte)((currentLog[firstId + counter] >> 8) & 0xFF);
					stringValue = (byte)(currentLog[firstId + counter] & 0xFF);

					// Only the source alpha is scaled by partial coverage; the source color
					// channels keep their full values.
					if (parentFilter[colorHandle + counter] < 255)
					{
						// Coverage scaling adds 255 before shifting. For example, alpha 200 at
						// coverage 128 gives (25600 + 255) >> 8 = 100.
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					// A source alpha that is 0, given or produced by the scaling, leaves the pixel
					// untouched, and this also keeps the divisions by search below from seeing
					// zero.
					if (search != 0)
					{
						buttonHandler = (byte)((valuesEnabled[optionsCollection + counter] >> 24) & 0xFF);
						pin = (byte)((valuesEnabled[optionsCollection + counter] >> 16) & 0xFF);
						inner = (byte)((valuesEnabled[optionsCollection + counter] >> 8) & 0xFF);
						check = (byte)(valuesEnabled[optionsCollection + counter] & 0xFF);

						// parent and item are the complements 255 - Da and 255 - Sa that weight
						// the two cross terms of every channel.
						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						// state, root and lockValue are Dc*Sa for each channel.
						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						// repeat, count and length are Sc*Da for each channel, and error is Sa*Da,
						// the threshold each channel's Sc*Da + Dc*Sa sum is compared against.
						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						// Example with Sa = Da = 255, so both cross terms are 0. Sc 200 over Dc
						// 100 sums to 300*255, which reaches 65025, so the channel is (65025 +
						// 255) >> 8 = 255. Sc 100 over Dc 50 stays below, so the channel is 12750
						// / (255 - 25600/255) = 12750 / 155 = 82, plus (0 + 255) >> 8 = 0, giving
						// 82.
						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));
						// Output alpha is Sa + Da minus their product shifted by 8 with 255 added.
						// For example, Sa = Da = 128 gives 128 + 128 - 64 = 192, and Sa 255 over
						// Da 0 gives 255.
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						// Repacks alpha into the top byte and the channels below it; each part is
						// at most 255, so the additions never carry from one field into the next.
						valuesEnabled[optionsCollection + counter] = (buttonHandler << 24) + (pin << 16) + (inner << 8) + check;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but every pixel uses one packed color, currentLog; firstId is the coverage
		/// array and parentFilter its offset. The color is unpacked again for each pixel because
		/// search is rescaled by that pixel's coverage.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					search = (byte)((currentLog >> 24) & 0xFF);
					file = (byte)((currentLog >> 16) & 0xFF);
					name = (byte)((currentLog >> 8) & 0xFF);
					stringValue = (byte)(currentLog & 0xFF);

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

						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						valuesEnabled[optionsCollection + counter] = (buttonHandler << 24) + (pin << 16) + (inner << 8) + check;
					}
				}
			}
		}

		/// <summary>
		/// Byte arrays with four bytes per pixel: the three channels come first and alpha is at
		/// index 3, so pixel counter starts at offset + 4*counter in each array. Coverage remains
		/// one byte per pixel, indexed by counter alone.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					// Source channel order is kept: byte 0 pairs with destination byte 0, and so
					// on, with alpha last.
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

						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));
						buttonHandler = (byte)((search + buttonHandler - ((search * buttonHandler + 255) >> 8)));

						// Written back in the same order, with the combined alpha at index 3.
						valuesEnabled[optionsCollection + (4 * counter)] = pin;
						valuesEnabled[optionsCollection + (4 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (4 * counter) + 2] = check;
						valuesEnabled[optionsCollection + (4 * counter) + 3] = buttonHandler;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with one packed int color. The int keeps alpha in its top byte
		/// while the byte layout keeps it last; the int's bits 16-23, 8-15 and 0-7 map to
		/// destination indexes 0, 1 and 2.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler, pin, inner, check, search, file, name, stringValue;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					search = (byte)((currentLog >> 24) & 0xFF);
					file = (byte)((currentLog >> 16) & 0xFF);
					name = (byte)((currentLog >> 8) & 0xFF);
					stringValue = (byte)(currentLog & 0xFF);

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

						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));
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
		/// Three-byte destination with no alpha. buttonHandler stays 255, so the destination counts
		/// as opaque: parent is 0, the Sc*(255-Da) term drops out, and no alpha is written. The
		/// source is still four bytes per pixel with alpha last.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					byte pin, inner, check, search, file, name, stringValue;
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
						// Destination pixels step by three bytes while source pixels step by four,
						// so the two offsets advance at different rates.
						pin = valuesEnabled[optionsCollection + (3 * counter)];
						inner = valuesEnabled[optionsCollection + (3 * counter) + 1];
						check = valuesEnabled[optionsCollection + (3 * counter) + 2];

						byte parent = (byte)(255 - buttonHandler);
						byte item = (byte)(255 - search);

						int state = pin * search;
						int root = inner * search;
						int lockValue = check * search;

						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));

						valuesEnabled[optionsCollection + (3 * counter)] = pin;
						valuesEnabled[optionsCollection + (3 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (3 * counter) + 2] = check;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque destination blended with one packed color whose alpha is the top byte,
		/// scaled by each pixel's coverage.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					byte pin, inner, check, search, file, name, stringValue;
					search = (byte)((currentLog >> 24) & 0xFF);
					file = (byte)((currentLog >> 16) & 0xFF);
					name = (byte)((currentLog >> 8) & 0xFF);
					stringValue = (byte)(currentLog & 0xFF);

					if (firstId[parentFilter + counter] < 255)
					{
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

						int repeat = file * buttonHandler;
						int error = search * buttonHandler;
						int count = name * buttonHandler;
						int length = stringValue * buttonHandler;

						pin = (byte)((repeat + state >= error) ? ((error + file * parent + pin * item + 255) >> 8) : (state / (255 - (file << 8) / search) + ((file * parent + pin * item + 255) >> 8)));
						inner = (byte)((count + root >= error) ? ((error + name * parent + inner * item + 255) >> 8) : (root / (255 - (name << 8) / search) + ((name * parent + inner * item + 255) >> 8)));
						check = (byte)((length + lockValue >= error) ? ((error + stringValue * parent + check * item + 255) >> 8) : (lockValue / (255 - (stringValue << 8) / search) + ((stringValue * parent + check * item + 255) >> 8)));

						valuesEnabled[optionsCollection + (3 * counter)] = pin;
						valuesEnabled[optionsCollection + (3 * counter) + 1] = inner;
						valuesEnabled[optionsCollection + (3 * counter) + 2] = check;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel variant. The destination is one byte per pixel and counts as opaque; the
		/// source is two bytes per pixel, value then alpha.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (parentFilter[colorHandle + counter] != 0)
				{
					byte pin, search, inner;
					inner = currentLog[firstId + (2 * counter)];
					search = currentLog[firstId + (2 * counter) + 1];

					if (parentFilter[colorHandle + counter] < 255)
					{
						search = (byte)(((search * parentFilter[colorHandle + counter]) + 255) >> 8);
					}
					if (search != 0)
					{
						pin = valuesEnabled[optionsCollection + counter];

						byte file = (byte)(255 - buttonHandler);
						byte name = (byte)(255 - search);

						int state = pin * search;
						int stringValue = inner * buttonHandler;
						int check = search * buttonHandler;

						// Same channel rule with Da = 255. A source value of 100 over a
						// destination of 50 at full alpha gives 82, and 200 over 100 saturates to
						// 255.
						pin = (byte)((stringValue + state >= check) ? ((check + inner * file + pin * name + 255) >> 8) : (state / (255 - (inner << 8) / search) + ((inner * file + pin * name + 255) >> 8)));

						valuesEnabled[optionsCollection + counter] = pin;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination with one packed value. Bits 8-15 of currentLog are the alpha
		/// and the low byte is the value; the upper 16 bits are not read.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte buttonHandler = 0xFF;
			for (int counter = 0; counter < currentMessage; counter++)
			{
				if (firstId[parentFilter + counter] != 0)
				{
					byte pin, check, stringValue;
					check = (byte)((currentLog >> 8) & 0xFF);
					stringValue = (byte)(currentLog & 0xFF);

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

						// With Da fixed at 255, a stringValue of 255 makes root alone reach
						// lockValue, so the channel saturates whenever the scaled alpha is
						// nonzero.
						pin = (byte)((root + state >= lockValue) ? ((lockValue + stringValue * file + pin * name + 255) >> 8) : (state / (255 - (stringValue << 8) / check) + ((stringValue * file + pin * name + 255) >> 8)));

						valuesEnabled[optionsCollection + counter] = pin;
					}
				}
			}
		}
	}
}
