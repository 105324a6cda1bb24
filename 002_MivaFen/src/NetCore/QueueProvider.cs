namespace MivaFen.NetCore
{
	internal class QueueProvider
	{
		public QueueProvider()
		{
		}

		internal static short[] syncObjectToken = new short[]{
			22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36,
			22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25,
			7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1,
			14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2,
			7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6,
			2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2,
			545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14,
			21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0
		};

		internal static void OpenDomain(OptionsAttribute decoder)
		{
			byte currentByte = (byte)(decoder.timerSet >> 24 & 255);
			if (currentByte == 255)
			{
				if (decoder.wrapperToken == 1)
				{
					decoder.timerSet = (uint)Jbig2Parser.GetInt32(decoder.windowToken, decoder.sessionCollection);
					decoder.sessionCollection += 4;
					byte nextByte = (byte)(decoder.timerSet >> 24 & 255);
					if (nextByte > 143)
					{
						decoder.syncObjectToken += 65280;
						decoder.lockToken = 8;
						decoder.timerSet = (((uint)65280 | (uint)nextByte) << 16);
						decoder.wrapperToken = 2;
						return;
					}
					decoder.syncObjectToken += (uint)nextByte << 9;
					decoder.lockToken = 7;
					decoder.wrapperToken = 4;
					return;
				}
				else
				{
					byte nextByte = (byte)(decoder.timerSet >> 16 & 255);
					if (nextByte > 143)
					{
						decoder.syncObjectToken += 65280;
						decoder.lockToken = 8;
						return;
					}
					decoder.wrapperToken--;
					decoder.timerSet <<= 8;
					decoder.syncObjectToken += (uint)nextByte << 9;
					decoder.lockToken = 7;
					return;
				}
			}
			else
			{
				decoder.lockToken = 8;
				decoder.timerSet <<= 8;
				decoder.wrapperToken--;
				if (decoder.wrapperToken == 0)
				{
					decoder.timerSet = (uint)Jbig2Parser.GetInt32(decoder.windowToken, decoder.sessionCollection);
					decoder.sessionCollection += 4;
					decoder.wrapperToken = 4;
				}
				currentByte = (byte)(decoder.timerSet >> 24 & 255);
				decoder.syncObjectToken += (uint)currentByte << 8;
				return;
			}
		}

		internal static OptionsAttribute ListSelection(byte[] data, int offset)
		{
			OptionsAttribute decoder = new OptionsAttribute();
			decoder.windowToken = data;
			decoder.timerSet = (uint)Jbig2Parser.GetInt32(data, offset);
			decoder.wrapperToken = 4;
			decoder.sessionCollection = offset + 4;
			decoder.syncObjectToken = (decoder.timerSet >> 8 & 16711680);
			QueueProvider.OpenDomain(decoder);
			decoder.syncObjectToken = decoder.syncObjectToken << 7;
			decoder.lockToken = decoder.lockToken - 7;
			decoder.optionsList = 32768;
			return decoder;
		}

		internal static void SelectStore(OptionsAttribute decoder)
		{
			do
			{
				if (decoder.lockToken == 0)
				{
					QueueProvider.OpenDomain(decoder);
				}
				decoder.optionsList <<= 1;
				decoder.syncObjectToken <<= 1;
				decoder.lockToken--;
			}
			while ((decoder.optionsList & 32768) == 0);
		}

		internal static int AttachToolbar(OptionsAttribute decoder, ref byte context)
		{
			byte contextValue = context;
			int index = (int)(contextValue & 127);
			short qe = QueueProvider.syncObjectToken[3 * index];
			short mpsXor = QueueProvider.syncObjectToken[3 * index + 1];
			short lpsXor = QueueProvider.syncObjectToken[3 * index + 2];
			decoder.optionsList -= (int)qe;
			if (decoder.syncObjectToken >> 16 >= (ulong)qe)
			{
				decoder.syncObjectToken -= (uint)((uint)qe << 16);
				if ((decoder.optionsList & 32768) == 0)
				{
					int bit;
					if (decoder.optionsList < (int)qe)
					{
						bit = 1 - (contextValue >> 7);
						context = (byte)(context ^ lpsXor);
					}
					else
					{
						bit = contextValue >> 7;
						context = (byte)(context ^ mpsXor);
					}
					QueueProvider.SelectStore(decoder);
					return bit;
				}
				return contextValue >> 7;
			}
			else
			{
				int bit;
				if (decoder.optionsList < (int)qe)
				{
					decoder.optionsList = (int)qe;
					bit = contextValue >> 7;
					context = (byte)(context ^ mpsXor);
				}
				else
				{
					decoder.optionsList = (int)qe;
					bit = 1 - (contextValue >> 7);
					context = (byte)(context ^ lpsXor);
				}
				QueueProvider.SelectStore(decoder);
				return bit;
			}
		}
	}
}
