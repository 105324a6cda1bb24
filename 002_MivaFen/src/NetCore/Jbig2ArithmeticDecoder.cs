/*
 * Decodes bits from an arithmetic-coded byte array, one adaptive context byte at a time. Create
 * loads the first bytes and sets up a Jbig2ArithmeticState. DecodeBit then narrows the interval,
 * picks the decoded bit and updates the caller's context byte. It calls RenormalizeD, which pulls
 * bytes through ByteIn whenever the bit counter reaches zero. Every register lives in the state
 * object, so calls on one state must stay in stream order.
 */
namespace MivaFen.NetCore
{
	internal class Jbig2ArithmeticDecoder
	{
		public Jbig2ArithmeticDecoder()
		{
		}

		/// <summary>
		/// Read in triples per context index: the interval estimate, then the XOR applied to the
		/// context byte after the more probable symbol, then the XOR applied after the less
		/// probable one.
		/// </summary>
		internal static short[] QeTable = new short[]{
			22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36,
			22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25,
			7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1,
			14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2,
			7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6,
			2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2,
			545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14,
			21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0
		};

		/// <summary>
		/// Adds the next byte to codeRegister. nextWord caches up to four big-endian bytes with the
		/// current byte in its top eight bits, and nextWordBytes counts how many of them are left.
		/// After a 255 byte, a following byte above 143 is not consumed: 65280 is added instead and
		/// the cache stays on the 255, so each later call adds 65280 again.
		/// </summary>
		internal static void ByteIn(Jbig2ArithmeticState decoder)
		{
			byte currentByte = (byte)(decoder.nextWord >> 24 & 255);
			if (currentByte == 255)
			{
				if (decoder.nextWordBytes == 1)
				{
					decoder.nextWord = (uint)Jbig2Parser.GetInt32(decoder.data, decoder.offset);
					decoder.offset += 4;
					byte nextByte = (byte)(decoder.nextWord >> 24 & 255);
					if (nextByte > 143)
					{
						decoder.codeRegister += 65280;
						decoder.bitCounter = 8;
						decoder.nextWord = (((uint)65280 | (uint)nextByte) << 16);
						decoder.nextWordBytes = 2;
						return;
					}
					// A byte that follows 255 is added one bit lower (shift 9, counter 7).
					decoder.codeRegister += (uint)nextByte << 9;
					decoder.bitCounter = 7;
					decoder.nextWordBytes = 4;
					return;
				}
				else
				{
					byte nextByte = (byte)(decoder.nextWord >> 16 & 255);
					if (nextByte > 143)
					{
						decoder.codeRegister += 65280;
						decoder.bitCounter = 8;
						return;
					}
					decoder.nextWordBytes--;
					decoder.nextWord <<= 8;
					decoder.codeRegister += (uint)nextByte << 9;
					decoder.bitCounter = 7;
					return;
				}
			}
			else
			{
				decoder.bitCounter = 8;
				decoder.nextWord <<= 8;
				decoder.nextWordBytes--;
				if (decoder.nextWordBytes == 0)
				{
					decoder.nextWord = (uint)Jbig2Parser.GetInt32(decoder.data, decoder.offset);
					decoder.offset += 4;
					decoder.nextWordBytes = 4;
				}
				currentByte = (byte)(decoder.nextWord >> 24 & 255);
				decoder.codeRegister += (uint)currentByte << 8;
				return;
			}
		}

		internal static Jbig2ArithmeticState Create(byte[] data, int offset)
		{
			Jbig2ArithmeticState decoder = new Jbig2ArithmeticState();
			decoder.data = data;
			decoder.nextWord = (uint)Jbig2Parser.GetInt32(data, offset);
			decoder.nextWordBytes = 4;
			decoder.offset = offset + 4;
			// Places the first byte at bits 16-23. For example, bytes 0x12 0x34 give 0x120000,
			// ByteIn adds 0x3400, and the shift by 7 leaves 0x91A0000 with bitCounter 1.
			decoder.codeRegister = (decoder.nextWord >> 8 & 16711680);
			Jbig2ArithmeticDecoder.ByteIn(decoder);
			decoder.codeRegister = decoder.codeRegister << 7;
			decoder.bitCounter = decoder.bitCounter - 7;
			decoder.intervalRegister = 32768;
			return decoder;
		}

		internal static void RenormalizeD(Jbig2ArithmeticState decoder)
		{
			do
			{
				if (decoder.bitCounter == 0)
				{
					Jbig2ArithmeticDecoder.ByteIn(decoder);
				}
				decoder.intervalRegister <<= 1;
				decoder.codeRegister <<= 1;
				decoder.bitCounter--;
			}
			while ((decoder.intervalRegister & 32768) == 0);
		}

		/// <summary>
		/// Bits 0-6 of the context byte index QeTable and bit 7 holds the more probable value; the
		/// XOR with a table value rewrites the index and, when that value has bit 7 set, flips the
		/// more probable value.
		/// </summary>
		internal static int DecodeBit(Jbig2ArithmeticState decoder, ref byte context)
		{
			byte contextValue = context;
			int index = (int)(contextValue & 127);
			short qe = Jbig2ArithmeticDecoder.QeTable[3 * index];
			short mpsXor = Jbig2ArithmeticDecoder.QeTable[3 * index + 1];
			short lpsXor = Jbig2ArithmeticDecoder.QeTable[3 * index + 2];
			decoder.intervalRegister -= (int)qe;
			if (decoder.codeRegister >> 16 >= (ulong)qe)
			{
				decoder.codeRegister -= (uint)((uint)qe << 16);
				// While the interval stays at 32768 or more, the more probable bit is returned
				// with no renormalizing and no context change.
				if ((decoder.intervalRegister & 32768) == 0)
				{
					int bit;
					if (decoder.intervalRegister < (int)qe)
					{
						bit = 1 - (contextValue >> 7);
						context = (byte)(context ^ lpsXor);
					}
					else
					{
						bit = contextValue >> 7;
						context = (byte)(context ^ mpsXor);
					}
					Jbig2ArithmeticDecoder.RenormalizeD(decoder);
					return bit;
				}
				return contextValue >> 7;
			}
			else
			{
				int bit;
				// The choice is swapped here: when the reduced interval is below qe, the more
				// probable symbol is the one decoded.
				if (decoder.intervalRegister < (int)qe)
				{
					decoder.intervalRegister = (int)qe;
					bit = contextValue >> 7;
					context = (byte)(context ^ mpsXor);
				}
				else
				{
					decoder.intervalRegister = (int)qe;
					bit = 1 - (contextValue >> 7);
					context = (byte)(context ^ lpsXor);
				}
				Jbig2ArithmeticDecoder.RenormalizeD(decoder);
				return bit;
			}
		}
	}
}
