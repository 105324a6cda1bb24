/*
 * A binary arithmetic decoder that works on XmlFileResolver state. IncreaseFunction primes the
 * state from a byte array and offset. SaveIcon then decodes one bit per call against a one-byte
 * context: its low 7 bits index a triple in activeCategory, and its top bit is the value returned
 * on the mpsXor path. DisconnectProject renormalizes after some decisions and calls LoadDrive to
 * pull in a new byte each time the bit counter reaches zero.
 */
namespace MivaFen.Uwp
{
  internal class MenuItemTable
{
    public MenuItemTable()
		{
		}
		internal static short[] activeCategory = new short[] {22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0};
		internal static void LoadDrive(XmlFileResolver state)
		{
			byte next;
			// The top byte of idToken is the byte last added to the code register. A 0xFF there
			// triggers the special handling below.
			byte current = (byte)((state.idToken >> 24) & 0xFF);

			if (current == 0xFF)
			{
				// userDataToken counts the bytes of idToken not yet used. At 1, the byte after the
				// 0xFF lies in the next word, so a fresh 4-byte word is loaded first.
				if (state.userDataToken == 1)
				{
					state.idToken = (uint)ReferenceSettings.LoadDrive(state.lastReason, state.captionMap);
					state.captionMap += 4;
					next = (byte)((state.idToken >> 24) & 0xFF);
					// A byte above 143 after 0xFF is not consumed: 0xFF00 is added and 8 bits are
					// credited. idToken is rebuilt with 0xFF on top and that byte next, with 2
					// slots left, so later calls see the same pair again.
					if (next > 143)
					{
						state.activeCategory += 0xFF00;
						state.manager = 8;
						state.idToken = ((0xFF00u | (uint)next) << 16);
						state.userDataToken = 2;
					}
					else
					{
						// Otherwise the byte is added one bit higher (shift 9), and only 7 bits
						// are credited.
						state.activeCategory += (uint)next << 9;
						state.manager = 7;
						state.userDataToken = 4;
					}
				}
				else
				{
					next = (byte)((state.idToken >> 16) & 0xFF);
					if (next > 143)
					{
						state.activeCategory += 0xFF00;
						state.manager = 8;
					}
					else
					{
						state.userDataToken--;
						state.idToken <<= 8;
						state.activeCategory += (uint)next << 9;
						state.manager = 7;
					}
				}
			}
			else
			{
				// An ordinary byte: shift the next byte to the top of idToken, reload a word once
				// all four are used, and add the byte at bits 8–15.
				state.manager = 8;
				state.idToken <<= 8;
				state.userDataToken--;
				if (state.userDataToken == 0)
				{
					state.idToken = (uint)ReferenceSettings.LoadDrive(state.lastReason, state.captionMap);
					state.captionMap += 4;
					state.userDataToken = 4;
				}
				current = (byte)((state.idToken >> 24) & 0xFF);
				state.activeCategory += (uint)current << 8;
			}
		}
		internal static XmlFileResolver IncreaseFunction(byte[] data, int offset)
		{
			XmlFileResolver state = new XmlFileResolver();
			state.lastReason = data;
			// The first byte goes to bits 16–23, LoadDrive adds the second byte, and the shift by
			// 7 together with manager -= 7 aligns the register. The interval starts at 32768.
			state.idToken = (uint)ReferenceSettings.LoadDrive(data, offset);
			state.userDataToken = 4;
			state.captionMap = offset + 4;
			state.activeCategory = ((state.idToken >> 8) & 0xFF0000u);
			LoadDrive(state);
			state.activeCategory <<= 7;
			state.manager -= 7;
			state.nextLine = 32768;
			return state;
		}
		internal static void DisconnectProject(XmlFileResolver state)
		{
			// The interval and the code register are doubled until bit 15 of the interval is set.
			// Each shift uses one counted bit, and a new byte is fetched when the count is zero on
			// entry.
			do
			{
				if (state.manager == 0)
				{
					LoadDrive(state);
				}
				state.nextLine <<= 1;
				state.activeCategory <<= 1;
				state.manager--;
			} while ((state.nextLine & 32768) == 0);
		}
		internal static int SaveIcon(XmlFileResolver state, ref byte context)
		{
			byte contextValue = context;
			// Example: context 0x85 gives index 5 and top bit 1, and reads table entries 15, 16
			// and 17.
			int index = contextValue & 127;
			short qe = MenuItemTable.activeCategory[3 * index];
			short mpsXor = MenuItemTable.activeCategory[3 * index + 1];
			short lpsXor = MenuItemTable.activeCategory[3 * index + 2];
			state.nextLine -= qe;
			int bit;

			// If the high 16 bits of the code are at least qe, the upper part is chosen and qe<<16
			// is removed from the code.
			if ((state.activeCategory >> 16) >= qe)
			{
				state.activeCategory -= (uint)qe << 16;
				// While the reduced interval keeps bit 15 set, the context is unchanged, no
				// renormalization happens and the top bit is returned.
				if ((state.nextLine & 32768) == 0)
				{
					// If the remaining interval is smaller than qe, the lpsXor path applies and
					// the complement of the top bit is returned. In both cases the context is
					// replaced by itself XOR the chosen entry.
					if (state.nextLine < qe)
					{
						bit = 1 - (contextValue >> 7);
						context = (byte)(context ^ lpsXor);
					}
					else
					{
						bit = contextValue >> 7;
						context = (byte)(context ^ mpsXor);
					}
					DisconnectProject(state);
					return bit;
				}
				return contextValue >> 7;
			}
			// The code lies in the lower qe part, so the interval becomes qe. Comparing the old
			// remainder with qe picks the path, which is the reverse of the upper-part case.
			if (state.nextLine < qe)
			{
				state.nextLine = qe;
				bit = contextValue >> 7;
				context = (byte)(context ^ mpsXor);
			}
			else
			{
				state.nextLine = qe;
				bit = 1 - (contextValue >> 7);
				context = (byte)(context ^ lpsXor);
			}
			DisconnectProject(state);
			return bit;
		}
	}
}
