/*
 * Runs an adaptive binary arithmetic decoder over a WindowProvider. CloseView sets up the state
 * from a byte array, GeneratePane decodes one bit against a caller-owned context byte, CheckPath
 * renormalises, and HideConnection pulls in the next input byte. The low 7 bits of a context byte
 * select a table row, and bit 7 holds the predicted bit value.
 */
namespace MivaFen.Win
{
	internal class NodeCollection
	{
		/// <summary>
		/// Each triple is qe, then the value XORed into the context after the predicted path, then
		/// the value XORed after the other path. From context 0 the other path XORs 129, which
		/// gives index 1 with bit 7 set, so the prediction flips to 1.
		/// </summary>
		internal static short[] activeMessage = new short[]
		{
			22017, 1, 129,
			13313, 3, 7,
			6145, 1, 11,
			2753, 7, 15,
			1313, 1, 25,
			545, 35, 36,
			22017, 1, 128,
			21505, 15, 9,
			18433, 1, 6,
			14337, 3, 7,
			12289, 1, 27,
			9217, 7, 25,
			7169, 1, 24,
			5633, 16, 24,
			22017, 1, 128,
			21505, 31, 1,
			20737, 1, 31,
			18433, 3, 1,
			14337, 1, 3,
			13313, 7, 1,
			12289, 1, 7,
			10241, 3, 6,
			9217, 1, 2,
			8705, 15, 2,
			7169, 1, 14,
			6145, 3, 14,
			5633, 1, 2,
			5121, 7, 2,
			4609, 1, 6,
			4353, 3, 6,
			2753, 1, 2,
			2497, 63, 2,
			2209, 1, 62,
			1313, 3, 62,
			1089, 1, 2,
			673, 7, 2,
			545, 1, 6,
			321, 3, 6,
			273, 1, 2,
			133, 15, 2,
			73, 1, 14,
			37, 3, 14,
			21, 1, 2,
			9, 7, 2,
			5, 1, 6,
			1, 0, 6,
			22017, 0, 0
		};

		/// <summary>
		/// caption keeps up to four input bytes, and colorAvailable counts how many remain. After a
		/// byte of 255, a next byte above 143 is not consumed: 65280 is added instead. A lower next
		/// byte adds 7 bits; for example, 0x20 adds 0x20 &lt;&lt; 9.
		/// </summary>
		internal static void HideConnection(WindowProvider decoder)
		{
			byte top = (byte) ((decoder.caption >> 24) & byte.MaxValue);
			if (top == byte.MaxValue)
			{
				if (decoder.colorAvailable == 1)
				{
					decoder.caption = (uint) PluginSite.GenerateActivity(decoder.@lock, decoder.parentReason);
					decoder.parentReason += 4;
					byte next = (byte) (decoder.caption >> 24 & byte.MaxValue);
					if (next > 143)
					{
						decoder.activeMessage += 65280U;
						decoder.activeLock = 8;
						decoder.caption = (65280U | next) << 16;
						decoder.colorAvailable = 2;
					}
					else
					{
						decoder.activeMessage += (uint) next << 9;
						decoder.activeLock = 7;
						decoder.colorAvailable = 4;
					}
				}
				else
				{
					byte next = (byte) (decoder.caption >> 16 & byte.MaxValue);
					if (next > 143)
					{
						decoder.activeMessage += 65280U;
						decoder.activeLock = 8;
					}
					else
					{
						decoder.colorAvailable--;
						decoder.caption <<= 8;
						decoder.activeMessage += (uint) next << 9;
						decoder.activeLock = 7;
					}
				}
			}
			else
			{
				decoder.activeLock = 8;
				decoder.caption <<= 8;
				--decoder.colorAvailable;
				if (decoder.colorAvailable == 0)
				{
					decoder.caption = (uint) PluginSite.GenerateActivity(decoder.@lock, decoder.parentReason);
					decoder.parentReason += 4;
					decoder.colorAvailable = 4;
				}
				byte current = (byte) ((decoder.caption >> 24) & byte.MaxValue);
				decoder.activeMessage += (uint) current << 8;
			}
		}

		/// <summary>
		/// Places the first byte at bits 16-23 of activeMessage and loads one more byte. It then
		/// shifts and sets nextReason to 32768 so that decoding starts normalised.
		/// </summary>
		internal static WindowProvider CloseView(byte[] data, int offset)
		{
			WindowProvider decoder = new WindowProvider() { @lock = data };
			decoder.caption = (uint) PluginSite.GenerateActivity(data, offset);
			decoder.colorAvailable = 4;
			decoder.parentReason = offset + 4;
			decoder.activeMessage = decoder.caption >> 8 & 16711680U;
			HideConnection(decoder);
			decoder.activeMessage = decoder.activeMessage << 7;
			decoder.activeLock = decoder.activeLock - 7;
			decoder.nextReason = 32768U;
			return decoder;
		}

		/// <summary>
		/// Doubles nextReason and activeMessage until bit 15 of nextReason is set, so 0x2000 takes
		/// two shifts; a new byte is loaded whenever activeLock reaches zero.
		/// </summary>
		internal static void CheckPath(WindowProvider decoder)
		{
			do
			{
				if (decoder.activeLock == 0)
					HideConnection(decoder);
				decoder.nextReason <<= 1;
				decoder.activeMessage <<= 1;
				--decoder.activeLock;
			}
			while ((decoder.nextReason & 32768) == 0);
		}

		internal static int GeneratePane(
		  WindowProvider decoder,
		  ref byte context)
		{
			// Example: with context 0 and nextReason 32768, qe 22017 leaves 10751. If the high
			// part of activeMessage is at least qe, then 10751 < 22017 yields bit 1 and context
			// 129.
			byte state = context;
			int index = state & 127;
			short qe = NodeCollection.activeMessage[3 * index];
			short mpsTransition = NodeCollection.activeMessage[3 * index + 1];
			short lpsTransition = NodeCollection.activeMessage[3 * index + 2];
			decoder.nextReason -= (uint)qe;

			if ((decoder.activeMessage >> 16) >= qe)
			{
				decoder.activeMessage -= ((uint)qe << 16);

				if ((decoder.nextReason & 32768) == 0)
				{
					int bit;
					if (decoder.nextReason < (uint)qe)
					{
						bit = 1 - (state >> 7);
						context = (byte)(context ^ lpsTransition);
					}
					else
					{
						bit = state >> 7;
						context = (byte)(context ^ mpsTransition);
					}

					CheckPath(decoder);
					return bit;
				}
				else
				{
					// nextReason is still at least 32768 here, so neither renormalisation nor a
					// context change is needed.
					return (state >> 7);
				}
			}
			else
			{
				if (decoder.nextReason < (uint)qe)
				{
					decoder.nextReason = (uint)qe;
					int bit = state >> 7;
					context = (byte)(context ^ mpsTransition);
					CheckPath(decoder);
					return bit;
				}
				else
				{
					decoder.nextReason = (uint)qe;
					int bit = 1 - (state >> 7);
					context = (byte)(context ^ lpsTransition);
					CheckPath(decoder);
					return bit;
				}
			}
		}
	}
}
